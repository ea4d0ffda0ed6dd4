/*
 * Creates a smart group from one positional path plus the -target, -formula, -value and -join
 * options. ParseParams checks the input and stores the normalised values in instance fields;
 * Invoke then passes those fields unchanged to the proxy's CreateSmartGroupEx, so Invoke depends
 * on a ParseParams call that returned true. When the target is a service start or end date, the
 * first value is moved to the start or end of its day and rewritten as a UTC string before it is
 * sent.
 */
using System;
using System.Globalization;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.SmartGroup
{
    /// <summary>
    /// スマートグループの作成処理を行うクラスです。
    /// </summary>
    [Command("add smartgroup", Alias = "create smartgroup")]
    [CommandAttribute("create smartgroup", Help = "COMMANDCreateSmartGroup", Description = "TargetCreateSmartGroup")]
    [CommandAttribute("createsmartgroup", Alias = "create smartgroup")]
    [CommandAttribute("addsmartgroup", Alias = "create smartgroup")]
    [CommandConstants(MinParamNumber = 5, Options = new string[] { TARGET, FORMULA, VALUE, JOIN })]
    internal class CreateSmartGroup : CommandBase
    {
        private const string TARGET = "-target";
        private const string FORMULA = "-formula";
        private const string VALUE = "-value";
        private const string JOIN = "-join";
        private const string SMARTGROUPPATH = "SmartGroupPath";
		private const string PARAM = "Parameter";
		
        private string smartGroupPath;
        private string target;
        private string formula;
        private string[] value;
        private string join;
		
        private CultureInfo culture = CultureInfo.CurrentCulture;

		/// <summary>
		/// パラメータを解析します。
		/// </summary>
		/// <param name="args">パラメータ</param>
		/// <returns>解析に成功した場合はtrueを返します。</returns>
        protected override bool ParseParams(string[] args)
        {
            // An empty positional list is reported as the smart group path being missing, before
            // any option is looked at.
            if (CommandParams.Length <= 0)
            {
                this.ParameterCheckErrorString = string.Format(this.culture, Resource.NotOmissible, SMARTGROUPPATH);
                return false;
            }

            // The path must hold exactly one colon: "a:b" passes, while "ab" and "a:b:c" are both
            // rejected with a format error.
            string[] tmp = CommandParams[0].Split(':');
            if (tmp.Length != 2)
            {
                this.ParameterCheckErrorString = string.Format(this.culture, Resource.FormatError, SMARTGROUPPATH, CommandParams[0]);
                return false;
            }

            // -target is required and must carry at least one value; only its first value is kept
            // below.
            if (!OptionParamTable.ContainsKey(TARGET))
            {
                this.ParameterCheckErrorString = string.Format(this.culture, Resource.OptionError, TARGET);
                return false;
            }

            if (OptionParamTable[TARGET].Length <= 0)
            {
                this.ParameterCheckErrorString = string.Format(this.culture, Resource.IllegalValueError, PARAM, TARGET);
                return false;
            }

            // -formula follows the same rule as -target: it must be present with at least one
            // value, and only the first value is used.
            if (!OptionParamTable.ContainsKey(FORMULA))
            {
                this.ParameterCheckErrorString = string.Format(this.culture, Resource.OptionError, FORMULA);
                return false;
            }

            if (OptionParamTable[FORMULA].Length <= 0)
            {
                this.ParameterCheckErrorString = string.Format(this.culture, Resource.IllegalValueError, PARAM, FORMULA);
                return false;
            }

            // -join is optional, but if it is given it must be followed by a value.
            if (OptionParamTable.ContainsKey(JOIN))
            {
                if (OptionParamTable[JOIN].Length <= 0)
                {
                    this.ParameterCheckErrorString = string.Format(this.culture, Resource.IllegalValueError, PARAM, JOIN);
                    return false;
                }
            }

            // Forward slashes are turned into backslashes, so "x:/a/b" is sent as "x:\a\b".
            this.smartGroupPath = CommandParams[0].Replace('/', '\\');
            this.target = OptionParamTable[TARGET][0];
            this.formula = OptionParamTable[FORMULA][0];
            // When -value is absent an empty array is used, so the Length checks below and the
            // proxy call never receive null.
            this.value = OptionParamTable.ContainsKey(VALUE) ? OptionParamTable[VALUE] : new string[] { };
            this.join = OptionParamTable.ContainsKey(JOIN) ? OptionParamTable[JOIN][0] : "";

            DateTime value_datetime = DateTime.MinValue;
            // The target name is compared in lower case, so "ServiceStartDate" also matches. Only
            // value[0] is rewritten, and a value that does not parse as a date is sent exactly as
            // typed.
            if (this.target.ToLower() == "servicestartdate" && this.value.Length > 0)
            {
                if (DateTime.TryParse(this.value[0], out value_datetime))
                {
                    // Each component is subtracted from itself, which moves the time back to the
                    // start of the same day: a value at 15:30:12.250 becomes 00:00:00.000.
                    value_datetime = value_datetime.AddHours(0 - value_datetime.Hour);
                    value_datetime = value_datetime.AddMinutes(0 - value_datetime.Minute);
                    value_datetime = value_datetime.AddSeconds(0 - value_datetime.Second);
                    value_datetime = value_datetime.AddMilliseconds(0 - value_datetime.Millisecond);
                    // The local-day boundary is converted to UTC and formatted with the current
                    // culture's default pattern, and that text is what the proxy receives.
                    this.value[0] = value_datetime.ToUniversalTime().ToString();
                }
            }
            else if (this.target.ToLower() == "serviceenddate" && this.value.Length > 0)
            {
                if (DateTime.TryParse(this.value[0], out value_datetime))
                {
                    // Each component is shifted to the end of the day without changing the date: a
                    // value at 08:10:05.400 becomes 23:59:59.997.
                    value_datetime = value_datetime.AddHours(23 - value_datetime.Hour);
                    value_datetime = value_datetime.AddMinutes(59 - value_datetime.Minute);
                    value_datetime = value_datetime.AddSeconds(59 - value_datetime.Second);
                    value_datetime = value_datetime.AddMilliseconds(997 - value_datetime.Millisecond);
                    this.value[0] = value_datetime.ToUniversalTime().ToString();
                }
            }

            return true;
        }

		/// <summary>
		/// スマートグループの作成処理を行います。
		/// </summary>
		/// <returns>処理結果から作成される文字列を返します。</returns>
        protected override string Invoke()
        {
            // When -join was not given, an empty string is passed as the join value.
            Context.Instance.Proxy.CreateSmartGroupEx(this.smartGroupPath, this.join, this.target, this.formula, this.value);

            // Returning null means the command prints no result text.
            return null;
        }
    }
}
