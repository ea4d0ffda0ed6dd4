/*
 * Gets an integrated topology for a node through the WCF client. A service fault is turned into
 * the console's SSCException.
 */
using System;
using ZenvoNor.UniversalConnector;
using System.ServiceModel;
using ZenvoNor;
using WebConsole.Web.Util;

namespace WebConsole.Business
{
    /// <summary>
    /// 統合トポロジーに関する処理を行うクラスです。
    /// </summary>
    public class IntegratedTopologyManager : AbstractManager, IIntegratedTopologyManager
    {
        #region 定義

        #region フィールド

        #endregion

        #region プロパティ

        #endregion

        #region メソッド

        /// <summary>
        /// 統合トポロジーを取得する。
        /// </summary>
        /// <param name="nodeId">ノードの保守ビューID</param>
        /// <param name="nodeType">IntegratedTopologyNodeType</param>
        /// <returns>統合トポロジー</returns>
        public IntegratedTopology GetIntegratedTopology(Guid nodeId, IntegratedTopologyNodeType nodeType)
        {
            IntegratedTopology result = null;
            try
            {
                // Only FaultException is caught and wrapped in SSCException. Any other exception
                // from the client reaches the caller unchanged.
                result = WcfClient.GetIntegratedTopology(nodeId, nodeType);
            }
            catch (FaultException ex)
            {
                throw new SSCException(ex);
            }
            return result;
        }

        #endregion

        #endregion
    }
}
