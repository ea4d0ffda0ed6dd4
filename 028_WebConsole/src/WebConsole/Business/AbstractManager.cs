/*
 * Base class for the business managers: it gives subclasses a per-instance WCF proxy through the
 * WcfClient property, created lazily from the WcfClientFactory object of the Spring application
 * context kept in application state. A proxy that has faulted, is closing or is closed is replaced
 * on the next read, so such a proxy is not handed out again by this property.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using log4net;
using ZenvoNor.UniversalConnector;
using ZenvoNor.Common;
namespace WebConsole.Business
{
    public abstract class AbstractManager
    {
        private static ILog logger = LogManager.GetLogger(typeof(AbstractManager).Name);

        /// <summary>
        /// 取得したWCFプロキシのリソースを解放するタイミングを、フレームワーク側で把握できない。
        /// </summary>
        /// <remarks>
        /// <para>そのような処理にしたくはないが、様々な方法を試してシステム的に封殺できなかったため。</para>
        /// <para>WebConsoleで、WCFサービスの通信タイムアウトが発生した場合、
        /// KeepAliveに失敗したISCSI機器のeth0が操作できなくなることに着目して解決策を探った。</para>
        /// <para>Contextアイテムに登録したWcfClientを取得するように変更したが、結果は変わらず。</para>
        /// </remarks>
        private UniversalConnectorServerClient wcfClient;

        /// <summary>
        /// 生成したWCFプロキシのインスタンス。
        /// WCFプロキシには通信タイムアウト時間が設定されている。
        /// </summary>
        public UniversalConnectorServerClient WcfClient
        {
            get 
            {
                // A faulted WCF channel cannot be used again, so the proxy is rebuilt; in the
                // Created, Opening and Opened states the cached proxy is returned as is.
                if (wcfClient == null
                    || wcfClient.State == System.ServiceModel.CommunicationState.Faulted
                    || wcfClient.State == System.ServiceModel.CommunicationState.Closed
                    || wcfClient.State == System.ServiceModel.CommunicationState.Closing)
                {
                    // Needs a live request: HttpContext.Current is null outside one, and the
                    // "AppContext" entry must hold a Spring context that defines
                    // "WcfClientFactory", or the following lines throw NullReferenceException.
                    HttpApplicationState applicationState = System.Web.HttpContext.Current.Application;
                    Spring.Context.IApplicationContext appContext = applicationState["AppContext"] as Spring.Context.IApplicationContext;
                    Spring.Objects.Factory.IObjectFactory factory = appContext;

                    /*
                     * WCFプロキシの取得。
                     */
                    WcfClientFactory wcfFactory = factory.GetObject("WcfClientFactory") as WcfClientFactory;
                    wcfClient = wcfFactory.CreateWcfClient();
                }

                return wcfClient;
            }
        }
    }
}
