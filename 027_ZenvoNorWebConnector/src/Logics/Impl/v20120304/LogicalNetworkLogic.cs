/*
 * Builds logical network responses in three steps. CreateLogicalNetwork makes the response object.
 * FetchData looks up the VLAN definition for the configured network setting and keeps it in
 * VlanDefinition. SetData writes the VLAN ID taken from that stored definition, so FetchData must
 * run before SetData.
 */
namespace ZenvoNor.WebConnector.Logics.Impl.v20120304
{
    using Base;
    using Base.ModelExtensions;
    using ConfigurationManagement;
    using Model = ZenvoNor.Model;
    using Models = WebConnector.Models;
    using PvmLogWrapper;
    using UniversalConnector;

    /// <summary>
    /// Provides bahaviors to extract logical network information for clients.
    /// </summary>
    public partial class LogicalNetworkLogic : LogicBase
    {
        internal INetworkLogic NetworkLogic { get; private set; }
        internal Model.VlanDefinition VlanDefinition { get; private set; }

        internal virtual Models.Responses.LogicalNetworks.v20120304.LogicalNetworkBase CreateLogicalNetwork()
        {
            return new Models.Responses.LogicalNetworks.v20120304.LogicalNetwork();
        }

        internal virtual void FetchData(Transaction session)
        {
            VlanDefinition = NetworkLogic.GetVlanDefinitionByNetworkName(NetworkSetting.ToUcModel());
        }

        internal virtual void SetData(Models.Responses.LogicalNetworks.v20120304.LogicalNetworkBase r)
        {
            // The cast requires r to be a LogicalNetwork, as CreateLogicalNetwork returns here.
            // Any other LogicalNetworkBase subtype throws InvalidCastException.
            var res = (Models.Responses.LogicalNetworks.v20120304.LogicalNetwork)r;
            res.VLANID = NetworkLogic.GetVlanId(VlanDefinition);
        }
    }
}
