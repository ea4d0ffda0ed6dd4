/*
 * Creates the tool's shared database objects: four separate connections from
 * ToolResource.DbSetting, plus table adapters for the performance data, service setting and
 * summary setting tables. Before connecting, it makes up to five passes to get the SQL Server
 * instance's Windows service running. It then makes up to five attempts, one second apart, to
 * build all four connections, and rethrows the last failure. ConnectionForSummaryDataDic starts
 * empty, and ToolResource fills it with one adapter per summary interval, each on its own
 * connection. End disposes the adapters before their connections, including those in the
 * dictionary.
 */
namespace MireZa.Performance
{
	using System;
	using System.Threading;
	using System.Collections;
	using System.Diagnostics;
	using System.ServiceProcess;

	public class DataBaseForTool
	{
		public readonly DataBaseConnection DataBaseConnectionPfmData;

		public readonly DataBaseConnection DataBaseConnectionServiceSetting;

		public readonly DataBaseConnection DataBaseConnectionSummarySetting;

		/// <summary>
		/// No adapter is created on this connection here.
		/// </summary>
		public readonly DataBaseConnection DataBaseConnectionDBSize;

		public readonly DataBaseTableAdapter PfmData;

		public readonly DataBaseTableAdapter ServiceSetting;

		public readonly DataBaseTableAdapter ConnectionForSummarySetting;

		/// <summary>
		/// Keyed by summary interval; each value is a DataBaseTableAdapter whose own connection is
		/// reached through _DataBase and ended with it.
		/// </summary>
		public readonly IDictionary ConnectionForSummaryDataDic;

		public DataBaseForTool()
		{
			try
			{
				ToolResource.Log.WriteTrace("DataBaseForTool.DataBaseForTool", true);

				try
				{
					for (int i = 0; i < 5; i++)
					{
						// For instance INST the service name is "MSSQL$INST"; a new controller on
						// each pass reads a fresh status.
						ServiceController SqlService = new ServiceController("MSSQL$" + ToolResource.DbSetting.InstanceName);
						if (SqlService.Status == ServiceControllerStatus.Running)
							break;

						if (SqlService.Status == ServiceControllerStatus.Stopped)
						{
							try
							{
								SqlService.Start();
							}
							catch {}	// 起動できなくても継続、次のループでエラーを出させる
						}
						try
						{
							// Each pass waits at most one minute, so the five passes bound the
							// wait to about five minutes.
							SqlService.WaitForStatus(
								ServiceControllerStatus.Running, 
								new TimeSpan(0,1,0));
						}
						catch {}	// status待ちが失敗しても継続、次のループでエラーを出させる
						SqlService.Dispose();
					}
				}
				// The status cannot be read when the instance is not a service of this machine (or
				// under Mono); the connection attempts below then report any error.
				catch {}
				// For attempts 0 to 3 a failure waits one second and retries; a failure on attempt
				// 4 is rethrown and logged below.
				for (int i = 0; i < 5; i++)
				{
					try
					{
						this.DataBaseConnectionPfmData = new DataBaseConnection (ToolResource.DbSetting);
						this.DataBaseConnectionServiceSetting = new DataBaseConnection (ToolResource.DbSetting);
						this.DataBaseConnectionSummarySetting = new DataBaseConnection (ToolResource.DbSetting);
						this.DataBaseConnectionDBSize = new DataBaseConnection (ToolResource.DbSetting);
						// Leaves the loop only after all four connections have opened and closed
						// successfully.
						break;
					}
					catch (Exception)
					{
						if (i < 5 - 1)
						{
							Thread.Sleep(1000);
						}
						else
						{
							throw;
						}
					}
				}

				this.ConnectionForSummaryDataDic = new Hashtable();

				this.PfmData = new DataBaseTableAdapter(this.DataBaseConnectionPfmData, "RM_PerformanceData");
				this.ServiceSetting = new DataBaseTableAdapter(this.DataBaseConnectionServiceSetting, "RM_ServiceSetting");
				this.ConnectionForSummarySetting = new DataBaseTableAdapter(this.DataBaseConnectionSummarySetting, "RM_SummarySetting");
			}
			catch (Exception ex)
			{
				ToolResource.Log.WriteLine(
					TraceLevel.Error,
					RmtoolStr.LoggingErrorMessageTraceFormatString,
					"DataBaseConnection.DataBaseConnection",
					ex.Message,
					ex.StackTrace);

				throw ;
			}
			finally
			{
				ToolResource.Log.WriteTrace("DataBaseForTool.DataBaseForTool", false);
			}
		}

		public void End()
		{
			try
			{
				ToolResource.Log.WriteTrace("DataBaseForService.End", true);

				this.ServiceSetting.End();
				this.PfmData.End();
				this.ConnectionForSummarySetting.End();

				this.DataBaseConnectionPfmData.End();
				this.DataBaseConnectionServiceSetting.End();
				this.DataBaseConnectionSummarySetting.End();
				this.DataBaseConnectionDBSize.End();

				// Each summary adapter is ended before the connection it uses.
				foreach (DataBaseTableAdapter dBTA in this.ConnectionForSummaryDataDic.Values)
				{
					dBTA.End();
					dBTA._DataBase.End();
				}
			}
			catch (Exception ex)
			{
				// Errors are logged but not rethrown, so ToolResource.End can still close the log;
				// one failing End skips the steps after it.
				ToolResource.Log.WriteLine(
					TraceLevel.Error,
					RmtoolStr.LoggingErrorMessageTraceFormatString,
					"DataBaseConnection.End",
					ex.Message,
					ex.StackTrace);
			}
			finally
			{
				ToolResource.Log.WriteTrace("DataBaseForService.End", false );
			}
		}
	}
}
