/*
 * Returns the temp working and indoor directory paths from the configuration.
 */
using ZenvoNor.WebConnector.Accessors;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Cache;
using ZenvoNor.WebConnector.Extensions;
using ZenvoNor.WebConnector.Logger;
using ZenvoNor.WebConnector.Models.Responses.Jobs;
using System;

namespace ZenvoNor.WebConnector.Logics
{
    public class SettingLogic : LogicBase, ISettingLogic, ILogic
    {
        #region プロパティ

        internal ConfigCacheFactory ConfigCache { get; set; }

        #endregion

        #region 関数

        public string GetTempWorkingDir()
        {
            return Config.Default.TempWorkingDirInternal;
        }

        /// <summary>
        /// Replaces every {UserName} in the configured path with the connector user name, so
        /// D:/indoor/{UserName} for user ops becomes D:/indoor/ops. A path without the placeholder
        /// is returned unchanged.
        /// </summary>
        public string GetTempIndoorDir()
        {
            var src = Config.Default.TempIndoorDirInternal;
            return src.Replace("{UserName}", AppConfig.Default.Connector.UserName);
        }

        #endregion
    }
}
