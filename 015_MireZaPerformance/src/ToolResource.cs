/*
 * Holds the tool's process-wide state in static fields. Init fills them in a fixed order: database
 * settings, logging options, log, database objects, management settings, then one summary adapter
 * per summary setting. End releases them and tolerates an Init that stopped partway. All the state
 * is static, so the instance only groups the calls.
 */
namespace MireZa.Performance
{
	using System;

	public class ToolResource
	{
		public static DataBaseSetting DbSetting;
		public static ToolsInitializedData InitData = null;
		public static DataBaseForTool DataBase = null;
		public static DataManageSetting Setting = null;

		public static LogConsole Log;

		public ToolResource()
		{
		}

		public void Init()
		{
			DataBaseSettingFactory dbsf = new DataBaseSettingFactory();
			DbSetting = dbsf.Load(null);
			
			ToolsInitializedDataFactory tsf = new ToolsInitializedDataFactory();
			// A missing or unreadable option file falls back to defaults, so the log can still be
			// created.
			try
			{
				InitData = tsf.Load(null, "rm_tool.xml");
			}
			catch (Exception)
			{
				InitData = new ToolsInitializedData();
			}

			Log = new LogConsole( InitData );			
			DataBase = new DataBaseForTool();
			Setting = new DataManageSetting();

			InitSummaryDataBase();
			Log.WriteLine("Initialize successful");
		}

		public void InitSummaryDataBase()
		{
			// Needs DataBase and Setting already created by Init.
			foreach (SummarySetting ss in Setting.SummarySettingList)
			{
				DataBaseConnection dBDC = new DataBaseConnection ( DbSetting );
				DataBaseTableAdapter dBTA = new DataBaseTableAdapter(dBDC, ss.TableName);
				// Hashtable.Add throws on a duplicate key, so two summary settings with the same
				// interval stop Init.
				DataBase.ConnectionForSummaryDataDic.Add ( ss.SummaryInterval, dBTA);
			}
		}

		public void End()
		{
			Setting = null;

			if (DataBase != null)
			{
				DataBase.End();
				DataBase = null;
			}

			InitData = null;

			if (Log != null)
			{
				Log.End();
				Log = null;
			}
		}
	}
}
