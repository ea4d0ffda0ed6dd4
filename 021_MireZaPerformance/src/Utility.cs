using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;


namespace MireZa.Performance
{
	/// <summary>
	/// This class is used to preserve checking method of input parameters.
	/// </summary>
	public class Utility
	{
        /// <summary>
        /// Group 1 is everything before the first '='. Group 2 is the rest, which may hold further
        /// '=' or be empty.
        /// </summary>
        public static string pattern = "([^=]+)=(.*)";
        public static Regex _RegexParameter = new Regex(pattern,
           RegexOptions.IgnoreCase);

        /// <summary>
        /// Translate statistical method string to StatisticalMethod type.
        /// </summary>
        /// <param name="statisticalMethod">statistical method string</param>
        /// <returns>Rsc_Perf_StatisticalMethod_e</returns>
        public static StatisticalMethod ConvertStatisticalMethod(string statisticalMethod)
        {
            // The order of the if chain maps StatisticMethod[0..6] to the enum values, so
            // reordering that array changes the meaning.
            if (string.Compare(statisticalMethod, CommandConst.StatisticMethod[0], true) == 0)
            {
                return StatisticalMethod.Latest;
            }
            else if (string.Compare(statisticalMethod, CommandConst.StatisticMethod[1], true) == 0)
            {
                return StatisticalMethod.Average;
            }
            else if (string.Compare(statisticalMethod, CommandConst.StatisticMethod[2], true) == 0)
            {
                return StatisticalMethod.Max;
            }
            else if (string.Compare(statisticalMethod, CommandConst.StatisticMethod[3], true) == 0)
            {
                return StatisticalMethod.Min;
            }
            else if (string.Compare(statisticalMethod, CommandConst.StatisticMethod[4], true) == 0)
            {
                return StatisticalMethod.Count;
            }
            else if (string.Compare(statisticalMethod, CommandConst.StatisticMethod[5], true) == 0)
            {
                return StatisticalMethod.Sum;
            }
            else if(string.Compare(statisticalMethod, CommandConst.StatisticMethod[6], true) == 0)
            {
                return StatisticalMethod.Cumulative;
            }
            else
            {
                // Unknown names throw a plain Exception, which the caller must catch to report a
                // bad statistic.
                throw new Exception();
            }
        }

        /// <summary>
        /// Translate string to the type of DateTime.
        /// </summary>
        /// <param name="strDateTime">time string</param>
        /// <returns>DateTime</returns>
        public static DateTime ConvertDateTime(string strDateTime)
        {
            // DateTime.Parse uses the current culture, so the date formats accepted depend on the
            // machine's locale.
            DateTime tempDateTime = DateTime.Parse(strDateTime);
            RmTime.CheckDateTime(tempDateTime, "");
            return tempDateTime;
        }

        /// <summary>
        /// Translate string to the type of TimeSpan.
        /// </summary>
        /// <param name="strTimeSpan">timespan string</param>
        /// <returns>TimeSpan</returns>
        public static TimeSpan ConvertTimeSpan(string strTimeSpan)
        {
            TimeSpan tempDateTime = TimeSpan.Parse(strTimeSpan);
            RmTime.CheckTimeSpan(tempDateTime, "");
            return tempDateTime;
        }

        /// <summary>
        /// Analysis command line string into part of the command, subcommand and options.
        /// </summary>
        /// <param name="lineString">c command line string</param>
        /// <returns>the results of its command parameters obtaining from analysizing the command line</returns>
        public static Dictionary<string, string> AnalyzeParameter(string lineString)
        {

            // Matches may run on over separators, because group 2 takes the rest of the input, so
            // the line yields at most one pair.
            MatchCollection mc = _RegexParameter.Matches(lineString);
            Dictionary<string, string> parameterAndArgument = new Dictionary<string, string>();
            foreach (Match m in mc)
            {
                // Dictionary.Add throws if the same key appears twice.
                parameterAndArgument.Add(m.Groups[1].Value, m.Groups[2].Value);
            }
            return parameterAndArgument;
        }

        #region Console Format
        private static int GetTrueLength(string str)
        {
            int result = 0;
            string tempOneChar = string.Empty;
            int asciiCode;

            for (int i = 0; i < str.Length; i++)
            {
                tempOneChar = str.Substring(i, 1);
                // A char is never negative, so only values above 127 count as double width.
                asciiCode = System.Convert.ToChar(tempOneChar);

                // 小于或等于127为ASCII常用可视范围
                if (asciiCode < 0 || asciiCode > 127)
                {
                    // Each non-ASCII character is counted as two console columns. This is an
                    // estimate for wide glyphs.
                    result += 2;
                }
                else
                {
                    result++;
                }
            }
            return result;
        }

        /// <summary>
        /// maximum TrueLength
        /// </summary>
        public static int maxTrueLength = 27;

        /// <summary>
        /// fill in blanks for command head.
        /// </summary>
        /// <param name="originalStr">indicator name</param>
        /// <returns>return filled-in string</returns>
        public static string PadRight(string originalStr)
        {
            int tempLength = GetTrueLength(originalStr);
            // Strings already 27 columns wide or more are returned unpadded. For example, "abc"
            // gets 24 spaces.
            for (int i = 0; i < maxTrueLength - tempLength; i++)
            {
                originalStr += ' '.ToString();
            }

            return originalStr;
        }
        #endregion

	}
}
