/*
 * Implements the "monitoringprofile set" command in two steps. ParseParams resolves the group
 * path, an optional host and the profile, then fills the profile's ExtendedParameters with the
 * connection settings. Invoke sends the prepared profile to the proxy. The three fields carry
 * state from ParseParams to Invoke, so Invoke relies on ParseParams having returned true. There
 * are three modes: -delete fetches the group's current profile and flags it for takeover, -disable
 * builds a blank disabled profile, and otherwise a named profile is looked up. The last two then
 * go through the -ip, -port, -account and -p checks, which apply defaults when an option is
 * absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvoNor.Tools.Util;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;
using System.Net;

namespace ZenvoNor.Tools.Profile
{
    [ConcealLog(Options = new String[] { "-p" })]
    [Command("monpf set", Alias = "monitoringprofile set")]
    [CommandConstants(MinParamNumber = 2, Options = new string[] { "-host", "-ip", "-port", "-account", "-p", "-delete", "-disable" })]
    [Command("monitoringprofile set", Help = "COMMANDMonitoringProfileSet", Description = "TargetMonitoringProfileSet")]
    class MonitoringProfileSet : CommandBase
    {
        // Set by ParseParams and sent by Invoke; it comes from the proxy, or is built fresh for
        // -disable.
        private MonitoringProfile profile = null;
        private ServerGroup group = null;
        // Non-null only when -host was given and resolved; Invoke then targets this host instead
        // of the group.
        private ServerDefinition host = null;

        #region オーバーライドメソッド
        /// <summary>
        /// コマンドのパラメータを解析し、グループ、ホスト、プロファイルを抽出します。
        /// </summary>
        protected override bool ParseParams(string[] args)
        {
            // CompleteMessage is logged only on the success path at the end, so every early false
            // return skips it.
            Logger.StartMessage();
            //
            // パラメータ数のチェック
            //
            if (CommandParams.Length < 1)
            {
                // "Path"は省略できません。
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "Path");
                return false;
            }
            
            // パス指定のチェック
            // ＜Path＞
            // パス文字列
            // ・Path文字列は[/系統名(TargetGroupView)/サーバグループ名／サーバグループ名]の構文で記述する
            // ・最初のスラッシュは省略可とする

            // 系統名は[TargetGroupView]で固定とする
            // 系統名が未指定はエラー

            // Path解析
            try
            {
                ViewType viewType;
                // Slashes are turned into backslashes before resolution, e.g.
                // "/TargetGroupView/A/B" becomes "\TargetGroupView\A\B"; only a GroupView path is
                // accepted.
                string path = ZenvoNor.Tools.Util.Utility.GetFullPath(CommandParams[0].Replace('/', '\\'), ViewType.GroupView, out viewType);
                if (viewType != ViewType.GroupView || string.IsNullOrEmpty(path))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Path", CommandParams[0]);
                    return false;
                }
                group = ZenvoNor.Tools.Util.Utility.GetGroupFromPath(path);
            }
            catch
            {
            }

            // Exceptions from path resolution are swallowed by the empty catch, so both an
            // unresolvable path and a failed lookup end here with ValueUnKnown.
            if (group == null)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ValueUnKnown, "Path", CommandParams[0]);
                return false;
            }
            // Category-type groups cannot carry a profile through this command.
            if (group.Type == ServerGroupType.Category)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", ServerGroupType.Category.ToString());
                return false;
            }

            if (OptionParamTable.ContainsKey("-host"))
            {
                // On a null result parsing stops here, and this method sets no
                // ParameterCheckErrorString of its own.
                host = GetHost(group);
                if (host == null)
                {
                    return false;
                }
            }
            //
            // オプション指定のチェック
            // ＜ProfileName＞
            // 1 プロファイル名
            // ・”ー”または”－-disable"で明示指定しない限り、設定対象と認識
            //

            if (OptionParamTable.ContainsKey("-delete") && OptionParamTable.ContainsKey("-disable"))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, "-delete", "-disable");
                return false;
            }
            // "-delete"オプションが指定されている場合
            
            //プロファイルは指定できない
            if (OptionParamTable.ContainsKey("-delete") && CommandParams.Length > 1)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, "-delete", "ProfileName");
                return false;
            }
            //-hostオプションとの組み合わせ以外はエラー
            if (OptionParamTable.ContainsKey("-delete") && !OptionParamTable.ContainsKey("-host") && OptionParamTable.Keys.Count > 1)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, "-delete", GetKeyList(OptionParamTable, "-delete"));
                return false;
            }
            //-deleteオプションで引数が指定できません

            if (OptionParamTable.ContainsKey("-delete") && OptionParamTable["-delete"].Length >= 1)
            {
                ParameterCheckErrorString = Resource.ParameterNumberError;
                return false;
            }
            if (OptionParamTable.ContainsKey("-delete"))
            {
                // The group's current profile is fetched even when -host was given, and marked for
                // takeover. Returning here skips the -ip/-port/-account/-p handling, so the
                // profile is sent to the host or group unchanged apart from the flag.
                profile = Context.Instance.Proxy.GetMonitoringProfile(ElementType.ServerGroup, group.Identifier);
                profile.TakeOverFlag = true;
                return true;
            }
            
            // "-disable"オプションが指定されている場合

            //プロファイルは指定できない
            if (OptionParamTable.ContainsKey("-disable") && CommandParams.Length > 1)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, "-disable", "ProfileName");
                return false;
            }
            //-disableオプションで引数が指定できません
            if (OptionParamTable.ContainsKey("-disable") && OptionParamTable["-disable"].Length >= 1)
            {
                ParameterCheckErrorString = Resource.ParameterNumberError;
                return false;
            }
            if (OptionParamTable.ContainsKey("-disable"))
            {
                // The -disable path does not return, so the blank connection values set below are
                // later overwritten by the -ip, -port, -account and -p handling or their defaults.
                profile = new MonitoringProfile();
                // enabled = false(定義を使用しない)にする
                profile.Enabled = false;
                profile.TakeOverFlag = false;
                profile.Name = "";
                profile.Description = "";
                profile.ExtendedParameters = new Dictionary<string, string>();
                profile.ExtendedParameters.Add("SysmonPerfManagerName", string.Empty);
                profile.ExtendedParameters.Add("SysmonPerfPortNo", string.Empty);
                profile.ExtendedParameters.Add("SysmonPerfAccountName", string.Empty);
                profile.ExtendedParameters.Add("SysmonPerfUpdatePassword", false.ToString());
                
            }

            // "-disable"が指定されていない場合
            if (!OptionParamTable.ContainsKey("-disable"))
            {
                //プロファイル名省略不可
                if (CommandParams.Length < 2)
                {
                    // "ProfileName"は省略できません
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "ProfileName");
                    return false;
                }
                // Exactly two positional parameters are required here: the path and one profile
                // name.
                if (CommandParams.Length >= 3)
                {
                    // "ProfileName"の値:[Value]は複数指定できません 。
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "ProfileName", CommandParams[2]);
                    return false;
                }

                // Profile names are compared case-insensitively, and the first match wins; no
                // match leaves profile null.
                foreach (MonitoringProfile p in Context.Instance.Proxy.EnumerateAvailableMonitoringProfile(group.Identifier, ElementType.ServerGroup))
                {
                    if (p.Name.ToLower() == CommandParams[1].ToLower())
                    {
                        profile = p;
                        break; 
                    }
                }
            }

            // Only the named-profile path can reach this with null, so CommandParams[1] is known
            // to exist.
            if (profile == null)
            {
                // "ProfileName":([ProfileName])の値が不正です。
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "ProfileName", CommandParams[1]);
                return false;
            }
 
            // Evaluated on the chosen profile before the options are read; true makes both
            // -account and -p mandatory below.
            bool isNotOmissibleAccountAndPassword = CheckNotOmissibleAccountAndPassword(profile);

            // Cleared because only -delete, which already returned, sends a profile with takeover
            // set.
            profile.TakeOverFlag = false;
            //
            // IPアドレス指定のチェック
            // ＜IPアドレス＞
            // 1 IPアドレスｘｘｘ.ｘｘｘ.ｘｘｘ.ｘｘｘまたは「-」
            // ・”ー”または”－-disable"で明示指定しない限り、設定対象と認識
            // ・-p指定時のみ、※-hostを指定しない場合は任意指定（デフォルト127.0.0.1）
            // 
            if (OptionParamTable.ContainsKey("-ip"))
            {
                // -hostと組み合わせ指定不可
                if (host != null)
                {
                    // -ip is only meaningful for a group target; combined with -host it is
                    // rejected.
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, "Host", IP_Address);
                    return false;
                }
                //-ipオプションで引数省略不可
                if (OptionParamTable["-ip"].Length <= 0)
                {
                    // "-ip"は省略できません。
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "-ip", IP_Address);
                    return false;
                }
                //複数指定はエラー
                if (OptionParamTable["-ip"].Length != 1)
                {
                    // -ipは複数指定できません
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, "-ip");
                    return false;
                }
                //不正なIP指定の場合はエラー
                IPAddress address;
                // The raw option text is stored, not the parsed address.
                if (! Utility.IsIPAddress(OptionParamTable["-ip"][0], out address))
                {
                    // "-ip":([IP_Address])の値が不正です。
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-ip", OptionParamTable["-ip"][0]);
                    return false;
                }
                
                // 値があれば設定
                profile.ExtendedParameters["SysmonPerfManagerName"] = OptionParamTable["-ip"][0];
            }
            else
            {
                // When -ip is absent the manager address defaults to loopback, and this also
                // applies when -host is used.
                profile.ExtendedParameters["SysmonPerfManagerName"] = "127.0.0.1";
            }

            //
            // Port指定のチェック
            // ＜Port＞
            // 1 ポート番号(1～65535)または「-」
            // ・”ー”または”－-disable"で明示指定しない限り、設定対象と認識
            // ・-p指定時のみ、-hostを指定しない場合は任意指定（デフォルト26200）
            //
            if (OptionParamTable.ContainsKey("-port"))
            {
                // -hostと組み合わせ指定不可
                if (host != null)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, "Host", "PortNumber");
                    return false;
                }
                //-portオプションで引数省略不可
                if (OptionParamTable["-port"].Length <= 0)
                {
                    // "-port"は省略できません。
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "-port", "PortNumber");
                    return false;
                }
                //複数指定はエラー
                if (OptionParamTable["-port"].Length != 1)
                {
                    // "-port"は複数指定できません。
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, "-port");
                    return false;
                }

                //範囲外指定の場合はエラー
                // ※オプションに指定可能な値はWindowsのポート番号
                int port = 0;
                // A non-numeric value fails here; numeric values are then range-checked, so "0" or
                // "70000" are rejected and "26200" passes.
                if (!int.TryParse(OptionParamTable["-port"][0], out port))
                {
                    // "-port":([Port])の値が不正です。
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-port", OptionParamTable["-port"][0]);
                    return false;
                }
                if (port <= 0 || port > 65535)
                {
                    // "-port":([Port])の値が不正です。
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-port", OptionParamTable["-port"][0]);
                    return false;
                }
                
                // 値があれば設定
                profile.ExtendedParameters["SysmonPerfPortNo"] = OptionParamTable["-port"][0];
            }
            else
            {
                // The default port is stored as a string, like a user-supplied port.
                profile.ExtendedParameters["SysmonPerfPortNo"] = "26200";
            }

            // 
            // アカウント指定のチェック
            // ＜アカウント＞
            // 1 ｘｘｘｘ（NULLは明示的に指定しない限りsetしない）
            // ・”ー”または”－-disable"で明示指定しない限り、設定対象と認識
            //
            bool isNotPassword = false;
            if (OptionParamTable.ContainsKey("-account"))
            {
                //-accountオプションで引数省略不可
                if (OptionParamTable["-account"].Length <= 0)
                {
                    // "-account"は省略できません。
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "-account", "Account");
                    return false;
                }
                //複数指定はエラー
                if (OptionParamTable["-account"].Length != 1)
                {
                    // -accountは複数指定できません
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, "-account");
                    return false;
                }
                // スペースのみの場合エラー
                if (string.IsNullOrEmpty(OptionParamTable["-account"][0].Trim()))
                {
                    // "-account":([account])の値が不正です。
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-account", OptionParamTable["-account"][0]);
                    return false;
                }
                // 長さチェック
                if (OptionParamTable["-account"][0].Length <= 0 || 255 < OptionParamTable["-account"][0].Length)
                {
                    // "-account":([account])の値が不正です。
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-account", OptionParamTable["-account"][0]);
                    return false;
                }
                
                // 値があれば設定
                profile.ExtendedParameters["SysmonPerfAccountName"] = OptionParamTable["-account"][0];
            }
            else
            {
                // An omitted account is an error when the profile holds any direct-access metric.
                if (isNotOmissibleAccountAndPassword)
                {
                    // "Host"を指定時にアクセス方式に監視エージェント,SNMP,ssh,WBEM Serviceが含まれる場合は「"-account"と"-p"」の指定が省略できません
                    ParameterCheckErrorString = Resource.HostNeedsAccessDirectly + Environment.NewLine + Resource.NotOmissibleAccountAndPassword;
                    return false;
                }

                // Records that the account was omitted, so a -p given afterwards is rejected
                // below.
                isNotPassword = true;
                profile.ExtendedParameters["SysmonPerfAccountName"] = "";
            }

            //
            // ユーザパスワードオプションのチェック
            // ＜パスワード＞
            // 1 ｘｘｘｘ（NULLは明示的に指定しない限りsetしない）
            // ・”ー”または”－-disable"で明示指定しない限り、設定対象と認識
            // ・コマンド実行時のログに残さない
            //

            //プロファイルに設定するパスワードを設定
            if (OptionParamTable.ContainsKey("-p"))
            {
                //-pオプションで引数省略不可
                if (OptionParamTable["-p"].Length <= 0)
                {
                    // "-p"は省略できません。
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "-p", "Password");
                    return false;
                }
                //複数指定はエラー
                if (OptionParamTable["-p"].Length != 1)
                {
                    // -pは複数指定できません
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, "-p");
                    return false;
                }

                //NULL文字不可
                if (string.IsNullOrEmpty(OptionParamTable["-p"][0]))
                {
                    // "-p":([Password])の値が不正です。
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-p", OptionParamTable["-p"][0]);
                    return false;
                }

                // スペースのみの場合エラー
                if (string.IsNullOrEmpty(OptionParamTable["-p"][0].Trim()))
                {
                    // "-p":([Password])の値が不正です。
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-p", OptionParamTable["-p"][0]);
                    return false;
                }
                // 長さチェック
                if (OptionParamTable["-p"][0].Length <= 0 || MAXPASSWDLENGTH < OptionParamTable["-p"][0].Length)
                {
                    // "-p":([Password])の値が不正です。
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-p", OptionParamTable["-p"][0]);
                    return false;
                }

                // -accountの値が省略されておりパスワードを入力した場合はエラー
                if (isNotPassword)
                {
                    // ・"-p"は"-account"の値が省略された場合は指定できません。
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "-p", "-account");
                    return false;
                }

                profile.ExtendedParameters["SysmonPerfAccountPassword"] = OptionParamTable["-p"][0];
                // Stored as the text "True"; it tells the receiver to apply the password value
                // above.
                profile.ExtendedParameters["SysmonPerfUpdatePassword"] = true.ToString();
            }
            else
            {
                if (isNotOmissibleAccountAndPassword)
                {
                    // "Host"を指定時にアクセス方式に監視エージェント,SNMP,ssh,WBEM Serviceが含まれる場合は「"-account"と"-p"」の指定が省略できません
                    ParameterCheckErrorString = Resource.HostNeedsAccessDirectly + Environment.NewLine + Resource.NotOmissibleAccountAndPassword;
                    return false;
                }

                profile.ExtendedParameters["SysmonPerfAccountPassword"] = "";
                // Even with no -p, the password is cleared and the update flag is "True", which
                // overrides the "False" the -disable path set earlier.
                profile.ExtendedParameters["SysmonPerfUpdatePassword"] = true.ToString();
            }

            Logger.CompleteMessage();
            return true;
        }

        /// <summary>
        /// コマンドの処理を実行する。
        /// </summary>
        protected override string Invoke()
        {
            Logger.StartMessage();

            // The host takes precedence; without -host the profile goes to the group resolved from
            // the path.
            if (host != null)
            {
                Context.Instance.Proxy.SetMonitoringProfile(ElementType.ServerDefinition, host.Identifier, profile);
            }
            else
            {
                Context.Instance.Proxy.SetMonitoringProfile(ElementType.ServerGroup, group.Identifier, profile);
            }

            Logger.CompleteMessage();
            // No output text; the command reports success only through the absence of an
            // exception.
            return null;
        }
        #endregion

        /// <summary>
        /// アクセス方式に[Agent, SNMP, SSH, WBEM Service]が含まれるかチェックする
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        private bool CheckNotOmissibleAccountAndPassword(MonitoringProfile profile)
        {
            // A profile with no settings has no direct-access metrics, so the account and password
            // stay optional.
            if (profile.MonitoringSettings == null)
            {
                return false;
            }
            
            foreach(MonitoringSetting setting in profile.MonitoringSettings)
            {
                // A single matching metric is enough, e.g. one setting with MetricId 21 makes this
                // return true.
                if (MonitoringProfileCommon.directAccessList.Contains(setting.MetricId))
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>オプションのキー一覧取得</summary>
        /// <param name="param">オプション情報</param>
        /// <param name="exclusionParam">除外する項目名</param>
        /// <returns>キーリスト文字列</returns>
        private string GetKeyList(Dictionary<string, string[]> param, string exclusionParam)
        {
            // Keys are compared case-insensitively against the exclusion and joined with ", ",
            // e.g. {-delete, -ip, -port} minus "-delete" gives "-ip, -port".
            List<string> list = new List<string>();
            foreach (string key in param.Keys)
            {
                if (exclusionParam.ToLower() != key.ToLower())
                {
                    list.Add(key);
                }
            }
            return string.Join(", ", list.ToArray());
        }
    }

}
