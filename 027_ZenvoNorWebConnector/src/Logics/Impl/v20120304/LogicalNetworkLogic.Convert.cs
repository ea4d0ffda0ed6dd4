namespace ZenvoNor.WebConnector.Logics.Impl.v20120304
{
    using ConfigurationManagement;
    using Model = ZenvoNor.Model;
    using Models = WebConnector.Models;

    /// <summary>
    /// The response of one logical network made from its network setting.
    /// </summary>
    public partial class LogicalNetworkLogic
    {
        internal Model.NetworkSetting NetworkSetting { get; private set; }

        /// <summary>
        /// The version's response for the setting: its name and tenant group, then what FetchData
        /// and SetData of the version add.
        /// </summary>
        internal Models.Responses.LogicalNetworks.v20120304.LogicalNetworkBase CreateLogicalNetworkFromCmdbModel(Transaction session, Model.NetworkSetting setting)
        {
            NetworkLogic = LogicFactory.Get<INetworkLogic>();
            NetworkSetting = setting;
            var r = CreateLogicalNetwork();
            r.Name = setting.Network.Name;
            r.Group = LogicFactory.Get<IGroupLogic>().GetGroupFullPathByTenantId(session, setting.Network.TenantId);
            FetchData(session);
            SetData(r);
            return r;
        }
    }
}
