/*
 * Deletes one smart group. ParseParams checks that the group path contains exactly one colon and
 * that -lump, when present, carries no value; Invoke then passes the normalised path and the -lump
 * flag to the proxy's DeleteSmartGroupEx.
 */
using System.Globalization;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.SmartGroup
{
    /// <summary>
    /// スマートグループの削除処理を行うクラスです。
    /// </summary>
    [Command("remove smartgroup", Alias = "delete smartgroup")]
    [CommandAttribute("delete smartgroup", Help = "COMMANDDeleteSmartGroup", Description = "TargetDeleteSmartGroup")]
    [CommandAttribute("removesmartgroup", Alias = "delete smartgroup")]
    [CommandConstants(MinParamNumber = 1, Options = new string[] { LUMP })]
    [CommandAttribute("deletesmartgroup", Alias = "delete smartgroup")]
    [CommandAttribute("del smartgroup", Alias = "delete smartgroup")]
    [CommandAttribute("delsmartgroup", Alias = "delete smartgroup")]
    internal class DeleteSmartGroup : CommandBase
    {
        private const string GROUPPATH = "GroupPath";
        private const string LUMP = "-lump";
		private const string PARAM = "Parameter";
		
        private string groupPath;
        private bool isLump;
		
        private CultureInfo culture = CultureInfo.CurrentCulture;
		
		/// <summary>
		/// パラメータを解析します。
		/// </summary>
		/// <param name="args">パラメータ</param>
		/// <returns>解析に成功した場合はtrueを返します。</returns>
        protected override bool ParseParams(string[] args)
        {
            // An empty positional list is reported as the group path being missing.
            if (CommandParams.Length <= 0)
            {
                this.ParameterCheckErrorString = string.Format(this.culture, Resource.NotOmissible, GROUPPATH);
                return false;
            }

            // The path must split on ':' into exactly two parts; a path with no colon or with two
            // colons is rejected.
            string[] tmp = CommandParams[0].Split(':');
            if (tmp.Length != 2)
            {
                this.ParameterCheckErrorString = string.Format(this.culture, Resource.FormatError, GROUPPATH, CommandParams[0]);
                return false;
            }

            // -lump is a bare switch: writing any value after it is an error rather than being
            // ignored.
            if (OptionParamTable.ContainsKey(LUMP)) {
				if (OptionParamTable[LUMP].Length != 0) {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, PARAM, LUMP);
                    return false;
				}
			}
            // Slashes become backslashes before the path is sent, in the same way as in the other
            // smart group commands.
            this.groupPath = CommandParams[0].Replace('/', '\\');
            // The flag is true only when the -lump switch was written.
            this.isLump = OptionParamTable.ContainsKey(LUMP);

            return true;
        }

		/// <summary>
		/// スマートグループの削除処理を行います。
		/// </summary>
		/// <returns>処理結果から作成される文字列を返します。</returns>
        protected override string Invoke()
        {
            // The result is returned as null, so nothing is printed on success.
            Context.Instance.Proxy.DeleteSmartGroupEx(this.groupPath, this.isLump);

            return null;
        }
    }
}
