using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;

namespace ZenvoNor.WebConnector.Api.LogicalNetworks
{
    /// <summary>
    /// GET /v20120304/LogicalNetworks
    /// </summary>
    [SupportedVersion(ApiVersion.v20120304, ApiVersion.v20120304)]
    internal class EnumerateLogicalNetwork
        : WebOperationBase<object> {

        /// <summary>
        /// Invokes the operation
        /// </summary>
		/// <returns>List of LogicalNetwork.</returns>
        internal override object InvokeImpl() {

            // Operation Logic
            var lnlLogic = LogicFactory.Get<INetworkLogic>();

            // find via v20120304 model...
            return new Models.Responses.LogicalNetworks.v20120304.LogicalNetworkList() {
                LogicalNetworks = lnlLogic.EnumerateLogicalNetwork()
            };
        } // EnumerateLogicalNetwork.InvokeImpl

    } // class EnumerateLogicalNetwork : WebOperationBase<object>

    /// <summary>
    /// GET /v20121020/LogicalNetworks
    /// </summary>
    [SupportedVersion(ApiVersion.v20121020, ApiVersion.v20121020)]
    internal class EnumerateLogicalNetwork2
        : EnumerateLogicalNetwork {

        /// <summary>
        /// Invokes the operation
        /// </summary>
		/// <returns>List of LogicalNetwork.</returns>
        internal override object InvokeImpl() {

            // Operation Logic
            var lnlLogic = LogicFactory.Get<INetworkLogic>();

            // find new ver of model...
            return new Models.Responses.LogicalNetworks.v20121020.LogicalNetworkList() {
                LogicalNetworks = lnlLogic.EnumerateLogicalNetwork2()
            };
        } // EnumerateLogicalNetwork.InvokeImpl

    } // class EnumerateLogicalNetwork2 : EnumerateLogicalNetwork

    /// <summary>
    /// GET /v20130406/LogicalNetworks
    /// </summary>
    [SupportedVersion(ApiVersion.v20130406, ApiVersion.v20130406)]
    internal class EnumerateLogicalNetwork3
        : EnumerateLogicalNetwork2 {

        /// <summary>
        /// Invokes the operation
        /// </summary>
		/// <returns>List of LogicalNetwork.</returns>
        internal override object InvokeImpl() {

            // Operation Logic
            var lnlLogic = LogicFactory.Get<INetworkLogic>();

            // find new ver of model...
            return new Models.Responses.LogicalNetworks.v20130406.LogicalNetworkList() {
                LogicalNetworks = lnlLogic.EnumerateLogicalNetwork3()
            };
        } // EnumerateLogicalNetwork.InvokeImpl

    } // class EnumerateLogicalNetwork3 : EnumerateLogicalNetwork2

    /// <summary>
    /// GET /v20131013/LogicalNetworks
    /// </summary>
    [SupportedVersion(ApiVersion.v20131013, ApiVersion.v20131013)]
    internal class EnumerateLogicalNetwork4
        : EnumerateLogicalNetwork3 {

        /// <summary>
        /// Invokes the operation
        /// </summary>
		/// <returns>List of LogicalNetwork.</returns>
        internal override object InvokeImpl() {

            // Operation Logic
            var lnlLogic = LogicFactory.Get<INetworkLogic>();

            // find new ver of model...
            return new Models.Responses.LogicalNetworks.v20131013.LogicalNetworkList() {
                LogicalNetworks = lnlLogic.EnumerateLogicalNetwork4()
            };
        } // EnumerateLogicalNetwork.InvokeImpl

    } // class EnumerateLogicalNetwork4 : EnumerateLogicalNetwork3

    /// <summary>
    /// GET /v20140410/LogicalNetworks
    /// </summary>
    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
    internal class EnumerateLogicalNetwork5
        : EnumerateLogicalNetwork4 {

        /// <summary>
        /// Invokes the operation
        /// </summary>
		/// <returns>List of LogicalNetwork.</returns>
        internal override object InvokeImpl() {

            // Operation Logic
            var lnlLogic = LogicFactory.Get<INetworkLogic>();

            // find new ver of model...
            return new Models.Responses.LogicalNetworks.v20140410.LogicalNetworkList() {
                LogicalNetworks = lnlLogic.EnumerateLogicalNetwork5()
            };
        } // EnumerateLogicalNetwork.InvokeImpl

    } // class EnumerateLogicalNetwork5 : EnumerateLogicalNetwork4

}
