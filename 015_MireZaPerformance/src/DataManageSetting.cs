/*
 * Loads data-management settings from the database when constructed. It reads the collect-data
 * save period (stored in minutes) and a database size warning value from the first row of the
 * service setting table, and loads a list of summary settings. Each save period gets an "old" copy
 * taken at load time, so that after callers edit the values, SaveSetting can tell what changed and
 * then reset the copies. The query helpers scan the summary list and skip entries whose SavePeriod
 * is zero. They find the largest interval or save period, look up a setting by interval, and work
 * out a delete cut-off after re-summarizing.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;
using System.Diagnostics;

namespace MireZa.Performance
{
	/// <summary>
	/// 資料管理工具之設定值
	/// </summary>
	public class DataManageSetting
	{
		/// <summary>
		/// Fallback value, also set again if reading the column fails; ToString prints it with a
		/// "GB" suffix.
		/// </summary>
		private float _DBSizeWarningValue = 9f;
		/// <summary>
		/// Current collect-data save period; SaveSetting writes it back only when it differs from
		/// _OldDataSavePeriod.
		/// </summary>
		private TimeSpan _DataSavePeriod;
		private TimeSpan _OldDataSavePeriod;

		
		/// <summary>
		/// Holds SummarySetting objects; their OldSavePeriod is synced to SavePeriod after every
		/// load and save.
		/// </summary>
		private ArrayList _SummarySettingList;

		/// <summary>
		/// InitSetting runs before InitSummarySetting. Any exception that reaches here is logged
		/// with its stack trace and rethrown, so no half-built instance is returned.
		/// </summary>
		public DataManageSetting()
		{
            try
            {
                ToolResource.Log.WriteTrace("DataManageSetting.DataManageSetting", true);
				
				InitSetting();
				InitSummarySetting();
            }
            catch (System.Exception ex)
            {
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString,
                    "DataManageSetting.DataManageSetting",
                    ex.Message, ex.StackTrace);
                throw;
            }
            finally
            {
                ToolResource.Log.WriteTrace("DataManageSetting.DataManageSetting", false);
            }
		}
		private void InitSetting()
		{
			try
			{
				ToolResource.Log.WriteTrace("DataManageSetting.InitSetting", true, TraceLevel.Verbose);
				
				DataTable table = ToolResource.DataBase.ServiceSetting.GetTable();
				
				try
				{
					// The column holds minutes, so 4320 becomes 3 days; the unboxing cast needs a
					// boxed int. A missing row, DBNull or other type lands in the fallback, but a
					// failure in GetTable itself is not caught here.
					_DataSavePeriod = new TimeSpan(0, (int)table.Rows[0]["DataSavePeriod"], 0);
				}
				catch (System.Exception ex)
				{
					ToolResource.Log.WriteLine(TraceLevel.Warning, RmtoolStr.LoggingWarningMessageFormatString,
						"DataManageSetting.InitSpan",
						ex.Message, ex.StackTrace);
					_DataSavePeriod = new TimeSpan(3, 0, 0, 0);	//default 3天
				}

				// Both start equal, so SaveSetting sees no change until CollectDataSavePeriod is
				// set.
				_OldDataSavePeriod = _DataSavePeriod;

				try
				{
					// Convert.ToSingle accepts any numeric column type or a numeric string.
					_DBSizeWarningValue = Convert.ToSingle(table.Rows[0]["DataBaseSizeWarningValue"]);
				}
				catch (System.Exception ex)
				{
					ToolResource.Log.WriteLine(TraceLevel.Warning, RmtoolStr.LoggingWarningMessageFormatString,
						"DataManageSetting.InitSpan",
						ex.Message, ex.StackTrace);
					_DBSizeWarningValue = 9f;
				}
			}
			finally
			{
				ToolResource.Log.WriteTrace("SvPerformanceSetting.InitSetting", false, TraceLevel.Verbose);
			}
		}

		private void InitSummarySetting()
		{
            try
            {
                ToolResource.Log.WriteTrace("DataManageSetting.InitSummarySetting", true, TraceLevel.Verbose);

                _SummarySettingList = RmDBSummarySettingUtil.GetSummarySettingFromDB(ToolResource.DataBase.ConnectionForSummarySetting);
                foreach (SummarySetting setting in _SummarySettingList)
                {
                    // Baseline for GetReSummaryDeleteTime: until SavePeriod is edited, old and new
                    // are equal.
                    setting.OldSavePeriod = setting.SavePeriod;
                }
            }
            catch (System.Exception ex)
            {
                ToolResource.Log.WriteLine(TraceLevel.Warning, RmtoolStr.LoggingWarningMessageFormatString,
                    "DataManageSetting.InitSummarySetting",
                    ex.Message, ex.StackTrace);
                throw;
            }
            finally
            {
                ToolResource.Log.WriteTrace("DataManageSetting.InitSummarySetting", false, TraceLevel.Verbose);
            }
		}

		/// <summary>
		/// 資料庫大小警告值 
		/// </summary>
		public float DatabaseSizeWarningValue
		{
			get
			{
				return _DBSizeWarningValue;
			}
		}

		/// <summary>
		/// 採集資料儲存期間
		/// </summary>
		public TimeSpan CollectDataSavePeriod
		{
			get
			{
				return _DataSavePeriod;
			}
			set
			{
				_DataSavePeriod = value;
			}
		}

		/// <summary>
		/// 修改前的採集資料儲存期間
		/// </summary>
		public TimeSpan OldCollectDataSavePeriod
		{
			get
			{
				return _OldDataSavePeriod;
			}
			set
			{
				_OldDataSavePeriod = value;
			}
		}

		/// <summary>
		/// 所有統合設定清單 (ArrayList of SummarySettng)
		/// </summary>
		public ArrayList SummarySettingList
		{
			get
			{
				return _SummarySettingList;
			}
		}

		public void SaveSetting()
		{
            try
            {
                ToolResource.Log.WriteTrace("DataManageSetting.SaveSetting", true, TraceLevel.Info);

                // Writes TotalMinutes, so 2 days is stored as 2880. The summary list below is
                // written back whether or not this branch runs.
                if ((_OldDataSavePeriod != _DataSavePeriod))
                {
                    DataTable table = ToolResource.DataBase.ServiceSetting.GetTable();
                    table.Rows[0]["DataSavePeriod"] = _DataSavePeriod.TotalMinutes;
                    ToolResource.DataBase.ServiceSetting.Update();
                    // Resets the baseline so a second save with no edits skips the write.
                    _OldDataSavePeriod = _DataSavePeriod;
                }
                RmDBSummarySettingUtil.UpdateSummarySettingToDB(ToolResource.DataBase.ConnectionForSummarySetting,
                    _SummarySettingList);

                // Runs only after the database update succeeds; on failure the old periods keep
                // their previous values.
                foreach (SummarySetting setting in _SummarySettingList)
                {
                    setting.OldSavePeriod = setting.SavePeriod;                                        
                }
            }
            catch (System.Exception ex)
            {
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageFormatString,
                    "DataManageSetting.SaveSetting",
                    ex.Message);
                throw;
            }
            finally
            {
                ToolResource.Log.WriteTrace("DataManageSetting.SaveSetting", false);
            }
		}
		/// <summary>
		/// Returns the largest SummaryInterval among settings with a nonzero SavePeriod, or
		/// TimeSpan.Zero for an empty list or when every SavePeriod is zero.
		/// </summary>
		public TimeSpan GetMaxInterval()
		{
			TimeSpan ts = System.TimeSpan.Zero;
			foreach (SummarySetting setting in _SummarySettingList)
			{
				if (setting.SavePeriod==System.TimeSpan.Zero)
					continue;
				if (ts<setting.SummaryInterval)
				{
					ts = setting.SummaryInterval;
				}
			}
			return ts;
		}
		/// <summary>
		/// Same scan as GetMaxInterval, but over SavePeriod.
		/// </summary>
		public TimeSpan GetMaxSavePeriod()
		{
			TimeSpan ts = System.TimeSpan.Zero;
			foreach (SummarySetting setting in _SummarySettingList)
			{
				if (setting.SavePeriod == System.TimeSpan.Zero)
					continue;
				if (ts < setting.SavePeriod)
				{
					ts = setting.SavePeriod;
				}
			}
			return ts;
		}
		/// <param name="interval"></param>
		public SummarySetting GetSummarySetting(TimeSpan interval)
		{
			// Returns the first exact interval match in list order, even one whose SavePeriod is
			// zero, or null when none matches.
			foreach (SummarySetting setting in _SummarySettingList)
			{
				if (setting.SummaryInterval == interval)
				{
					return setting;
				}
			}
			return null;
		}
		/// <param name="reSummaryEndTime"></param>
		/// <param name="summarySet"></param>
		public DateTime GetReSummaryDeleteTime(DateTime reSummaryEndTime, SummarySetting summarySet)
		{
			// A zero SavePeriod yields DateTime.MaxValue instead of a subtraction.
			if (summarySet.SavePeriod == System.TimeSpan.Zero)
			{
				return DateTime.MaxValue;
			}
			else
			{
				foreach (SummarySetting setting in _SummarySettingList)
				{
					if (setting.SavePeriod == System.TimeSpan.Zero)
						continue;
					if (setting.SummaryInterval > summarySet.SummaryInterval)
					{
						TimeSpan ts;
						//以比其大一級的設定為資料清理依據
						if (summarySet.SavePeriod >= summarySet.OldSavePeriod)
						{
							return reSummaryEndTime - summarySet.SavePeriod;
						}
						else
						{
							// Shortened period: ts starts as the smaller of the old period and the
							// larger setting's period. If that exceeds the old collect period, the
							// larger of the new period and the old collect period is used;
							// otherwise the new period is used. Example: old 30 days, new 2 days,
							// larger setting 90 days, old collect 3 days gives min(30, 90) = 30 >
							// 3, and 2 is not > 3, so the result is end − 3 days.
							ts = summarySet.OldSavePeriod;
							if (ts > setting.SavePeriod)
								ts = setting.SavePeriod;
							if (ts > OldCollectDataSavePeriod)
							{
								if (summarySet.SavePeriod > OldCollectDataSavePeriod)
								{
									ts = summarySet.SavePeriod;
								}
								else
								{
									ts = OldCollectDataSavePeriod;
								}
							}
							else
							{
								ts = summarySet.SavePeriod;
							}
							return reSummaryEndTime - ts;
						}
					}
				}
				return reSummaryEndTime - summarySet.SavePeriod;
			}
		}
		/// <summary>
		/// Multi-line dump: a header, the collect periods, one line per summary setting, then the
		/// warning value.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Data Manage Setting:");
			sb.AppendLine("CollectData---SavePeriod:" + this.CollectDataSavePeriod.ToString() + 
				";OldSavePeriod:" + this.OldCollectDataSavePeriod.ToString());
			foreach (SummarySetting setting in this.SummarySettingList)
			{
				sb.AppendLine(setting.ToString());
			}
			sb.AppendLine("DataBaseSizeWarningValue:" + this.DatabaseSizeWarningValue + "GB");
			return sb.ToString();
		}
	}//end of class DataManageSetting

}
