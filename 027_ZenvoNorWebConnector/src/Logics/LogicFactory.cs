/*
 * Creates logic objects through the inherited Create method. When Create flags the object as a
 * singleton, the factory injects its shared logger, client factory, CMDB cache and itself into the
 * object. The constructor sets those dependencies once, and every later Get reuses them.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Cache;
using ZenvoNor.WebConnector.Logger;
using ZenvoNor.WebConnector.Logics;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// ロジック層の生成ファクトリクラス
    /// </summary>
    public class LogicFactory : ObjectFactory, ILogicFactory
    {
        internal UcClientFactory ClientFactory { get; set; }

        internal ILogger Logger { get; set; }

        internal CmdbCacheFactory CmdbCache { get; set; }

        public LogicFactory(ILogger logger, UcClientFactory clientFactory, CmdbCacheFactory cmdbCache)
        {
            Logger = logger;
            ClientFactory = clientFactory;
            CmdbCache = cmdbCache;
        }

        /// <summary>
        /// ロジックを取得する
        /// </summary>
        /// <typeparam name="T">ロジックのタイプ</typeparam>
        /// <returns>生成されたロジック</returns>
        public T Get<T>() where T : ILogic
        {
            bool isSingleton;
            // isSingleton is an out flag from ObjectFactory.Create. It decides whether dependency
            // wiring happens below.
            object obj = Create<T>(out isSingleton);
            // Only singleton results are wired. The cast throws if the object does not derive from
            // LogicBase. A repeated Get on the same singleton just reassigns the same values.
            if (isSingleton)
            {
                LogicBase logic = (LogicBase)obj;
                logic.CmdbCache = CmdbCache;
                logic.ClientFactory = ClientFactory;
                logic.Logger = Logger;
                // Giving the logic this factory lets it fetch other logics, as SoftwareLogic does
                // for its versioned converters.
                logic.LogicFactory = this;
            }

            return (T) obj;
        }
    }
}
