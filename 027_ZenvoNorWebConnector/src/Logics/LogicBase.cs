/*
 * Holds the dependencies every logic class uses, set from outside after construction: logger,
 * logic factory, client factory and CmdbCache. Client asks ClientFactory for a client on each
 * access.
 */
using ZenvoNor.WebConnector.Logger;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Cache;

namespace ZenvoNor.WebConnector.Logics
{
    public abstract class LogicBase : ILogic
    {
        #region プロパティ

        internal UcClientFactory ClientFactory { get; set; }
        internal UniversalConnectorServerClient Client { get { return ClientFactory.GetClient(); } }
        internal ILogger Logger { get; set; }
        internal ILogicFactory LogicFactory { get; set; }
        internal CmdbCacheFactory CmdbCache { get; set; }

        #endregion
    }
}
