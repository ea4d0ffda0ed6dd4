/*
 * Adds one or more performance indicators to the client performance setting held by the remote
 * service, working from command-line options. Do runs a fixed order of steps. CheckParameter
 * parses ArgTable into optionKeyValueList, one dictionary per indicator, and validates every set
 * before any connection is made. The base class then supplies logon information, the server port
 * and Logon. AddPerformanceIndicator turns each set into a PerformanceInformation added to
 * clsetting, and SavePerformanceIndicator stores the result. The rule dictionaries filled by the
 * constructor say which options a Script set and a Windows/ESX set must carry and must not carry,
 * and Logout runs on every exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MireZa.Performance
{
    /// <summary>
    /// Implement Performance indicator addition.
    /// </summary>
    public class CommandPerformanceIndicatorAdd : CommandPerformanceIndicator
    {
        /// <summary>
        /// Must be entried ptions for Script.
        /// </summary>
        private Dictionary<string, bool> mustBeEntriedOptionS = new Dictionary<string, bool>();
        /// <summary>
        /// Can not be entried options for Script.
        /// </summary>
        private Dictionary<string, bool> canNotBeEntriedOptionS = new Dictionary<string, bool>();
        /// <summary>
        /// Must be entried options for Performance
        /// </summary>
        private Dictionary<string, bool> mustBeEntriedOptionW = new Dictionary<string, bool>();
        /// <summary>
        /// Can not be entried options for Performance
        /// </summary>
        private Dictionary<string, bool> canNotBeEntriedOptionW = new Dictionary<string, bool>();
        /// <summary>
        /// Dictionary of option key and value of adding peformance indicator.
        /// </summary>
        private List<Dictionary<string, string>> optionKeyValueList = new List<Dictionary<string, string>>();

        /// <summary>
        /// Specify parameter
        /// </summary>
        /// <param name="p">parameter</param>
        public CommandPerformanceIndicatorAdd(Parameters p)
            : base(p)
        {
            // Every name of the ArgumentName enum is an accepted option key, both for the
            // top-level ArgTable keys and for the keys inside each key:value set.
            this.optionKeys = new List<string>(Enum.GetNames(typeof(ArgumentName)));

            // Entried options for Script.
            this.mustBeEntriedOptionS.Add(ArgumentName.type.ToString(), true);
            // CheckParameter reads only the keys of these rule dictionaries; the true values carry
            // no meaning. A Script set needs type, title and execString, and may not name
            // category, counter or instance.
            this.mustBeEntriedOptionS.Add(ArgumentName.title.ToString(), true);
            this.mustBeEntriedOptionS.Add(ArgumentName.execString.ToString(), true);

            // Can't entried options for Script.
            this.canNotBeEntriedOptionS.Add(ArgumentName.category.ToString(), true);
            this.canNotBeEntriedOptionS.Add(ArgumentName.counter.ToString(), true);
            this.canNotBeEntriedOptionS.Add(ArgumentName.instance.ToString(), true);

            // Entried options for Performance
            this.mustBeEntriedOptionW.Add(ArgumentName.type.ToString(), true);
            // A Windows, ESXHost or ESXGuest set needs type, category and counter. It may omit
            // title, since one is then built from the other options, and may omit instance, but it
            // may not carry execString.
            this.mustBeEntriedOptionW.Add(ArgumentName.category.ToString(), true);
            this.mustBeEntriedOptionW.Add(ArgumentName.counter.ToString(), true);

            // Can't entried options for Performance
            this.canNotBeEntriedOptionW.Add(ArgumentName.execString.ToString(), true);
        }

        /// <summary>
        /// Process performance indicator addition.
        /// </summary>
        public override void Do()
        {
            Logger.TraceWriteLine(true, "CommandPerformanceIndicatorAdd.Do");
            // Validation comes first, so bad input is rejected before any connection. Logon
            // information and the port must be known before Logon, and the setting must be fetched
            // and changed before it is saved.
            try
            {
                // Check parameter.
                CheckParameter();
                // Get logon infomation.
                GetLogonInformation();
                // Get Server port.
                GetServerPort();
                // Connect and Logon
                Logon();
                // Add performance indicater into the setting.
                AddPerformanceIndicator();
                // Save the setting.
                SavePerformanceIndicator();
            }
            catch (ConnectionException ex)
            {
                // Show error message.
                Logger.TraceWriteLine(ex.Message, ex.StackTrace);
                // The connection error text is shown to the user as it is.
                this.showMessage.Show(ex.Message);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                // Show error message.
                Logger.TraceWriteLine(ex.Message, ex.StackTrace);
                // A socket failure shows a fixed disconnected-service message instead of the
                // socket's own text.
                this.showMessage.Show(CommandStr.ErrShowPerfDataDisconnectService);
            }
            catch (ParameterException ex)
            {
                // Show error message.
                Logger.TraceWriteLine(ex.Message, ex.StackTrace);
                // Validation and duplicate errors carry a ready-made user message, which is shown
                // directly.
                showMessage.Show(ex.Message);
            }
            finally
            {
                // Logout runs on every exit, including when CheckParameter fails before Logon was
                // reached. Exception types not caught above still propagate after it.
                Logout();
                Logger.TraceWriteLine(false, "CommandPerformanceIndicatorAdd.Do");
            }
        }

        /// <summary>
        /// Check pameter.
        /// </summary>
        private void CheckParameter()
        {
            Logger.TraceWriteLine(true, "CheckParameter");
            try
            {
                // No entry option error.
                if (this.parameter.ArgTable.Count == 0)
                {
                    // An empty ArgTable means no options were given, so the add usage text is
                    // thrown as the error.
                    throw new ParameterException(CommandStr.AddPerfIndicatorHelp);
                }

                string errMassage;
                // Top-level keys are checked against the same ArgumentName list, and each must
                // carry at least one value. This also guarantees that GetKeyValueListFromParameter
                // only sees non-empty value lists.
                foreach (string optionKey in parameter.ArgTable.Keys)
                {
                    // Check applicability.
                    if (!optionKeys.Contains(optionKey))
                    {
                        Logger.TraceWriteLine(null, null,
                            "Invalid parameter {0} is specified.", optionKey);
                        errMassage = string.Format(CommandStr.ErrHaveNotThisOptionKey, optionKey);
                        throw new ParameterException(errMassage);
                    }

                    // An option value is not entered.
                    if (parameter.ArgTable[optionKey].Count == 0)
                    {
                        throw new ParameterException(CommandStr.AddPerfIndicatorHelp);
                    }
                }

                // Get dictionary from parameter.
                GetKeyValueListFromParameter();

                bool isScript;
                bool isExists;
                Dictionary<string, bool> mustBeEntried;
                Dictionary<string, bool> canNotBeEntried;
                // Each set is checked in full before the next, and the first failure throws. So
                // one bad set rejects the whole command before anything is added or any connection
                // is made.
                foreach (Dictionary<string, string> optionKeyValue in optionKeyValueList)
                {
                    // No type option error.
                    if (!optionKeyValue.ContainsKey(ArgumentName.type.ToString()))
                    {
                        Logger.TraceWriteLine(null, null,
                            "Must be entried option is not inputed. {0}", ArgumentName.type.ToString());
                        // A missing type is reported with the Windows/ESX message, because the
                        // kind of the set is not known yet.
                        errMassage = string.Format(CommandStr.AddPerformanceIndicatorWMustEntryOption, ArgumentName.type.ToString());
                        throw new ParameterException(errMassage);
                    }

                    // No type value error
                    if (string.IsNullOrEmpty(optionKeyValue[ArgumentName.type.ToString()]))
                    {
                        Logger.TraceWriteLine(null, null,
                            "Parameter -{0} has no option value.", ArgumentName.type.ToString());
                        errMassage = string.Format(CommandStr.ErrNoArgumentValue, ArgumentName.type.ToString());
                        throw new ParameterException(errMassage);
                    }

                    // Check type option value.
                    if (string.Compare(optionKeyValue[ArgumentName.type.ToString()], "Windows", true) != 0
                        && string.Compare(optionKeyValue[ArgumentName.type.ToString()], "ESXHost", true) != 0
                        && string.Compare(optionKeyValue[ArgumentName.type.ToString()], "ESXGuest", true) != 0
                        && string.Compare(optionKeyValue[ArgumentName.type.ToString()], "Script", true) != 0)
                    {
                        // type is compared with ignoreCase set to true against the four kinds, so
                        // "script" or "WINDOWS" also pass.
                        Logger.TraceWriteLine(null, null,
                            "The parameter -{0} is inputed not correct.", ArgumentName.type.ToString());
                        errMassage = string.Format(CommandStr.ErrShowPerfDataStatistic, ArgumentName.type.ToString(), "<Windows|ESXHost|ESXGuest|Script>");
                        throw new ParameterException(errMassage);
                    }

                    // isScript chooses which rule pair applies; every other accepted type uses the
                    // Windows/ESX rules.
                    isScript = string.Compare(optionKeyValue[ArgumentName.type.ToString()], "Script", true) == 0;
                    mustBeEntried = isScript ? this.mustBeEntriedOptionS : this.mustBeEntriedOptionW;

                    // No entried option erroe.
                    foreach (string mustBeEntriedOption in mustBeEntried.Keys)
                    {
                        if (!optionKeyValue.ContainsKey(mustBeEntriedOption))
                        {
                            Logger.TraceWriteLine(null, null,
                                "Must be entried option is not inputed. {0}", mustBeEntriedOption);
                            errMassage = string.Format(isScript ? CommandStr.AddPerformanceIndicatorSMustEntryOption : CommandStr.AddPerformanceIndicatorWMustEntryOption, mustBeEntriedOption);
                            throw new ParameterException(errMassage);
                        }
                    }

                    // Identify can't entried option.
                    canNotBeEntried = isScript ? this.canNotBeEntriedOptionS : this.canNotBeEntriedOptionW;
                    // Options that belong to the other kind are refused, for example a Script set
                    // with category or a Windows set with execString.
                    foreach (string canNotBeEntriedOption in canNotBeEntried.Keys)
                    {
                        if (optionKeyValue.ContainsKey(canNotBeEntriedOption))
                        {
                            Logger.TraceWriteLine(null, null,
                               "Invalid parameter. {0}", canNotBeEntriedOption);
                            errMassage = string.Format(CommandStr.ErrHaveNotThisOptionKey, canNotBeEntriedOption);
                            throw new ParameterException(errMassage);
                        }
                    }

                    // Length limits are applied last, once the set is known to hold the right
                    // options.
                    CheckOptionValue(optionKeyValue);
                }
            }
            finally
            {
                Logger.TraceWriteLine(false, "CheckParameter");
            }
        }

        /// <summary>
        /// Check options value.
        /// </summary>
        /// <param name="keyValueDic">Option Key value.</param>
        private void CheckOptionValue(Dictionary<string, string> keyValueDic)
        {
            // Only options that are present are checked, and only title, category, instance and
            // description. A value exactly at its limit (256, 128, 512 or 1024 characters) passes,
            // and one more character fails.
            string errMessage;
            // Check the length of the title option.
            if (keyValueDic.ContainsKey(ArgumentName.title.ToString())
                && keyValueDic[ArgumentName.title.ToString()].Length > 256)
            {
                Logger.TraceWriteLine(null, null,
                    "{0} is longer than {1} characters.", CommandStr.GetTextResource("Text_Title"), 256);
                errMessage = string.Format(CommandStr.ErrTooLongInput, CommandStr.GetTextResource("Text_Title"), 256);
                throw new ParameterException(errMessage);
            }

            // Check the length of the category option.
            if (keyValueDic.ContainsKey(ArgumentName.category.ToString())
                && keyValueDic[ArgumentName.category.ToString()].Length > 128)
            {
                Logger.TraceWriteLine(null, null,
                    "{0} is longer than {1} characters.", CommandStr.GetTextResource("Text_Category"), 128);
                errMessage = string.Format(CommandStr.ErrTooLongInput, CommandStr.GetTextResource("Text_Category"), 128);
                throw new ParameterException(errMessage);
            }

            // Check the length of the instance option.
            if (keyValueDic.ContainsKey(ArgumentName.instance.ToString())
                && keyValueDic[ArgumentName.instance.ToString()].Length > 512)
            {
                Logger.TraceWriteLine(null, null,
                    "{0} is longer than {1} characters.", CommandStr.GetTextResource("Text_Instance"), 512);
                errMessage = string.Format(CommandStr.ErrTooLongInput, CommandStr.GetTextResource("Text_Instance"), 512);
                throw new ParameterException(errMessage);
            }

            // Check the length of the description option.
            if (keyValueDic.ContainsKey(ArgumentName.description.ToString())
                && keyValueDic[ArgumentName.description.ToString()].Length > 1024)
            {
                Logger.TraceWriteLine(null, null,
                    "{0} is longer than {1} characters.", CommandStr.GetTextResource("Text_Description"), 1024);
                errMessage = string.Format(CommandStr.ErrTooLongInput, CommandStr.GetTextResource("Text_Description"), 1024);
                throw new ParameterException(errMessage);
            }
        }

        /// <summary>
        /// Get dictionary from parameter.
        /// </summary>
        private void GetKeyValueListFromParameter()
        {
            Logger.TraceWriteLine(true, "GetKeyValueListFromParameter");
            try
            {
                string optionValue = string.Empty;
                int valueLength;
                Dictionary<string, string> parameterDic;
                List<string> valueList;

                // Each top-level key starts a fresh set, and all of its values are parsed into
                // that set. So a key repeated across two values of one top-level option is
                // reported as a duplicate, unless a comma split started a new set in between.
                foreach (string optionKey in parameter.ArgTable.Keys)
                {
                    valueLength = parameter.ArgTable[optionKey].Count;
                    parameterDic = new Dictionary<string, string>();
                    valueList = parameter.ArgTable[optionKey];

                    for (int i = 0; i < valueLength; i++)
                    {
                        // parameterDic is passed by ref because a comma in a value makes
                        // GetKeyValueFromParameter store the current set and replace it with a new
                        // one. The caller must keep filling and finally store that replacement.
                        GetKeyValueFromParameter(valueList[i], ref parameterDic);

                        // After the last value, the latest set is stored. Sets closed earlier by a
                        // comma were already added, so the list follows input order. If the last
                        // parsed option ended its set with a comma, the stored set is empty and
                        // later fails the type check.
                        if (i == valueLength - 1)
                        {
                            optionKeyValueList.Add(parameterDic);
                            break;
                        }
                    }
                }
            }
            finally
            {
                Logger.TraceWriteLine(false, "GetKeyValueListFromParameter");
            }
        }

        /// <summary>
        /// Get dictionary from parameter.
        /// </summary>
        /// <param name="prameterStr">Option string.(for exsample OptionStr="key1:value1,key2:value2,key3:value3")</param>
        /// <param name="parameterDic">Option dictionary. Return multiple option keys and values.</param>
        private void GetKeyValueFromParameter(string prameterStr, ref Dictionary<string, string> parameterDic)
        {
            Logger.TraceWriteLine(true, "GetKeyValueFromParameter");

            try
            {
                // Utility.AnalyzeParameter splits one option string into key/value pairs. Each
                // pair is validated here before it enters the current set.
                Dictionary<string, string> keyValueDic = Utility.AnalyzeParameter(prameterStr);
                string errMessage;
                string optionValue;
                foreach (string optionKey in keyValueDic.Keys)
                {
                    // Check applicability.
                    if (!optionKeys.Contains(optionKey))
                    {
                        Logger.TraceWriteLine(null, null,
                            "Invalid parameter. {0}", optionKey);
                        errMessage = string.Format(CommandStr.ErrHaveNotThisOptionKey, optionKey);
                        throw new ParameterException(errMessage);
                    }

                    // The option key is specified twice.
                    if (parameterDic.ContainsKey(optionKey))
                    {
                        Logger.TraceWriteLine(null, null,
                            "The parameter key {0} was specified repeatedly.", optionKey);
                        errMessage = string.Format(CommandStr.ErrRepeatedKeyWord, optionKey);
                        throw new ParameterException(errMessage);
                    }

                    // An option value is not entered.
                    optionValue = keyValueDic[optionKey].Trim();
                    // Values are trimmed first, so a value made only of spaces counts as missing.
                    if (string.IsNullOrEmpty(optionValue))
                    {
                        Logger.TraceWriteLine(null, null,
                            "Parameter -{0} has no option value.", optionKey);
                        errMessage = string.Format(CommandStr.ErrNoArgumentValue, optionKey);
                        throw new ParameterException(errMessage);
                    }

                    // ',' is specified in the option value, the option set is divided into multiple.
                    if (optionValue.Contains(","))
                    {
                        // A comma ends the current set. Only the text before the first comma is
                        // kept for this key, the set goes into optionKeyValueList, and the
                        // following keys fill a fresh set. For example, a category value
                        // "Processor,x" stores category "Processor" and closes the set, and the
                        // next key begins a new one.
                        parameterDic.Add(optionKey, optionValue.Split(',')[0]);
                        optionKeyValueList.Add(parameterDic);
                        parameterDic = new Dictionary<string, string>();
                        continue;
                    }

                    parameterDic.Add(optionKey, optionValue);
                }
            }
            finally
            {
                Logger.TraceWriteLine(false, "GetKeyValueFromParameter");
            }
        }

        /// <summary>
        /// Add performance indicator into the setting.
        /// </summary>
        private void AddPerformanceIndicator()
        {
            Logger.TraceWriteLine(true, "AddPerformanceIndicator");
            try
            {
                // Get setting data.
                this.clsetting = (ClientPerformanceSetting)remoteService.GetPerformanceSetting().GetSetting();

                string title;
                CustomPerformanceInformation cpi;
                ProviderType providerType;
                PerformanceInformation performanceTemp;
                string errMsg;
                // clsetting was fetched from the remote service just above. Each set becomes one
                // PerformanceInformation added to it in list order, so later sets are compared
                // with those added earlier in the same run.
                foreach (Dictionary<string, string> valueDic in this.optionKeyValueList)
                {
                    title = string.Empty;
                    cpi = null;
                    // Options for script type.
                    if (string.Compare(valueDic[ArgumentName.type.ToString()], "Script", true) == 0)
                    {
                        title = valueDic[ArgumentName.title.ToString()];
                        // A Script indicator passes execString as the second constructor argument,
                        // with empty first and third arguments and the CpiProvider type. Its title
                        // is always the one given, with no automatic suffix.
                        cpi = new CustomPerformanceInformation(string.Empty, valueDic[ArgumentName.execString.ToString()], string.Empty, ProviderType.CpiProvider);
                    }
                    else
                    {
                        // Options for Performance type.
                        providerType = ProviderType.Windows;
                        // Windows is the default provider, and ESXHost and ESXGuest map to
                        // ESXiHost and ESXiGuest. These are matched case-insensitively, as in
                        // CheckParameter.
                        if (string.Compare(valueDic[ArgumentName.type.ToString()], "ESXHost", true) == 0)
                        {
                            providerType = ProviderType.ESXiHost;
                        }
                        else if (string.Compare(valueDic[ArgumentName.type.ToString()], "ESXGuest", true) == 0)
                        {
                            providerType = ProviderType.ESXiGuest;
                        }

                        // An instance that was not given is passed as an empty string.
                        cpi = new CustomPerformanceInformation(valueDic[ArgumentName.category.ToString()],
                            valueDic[ArgumentName.counter.ToString()],
                            valueDic.ContainsKey(ArgumentName.instance.ToString()) ? valueDic[ArgumentName.instance.ToString()] : string.Empty,
                            providerType);

                        // Create title from category, counter, instance
                        if (valueDic.ContainsKey(ArgumentName.title.ToString()))
                        {
                            title = valueDic[ArgumentName.title.ToString()];
                        }
                        else
                        {
                            // Without a title, one is built as category(instance)\counter. For
                            // example, category "Processor", instance "_Total" and counter "%
                            // Processor Time" give "Processor(_Total)\% Processor Time", and with
                            // no instance the result is "Processor()\% Processor Time".
                            title = title + valueDic[ArgumentName.category.ToString()] + "(";
                            if (valueDic.ContainsKey(ArgumentName.instance.ToString()))
                            {
                                title += valueDic[ArgumentName.instance.ToString()];
                            }
                            title = title + ")\\" + valueDic[ArgumentName.counter.ToString()];

                            // If there is same title, that has suffix "_number".
                            title = GetAutoTitle(title);
                        }
                    }

                    // Each new indicator uses the Default setting type, and its description is set
                    // only when that option was given.
                    performanceTemp = new PerformanceInformation(title, PerformanceInformationSettingType.Default);
                    // Add description
                    if (valueDic.ContainsKey(ArgumentName.description.ToString()))
                    {
                        performanceTemp.Description = valueDic[ArgumentName.description.ToString()];
                    }

                    performanceTemp.Add(cpi);

                    // An equal indicator already in the setting throws. The exception leaves Do
                    // before SavePerformanceIndicator, so sets added earlier in this loop are not
                    // saved.
                    if (this.clsetting.IsThereSamePfmInf(performanceTemp))
                    {
                        Logger.TraceWriteLine(null, null,
                            "Same performance indicator is already specified.{0}", title);
                        errMsg = string.Format(CommandStr.ErrSamePerformanceindicator, performanceTemp.Title);
                        throw new ParameterException(errMsg);
                    }


                    // An explicit title that already exists is refused here rather than given a
                    // suffix.
                    if (this.clsetting.IsThereSameTitle(performanceTemp))
                    {
                        Logger.TraceWriteLine(null, null,
                            "Same title performance indicator is already specified.{0}", title);
                        errMsg = string.Format(CommandStr.ErrSameTitlePerformanceindicator, performanceTemp.Title);
                        throw new ParameterException(errMsg);
                    }

                    this.clsetting.Add(performanceTemp);
                }
            }
            finally
            {
                Logger.TraceWriteLine(false, "AddPerformanceIndicator");
            }
        }

        /// <summary>
        /// Create automatically suffixed title.
        /// </summary>
        /// <param name="title">Title string.</param>
        /// <returns>The title that has suffix "_number"</returns>
        private string GetAutoTitle(string title)
        {
            // The built title is cut to 256 characters, the same limit that CheckOptionValue
            // applies to an explicit title.
            if (title.Length > 256)
            {
                title = title.Substring(0, 256);
            }

            List<string> titleList = new List<string>();
            foreach (PerformanceInformation performanceInformationTemp in this.clsetting.PerformanceInformations)
            {
                titleList.Add(performanceInformationTemp.Title);
            }
            // Existing titles are sorted so that a suffixed form such as "T_1" comes after "T".
            // The single pass below relies on this order to raise the suffix each time a taken
            // form is met.
            titleList.Sort();

            if (titleList.Contains(title))
            {
                // Before a suffix is added, the base is cut to 252 characters, so "_" plus up to
                // three digits keeps the title within 256.
                if (title.Length > 252)
                    title = title.Substring(0, 252);

                int sufixNum = 1;
                string baseStr = title;
                // Trace with existing titles "A()\c" and "A()\c_1": the title matches "A()\c" and
                // becomes "A()\c_1", then matches that entry and becomes "A()\c_2", which is
                // returned.
                foreach (string titleTemp in titleList)
                {
                    if (title == titleTemp)
                        title = string.Format("{0}_{1}", baseStr, sufixNum++);
                }
            }

            // A title not found in the list is returned unchanged, apart from the 256-character
            // cut.
            return title;
        }
    }
}
