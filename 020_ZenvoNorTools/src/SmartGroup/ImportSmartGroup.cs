/*
 * Imports a smart group from a file. It takes two positional values, the file name first and the
 * group path second. ParseParams checks that the group path contains exactly one colon and turns
 * the file name into an absolute path; Invoke passes both values to the proxy's ImportSmartGroup.
 */
using System.Globalization;
using System.IO;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.SmartGroup
{
    /// <summary>
    /// スマートグループのインポート処理を行うクラスです。
    /// </summary>
    [Command("import smartgroup", Help = "COMMANDImportSmartGroup", Description = "TargetImportSmartGroup")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 2)]
    [CommandAttribute("importsmartgroup", Alias = "import smartgroup")]
    internal class ImportSmartGroup : CommandBase
    {
        private const string FILENAME = "FileName";
        private const string GROUPPATH = "GroupPath";
		
        private string fileName;
        private string groupPath;
		
        private CultureInfo culture = CultureInfo.CurrentCulture;
		
		/// <summary>
		/// パラメータを解析します。
		/// </summary>
		/// <param name="args">パラメータ</param>
		/// <returns>解析に成功した場合はtrueを返します。</returns>
        protected override bool ParseParams(string[] args)
        {
            // The group path is the second positional value, and it must split on ':' into exactly
            // two parts.
            string[] tmp = CommandParams[1].Split(':');
            if (tmp.Length != 2)
            {
                this.ParameterCheckErrorString = string.Format(this.culture, Resource.FormatError, GROUPPATH, CommandParams[1]);
                return false;
            }

            // The file name is resolved against the current working directory before the proxy
            // receives it.
            this.fileName = Path.GetFullPath(CommandParams[0]);
            // Slashes become backslashes, which matches the path form used by the other smart
            // group commands.
            this.groupPath = CommandParams[1].Replace('/', '\\');

            return true;
        }

		/// <summary>
		/// スマートグループのインポート処理を行います。
		/// </summary>
		/// <returns>処理結果から作成される文字列を返します。</returns>
        protected override string Invoke()
        {
            // The result is returned as null, so no text is printed on success.
            Context.Instance.Proxy.ImportSmartGroup(this.fileName, this.groupPath);

            return null;
        }
    }
}
