using System.ServiceModel;
using System.ServiceModel.Web;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;

namespace ZenvoNor.WebConnector.Api.LogicalNetworks
{
    /// <summary>
    /// GET /v20121020/LogicalNetworks/(LogicalNetwork)
    /// </summary>
    [SupportedVersion(ApiVersion.v20121020, ApiVersion.v20121020)]
    internal class GetLogicalNetwork2
        : WebOperationBase<object> {

        /// <summary>
        /// LogicalNetwork
        /// </summary>
        public string LogicalNetwork { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="logicalNetwork">LogicalNetwork</param>
        public GetLogicalNetwork2(string logicalNetwork) {
            // Stored unchecked; ValidateParameter rejects a blank value.
            LogicalNetwork = logicalNetwork;
        }

        /// <summary>
        /// Validation.
        /// </summary>
        internal void ValidateParameter() {
            // pre check
            if (LogicalNetwork.IsBlank()) {
                // Shared by every version subclass, so each InvokeImpl has to call this first.
                throw new HttpBadRequestException("Missing logicalNetwork parameter.");
            }

            // Logging
            Logger.Info("LogicalNetwork = {0}", LogicalNetwork);
        }

        /// <summary>
        /// Invokes the operation
        /// </summary>
        /// <returns>LogicalNetwork</returns>
        internal override object InvokeImpl() {

            // pre check
            ValidateParameter();

            // Operation Logic
            var lnlLogic = LogicFactory.Get<INetworkLogic>();

            // find new ver of model...
            return lnlLogic.GetLogicalNetwork2(LogicalNetwork);
        } // GetLogicalNetwork.InvokeImpl

    } // class GetLogicalNetwork2 : WebOperationBase<object>

    /// <summary>
    /// GET /v20130406/LogicalNetworks/(LogicalNetwork)
    /// </summary>
    [SupportedVersion(ApiVersion.v20130406, ApiVersion.v20130406)]
    internal class GetLogicalNetwork3
        : GetLogicalNetwork2 {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="logicalNetwork">LogicalNetwork</param>
        public GetLogicalNetwork3(string logicalNetwork) : base(logicalNetwork) { }

        /// <summary>
        /// Invokes the operation
        /// </summary>
        /// <returns>LogicalNetwork</returns>
        internal override object InvokeImpl() {

            // pre check
            ValidateParameter();

            // Operation Logic
            var lnlLogic = LogicFactory.Get<INetworkLogic>();

            // find new ver of model...
            return lnlLogic.GetLogicalNetwork3(LogicalNetwork);
        } // GetLogicalNetwork.InvokeImpl

    } // class GetLogicalNetwork3 : GetLogicalNetwork2

    /// <summary>
    /// GET /v20131013/LogicalNetworks/(LogicalNetwork)
    /// </summary>
    [SupportedVersion(ApiVersion.v20131013, ApiVersion.v20131013)]
    internal class GetLogicalNetwork4
        : GetLogicalNetwork3 {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="logicalNetwork">LogicalNetwork</param>
        public GetLogicalNetwork4(string logicalNetwork) : base(logicalNetwork) { }

        /// <summary>
        /// Invokes the operation
        /// </summary>
        /// <returns>LogicalNetwork</returns>
        internal override object InvokeImpl() {

            // pre check
            ValidateParameter();

            // Operation Logic
            var lnlLogic = LogicFactory.Get<INetworkLogic>();

            // find new ver of model...
            return lnlLogic.GetLogicalNetwork4(LogicalNetwork);
        } // GetLogicalNetwork.InvokeImpl

    } // class GetLogicalNetwork4 : GetLogicalNetwork3

    /// <summary>
    /// GET /v20140410/LogicalNetworks/(LogicalNetwork)
    /// </summary>
    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
    internal class GetLogicalNetwork5
        : GetLogicalNetwork4 {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="logicalNetwork">LogicalNetwork</param>
        public GetLogicalNetwork5(string logicalNetwork) : base(logicalNetwork) { }

        /// <summary>
        /// Invokes the operation
        /// </summary>
        /// <returns>LogicalNetwork</returns>
        internal override object InvokeImpl() {

            // pre check
            ValidateParameter();

            // Operation Logic
            var lnlLogic = LogicFactory.Get<INetworkLogic>();

            // find new ver of model...
            return lnlLogic.GetLogicalNetwork5(LogicalNetwork);
        } // GetLogicalNetwork.InvokeImpl

    } // class GetLogicalNetwork5 : GetLogicalNetwork4

}
