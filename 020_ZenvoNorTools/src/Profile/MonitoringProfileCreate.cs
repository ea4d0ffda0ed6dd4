/*
 * Checks the arguments of the monitoring profile create command, builds a MonitoringProfile from
 * them, and sends it to the server. ParseParams fills the profile field in a fixed order: name,
 * scope, tenant, description, and then a set of monitoring settings keyed by name. That set is
 * merged from -perfinfo, then -source, then -report, so an earlier source wins when two give the
 * same name. Any failure sets ParameterCheckErrorString and returns false. Invoke posts the
 * profile that ParseParams built through Context.Instance.Proxy.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Tools.Util;
using ZenvoNor.Model;
using System.Text.RegularExpressions;
using System.Globalization;

namespace ZenvoNor.Tools.Profile
{
	[Command("monpf create", Alias = "monitoringprofile create")]
	[CommandAttribute("monitoringprofile create", Help = "COMMANDMonitoringProfileCreate", Description = "TargetMonitoringProfileCreate")]
	[CommandConstants(MinParamNumber = 1, Options = new string[] { "-scope", "-tenant", "-description", "-source", "-perfinfo", "-report" })]
	class MonitoringProfileCreate : CommandBase
	{
		// ParseParams fills this in, and Invoke replaces it with the profile the server returns.
		private MonitoringProfile profile = new MonitoringProfile();

		protected override bool ParseParams(string[] args)
		{
			Logger.StartMessage();

			// パラメータチェック
			if (CommandParams.Length < 1)
			{
				ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "ProfileName");
				return false;
			}
			if (CommandParams.Length > 1)
			{
				ParameterCheckErrorString = Resource.ParameterNumberError;
				return false;
			}

			// The name must be 1 to 63 letters, digits, spaces, parentheses, hyphens or
			// underscores. For example, "web (prod)-1" passes and "db.main" fails on the dot.
			Regex regex = new Regex(@"^[ 0-9a-zA-Z\(\)\-_]{1,63}$");
			if (!regex.Match(CommandParams[0]).Success)
			{
				ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "ProfileName", CommandParams[0]);
				return false;
			}

			profile.Name = CommandParams[0];

			if (this.OptionParamTable.ContainsKey("-scope"))
			{
				if (this.OptionParamTable["-scope"].Length != 1)
				{
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", "-scope");
					return false;
				}
				// The value is lowercased, so "Public" and "PRIVATE" are both accepted.
				switch (this.OptionParamTable["-scope"][0].ToLower())
				{
					case "public":
						profile.ResourcePoolType = ResourcePoolType.Shared;
						break;
					case "private":
						profile.ResourcePoolType = ResourcePoolType.Dedicated;
						break;
					default:
						ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-scope", this.OptionParamTable["-scope"][0]);
						return false;
				}
			}

			if (this.OptionParamTable.ContainsKey("-tenant"))
			{
				if (this.OptionParamTable["-tenant"].Length != 1)
				{
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", "-tenant");
					return false;
				}
				// This check sees -scope public only because the -scope block runs first; if the
				// blocks were reordered, the conflict would go unchecked.
				if (profile.ResourcePoolType == ResourcePoolType.Shared)
				{
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, "-tenant", "-scope public");
					return false;
				}
				// A null or empty id from the lookup means the tenant name was not found.
				profile.TenantId = Utility.GetTenantId(this.OptionParamTable["-tenant"][0]);
				if (string.IsNullOrEmpty(profile.TenantId))
				{
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "-tenant", this.OptionParamTable["-tenant"][0]);
					return false;
				}
			}

			if (this.OptionParamTable.ContainsKey("-description"))
			{
				if (this.OptionParamTable["-description"].Length <= 0)
				{
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "-description", "Description");

					return false;
				}
				if (this.OptionParamTable["-description"].Length > 1)
				{
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, "-description");
					return false;
				}
				// The description must be 1 to 255 characters long.
				if (this.OptionParamTable["-description"][0].Length <= 0 || this.OptionParamTable["-description"][0].Length > 255)
				{
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-description", this.OptionParamTable["-description"][0]);
					return false;
				}
				this.profile.Description = this.OptionParamTable["-description"][0];
			}

			// This starts empty, so the per-entry loop below does nothing when -perfinfo is
			// absent.
			string[] perfInfoList = new string[0];
			if (this.OptionParamTable.ContainsKey("-perfinfo") && this.OptionParamTable["-perfinfo"].Length <= 0)
			{
				ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "-perfinfo", "");
				return false;
			}
			if (this.OptionParamTable.ContainsKey("-perfinfo"))
			{
				perfInfoList = Utility.GetJoinedStringArrayByComma(this.OptionParamTable["-perfinfo"], ',');
			}
			// This maps the server's metric names to their ids. It is fetched on every run and
			// used by both the -perfinfo and the -report passes.
			Dictionary<string, int> nameAndIdFromServer = Context.Instance.Proxy.EnumerateMonitoringSettingNames();
			// Settings are keyed by name. -perfinfo writes first, and -source and -report only add
			// names that are not yet present.
			Dictionary<string, MonitoringSetting> monitoringSettingList = new Dictionary<string, MonitoringSetting>();

			foreach (var info in perfInfoList)
			{
				// idSpecified marks a nonzero id that matched the server, zeroSpecified an id=0
				// seen before any name, and nameSpecified a name item. Together they make name and
				// id agree within one entry, whichever order they come in.
				bool idSpecified = false, zeroSpecified = false, nameSpecified = false;
				MonitoringSetting setting = new MonitoringSetting();
				// Each entry is a comma list of key=value items, for example "id=5,name=cpu".
				var infoArray = info.Split(',');
				foreach (var infoItem in infoArray)
				{
					// RemoveEmptyEntries turns "name=" into one part and "a=b=c" into three, so
					// both fail the count check below.
					var infoItemArray = infoItem.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
					if (infoItemArray.Length != 2)
					{
						ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "-perfinfo", infoItem);
						return false;
					}
					if (string.IsNullOrEmpty(infoItemArray[0]) || (infoItemArray[0] != "name" && infoItemArray[0] != "id" && infoItemArray[0] != "interval"))
					{
						ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "-perfinfo", infoItem);
						return false;
					}
					if (infoItemArray[0] == "id")
					{
						int specifiedId;
						if (!int.TryParse(infoItemArray[1], out specifiedId))
						{
							ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "id", infoItemArray[1]);
							return false;
						}
                        // When a name came first, a matching id is skipped. A different id is
                        // rejected if the name resolved to a server metric or if the id is 0. The
                        // remaining case, a custom name with MetricId 0 plus a nonzero id, falls
                        // through to the server lookup below, which overwrites the name.
                        if (nameSpecified)
                        {
                            if (specifiedId == setting.MetricId)
                                continue;
                            else if (specifiedId != setting.MetricId)
                            {
                                if (setting.MetricId != 0 || specifiedId == 0)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NoMatchPerfInfo,
                                        string.Format(CultureInfo.CurrentCulture, "id={0}", specifiedId), string.Format(CultureInfo.CurrentCulture, "name={0}", setting.Name));
                                    return false;
                                }
                            }
                        }
						// id=0 marks a custom metric that the server does not list. It sets no
						// MetricId and needs a name in the same entry.
						if (specifiedId == 0)
						{
							zeroSpecified = true;
							continue;
						}

						idSpecified = true;
						bool exists = false;
						// This is a reverse lookup by value with a linear scan; the first key
						// holding this id becomes the setting's name.
						foreach (var item in nameAndIdFromServer)
						{
							if (item.Value == specifiedId)
							{
								setting.MetricId = specifiedId;
								setting.Name = item.Key;
								exists = true;
								break;
							}
						}
						if (exists)
                            continue;
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "id", infoItemArray[1]);
						return false;
					}
					if (infoItemArray[0] == "name")
					{
                        if (idSpecified)
                        {
                            // The name is compared, ignoring case, with the name the id resolved
                            // to. For example, if id=5 resolved to "Cpu", then name=cpu is
                            // accepted.
                            if (infoItemArray[1].ToLower() == setting.Name.ToLower())
                                continue;
                            else if (infoItemArray[1].ToLower() != setting.Name.ToLower())
                            {
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NoMatchPerfInfo,
                                    string.Format(CultureInfo.CurrentCulture, "name={0}", infoItemArray[1]),
                                    string.Format(CultureInfo.CurrentCulture, "id={0}", setting.MetricId));
                                return false;
                            }
                        }
                        nameSpecified = true;
						//長さチェック
                        if (infoItemArray[1].Length <= 0 || infoItemArray[1].Length > MAXPASSWDLENGTH)
						{
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "name", infoItemArray[1]);
							return false;
						}
                        
                        string _name;
                        int _id;
                        // A name the server knows takes the server's spelling and id; pairing it
                        // with an earlier id=0 is a conflict.
                        if (MonitoringProfileCommon.GetPerfInfoNameAndId(nameAndIdFromServer, infoItemArray[1], out _name, out _id))
                        {
                            if (zeroSpecified)
                            {
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NoMatchPerfInfo,
                                    string.Format(CultureInfo.CurrentCulture, "name={0}", infoItemArray[1]), "id=0");
                                return false;
                            }
                            setting.Name = _name;
                            setting.MetricId = _id;
                            continue;
                        }
                        else
                        {
                            // IDで0が指定されている場合はサーバーの一覧に存在しないとも実施する
                            foreach (var otherItem in infoArray)
                            {
                                // This scans the entry's raw items, so only the exact text "id=0"
                                // (in any letter case, in any position) counts. For example,
                                // "name=mine,id=0" keeps "mine" as a custom metric with MetricId
                                // 0.
                                if (otherItem.ToLower() == "id=0")
                                {
                                    setting.Name = infoItemArray[1];
                                    setting.MetricId = 0;
                                    break;
                                }
                            }
						}

						// A name that is still empty here means an unknown name given without
						// id=0.
						if (!string.IsNullOrEmpty(setting.Name))
							continue;

                        ParameterCheckErrorString = Resource.NotOmissibleIdZero;
						return false;
					}
					if (infoItemArray[0] == "interval")
					{
						// The interval must be one of the strings in intervalDictionary. It is
						// then parsed as a TimeSpan and stored in whole seconds, so "00:05:00"
						// would become 300.
						if (!MonitoringProfileCommon.intervalDictionary.Contains(infoItemArray[1]))
						{
							ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "interval", infoItemArray[1]);
							return false;
						}
						setting.Interval = (int)(TimeSpan.Parse(infoItemArray[1]).TotalSeconds);
					}
				}
				if (zeroSpecified && !nameSpecified)
				{
					// IDが0を指定しているにも関わらず、名前が省略されています。
					ParameterCheckErrorString = Resource.NotOmissibleCustomPerfInfoName;
					return false;
				}
                // An entry holding only interval names no metric and is rejected.
                if (!idSpecified && !nameSpecified)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.SpecifiedError, "name", "id");
                    return false;
                }

                // A missing interval defaults to 300 seconds, the same default that -report uses.
                if (setting.Interval <= 0)
                {
                    setting.Interval = 300;
                }

                setting.Enabled = true;

				// 重複して指定された場合は、エラー終了とする
				try
				{
					// Add throws on a repeated key, and the catch turns that into a duplicate
					// error. Keys compare case-sensitively, so only names that are identical after
					// server resolution clash.
					monitoringSettingList.Add(setting.Name, setting);
				}
				catch
				{
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "-perfinfo", string.Format(CultureInfo.CurrentCulture, "name={0},id={1}", setting.Name, setting.MetricId));
					return false;
				}
			}

			if (this.OptionParamTable.ContainsKey("-source"))
			{
				if (this.OptionParamTable["-source"].Length < 1)
				{
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "-source", "CopyProfileName");
					return false;
				}
				if (this.OptionParamTable["-source"].Length > 1)
				{
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, "-source");
					return false;
				}
				MonitoringProfile copyProfile = null;
				// The source profile is matched by name ignoring case, and the first match wins.
				foreach (var item in Context.Instance.Proxy.EnumerateReferenceMonitoringProfile())
				{
					if (item.Name.ToLower() == this.OptionParamTable["-source"][0].ToLower())
					{
						copyProfile = item;
						break;
					}
				}
				if (copyProfile == null)
				{
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ValueUnKnown, "-source", this.OptionParamTable["-source"][0]);
					return false;
				}
				// Copied settings only fill names that -perfinfo did not set. The source's setting
				// objects are added by reference and keep their own interval and enabled state.
				foreach (MonitoringSetting setting in copyProfile.MonitoringSettings)
				{
					if (!monitoringSettingList.ContainsKey(setting.Name))
						monitoringSettingList.Add(setting.Name, setting);
				}
			}

			if (this.OptionParamTable.ContainsKey("-report"))
			{
				string[] infoItemList = this.OptionParamTable["-report"];
				if (infoItemList == null || infoItemList.Length <= 0)
				{
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "-report", "");
					return false;
				}
				string definitionName = null;
				ServerGroupType servetrType = ServerGroupType.Unknown;
				// This interval applies to settings added by -report. It defaults to 300 seconds
				// and is overridden by interval=.
				int interval = 300;
				foreach (var infoItem in infoItemList)
				{
					// Unlike -perfinfo, an item fails here only with fewer than two parts, so
					// "definition=a=b" is accepted as "a".
					var infoItemArray = infoItem.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
					if (infoItemArray.Length < 2)
					{
						ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "-report", infoItem);
						return false;
					}
					if (infoItemArray[0] == "definition")
					{
						definitionName = infoItemArray[1];
						if (string.IsNullOrEmpty(definitionName))
						{
							ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "definition", "");
							return false;
						}
					}
					else if (infoItemArray[0] == "type")
					{
						// The type is parsed ignoring case, so "vm" gives ServerGroupType.VM; only
						// VMServer, VM and Physical are then allowed.
						if (!Enum.TryParse(infoItemArray[1], true, out servetrType))
						{
							ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "type", infoItemArray[1]);
							return false;
						}
						if (!(servetrType == ServerGroupType.VMServer || servetrType == ServerGroupType.VM || servetrType == ServerGroupType.Physical))
						{
							ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "type", infoItemArray[1]);
							return false;
						}
					}
					else if (infoItemArray[0] == "interval")
					{
						if (!MonitoringProfileCommon.intervalDictionary.Contains(infoItemArray[1]))
						{
							ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "interval", infoItemArray[1]);
							return false;
						}
						interval = (int)TimeSpan.Parse(infoItemArray[1]).TotalSeconds;
					}
					else
					{
						ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "-report", infoItemArray[0]);
						return false;
					}
				}
				// Both definition and type are required. Unknown serves as the unset marker
				// because servetrType starts there.
				if (string.IsNullOrEmpty(definitionName))
				{
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "-report", "definition");
					return false;
				}
				if (servetrType == ServerGroupType.Unknown)
				{
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "-report", "type");
					return false;
				}
				// The server returns the indicator names the report definition needs, and an empty
				// list is an error.
				string[] reportPerformanceMonitoring = Context.Instance.Proxy.GetPerformanceIndicatorsForReport(definitionName, servetrType);
				if (reportPerformanceMonitoring.Length <= 0)
				{
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotRequiredPerformanceMonitoring, definitionName);
					return false;
				}
				foreach (string perfInfoName in reportPerformanceMonitoring)
				{
					string _name;
					int _id;
					// Names that the server map cannot resolve are skipped silently. Resolved
					// names that are already present keep their earlier setting.
					if (!MonitoringProfileCommon.GetPerfInfoNameAndId(nameAndIdFromServer, perfInfoName, out _name, out _id))
						continue;
                    if (!monitoringSettingList.ContainsKey(_name))
                    {
                        var setting = new MonitoringSetting();
                        setting.Name = _name;
                        setting.MetricId = _id;
                        setting.Interval = interval;
                        setting.Enabled = true;
                        monitoringSettingList[_name] = setting;
                    }
				}
			}

			// The profile is always created enabled, with TakeOverFlag false.
			this.profile.Enabled = true;
            this.profile.TakeOverFlag = false;
			List<MonitoringSetting> settingList = new List<MonitoringSetting>();
			// This flattens the name-keyed settings into the array the profile carries.
			foreach (MonitoringSetting setting in monitoringSettingList.Values)
			{
				settingList.Add(setting);
			}
			this.profile.MonitoringSettings = settingList.ToArray();

			Logger.CompleteMessage();
			return true;
		}

		// Sends the profile that ParseParams built, stores the profile the server returns in its
		// place, and returns null.
		protected override string Invoke()
		{
			Logger.StartMessage();
			this.profile = Context.Instance.Proxy.CreateMonitoringProfile(this.profile);
			Logger.CompleteMessage();
			return null;
		}
	}
}
