/*
 * Reads general parameters from the CMDB and falls back to defaults. The LUN size range is parsed
 * as an integer; it defaults to 10 when blank or unparsable and is cached in the instance after
 * the first call. The temp working directory is read on every call; it defaults to %TEMP% and is
 * returned as an absolute path with environment variables expanded.
 */
using System;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    ///     Logic: 設定値 Interface
    /// </summary>
    public interface ISettingLogic : ILogic
    {
        /// <summary>
        ///     LUN サイズの単位 (GB) を返します．
        /// </summary>
        int GetLunSizeRange();

        /// <summary>
        ///     作業用の一時ディレクトリを返します。
        /// </summary>
        string GetTempWorkingDir();
    }

    public class SettingLogic : LogicBase, ISettingLogic
    {
        #region LogicBase

        #region message keys

        private const string LunSizeRangeKey = "LunSizeRange";

        #endregion

        #endregion

        #region constants

        private const int DefaultLunSizeRange = 10;
        private const string TempWorkingDirKey = "TempWorkingDir";

        private const string DefaultTempWorkingDir = "%TEMP%";

        #endregion

        #region variables

        /// <summary>
        /// Null until the first GetLunSizeRange call. It then holds the parsed value or the
        /// default, for the lifetime of this instance.
        /// </summary>
        private int? lunSizeRange;

        #endregion

        #region ISettingLogic

        public int GetLunSizeRange()
        {
            if (!lunSizeRange.HasValue)
            {
                lunSizeRange = GetLunSizeRangeInternal();
            }
            return (int) lunSizeRange;
        }

        private int GetLunSizeRangeInternal()
        {
            string value = GetGeneralParameter(LunSizeRangeKey);
            if (value.IsBlank())
            {
                return DefaultLunSizeRange;
            }

            // A value that int.Parse rejects, such as "abc", is logged as a warning and the
            // default of 10 is returned, which is then cached too.
            try
            {
                return int.Parse(value);
            }
            catch (Exception)
            {
                Logger.Warn("Invalid {0} format: {1}", LunSizeRangeKey, value);
                return DefaultLunSizeRange;
            }
        }

        public string GetTempWorkingDir()
        {
            string value = GetGeneralParameter(TempWorkingDirKey);
            if (value.IsBlank())
            {
                value = DefaultTempWorkingDir;
            }

            // Environment variables are expanded before GetFullPath. For example, the default
            // "%TEMP%" becomes the absolute path of the process's temp directory.
            return System.IO.Path.GetFullPath(Environment.ExpandEnvironmentVariables(value));
        }

        #endregion


        #region internal functions

        internal string GetGeneralParameter(string key)
        {
            using (Transaction tx = Cmdb.Default.GetTransaction())
            {
                GeneralParameter dao = tx.GetDao<GeneralParameter>();
                dao.ExtendedParameterFlag = false;

                // Reads the parameter row for the key; when there is no row, null is returned
                // after the transaction is disposed.
                var param = dao.Read(key);

                if (param != null)
                {
                    return param.Value;
                }
            }

            return null;
        }

        #endregion
    }
}
