/*
 * Lists the smart groups that the proxy enumerates for a group path. ParseParams checks that the
 * path contains exactly one colon and reads the valueless -detail switch. Invoke builds one
 * key/value record per group (name, parent path and supported operation) and passes it to
 * ShowUtility.ShowData with a record number that starts at 1. With -detail, each record also gets
 * a Condition field: text produced by walking the group's condition tree recursively in
 * showSmartGroupCondition, which writes one formatted line per node.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.SmartGroup
{
    /// <summary>
    /// スマートグループの表示処理を行うクラスです。
    /// </summary>
    [Command("lssmartgroup", Alias = "show smartgroup")]
    [Command("showsmartgroup", Alias = "show smartgroup")]
    [Command("ls smartgroup", Alias = "show smartgroup")]
    [CommandAttribute("show smartgroup", Help = "COMMANDShowSmartGroup", Description = "TargetShowSmartGroup")]
    [CommandConstants(MinParamNumber = 1, Options = new string[] { DETAIL })]
    internal class ShowSmartGroup : CommandBase
    {
        private const string GROUPPATH = "GroupPath";
        private const string DETAIL = "-detail";
        private const string PARAM = "Parameter";
        // The mode is never changed in this class, so ShowData always receives an empty string.
        private string mode = "";
        private string groupPath;
        private bool isDetail;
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
                this.ParameterCheckErrorString = string.Format(this.culture, Resource.NotOmissible, "GroupPath");
                return false;
            }

            // As in the other smart group commands, the path must split on ':' into exactly two
            // parts.
            string[] tmp = CommandParams[0].Split(':');
            if (tmp.Length != 2)
            {
                this.ParameterCheckErrorString = string.Format(this.culture, Resource.FormatError, "GroupPath", CommandParams[0]);
                return false;
            }

            if (OptionParamTable.ContainsKey(DETAIL))
            {
                // -detail is a bare switch, and any value written after it is rejected.
                if (OptionParamTable[DETAIL].Length != 0)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, PARAM, DETAIL);
                    return false;
                }
            }
            this.groupPath = CommandParams[0].Replace('/', '\\');
            this.isDetail = OptionParamTable.ContainsKey(DETAIL);

            return true;
        }

        /// <summary>
        /// スマートグループの表示処理を行います。
        /// </summary>
        /// <returns>処理結果から作成される文字列を返します。</returns>
        protected override string Invoke()
        {
            // These key lists decide which fields ShowData prints and in what order. The detail
            // list is the normal list with Condition added at the end.
            List<string> LongOutputKeyList = new List<string>(new string[] { "SmartGroupName", "GroupPath", "SupportedOperations"});
            List<string> DetailOutputKeyList = new List<string>(new string[] { "SmartGroupName", "GroupPath", "SupportedOperations", "Condition" });
            // Records are numbered from 1, and the number goes up by one per group in enumeration
            // order.
            int recordCount = 1;

            IList<ZenvoNor.Model.SmartGroupDetail> groupList
                = new List<ZenvoNor.Model.SmartGroupDetail>(Context.Instance.Proxy.EnumerateSmartGroup(groupPath));

            foreach (SmartGroupDetail item in groupList)
            {
                Dictionary<string, string> outData = new Dictionary<string, string>();

                // スマートグループ名
                outData["SmartGroupName"] = item.Group.Name;
                // スマートグループパス
                outData["GroupPath"] = item.ParentPath;
                // 実行可能な操作
                string operation = "None";
                // "Modify" is shown only when the ModifySupported bit is set in the group's
                // capability; every other combination shows "None".
                if ((item.Group.NodeCapability != NodeCapability.None) && (item.Group.NodeCapability & NodeCapability.ModifySupported) == NodeCapability.ModifySupported)
                {
                    operation = "Modify";
                }
                outData["SupportedOperations"] = operation;

                if (this.isDetail)
                {
                    // 変更条件
                    StringBuilder tmpSBuilder = new StringBuilder();
                    // A group without a condition gets an empty Condition field instead of being
                    // skipped.
                    if (item.Condition != null)
                    {
                        // The top node starts at depth 0, so it has no indent.
                        tmpSBuilder = showSmartGroupCondition(item.Condition, 0, tmpSBuilder);
                    }
                    outData["Condition"] = tmpSBuilder.ToString();

                    //結果表示
                    ShowUtility.ShowData(this.mode, outData, DetailOutputKeyList, recordCount.ToString());
                }
                else
                {
                    //結果表示
                    ShowUtility.ShowData(this.mode, outData, LongOutputKeyList, recordCount.ToString());
                }

                recordCount++;
            }
            // One blank line is written after all records, even when no group was found.
            Console.WriteLine();

            return null;
        }

        /// <summary>
        /// スマートグループの変更条件の情報を整形します。
        /// </summary>
        /// <param name="condition">スマートグループ変更条件</param>
        /// <param name="nestIndex">階層（インデックス）</param>
        /// <param name="outData">整形されたスマートグループ変更条件の情報</param>
        /// <returns>整形されたスマートグループ変更条件の情報</returns>
        private StringBuilder showSmartGroupCondition(SmartGroupCondition condition, int nestIndex, StringBuilder outData)
        {
            // Builds the text depth-first: each node appends its own line, then its children are
            // handled at nestIndex + 1. Every call writes into the same StringBuilder, which is
            // why the recursive calls can ignore the return value.
            string line = "";
            if (condition != null)
            {
                string indentString = "";
                // 2行目以降はインデント
                if (nestIndex >= 1)
                {
                    indentString = "                         ";
                    for (int i = 0; i < nestIndex; i++)
                    {
                        indentString += "    ";
                    }
                }

                // A node with a join type is printed only as its join name in double brackets,
                // such as "[[X]]", and any child conditions follow on deeper lines.
                if (condition.JoinType != ConditionJoinType.None)
                {
                    line = string.Format("{0}[[{1}]]", indentString, condition.JoinType.ToString());
                }
                else
                {
                    // ターゲットと式を取得
                    string target = condition.TargetType.ToString();
                    string formula = condition.FormulaType.ToString();
                    string value = condition.FormulaValue.ToString();

                    if (condition.TargetType == ConditionTargetType.SensorCurrentStatus)
                    {
                        target = "SensorCurrentStatus";
                    }

                    // The BeginWith formula is shown as "BeginsWith", and the Warning sensor
                    // status is shown as "WarningOrCritical".
                    if (condition.FormulaType == ConditionFormulaType.BeginWith)
                    {
                        formula = "BeginsWith";
                    }

                    if (condition.TargetType == ConditionTargetType.SensorCurrentStatus && value == SensorStatus.Warning.ToString())
                    {
                        value = "WarningOrCritical";
                    }
                    else if (condition.TargetType == ConditionTargetType.ServiceStartDate || condition.TargetType == ConditionTargetType.ServiceEndDate)
                    {
                        // The stored date is taken as UTC: its fields are copied into a DateTime
                        // of Kind Utc, which is then converted to local time for display.
                        DateTime value_datetime = Convert.ToDateTime(condition.FormulaValue.ToString());
                        DateTime value_datetime_utc = new DateTime(value_datetime.Year, value_datetime.Month, value_datetime.Day, value_datetime.Hour, value_datetime.Minute, value_datetime.Second, value_datetime.Millisecond, DateTimeKind.Utc);
                        value_datetime_utc = value_datetime_utc.ToLocalTime();
                        // The flag is set when the local time sits at the day boundary that
                        // CreateSmartGroup writes: 00:00:00 for a start date, or 23:59:59 for an
                        // end date. Milliseconds are not checked.
                        bool flag_85_changed_pattern = false;
                        if (condition.TargetType == ConditionTargetType.ServiceStartDate && value_datetime_utc.Hour == 0 && value_datetime_utc.Minute == 0 && value_datetime_utc.Second == 0)
                        {
                            flag_85_changed_pattern = true;
                        }
                        else if (condition.TargetType == ConditionTargetType.ServiceEndDate && value_datetime_utc.Hour == 23 && value_datetime_utc.Minute == 59 && value_datetime_utc.Second == 59)
                        {
                            flag_85_changed_pattern = true;
                        }

                        // A boundary value is shown as a short date only, and any other value is
                        // shown as a full date and time, both in the current culture.
                        if (flag_85_changed_pattern)
                        {
                            value = value_datetime_utc.ToShortDateString();
                        }
                        else
                        {
                            value = value_datetime_utc.ToString();
                        }
                    }

                    // The target is left-aligned and padded to 70 characters, including the
                    // indent, and the formula to 20, so deeper nodes have less room before the
                    // formula column.
                    line = string.Format("{0, -70}{1, -20}{2}", indentString + target, formula, value);
                }
                outData.AppendLine(line);

                // Child conditions are rendered in array order, each at one level deeper than this
                // node.
                if (condition.ConditionList != null && condition.ConditionList.Length > 0)
                {
                    for (int i = 0; i < condition.ConditionList.Length; i++)
                    {
                        // 変更条件
                        showSmartGroupCondition(condition.ConditionList[i], nestIndex + 1, outData);
                    }
                }
            }

            // The same builder that was passed in is returned.
            return outData;
        }
    }
}
