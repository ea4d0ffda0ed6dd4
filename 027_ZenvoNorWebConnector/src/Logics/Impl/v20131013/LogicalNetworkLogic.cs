/*
 * Adapts the v20130406 logical network logic to the v20131013 API by overriding its factory hooks
 * so logical network, port group detail and IP address pool objects come from the v20131013
 * namespaces, and by adding the switch type to port group details.
 */
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Exceptions;
using ZenvoNor.WebConnector.Models.Responses.LogicalNetworks;
using ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304;
using mod = ZenvoNor.Model;
using res = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20131013;
using r2 = ZenvoNor.WebConnector.Models.Base.v20131013;
using r3 = ZenvoNor.WebConnector.Models.Base.v20121020;
using ZenvoNor.WebConnector.Base.Extensions;
using pal = ZenvoNor.Plugins.PlugInModels;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics.Impl.v20130406;
using com = ZenvoNor.Common.Resources;
namespace ZenvoNor.WebConnector.Logics.Impl.v20131013
{
    public class LogicalNetworkLogic : ZenvoNor.WebConnector.Logics.Impl.v20130406.LogicalNetworkLogic
    {
        /// <summary>
        /// RESTでの配信のレスポンスに使用するクラスのインスタンスを返します
        /// </summary>
        internal override LogicalNetworkBase CreateLogicalNetwork()
        {
            // The v20140410 subclass overrides this again with its own type.
            return new res.LogicalNetwork();
        }

        /// <summary>
        /// ポートグループの詳細情報のインスタンスを生成します
        /// </summary>
        /// <returns>ポートグループの詳細情報</returns>
        internal override r3.PortGroupDetail CreatePortGroupDetail()
        {
            return new r2.PortGroupDetail();
        }

        /// <summary>
        /// VLAN情報をrに値をコピーします。
        /// </summary>
        internal override void SetPortGroupDetailData(r3.PortGroupDetail r, mod.VlanDefinition vlan)
        {
            // The cast holds only when r came from CreatePortGroupDetail above; any other
            // r3.PortGroupDetail throws InvalidCastException.
            var c = (r2.PortGroupDetail)r;

            // The VLAN's switch type passes through the web switch type conversion and is written
            // in lower case.
            c.SwitchType = vlan.SwitchType.ToWebSwitchType().ToLowerString();
        }

        /// <summary>
        /// プールのリストのインスタンスを生成します
        /// </summary>
        internal override r3.IPAddressPool CreateIPAddressPool()
        {
            return new r2.IPAddressPool();
        }
    }
}
