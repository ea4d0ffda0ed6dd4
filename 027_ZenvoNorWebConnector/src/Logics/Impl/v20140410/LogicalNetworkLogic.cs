/*
 * Extends the v20131013 logical network logic and changes only the logical network response object
 * to the v20140410 type; port group details, their switch type and IP address pools stay as in
 * v20131013.
 */
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Exceptions;
using ZenvoNor.WebConnector.Models.Responses.LogicalNetworks;
using ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304;
using mod = ZenvoNor.Model;
using res = ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20140410;
using pal = ZenvoNor.Plugins.PlugInModels;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics.Impl.v20130406;
using com = ZenvoNor.Common.Resources;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Logics.Impl.v20140410
{
    public class LogicalNetworkLogic : ZenvoNor.WebConnector.Logics.Impl.v20131013.LogicalNetworkLogic
    {
        /// <summary>
        /// RESTでの配信のレスポンスに使用するクラスのインスタンスを返します
        /// </summary>
        internal override LogicalNetworkBase CreateLogicalNetwork()
        {
            // Typed as LogicalNetworkBase, so inherited code handles it unchanged.
            return new res.LogicalNetwork();
        }
    }
}
