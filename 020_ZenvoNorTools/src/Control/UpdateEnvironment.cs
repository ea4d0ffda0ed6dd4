/*
 * Changes environment settings in one of two ways. Given a key and an optional value, ParseParams
 * matches the key case-insensitively against envKeys and validates the value with
 * CheckEnvSettingValue, and Invoke sends the pair through UpdateEnvironmentSettings on
 * Context.Instance.Proxy. Given no parameters and the -maintenance option, Invoke instead runs
 * EnvSettingMaintenanceMode, a console menu that shows, adds or updates, and removes
 * GeneralParameter rows directly in the configuration database. setKey, setValue and mainteMode
 * carry the parse result to Invoke, so ParseParams must run first. Values of keys containing
 * password are replaced by MASK_STRING in debug logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Tools.Control
{
    /// <summary>
    /// 環境設定情報に対する処理を行う
    /// </summary>
    [CommandAttribute("update environment", Help = "COMMANDUpdateEnvironment",
         Description = "TargetUpdateEnvironment")]
    [CommandAttribute("updateenvironment", Alias = "update environment")]
    [CommandConstantsAttribute(Options = new string[] { "-maintenance" },
         MinParamNumber = 0, MaxParamNumber = 2)]
    [ConcealLogAttribute(Original = true)]
    class UpdateEnvironment : CommandBase
    {
        // Printed in debug logs in place of a value whenever the key contains password in any
        // casing.
        private const string MASK_STRING = "****";
        private string setKey;
        private string setValue;
        // True only for the interactive maintenance run; in that case setKey and setValue stay
        // empty.
        private bool mainteMode;

        // Keys accepted on the command line. A typed key is matched ignoring case and replaced by
        // the spelling here before it is validated and sent. Each entry has its own case in
        // CheckEnvSettingValue, so adding a key means adding a case there too, or every value for
        // it is rejected.
        private string[] envKeys = new string[]{
            "VMSDefaultCapacity",
            "VMSRootPassword", 
            "VMDefaultCost", 
            "LunSizeRange",
            "EnableMACAddressRange", 
            "DLogSize",
            "DLogLevel",
            "ULogSize",
            "ULogDay",
            "TempWorkingDir",
            "HidePortalView",
            "MaxLoginAttempts",
            "RescueAccessPoint",
            "RescueAccount",
            "RescuePassword",
            "RescueLatestUpdate",
            "RescueSchema",
            "PeriodicalCollection",
            "ULogDay",
            "UpdateLatestJobInterval",
            "UpdateLatestLogInterval",
            "MonitorInterval",
            "AutoUpdateMaxPeriod",
            "JobResultDisplayPeriod",
            "EnableAutoUpdate",
            "MonitoringInterval",
            "MonitoringType",
            "EnableVMSMonitor",
            "EnablePingMonitoring",
            "PingTimeout",
            "PingRetry",
            "PingSendInterval",
            "EnablePortMonitoring",
            "PortMinThreads",
            "PortMaxThreads",
            "PortConnectRetry",
            "PortConnectTimeout",
            "CommunityName",
            "MappingRetryCount",
            "MappingRetryWait",
            "Mail",
            "SMTPServer",
            "SMTP_port",
            "SMTP_Send_password",
            "SMTP_userName",
            "SMTP_password",
            "SMTP_EnableSsl",
            "MailFrom",
            "MailTo",
            "BmcEnableAliveMonitor",
            "BmcDefaultEnableMonitor",
            "BmcMonitoringInterval",
            "BmcMonitoringSkipInterval",
            "BmcMonitoringRetry",
            "BmcMonitoringRetryInterval",
            "BmcMonitoringThreads",
            "BmcCommandTimeout",
            "BmcMonitoringPolicy",
            "MappingTimeOut",
            "ESMPRO_Password",
            "ESMPRO_Port" };

        #region Override Method
        /// <summary>
        /// パラメータ解析
        /// </summary>
        /// <param name="args">引数 List<string></param>
        /// <returns></returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            // The fields are reset on each parse, so no value from an earlier parse reaches
            // Invoke.
            mainteMode = false;
            setKey = "";
            setValue = "";

            if (CommandParams.Length == 0)
            {
                // Without positional parameters, the run is valid only when -maintenance is given
                // and its OptionParamTable entry has length zero; otherwise the parameter-count
                // error is set and false is returned.
                foreach (string key in OptionParamTable.Keys)
                {
                    if ((key == "-maintenance") && OptionParamTable[key].Length == 0)
                    {
                        mainteMode = true;
                    }
                }
                if (mainteMode == false)
                {
                    ParameterCheckErrorString
                        = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                    return false; 
                }
            }
            else
            {
                // Typing dloglevel yields DLogLevel; Find returns null when nothing matches, and
                // the key is then reported with the invalid-value message.
                List<String> envKeys = new List<string>(this.envKeys);
                setKey = envKeys.Find(m => CommandParams[0].Equals(m, StringComparison.InvariantCultureIgnoreCase));
                if (String.IsNullOrEmpty(setKey))
                {
                    ParameterCheckErrorString
                        = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Key", CommandParams[0]);
                    return false;
                }
                // A missing value is treated as the empty string. That passes only keys that
                // accept free text, such as RescueAccount, and fails every numeric range.
                setValue = (CommandParams.Length == 2) ? CommandParams[1] : "";
                if (!CheckEnvSettingValue(setKey, setValue))
                {
                    return false;
                }
            }

            // setKey holds the envKeys spelling, so both SMTP_Send_password and ESMPRO_Password
            // have their values masked. In maintenance mode setKey is empty and the empty value is
            // logged.
            if (setKey.ToLower().Contains("password"))
            {
                Logger.DebugLogging(
                    string.Format(CultureInfo.CurrentCulture, "setKey: {0}, setValue: {1}", setKey, MASK_STRING));
            }
            else
            {
                Logger.DebugLogging(
                    string.Format(CultureInfo.CurrentCulture, "setKey: {0}, setValue: {1}", setKey, setValue));
            }
            Logger.DebugLogging(
                string.Format(CultureInfo.CurrentCulture, "option: {0}", mainteMode.ToString()));

            Logger.CompleteMessage();
            return true;
        }

        /// <summary>
        /// Commandボディの実装
        /// </summary>
        /// <returns></returns>
        protected override string Invoke()
        {
            Logger.StartMessage();

            if (mainteMode)
            {
                // Maintenance mode works directly on the database through its own transactions and
                // does not call the proxy; the menu loop returns null.
                return EnvSettingMaintenanceMode();
            }

            // サーバ通信を行う
            global::UniversalConnectorServerClient client = Context.Instance.Proxy;
            // The single validated pair is sent under its envKeys spelling as a one-entry
            // dictionary.
            Dictionary<string, string> keyValue = new Dictionary<string, string>();
            keyValue.Add(setKey, setValue);
            client.UpdateEnvironmentSettings(keyValue);

            Logger.CompleteMessage();
            return null;
        }
        #endregion


        /// <summary>
        /// 環境設定値チェック
        /// </summary>
        /// <param name="key">環境設定項目キー</param>
        /// <param name="value">環境設定値</param>
        /// <returns>判定結果 true(成功) / false(失敗)</returns>
        private bool CheckEnvSettingValue(string key, string value)
        {
            if (String.IsNullOrEmpty(key))
            {
                key = "";	// nullならからに
            }
            bool isSucceed = true;

            int num;
            // A value that is not an integer becomes -1, so it fails every range check below whose
            // lower bound is zero or more; e.g. abc for DLogLevel is rejected because -1 < 0.
            if (!int.TryParse(value, out num))
            {
                num = -1;
            }
            // Each case applies the rule for one key, and the default rejects any key without its
            // own case. Cases that only break accept any value, including an empty one.
            switch (key.ToLower())
            {
                case "vmsdefaultcapacity":
                    // Bounds are inclusive: 100000 passes, while 100001 and 0 fail.
                    if (num <= 0 || num > 100000)
                    {
                        isSucceed = false;
                    }
                    break;
                case "vmsrootpassword":
                    break;
                case "vmdefaultcost":
                    if (num <= 0 || num > 1000)
                    {
                        isSucceed = false;
                    }
                    break;
                case "lunsizerange":
                    if (num < 1 || num > 10000)
                    {
                        isSucceed = false;
                    }
                    break;
                case "enablemacaddressrange":
                    // Only the exact strings True and False pass here, whereas the other flag keys
                    // below compare in lower case and accept any casing such as TRUE.
                    if (value != bool.FalseString && value != bool.TrueString)
                    {
                        isSucceed = false;
                    }
                    break;
                case "ulogsize":
                    // ULogSize has only a lower bound: 1000 and above pass, up to the largest
                    // value int.TryParse accepts.
                    if (num < 1000)
                    {
                        isSucceed = false;
                    }
                    break;
                case "dlogsize":
                    if (num < 1 || num > 16)
                    {
                        isSucceed = false;
                    }
                    break;
                case "dloglevel":
                    if (num < 0 || num > 7)
                    {
                        isSucceed = false;
                    }
                    break;
                case "ulogday":
                    if (num <= 0 || num > 180)
                    {
                        isSucceed = false;
                    }
                    break;
                case "tempworkingdir":
                    // An empty value or one made only of white space is rejected.
                    if (String.IsNullOrWhiteSpace(value))
                    {
                        isSucceed = false;
                    }
                    break;
                case "hideportalview":
                    // Like the other flag keys compared this way, it accepts true or false in any
                    // casing, e.g. TRUE or False.
                    if (value.ToLower() != bool.FalseString.ToLower()
                        && value.ToLower() != bool.TrueString.ToLower())
                    {
                        isSucceed = false;
                    }
                    break;
                case "maxloginattempts":
                    if (num < 0 || num > 999)
                    {
                        isSucceed = false;
                    }
                    break;
                case "rescueaccesspoint":
                case "rescueaccount":
                case "rescuepassword":
                    break;
                case "rescuelatestupdate":
                    DateTime date = DateTime.MinValue;
                    // Any value DateTime.TryParse accepts under the current culture passes; the
                    // parsed date itself is not kept.
                    if (!DateTime.TryParse(value, out date))
                    {
                        isSucceed = false;
                    }
                    break;
                case "rescueschema":
                    break;
                case "periodicalcollection":
                    if (num < 1 || num > 3600)
                    {
                        isSucceed = false;
                    }
                    break;
                case "updatelatestjobinterval":
                    // Only the three listed values are allowed; e.g. 15 fails even though it lies
                    // between 10 and 30.
                    switch (num)
                    {
                        case 5:
                        case 10:
                        case 30:
                            break;
                        default:
                            isSucceed = false;
                            break;
                    }
                    break;
                case "updatelatestloginterval":
                    switch (num)
                    {
                        case 5:
                        case 10:
                        case 30:
                            break;
                        default:
                            isSucceed = false;
                            break;
                    }
                    break;
                case "monitorinterval":
                    if (num < 1 || num > 60)
                    {
                        isSucceed = false;
                    }
                    break;
                case "autoupdatemaxperiod":
                    if (num < 5 || num > 36000)
                    {
                        isSucceed = false;
                    }
                    break;
                case "jobresultdisplayperiod":
                    if (num < 1 || num > 10000)
                    {
                        isSucceed = false;
                    }
                    break;
                case "enableautoupdate":
                    if (value.ToLower() != bool.FalseString.ToLower()
                        && value.ToLower() != bool.TrueString.ToLower())
                    {
                        isSucceed = false;
                    }
                    break;
                case "monitoringinterval":
                    if (num < 5 || num > 60)
                    {
                        isSucceed = false;
                    }
                    break;
                case "monitoringtype":
                    // Accepts physical, vmserver or vm in any casing.
                    if (value.ToLower() != "physical"
                        && value.ToLower() != "vmserver"
                        && value.ToLower() != "vm")
                    {
                        isSucceed = false;
                    }
                    break;
                case "enablevmsmonitor":
                    if (value.ToLower() != bool.FalseString.ToLower()
                        && value.ToLower() != bool.TrueString.ToLower())
                    {
                        isSucceed = false;
                    }
                    break;
                case "enablepingmonitoring":
                    if (value.ToLower() != bool.FalseString.ToLower()
                        && value.ToLower() != bool.TrueString.ToLower())
                    {
                        isSucceed = false;
                    }
                    break;
                case "pingtimeout":
                    if (num < 1 || num > 10)
                    {
                        isSucceed = false;
                    }
                    break;
                case "pingretry":
                    if (num < 0 || num > 10)
                    {
                        isSucceed = false;
                    }
                    break;
                case "pingsendinterval":
                    if (num < 1 || num > 10)
                    {
                        isSucceed = false;
                    }
                    break;
                case "enableportmonitoring":
                    if (value.ToLower() != bool.FalseString.ToLower()
                        && value.ToLower() != bool.TrueString.ToLower())
                    {
                        isSucceed = false;
                    }
                    break;
                case "portminthreads":
                    if (num < 1 || num > 50)
                    {
                        isSucceed = false;
                    }
                    break;
                case "portmaxthreads":
                    if (num < 1 || num > 64)
                    {
                        isSucceed = false;
                    }
                    break;
                case "portconnectretry":
                    if (num < 0 || num > 65535)
                    {
                        isSucceed = false;
                    }
                    break;
                case "portconnecttimeout":
                    if (num < 3 || num > 55)
                    {
                        isSucceed = false;
                    }
                    break;
                case "communityname":
                case "mappingretrycount":
                case "mappingretrywait":
                    break;
                case "mail":
                    if (value.ToLower() != bool.FalseString.ToLower()
                        && value.ToLower() != bool.TrueString.ToLower())
                    {
                        isSucceed = false;
                    }
                    break;
                case "smtpserver":
                case "smtp_port":
                case "smtp_username":
                case "smtp_password":
                    break;
                case "smtp_send_password":
                    if (value.ToLower() != bool.FalseString.ToLower()
                        && value.ToLower() != bool.TrueString.ToLower())
                    {
                        isSucceed = false;
                    }
                    break;
                case "smtp_enablessl":
                    if (value.ToLower() != bool.FalseString.ToLower()
                        && value.ToLower() != bool.TrueString.ToLower())
                    {
                        isSucceed = false;
                    }
                    break;
                case "mailfrom":
                case "mailto":
                    break;
                case "bmcenablealivemonitor":
                    if (value.ToLower() != bool.FalseString.ToLower()
                        && value.ToLower() != bool.TrueString.ToLower())
                    {
                        isSucceed = false;
                    }
                    break;
                case "bmcdefaultenablemonitor":
                    if (value.ToLower() != bool.FalseString.ToLower()
                        && value.ToLower() != bool.TrueString.ToLower())
                    {
                        isSucceed = false;
                    }
                    break;
                case "bmcmonitoringinterval":
                    if (num < 10 || num > 1440)
                    {
                        isSucceed = false;
                    }
                    break;
                case "bmcmonitoringskipinterval":
                    if (num < 1 || num > 30)
                    {
                        isSucceed = false;
                    }
                    break;
                case "bmcmonitoringretry":
                    if (num < 1 || num > 5)
                    {
                        isSucceed = false;
                    }
                    break;
                case "bmcmonitoringretryinterval":
                    if (num < 10 || num > 60)
                    {
                        isSucceed = false;
                    }
                    break;
                case "bmcmonitoringthreads":
                    if (num < 1 || num > 30)
                    {
                        isSucceed = false;
                    }
                    break;
                case "bmccommandtimeout":
                    if (num < 1 || num > 30)
                    {
                        isSucceed = false;
                    }
                    break;
                case "bmcmonitoringpolicy":
                case "mappingtimeout":
                    break;
                case "esmpro_password":
                    break;
                case "esmpro_port":
                    // Accepts 0 through 65535 inclusive; a non-numeric value becomes -1 and fails.
                    if (num < 0 || num > 65535)
                    {
                        isSucceed = false;
                    }
                    break;
                default:
                    isSucceed = false;
                    break;
            }
            // On failure the message names the key and value, so the caller sees which pair was
            // rejected.
            if (!isSucceed)
            {
                ParameterCheckErrorString
                    = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, key, value);
            }
            return isSucceed;
        }

        /// <summary>
        /// 環境設定メンテナンスモード
        /// </summary>
        /// <returns>null固定</returns>
        private string EnvSettingMaintenanceMode()
        {
            // The loop runs while exit stays true; any menu input other than 1, 2 or 3, including
            // an empty line, sets it to false and ends the loop.
            bool exit = true;
            while (exit)
            {
                Console.WriteLine();
                Console.WriteLine("Caution: Before this command execution, please backup database");
                Console.WriteLine("1:show   2:add/update   3:remove   other:exit");
                string sel = Console.ReadLine();
                // A fresh transaction is opened for each menu choice and disposed when that choice
                // finishes; only the add/update and remove paths commit.
                using (ZenvoNor.ConfigurationManagement.Transaction session
                    = Cmdb.Default.GetTransaction())
                {
                    if (sel.CompareTo("1") == 0)
                    {
                        ShowGeneralParameter(session);
                    }
                    else if (sel.CompareTo("2") == 0)
                    {
                        AddGeneralParameter(session);
                    }
                    else if (sel.CompareTo("3") == 0)
                    {
                        RemoveGeneralParameter(session);
                    }
                    else
                    {
                        exit = false;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 環境設定項目取得
        /// </summary>
        /// <param name="session">トランザクション</param>
        /// <returns>環境設定項目リスト</returns>
        private ZenvoNor.Model.GeneralParameter[] GetGeneralParameter(
            ZenvoNor.ConfigurationManagement.Transaction session)
        {
            ZenvoNor.ConfigurationManagement.Dao.GeneralParameter dao 
                = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.GeneralParameter>();
            // Rows are copied in the order the DAO enumerates them; that order defines the numbers
            // shown by DisplayGeneralParameter and used by RemoveGeneralParameter.
            List<ZenvoNor.Model.GeneralParameter> gpList
                = new List<ZenvoNor.Model.GeneralParameter>(dao.Enumerate());
            if (gpList == null) 
            {
                return new List<ZenvoNor.Model.GeneralParameter>().ToArray();
            }
            return gpList.ToArray();
        }

        /// <summary>
        /// 環境設定項目表示
        /// </summary>
        /// <param name="session">トランザクション</param>
        private void ShowGeneralParameter(
            ZenvoNor.ConfigurationManagement.Transaction session)
        {
            ZenvoNor.Model.GeneralParameter[] gpList = GetGeneralParameter(session);
            DisplayGeneralParameter(gpList);
        }

        /// <summary>
        /// 環境設定項目表示
        /// </summary>
        /// <param name="gpList">環境設定項目リスト</param>
        private void DisplayGeneralParameter(ZenvoNor.Model.GeneralParameter[] gpList)
        {
            int i = 1;
            // The header's seven-character blank column matches the width of the bracketed index
            // printed for each row, so Key and Value line up; e.g. row 3 prints as [    3]
            // followed by the key padded to 35 characters.
            Console.WriteLine(string.Format("{0,7} {1, -35} {2}", "  ", "Key", "Value"));
            Console.WriteLine("--------------------------------------------------------------");
            foreach (ZenvoNor.Model.GeneralParameter gp in gpList)
            {
                Console.WriteLine(string.Format("[{0,5}] {1, -35} {2}",
                    i.ToString(), gp.ParameterKey, gp.Value));
                i++;
            }
        }

        /// <summary>
        /// 環境設定項目更新/登録
        /// </summary>
        /// <param name="session">トランザクション</param>
        private void AddGeneralParameter(
            ZenvoNor.ConfigurationManagement.Transaction session)
        {
            Console.WriteLine();
            Console.WriteLine("Input key name");
            string key = Console.ReadLine();

            Console.WriteLine("Input key value");
            string val = Console.ReadLine();
            ZenvoNor.Model.GeneralParameter updateGp = null;

            // An existing key is found ignoring case; rows with a null or empty key are skipped,
            // and the first match wins.
            foreach (ZenvoNor.Model.GeneralParameter gp in GetGeneralParameter(session))
            {
                string name = gp.ParameterKey;
                if (!string.IsNullOrEmpty(name) && (name.ToLower() == key.ToLower()))
                {
                    updateGp = gp;
                    break;
                }
            }
            {
                ZenvoNor.ConfigurationManagement.Dao.GeneralParameter dao
                    = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.GeneralParameter>();
                // A new row keeps the key exactly as typed; neither key nor value is checked
                // against envKeys or CheckEnvSettingValue in this path.
                if (updateGp == null)
                {
                    updateGp = new ZenvoNor.Model.GeneralParameter();
                    updateGp.ParameterKey = key;
                    updateGp.Value = val;
                    dao.Create(updateGp);
                    Console.WriteLine(string.Format("Add New key ({0})", updateGp.ParameterKey));
                }
                else
                {
                    Console.WriteLine(string.Format("Update key {0} : ({1}) to ({2}) ?  (y/n)",
                        updateGp.ParameterKey, updateGp.Value, val));
                    string sel = Console.ReadLine();
                    // Any answer other than y or Y returns before Update or Commit is called, so
                    // this choice writes nothing.
                    if (sel != "y" && sel != "Y")
                    {
                        return;
                    }
                    updateGp.Value = val;
                    dao.Update(updateGp);
                }
                // Reached after either the create or the confirmed update, so both are committed
                // in the transaction opened by the menu loop.
                session.Commit();
                Console.WriteLine("Success ({0}).", updateGp.ParameterKey);
            }
        }

        /// <summary>
        /// 環境設定項目削除
        /// </summary>
        /// <param name="session">トランザクション</param>
        private void RemoveGeneralParameter(
            ZenvoNor.ConfigurationManagement.Transaction session)
        {
            // The same array serves for the listing and for the deletion, so the number the user
            // reads maps to the row that is removed.
            ZenvoNor.Model.GeneralParameter[] gpList = GetGeneralParameter(session);
            DisplayGeneralParameter(gpList);

            Console.WriteLine();
            Console.WriteLine("Input remove key no");
            string val = Console.ReadLine();

            // The empty check comes after the prompt, so a number is still read even when there is
            // nothing to remove.
            if (gpList.Length == 0) {
                Console.WriteLine("No Setting");
                return;
            }
            int ctr;
            if (!int.TryParse(val, out ctr))
            {
                Console.WriteLine("Invalid remove key no");
                return;
            }
            // Numbers are one-based as displayed; with three rows, 1 to 3 pass and 0 or 4 are
            // rejected.
            if (ctr < 1 || ctr > gpList.Length)
            {
                Console.WriteLine("Invalid remove key no");
                return;
            }

            // Converts to the zero-based array index, e.g. entry 3 becomes gpList[2].
            ctr--;
            Console.WriteLine();

            Console.WriteLine("Remove ({0}) ? (y/n)", gpList[ctr].ParameterKey);
            val = Console.ReadLine();
            // Delete and Commit run only after a y or Y answer; anything else returns before the
            // DAO is fetched.
            if (val != "y" && val != "Y") {
                return;
            }

            ZenvoNor.ConfigurationManagement.Dao.GeneralParameter dao
                = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.GeneralParameter>();
            dao.Delete(gpList[ctr]);
            session.Commit();
            Console.WriteLine("({0}) was removed.", gpList[ctr].ParameterKey);
        }

        // Writes the command arguments to the debug log. With exactly two parameters and a typed
        // key containing password in any casing, the value is hidden; e.g. smtp_password secret
        // logs as Command Args = [smtp_password ****]. Any other parameter count logs all
        // parameters joined by spaces, unmasked.
        protected override void ParameterLogging()
        {
            List<string> loggingParams = new List<string>();
            if (CommandParams.Length == 2)
            {
                loggingParams.Add(CommandParams[0]);
                if (CommandParams[0].ToLower().Contains("password"))
                {
                    loggingParams.Add(MASK_STRING);
                }
                else
                {
                    loggingParams.Add(CommandParams[1]);
                }
            }
            else
            {
                loggingParams.Add(String.Join(" ", CommandParams));
            }
            Logger.DebugLogging("Command Args = [" + String.Join(" ", loggingParams.ToArray()) + "]");
        }
    }
}
