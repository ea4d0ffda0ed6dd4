namespace MireZa.Performance
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>This class provides functions to data collection of new performance monitoring mechanism.</summary>
    public class ScriptDataGatheringUtility
    {
        /// <summary>
        /// Command target value - local script monitor for PVM
        /// </summary>
        public const string LocalScriptPVMTarget = "pvm";

        /// <summary>
        /// Command target value - local script monitor for OS
        /// </summary>
        public const string LocalScriptSysmonTarget = "sysmon";

        /// <summary>
        /// Regular expression parameter
        /// </summary>
        public static Regex _RegexParameter = new Regex(ServiceRegistry.DefaultData.ScriptParameterMatchRegex, RegexOptions.IgnoreCase);

        /// <summary>
        /// System monitoring target character to trim
        /// </summary>
        public static Char[] trimSysmonTargetChars = new Char[] { ' ', '\\' };

        /// <summary>
        /// Performance monitoring target character to trim 
        /// </summary>
        public static Char[] trimPVMTargetChars = new Char[] { ' ', '\\', '/' };

        /// <summary>
        /// Regular expression line
        /// </summary>
        public static Regex _RegexLine = new Regex(@"^\s*(@metric).*", RegexOptions.IgnoreCase | RegexOptions.Multiline);

        /// <summary>
        /// Regular expression CRLF
        /// </summary>
        public static Regex _RegexCRLF = new Regex(@"[\r\n]*");

        /// <summary>
        /// Regular expression data
        /// </summary>
        public static Regex _RegexData = new Regex(@"\d+(\.\d+)?(e[+-]\d+)?", RegexOptions.IgnoreCase);

        /// <summary>
        /// Regular expression 
        /// </summary>
        public static Regex _RegexSuccessLine = new Regex(@"^\s*@metric\s*" + _RegexData.ToString(), RegexOptions.IgnoreCase);

        /// <summary>
        /// Get the parameter information from performance data gathering script line.
        /// </summary>
        /// <param name="lineString">Performance data gathering script line</param>
        /// <returns>parameter information</returns>
        public static Dictionary<string, string> AnalyzeParameter(string lineString)
        {
            MatchCollection matchParameter = _RegexParameter.Matches(lineString);
            return AnalyzeParameter(matchParameter);
        }
        /// <summary>
        /// Get the parameter information from performance data gathering script line.
        /// </summary>
        /// <param name="matchCollection">Match collection</param>
        /// <returns>parameter information</returns>
        private static Dictionary<string, string> AnalyzeParameter(MatchCollection matchCollection)
        {
            // Only "key=value" fields with a non-empty key are kept. Keys are trimmed and
            // lowercased, and the first occurrence of a duplicate key wins.
            Dictionary<string, string> ret = new Dictionary<string, string>();

            foreach (Match field in matchCollection)
            {
                string parameter = field.Value;
                int pos = parameter.IndexOf('=');
                if (pos > 0)
                {
                    string key = parameter.Substring(0, pos);
                    key = key.Trim();
                    key = key.ToLower();

                    string value = parameter.Substring(pos + 1);
                    value = value.Trim();
                    // One surrounding quote is removed at each end. A closing quote preceded by a
                    // backslash is kept, because it is escaped.
                    if (value.StartsWith("\""))
                    {
                        value = value.Substring(1);
                    }
                    if (value.EndsWith("\"") && !value.EndsWith("\\\""))
                    {
                        value = value.Substring(0, value.Length - 1);
                    }
                    value = value.Trim();
                    value = Escape(value);

                    if (!ret.ContainsKey(key))
                    {
                        ret.Add(key, value);
                    }
                }
            }

            return ret;
        }

        private static string Escape(string value)
        {
            // Unescaping happens after the quotes are trimmed, so an escaped quote at the end
            // survives as a literal quote.
            value = value.Replace("\\\"", "\"");
            value = value.Replace("\\=", "=");

            return value;
        }
    }
}
