/*
 * Updates one dependency setting from a command line: a single positional parameter names the
 * setting, and the options -name, -enabled, -auto and -weak say what to change. ParseParams must
 * run before Invoke, because it validates the options and stores them in fields that Invoke reads.
 * Each flag option takes either one four-digit 1/0 string, which replaces the whole value, or one
 * or more signed tokens such as "+u-reboot", which set or clear single bits of the current value.
 * Invoke fetches the current setting, applies the changes and sends the whole object back through
 * the proxy.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using ZenvoNor.Tools.Dependency;

namespace ZenvoNor.Tools.Dependency {
    /// <summary>コマンド[update dependency-setting]を表します。</summary>
    [Command("update dependency-setting", Alias = "dependency update-setting")]
    [Command("dependency update-setting", Help = "COMMANDDependencyUpdateSetting", Description = "TargetDependencyUpdateSetting")]
    [CommandConstants(MinParamNumber = 3, MaxParamNumber = 18, Options = new string[] { "-name", "-enabled", "-auto", "-weak" })]
    internal class DependencyUpdateSetting : DependencyCommandBase {
        // The first character, '1', is the digit that turns an operation on in the four-digit
        // form.
        private const string flgOnOff = "10";
        // A token starting with the first character, '+', sets its operation; any other sign,
        // which can only be '-', clears it.
        private const string opOnOff = "+-";
        private const string opStartup = "startup|u";
        private const string opShutdown = "shutdown|d";
        private const string opReboot = "reboot|r";
        private const string opEvacuate = "evacuate|e";
        // Digit positions map to startup, shutdown, reboot and evacuate, in that order.
        private const string regexFormatFlag = "^[10]{4}$";
        // One or more signed tokens with no separator, for example "+u-reboot" or "-e".
        private const string regexFormatOperator = "^([+-](startup|u|shutdown|d|reboot|r|evacuate|e))+$";
        private const string regexStartup = "^(startup|u)$";
        private const string regexShutdown = "^(shutdown|d)$";
        private const string regexReboot = "^(reboot|r)$";
        private const string regexEvacuate = "^(evacuate|e)$";

        private string dependencyName;
        private string newName;
        private string[] enabled;
        private string[] auto;
        private string[] weak;

        /// <summary>
        /// パラメータを解析します。
        /// </summary>
        /// <param name="args">コマンド入力文字列。</param>
        protected override bool ParseParams(string[] args) {
            // Exactly one positional parameter, the dependency name, is accepted; everything else
            // must come in as options.
            if (this.CommandParams.Length != 1) {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            this.dependencyName = this.CommandParams[0];

            foreach(var target in this.OptionParamTable.Keys) {
                // An option given with no value is rejected before its type is checked.
                if (this.OptionParamTable[target].Length < 1) {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", target);
                    return false;
                }

                switch (target) {
                    case "-name":
                        // Only the first value is used as the new name; any further values are
                        // ignored.
                        this.newName = this.OptionParamTable[target][0];
                        break;
                    case "-enabled":
                        this.enabled = this.OptionParamTable[target];
                        if (!CheckOptionFlagFormat(target, this.enabled)) {
                            return false;
                        }
                        break;
                    case "-auto":
                        this.auto = this.OptionParamTable[target];
                        if (!CheckOptionFlagFormat(target, this.auto)) {
                            return false;
                        }
                        break;
                    case "-weak":
                        this.weak = this.OptionParamTable[target];
                        if (!CheckOptionFlagFormat(target, this.weak)) {
                            return false;
                        }
                        break;
                    default:
                        // Any option key other than the four handled here fails the parse.
                        this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", target);
                        return false;
                }
            }

            return true;
        }

        private bool CheckOptionFlagFormat(string optionName, string[] optionValues) {
            // The four-digit form is only accepted as a single value; with several values each one
            // must be in the signed-token form.
            if (optionValues.Length == 1) {
                if (IsMatch(optionValues[0], regexFormatFlag)) {
                    return true;
                }
                if (IsMatch(optionValues[0], regexFormatOperator)) {
                    return true;
                }
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", optionName + ":" + optionValues[0]);
                return false;
            }

            foreach (var item in optionValues) {
                if (!IsMatch(item, regexFormatOperator)) {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", optionName + ":" + item);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 依存関係設定を更新します。
        /// </summary>
        protected override string Invoke() {
            this.Logger.StartMessage();

            // The changes below are made on this fetched object, so any field not named by an
            // option is sent back unchanged.
            var current = this.GetDependencySetting(this.dependencyName);

            // A missing or empty -name keeps the current name.
            if (!string.IsNullOrEmpty(newName)) {
                current.Name = newName;
            }
            if (enabled != null) {
                current.Enabled = GetNewFlagValue(enabled, current.Enabled);
            }
            if (auto != null) {
                current.AutoDependency = GetNewFlagValue(auto, current.AutoDependency);
            }
            if (weak != null) {
                current.WeakDependency = GetNewFlagValue(weak, current.WeakDependency);
            }
            
            Context.Instance.Proxy.UpdateDependencySetting(current);
 
            this.Logger.CompleteMessage();

            // Returns null, so the command prints nothing beyond the logger messages.
            return null;
        }

        private Model.DependencyOperationType GetNewFlagValue(string[] optionValues, Model.DependencyOperationType current){
            if (optionValues.Length == 1) {
                if (IsMatch(optionValues[0], regexFormatFlag)) {
                    return ParseFormatFlag(optionValues[0]);
                }
                // A single signed-token value is applied on top of the current value rather than
                // replacing it.
                return ParseFormatOperator(optionValues[0], current);
            }

            // Several values are applied left to right, each starting from the previous result;
            // for example "+u" then "-u" leaves startup cleared.
            var ret = current;
            foreach (var item in optionValues) {
                ret = ParseFormatOperator(item, ret);
            }
            return ret;
        }


        private Model.DependencyOperationType ParseFormatFlag(string s) {
            var ret = Model.DependencyOperationType.None;
            // For "1010" this gives Startup | Reboot, and every operation whose digit is '0' stays
            // off.
            if (s[0] == flgOnOff[0]) ret |= Model.DependencyOperationType.Startup;
            if (s[1] == flgOnOff[0]) ret |= Model.DependencyOperationType.Shutdown;
            if (s[2] == flgOnOff[0]) ret |= Model.DependencyOperationType.Reboot;
            if (s[3] == flgOnOff[0]) ret |= Model.DependencyOperationType.Evacuate;
            return ret;
        }

        private Model.DependencyOperationType ParseFormatOperator(string s, Model.DependencyOperationType current) {
            var ret = current;
            // The pattern becomes "[+-][^+-]+", so "+u-shutdown" splits into the matches "+u" and
            // "-shutdown".
            foreach (Match m in this.Matches(s, string.Format("[{0}][^{0}]+", opOnOff))) {
                var op = m.Value.Substring(1);
                // A name outside the four groups yields None, which leaves the value unchanged
                // whether it is set or cleared.
                var target = IsMatch(op, regexStartup) ? Model.DependencyOperationType.Startup
                    : IsMatch(op, regexShutdown) ? Model.DependencyOperationType.Shutdown
                    : IsMatch(op, regexReboot) ? Model.DependencyOperationType.Reboot
                    : IsMatch(op, regexEvacuate) ? Model.DependencyOperationType.Evacuate
                    : Model.DependencyOperationType.None;

                if (m.Value[0] == opOnOff[0]) {
                    ret |= target;
                }
                else {
                    // Clears only the bit of this operation, keeping all other bits from earlier
                    // tokens or the current value.
                    ret &= ~target;
                }
            }

            return ret;
        }


        // IgnoreCase lets "+U" or "-Reboot" pass validation and parsing alike.
        private bool IsMatch(string input, string pattern) {
            return System.Text.RegularExpressions.Regex.IsMatch(input, pattern, RegexOptions.IgnoreCase);
        }
        private MatchCollection Matches(string input, string pattern) {
            return System.Text.RegularExpressions.Regex.Matches(input, pattern, RegexOptions.IgnoreCase);
        }


    }
}
