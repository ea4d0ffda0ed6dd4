using System;
using System.Data;
using System.Data.SqlClient;
using System.Timers;
using System.Configuration;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

namespace MireZa.Performance
{
	/// <summary>
	/// An instance of the ResourceMonitorServceClass.
	/// </summary>
	public class ResourceMonitorService
	{
		// Private data.
		private ServiceConfiguration _Config;
		private TcpChannel _TcpChannel;
		
		private PerformanceDataGatheringInstanceManager pfmGatherer;
		private PerformanceDataDeleter pfmDeleter;
		private SendNotice _SendNotice;
		private EventMessenger _EventMessenger = null;

		// Private data for debug log.
		private LogConsole _LogConsole;
		private System.Timers.Timer _Timer;

		public event ServiceChangeEventHandler ChangedPause;
		public event ServiceChangeEventHandler ChangedContinue;
		public event ServiceChangeEventHandler ChangedStop;

		private RmServiceStatus _Status = RmServiceStatus.Stop;

		public AbortEndHandler AbortEndDelegate;

		public int SCMTimeout;

		/// <summary>
		/// Constructor
		/// </summary>
		public ResourceMonitorService()
		{
			if (ServiceRegistry.Service != null)
				throw new ResourceMonitorServiceException(RmServer.ErrRMObjectSingleton);

			_EventMessenger = new EventMessenger();

			AbortEndDelegate = new AbortEndHandler(this.AbortEnd);
			// Set the SCM Service Start timeout
			GetSCMTimeout();
		}

		/// <summary>
		/// Service start timeout acquisition
		/// </summary>
		private void GetSCMTimeout()
		{
			// Read default setting
			InitializedDataFactory factory = new InitializedDataFactory();			
			InitializedData defaultData = factory.Load();

			// Acquire SCM start-up timeout time
			SCMTimeout = defaultData.SCMTimeout * 1000;
		}

		/// <summary>
		/// Init is a initializer of the match cluster information service.
		/// </summary>
		public void Init()
		{
			// Static share area of RM object generation frequency 1
			// Registry service class of global share data.
			ServiceRegistry.Service = this;

			try
			{
				TimerRaiser.Init();

				// Read the database connection information filed.
				DataBaseSettingFactory factory = new DataBaseSettingFactory();
				try
				{
					ServiceRegistry.DBSetting = factory.Load(null);
				}
				catch
				{
					throw new Exception(RmServer.ErrCanotReadDataBaseXml);
				}
				// Read the service setting file.
				InitializedDataFactory factory2 = new InitializedDataFactory();
				try
				{
					ServiceRegistry.DefaultData = factory2.Load();
				}
				catch (Exception e)
				{
					ServiceRegistry.Service.Notify((int)MessageDefinition.ErrCanotReadDefaultSetting, e.Message);
					ServiceRegistry.DefaultData = new InitializedData();
				}
				_LogConsole = new LogConsole(ServiceRegistry.DefaultData);
				
				InitService();

				_EventMessenger.Notify((int)MessageDefinition.LogServiceStart, null);

				_Timer = new System.Timers.Timer();
				_Timer.Elapsed += new ElapsedEventHandler(this.OnTimer);
				_Timer.AutoReset = false;
				_Timer.Interval = 10 * 60 * 1000;
				_Timer.Enabled = true;

				ServiceRegistry.Resources.ReflectPvmResources();
			}
			catch (Exception e)
			{
				_EventMessenger.Notify((int)MessageDefinition.ErrServiceStart, e.Message + "\r\n" + e.StackTrace);
				TimerRaiser.End();
				throw;
			}
		}

		/// <summary>
		/// End is a terminator of the match cluster information service.
		/// </summary>
		public void End()
		{
			try
			{
				EndService();

			}
			catch (Exception e)
			{
				try
				{
					_EventMessenger.Notify((int)MessageDefinition.ErrServiceEnd, e.Message + "\r\n" + e.StackTrace);
				}
				catch {}
			}

			try
			{
				_EventMessenger.Notify((int)MessageDefinition.LogServiceEnd, null);
			}
			catch {}

			try
			{
				_LogConsole.End();
			}
			catch {}
			_LogConsole = null;

			try
			{
				_EventMessenger.End();
			}
			catch {}
			_EventMessenger = null;

			ServiceRegistry.End();
			TimerRaiser.End();
		}

		/// <summary>
		/// Stop setting
		/// </summary>
		public void ServicePause()
		{
			WriteTrace("ResourceMonitorService.ServicePause", true);
			if (ChangedPause != null)
				ChangedPause();
			WriteTrace("ResourceMonitorService.ServicePause", false);
		}

		/// <summary>
		/// Restart setting 
		/// </summary>
		public void ServiceContinue()
		{
			WriteTrace("ResourceMonitorService.ServiceContinue", true);
			if (ChangedContinue != null)
				ChangedContinue();
			WriteTrace("ResourceMonitorService.ServiceContinue", false);
		}

		/// <summary>
		/// Service stoppage processing.
		/// </summary>
		public void Pause()
		{
			try
			{
				WriteTrace("ResourceMonitorService.Pause", true);
				this.Status = RmServiceStatus.Stop;
				_EventMessenger.Notify((int)MessageDefinition.LogServicePause, null);
			}
			catch (Exception e)
			{
				WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString,
					"ResourceMonitorService.Pause", e.Message, e.StackTrace);
				_EventMessenger.Notify((int)MessageDefinition.ErrServicePause, e.Message + "\r\n" + e.StackTrace);
				throw;
			}
			finally
			{
				WriteTrace("ResourceMonitorService.Pause", false);
			}
		}

		/// <summary>
		/// Service restart processing.
		/// </summary>
		public void Continue()
		{
			try
			{
				WriteTrace("ResourceMonitorService.Continue", true);
				this.Status = RmServiceStatus.Running;
				_EventMessenger.Notify((int)MessageDefinition.LogServiceCont, null);
			}
			catch (Exception e)
			{
				WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString,
					"ResourceMonitorService.Continue", e.Message, e.StackTrace);
				_EventMessenger.Notify((int)MessageDefinition.ErrServiceCont, e.Message + "\r\n" + e.StackTrace);
				throw;
			}
			finally
			{
				WriteTrace("ResourceMonitorService.Continue", false);
			}
		}

		/// <summary>
		/// Abort end.
		/// </summary>
		public void AbortEnd(Exception e)
		{
			try
			{
				WriteTrace( "ResourceMonitorService.AbortEnd", true );
				lock(this)
				{
					if(ServiceRegistry.IsAbortEndStart)
						return;
					ServiceRegistry.IsAbortEndStart = true;
				}

				_EventMessenger.Notify((int)MessageDefinition.LogAbnormalEnd, e.Message);
				if( ChangedStop != null )
					ChangedStop();
			}
			finally
			{
				WriteTrace( "ResourceMonitorService.AbortEnd", false );
				throw e;
			}
		}

		#region private method

		private void InitService()
		{
			try
			{
				WriteTrace("ResourceMonitorService.InitService", true);

				// Creation of the notification destination management object.
				_SendNotice = new SendNotice();

				// Acquiring the OS configuration information class.
				OSInformationFactory hostFactory = new OSInformationFactory();
				try
				{
					ServiceRegistry.OSInformationManager = hostFactory.Load();
				}
				catch (Exception e)
				{
					throw new ResourceMonitorServiceException(RmServer.ErrCanotReadOSInf + e.Message);
				}

				// Acquiring the performance information data used by the Windows performance Monitor collection mechanism.
				BuiltinPerformanceInformationDataManagerFactory builtinFactory = new BuiltinPerformanceInformationDataManagerFactory();
				try
				{
					ServiceRegistry.BuiltinPfmData = builtinFactory.Load();
				}
				catch (Exception e)
				{
					throw new ResourceMonitorServiceException(RmServer.ErrCanotReadBuiltinPfmXml + e.Message);
				}
				// It acquires the performance information data used by the operating agenda collection mechanism.
				LinuxPerformanceInformationDataManagerFactory linuxFactory = new LinuxPerformanceInformationDataManagerFactory();
				try
				{
					ServiceRegistry.LinuxPfmData = linuxFactory.Load();
				}
				catch (Exception e)
				{
					throw new ResourceMonitorServiceException(RmServer.ErrCanotReadLinuxPfmXml + e.Message);
				}
				// Perform the performance information data used for ESXi Monitoring operation to acquire.
				EsxPerformanceIndicatorDataManagerFactory esxFactory = new EsxPerformanceIndicatorDataManagerFactory();
				try
				{
					ServiceRegistry.EsxPfmData = esxFactory.Load();
				}
				catch (Exception e)
				{
					throw new ResourceMonitorServiceException(RmServer.ErrCanotReadEsxPfmXml + e.Message);
				}
				// Acquiring the setting parameters in the configuration file reflective collected info.
				ReflectionSettingDataManagerFactory reflectionFactory = new ReflectionSettingDataManagerFactory();
				try
				{
					ServiceRegistry.ReflectionSettingData = reflectionFactory.Load();
				}
				catch (Exception e)
				{
					throw new ResourceMonitorServiceException(RmServer.ErrCanotReadReflectionSettingXml + e.Message);
				}

				try{
					SshEncodeManagerFactory sshEncodeManagerFactory = new SshEncodeManagerFactory();
					ServiceRegistry.SshEncodeData = sshEncodeManagerFactory.Load();
				}catch(Exception e)
				{
					ServiceRegistry.Service.Notify((int)MessageDefinition.ErrCanotReadSshEncodeSetting, e.Message);
					ServiceRegistry.Service.WriteLine(TraceLevel.Warning, "Faild to read ssh encode setting from rm_sshencode.xml with exception {0}", e.Message);
					ServiceRegistry.SshEncodeData = new SshEncodeDataManager();
				}

				try{
					CustomEsxCounterDataManagerFactory customEsxCounterFactroy = new CustomEsxCounterDataManagerFactory();
					ServiceRegistry.CustomEsxCounterData = customEsxCounterFactroy.Load();
				}catch(Exception e)
				{
					ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Faild to read esx custom counter from rm_customesxcounter.xml with exception {0}", e.Message);
					ServiceRegistry.CustomEsxCounterData = new CustomEsxCounterDataManager();
				}

				// Generation of the RM database control tool.
				ServiceRegistry.DataBase = new DataBaseForService();

				UpdateConnectionSetting();

				// Make the service configuration information.
				InitServiceConfiguration();

				// Generate a resource management library.
				ServiceRegistry.Resources = new SvResourceManager(ServiceRegistry.DefaultData);
				ServiceRegistry.CustomVariable = new SvCustomVariableManager();

				// Generate performance setting management library.
				ServiceRegistry.PerformanceSetting = new SvPerformanceSetting();
				SvPerformanceSetting.WriteData();
				ServiceRegistry.CollectSettingManager = new SvPerformanceCollectSettingManager();
				SvPerformanceCollectSettingManager.WriteData();

				ServiceRegistry.GatheringInstanceManager = pfmGatherer = new PerformanceDataGatheringInstanceManager();
				ServiceRegistry.LocalScriptDataProvider = new LocalScriptDataProvider();

				// Generation of DataReader strategy.
				InitDataReaderStrategy();

				// Generation of the totaling OnTimerSummaryManager process.
				InitOnTimerSummaryManager();
				// Generation of the collection OnTimerWinSRCManager process.
				InitOnTimerWinSRCManager();
				// Generation of the OnTimerThresholdManager process.
				ServiceRegistry.ThresholdManager = new ThresholdMonitoringManager();

				// Generation of threshold setting management library.
				ServiceRegistry.ThresholdSetting = new ThresholdSetting();
				ServiceRegistry.ThresholdSetting.Init();
				ThresholdSetting.WriteData();

				// Generation of the task management objects.
				ServiceRegistry.TaskManager = new TaskManager();

				// Generation of the OnTimerPerformaceDataFinalManager process.
				InitPerfDataDeleter();

				// Generation of the OnTimerDataBaseSizeManager process.
				InitDBSizeChecker();				

				// Make the remoting setting.
				InitRemoting();
				
				if(ServiceRegistry.DefaultData.PerformanceDataTestMode)
				{
					ServiceRegistry.TestDataManager = new TestDataManager();
				}

				// The pending status is initialized. 
				Status = RmServiceStatus.Running;
			}
			finally
			{
				WriteTrace("ResourceMonitorService.InitService", false);
			}
		}

		/// <summary>
		/// Reencryption of password
		/// </summary>
		private void UpdateConnectionSetting()
		{
			try
			{
				string oldEncryption = ServiceRegistry.DefaultData.Encryption;
				string newEncryption = Cryptography.GetEncryptionAlgorithm();
		
				if (String.Compare(newEncryption, oldEncryption, true) != 0)
				{
					UpdateConnectionSetting(oldEncryption, newEncryption);

					ServiceRegistry.DefaultData.Encryption = newEncryption;
				}
			}
			catch
			{}
		}

		/// <summary>
		/// Reencryption of password
		/// (Changing password in the DB of coding method to a new method)
		/// </summary>
		private void UpdateConnectionSetting(string oldEncryption,string newEncryption)
		{
			// Get the DB all connection setting
			Dictionary<int, ConnectionSetting> dic = 
				RmDBConnectionSettingUtil.GetAllConnectionSettingFromDB(ServiceRegistry.DataBase.ConnectionSettingForServiceSetting);
			
			if (dic == null)
				return;

			//Update the DB all connection setting
			foreach (int connectionID in dic.Keys)
			{
				ConnectionSetting conSet = dic[connectionID];

				conSet.WindowsAccount.CryptUserName = Cryptography.EncodeCryptoString(newEncryption, Cryptography.DecodeCryptoString (oldEncryption, conSet.WindowsAccount.CryptUserName));
				conSet.WindowsAccount.CryptPassword = Cryptography.EncodeCryptoString(newEncryption, Cryptography.DecodeCryptoString (oldEncryption, conSet.WindowsAccount.CryptPassword));
				conSet.LinuxAccount.CryptUserName = Cryptography.EncodeCryptoString(newEncryption, Cryptography.DecodeCryptoString (oldEncryption, conSet.LinuxAccount.CryptUserName));
				conSet.LinuxAccount.CryptPassword = Cryptography.EncodeCryptoString(newEncryption, Cryptography.DecodeCryptoString (oldEncryption, conSet.LinuxAccount.CryptPassword));
			}

			RmDBConnectionSettingUtil.UpdateAllConnectionSettingToDB(ServiceRegistry.DataBase.ConnectionSettingForServiceSetting, dic);
		}

		private static RmDatabaseTransaction MakeServiceSettingTransaction()
		{
			DataBaseTableAdapter[] serviceSettingTransactionTable = new DataBaseTableAdapter[] 
					{ ServiceRegistry.DataBase.ServiceSetting, ServiceRegistry.DataBase.ConnectionSettingForServiceSetting };
			return new RmDatabaseTransaction(serviceSettingTransactionTable);
		}

		private void InitServiceConfiguration()
		{
			try
			{
				WriteTrace("ResourceMonitorService.InitServiceConfiguration", true);
				
				// Set the default value.
				_Config = new ServiceConfiguration();

				// Read the service settings information.
				System.Data.DataTable dt = ServiceRegistry.DataBase.ServiceSetting.GetTable();
				try
				{
					RmDatabaseTransaction transaction = MakeServiceSettingTransaction();
					ConnectionSetting conInfo = 
						RmDBConnectionSettingUtil.GetConnectionSettingFromDB(ServiceRegistry.DataBase.ConnectionSettingForServiceSetting, (int)dt.Rows[0]["ConnectionID"]);
					if (conInfo == null)
					{
						int connectionID = 0;
						transaction.BeginTransaction();
						try
						{
							connectionID = RmDBConnectionSettingUtil.AddConnectionSettingToDB(ServiceRegistry.DataBase.ConnectionSettingForServiceSetting, _Config.ConnectionSettingInformation);
							dt.Rows[0]["ConnectionID"] = connectionID;
							ServiceRegistry.DataBase.ServiceSetting.Update();
						}
						catch (Exception e)
						{
							transaction.RollbackTransaction();
							WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString, "ResourceMonitorService.InitServiceConfiguration: AddConnectionSettingToDB", e.Message);
						}
						finally
						{
							transaction.CommitTransaction();
							transaction = null;
						}
						_Config.ConnectionSettingInformation = RmDBConnectionSettingUtil.GetConnectionSettingFromDB(ServiceRegistry.DataBase.ConnectionSettingForServiceSetting,
						connectionID);
					}
					else
					{
						_Config.ConnectionSettingInformation = conInfo;
					}

				}
				catch (Exception e)
				{
					WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString, "ResourceMonitorService.InitServiceConfiguration", e.Message);
				}

				try
				{
					_Config.SystemProvisioningServerName = (string)dt.Rows[0]["SystemProvisioningServerName"];
				}
				catch (Exception e)
				{
					WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString, "ResourceMonitorService.InitServiceConfiguration", e.Message);
				}

				// Get the setting value of the PortNo of the default confiugraiton file. 
				try
				{
					_Config.PortNo = ServiceRegistry.DefaultData.PortNo;
				}
				catch (Exception e)
				{
					WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString, "ResourceMonitorService.InitServiceConfiguration", e.Message);
				}
				
				// .NET Remoting transmission setting file port No.
				// Non-such value setting if the previous settings content non-specified.
				if( _Config.PortNo <= 0 || _Config.PortNo >=65536 )
				{
					_Config.PortNo = 26200;
				}

				try
				{
					_Config.ReflectPvm.Flag = ((int)dt.Rows[0]["ReflectPvmFlag"] == 1) ? true : false;
				}
				catch (Exception e)
				{
					WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString, "ResourceMonitorService.InitServiceConfiguration", e.Message);
				}

				try
				{
					_Config.ReflectPvm.TimeSpan = new TimeSpan(0, (int)dt.Rows[0]["ReflectPvmTimeSpan"], 0);
				}
				catch (Exception e)
				{
					WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString, "ResourceMonitorService.InitServiceConfiguration", e.Message);
				}

				try
				{
					_Config.ReflectPvm.StartTimeFlag = ((int)dt.Rows[0]["ReflectPvmStartTimeFlag"] == 1) ? true : false;
				}
				catch (Exception e)
				{
					WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString, "ResourceMonitorService.InitServiceConfiguration", e.Message);
				}

				try
				{
					_Config.ReflectPvm.StartTime = (DateTime)dt.Rows[0]["ReflectPvmStartTime"];
				}
				catch (Exception e)
				{
					WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString, "ResourceMonitorService.InitServiceConfiguration", e.Message);
				}

				try
				{
					_Config.DBSizeWarningValue = Convert.ToSingle(dt.Rows[0]["DataBaseSizeWarningValue"]);
				}
				catch (Exception e)
				{
					WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString, "ResourceMonitorService.InitServiceConfiguration", e.Message);
				}
				// If the DBSizeWarningValue is not set, the default value is set to 9.
				if (_Config.DBSizeWarningValue <= 0)
					_Config.DBSizeWarningValue = 9; 

				// Debug log file information.
				try
				{
					_Config.DebugLogFileCount = uint.Parse(dt.Rows[0]["DebugLogFileMaxCount"].ToString());
				}
				catch (Exception e)
				{
					WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString, "ResourceMonitorService.InitServiceConfiguration", e.Message);
				}
				try
				{
					_Config.DebugLogFileSize = uint.Parse(dt.Rows[0]["DebugLogFileMaxSize"].ToString());
				}
				catch (Exception e)
				{
					WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString, "ResourceMonitorService.InitServiceConfiguration", e.Message);
				}
				try
				{
					_Config.DebugLogLevel = (TraceLevel)Enum.Parse(typeof(TraceLevel), dt.Rows[0]["DebugLogLevel"].ToString());
				}
				catch (Exception e)
				{
					WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString, "ResourceMonitorService.InitServiceConfiguration", e.Message);
				}
				Logger.ResetLogInfo(_Config.DebugLogLevel, _Config.DebugLogFileSize, _Config.DebugLogFileCount);
				EventLogger.ResetLogInfo(_Config.DebugLogFileSize, _Config.DebugLogFileCount);
			}
			finally
			{
				WriteTrace("ResourceMonitorService.InitServiceConfiguration", false);
			}
		}

		private void InitDataReaderStrategy()
		{
			try
			{
				WriteTrace("ResourceMonitorService.InitDataReaderStrategy", true);

				ArrayList list = RmDBSummarySettingUtil.GetSummarySettingFromDB(ServiceRegistry.DataBase.ConnectionForSummarySetting);
				ServiceRegistry.DataReaderStrategy = new DataReaderStrategy(list);
			}
			finally
			{
				WriteTrace("ResourceMonitorService.InitDataReaderStrategy", false);
			}
		}

		/// <summary>
		/// It makes performance information.
		/// </summary>
		private void InitOnTimerSummaryManager()
		{
			try
			{
				WriteTrace("ResourceMonitorService.InitOnTimerSummaryManager", true);
				IList list = RmDBSummarySettingUtil.GetSummarySettingFromDB(ServiceRegistry.DataBase.ConnectionForSummarySetting);
				ServiceRegistry.SummaryManager = new OnTimerSummaryManager();
				ServiceRegistry.SummaryManager.Init(list, ServiceRegistry.DataBase.ConnectionForSummaryDataDic, ServiceRegistry.DBSetting);
			}
			finally
			{
				WriteTrace("ResourceMonitorService.InitOnTimerSummaryManager", false);
			}
		}

		private void InitOnTimerWinSRCManager()
		{
			try
			{
				WriteTrace("ResourceMonitorService.InitOnTimerWinSRCManager", true);
				ServiceRegistry.WinSRCManager = new OnTimerWinSRCManager();
				ServiceRegistry.WinSRCManager.Init(ServiceRegistry.DefaultData);
			}
			finally
			{
				WriteTrace("ResourceMonitorService.InitOnTimerWinSRCManager", false);
			}
		}

		private void InitPerfDataDeleter()
		{
			try
			{
				WriteTrace("ResourceMonitorService.InitPerfDataDeleter", true);

				TimeSpan activeDeletingSpan = ServiceRegistry.DefaultData.DeletingTimeSpan;

				TimeSpan inactiveDeletingSpan = TimeSpan.MinValue;
				System.Data.DataTable dt = ServiceRegistry.DataBase.ServiceSetting.GetTable();
				try
				{
					inactiveDeletingSpan = new TimeSpan( 0, (int)dt.Rows[0]["DataSavePeriod"], 0 );
				}
				catch( Exception e )
				{
					ServiceRegistry.Service.WriteLine( TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString,
						"ResourceMonitorService.InitPerfDataDeleter", e.Message );
					inactiveDeletingSpan = new TimeSpan( 3, 0, 0, 0 );
				}
				
				IList summaryList = RmDBSummarySettingUtil.GetSummarySettingFromDB(ServiceRegistry.DataBase.ConnectionForSummarySetting);
				ServiceRegistry.DataDeleter = pfmDeleter = new PerformanceDataDeleter( activeDeletingSpan, inactiveDeletingSpan, summaryList );
			}
			finally
			{
				WriteTrace("ResourceMonitorService.InitPerfDataDeleter", false);
			}
		}

		private void InitDBSizeChecker()
		{
			try
			{
				WriteTrace("ResourceMonitorService.InitDBSizeChecker", true);

				TimeSpan checkSpan = TimeSpan.MaxValue;
				System.Data.DataTable dt = ServiceRegistry.DataBase.ServiceSetting.GetTable();
				try
				{
					checkSpan = new TimeSpan( 0, 0, (int)dt.Rows[0]["DataBaseSizeCheckSpan"] );
				}
				catch( Exception e )
				{
					ServiceRegistry.Service.WriteLine( TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString,
						"ResourceMonitorService.InitDBSizeChecker", e.Message );
					checkSpan = new TimeSpan( 1, 0, 0 );
				}

				float dbWarningValue = ServiceRegistry.Service.Config.DBSizeWarningValue;
				ServiceRegistry.DBSizeChecker = new DataBaseSizeChecker( checkSpan, dbWarningValue );
			}
			finally
			{
				WriteTrace("ResourceMonitorService.InitDBSizeChecker", false);
			}
		}

		private void InitRemoting()
		{
			// TCP channel setting
			BinaryServerFormatterSinkProvider binaryProv =
				new BinaryServerFormatterSinkProvider();
			binaryProv.TypeFilterLevel = 
				System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
			
			Hashtable prop = new Hashtable();
			prop["port"] = _Config.PortNo;
			prop["useIpAddress"] = ServiceRegistry.DefaultData.UseIpAddress;
			_TcpChannel = new TcpChannel(prop, null, binaryProv);
			// Deploy a channel.
			ChannelServices.RegisterChannel(_TcpChannel, false);
			// The remoting server setting of the SystemMonitor performance function pool is established.
			if (RemotingConfiguration.ApplicationName != "SystemMonitorPerformance")
			{
				RemotingConfiguration.ApplicationName = "SystemMonitorPerformance";
				RemotingConfiguration.RegisterWellKnownServiceType(
					typeof(RemoteServerService),
					"Service",
					WellKnownObjectMode.SingleCall);
				try
				{
					// Because I am done by me automatically, an error disregards it.
					RemotingConfiguration.Configure(System.Windows.Forms.Application.StartupPath + "\\rmpfm.config", false);
				}
				catch{}
			}
		}

		private void EndService()
		{
			try
			{
				WriteTrace("ResourceMonitorService.EndService", true);
				Status = RmServiceStatus.StopPending;
				
			   // Writing the default setting information.
				InitializedDataFactory factory = new InitializedDataFactory();
				try
				{
					factory.Save(ServiceRegistry.DefaultData);
				}
				catch (Exception e)
				{
					WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "ResourceMonitorService.EndService", e.Message);
					ServiceRegistry.Service.Notify((int)MessageDefinition.ErrCanotWriteDefaultSetting, e.Message);
				}

				// Waiting for the task group.
				ServiceRegistry.TaskManager.TaskEndWait();

				ServiceRegistry.TaskManager.End();

				// Destroy the notification destination manager object.
				_SendNotice = null;
				// Release of the performance information manager object.
				ChannelServices.UnregisterChannel(_TcpChannel);
				pfmGatherer = null;
				// Release of a data delete processing object.
				pfmDeleter.End();
				pfmDeleter = null;
				// The database capacity monitoring function ends.
				ServiceRegistry.DBSizeChecker.End();
				// The aggregate function ends.
				ServiceRegistry.SummaryManager.End();
				// The collection function ends.
				ServiceRegistry.WinSRCManager.End();
				// The resource management function ends.
				ServiceRegistry.Resources.End();
				// Deleting the database control tool process.
				ServiceRegistry.DataBase.End();
			}
			finally
			{
				WriteTrace("ResourceMonitorService.EndService", false);
			}
		}
		
		#endregion

		#region Properties

		/// <summary>
		/// All of the server setting values of the SystemProvisioning shared by this service are acquired.
		/// (It is acquired from the TFS connect)
		/// </summary>
		public ServiceConfiguration Config
		{
			get
			{
				return _Config;
			}
		}

		public void SetConfig(ServiceConfiguration config)
		{
			ReflectPvmOption ref_pvm;
			ConnectionSetting oldConSet;

			try
			{
				WriteTrace("ResourceMonitorService.SetConfig", true);

				RmString.Check(config.SystemProvisioningServerName, RmClient.SystemProvisioningServerName, 256, false);
				RmString.Check(config.SystemMonitorServerName, RmClient.SystemMonitorServerName, 256, false);
				if (config.PortNo <= 0)
					throw new ArgumentOutOfRangeException(RmServer.ErrIllegalPortNo);
				
				ref_pvm = config.ReflectPvm;
				oldConSet = (ConnectionSetting)_Config.ConnectionSettingInformation.Clone();;

				lock (this)
				{
					// Service setting data of setting file.
					int connectionID = 0;
					RmDatabaseTransaction transaction = MakeServiceSettingTransaction();
					transaction.BeginTransaction();
					try
					{
						System.Data.DataTable dt = ServiceRegistry.DataBase.ServiceSetting.GetTable();

						connectionID = RmDBConnectionSettingUtil.UpdateConnectionSettingToDB(ServiceRegistry.DataBase.ConnectionSettingForServiceSetting, config.ConnectionSettingInformation, (int)dt.Rows[0]["ConnectionID"]);
						dt.Rows[0]["ConnectionID"] = connectionID;
						dt.Rows[0]["SystemProvisioningServerName"] = config.SystemProvisioningServerName.Trim();

						dt.Rows[0]["ReflectPvmFlag"] = RmBool.ConvertToInt(ref_pvm.Flag);
						dt.Rows[0]["ReflectPvmTimeSpan"] = ref_pvm.TimeSpan.TotalMinutes;
						dt.Rows[0]["ReflectPvmStartTimeFlag"] = RmBool.ConvertToInt(ref_pvm.StartTimeFlag);
						dt.Rows[0]["ReflectPvmStartTime"] = ref_pvm.StartTime;

						dt.Rows[0]["DataBaseSizeWarningValue"] = config.DBSizeWarningValue.ToString();
						
						dt.Rows[0]["DebugLogLevel"] = config.DebugLogLevel;
						dt.Rows[0]["DebugLogFileMaxSize"] = config.DebugLogFileSize;
						dt.Rows[0]["DebugLogFileMaxCount"] = config.DebugLogFileCount;
						
						ServiceRegistry.DataBase.ServiceSetting.Update();

						if (_Config.DebugLogLevel != config.DebugLogLevel || _Config.DebugLogFileSize != config.DebugLogFileSize || _Config.DebugLogFileCount != config.DebugLogFileCount)
						{		
							Logger.ResetLogInfo(config.DebugLogLevel, config.DebugLogFileSize, config.DebugLogFileCount);
							EventLogger.ResetLogInfo(config.DebugLogFileSize, config.DebugLogFileCount);
						}
					}
					catch
					{
						transaction.RollbackTransaction();
						throw;
					}
					finally
					{
						transaction.CommitTransaction();
						transaction = null;
					}
					_Config.ConnectionSettingInformation =
						RmDBConnectionSettingUtil.GetConnectionSettingFromDB(ServiceRegistry.DataBase.ConnectionSettingForServiceSetting, connectionID);

					_Config.SystemProvisioningServerName = config.SystemProvisioningServerName.Trim();
					_Config.SystemMonitorServerName = config.SystemMonitorServerName.Trim();

					_Config.ReflectPvm = config.ReflectPvm;

					_Config.DBSizeWarningValue = config.DBSizeWarningValue;

					////////////////////////////////////////////////
					// Debug log
					_Config.DebugLogLevel = config.DebugLogLevel;
					_Config.DebugLogFileSize = config.DebugLogFileSize;
					_Config.DebugLogFileCount = config.DebugLogFileCount;

					// Port number
					ResetPortNo(config);
				}

				ServiceRegistry.Resources.PVMResourcesReflecter.Init(ref_pvm);
				// Performance information collection time-point setting of the PVM computer.
				ServiceRegistry.Resources.PvmResource.Init();
				ServiceRegistry.Resources.Root.Configuration = _Config;

				// If a connection account to use becomes it CHG notice and the ServiceRegistry.ResocuesTree information with this new connection account to continue using in the state of differing
				if (!oldConSet.Equals(_Config.ConnectionSettingInformation))
				{
					ConnectionSetting newCon = _Config.ConnectionSettingInformation;
					string conMsg = "-----  Service connection setting is changed.";

					if (newCon != null)
					{
						conMsg = RmAccountSettingUtil.GetAccountChangedMsg(oldConSet.WindowsAccount, newCon.WindowsAccount, "Windows");

						conMsg = conMsg + "\r\n" + RmAccountSettingUtil.GetAccountChangedMsg(oldConSet.LinuxAccount, newCon.LinuxAccount, "Linux");
					}

					ServiceRegistry.Service.WriteLine(TraceLevel.Info, conMsg);

					SvServerNode[] serverList =
						ServiceRegistry.Resources.GetServersUsingParentSetting(ServiceRegistry.Resources.Root);
					foreach (SvServerNode server in serverList)
					{
						ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "----- Server provide is initialized. [Server: {0}]", server.Name);

						server.InitProvider();

						// Initializing the node information of the virtual machine corresponding to the HV.
						if (server.OSType == OSType.Hypervisor && ((SvServerGroupNode)server.Parent).SysPvFlag)
						{
							SvServerNode[] vservers = ServiceRegistry.Resources.FindVM(server.Identifier);
							foreach (SvServerNode vserver in vservers)
							{
								vserver.VMManagerDetail.VMServerAccount = new AccountSetting();
							}
						}
					}

					// Start a new thread as a task group.
					TFSetLinuxAccount taskForSetLinuxAccount = new TFSetLinuxAccount( ServiceRegistry.Resources.Root );
					ServiceRegistry.TaskManager.Add( taskForSetLinuxAccount );

					// Start a new thread as a task group.
					TFSetWindowsAccount taskForSetWindowsAccount = new TFSetWindowsAccount( ServiceRegistry.Resources.Root );
					ServiceRegistry.TaskManager.Add(taskForSetWindowsAccount); 
				}

				// Start a new thread as a task group.
				TFChangeServiceConfig taskForChangeSetting = new TFChangeServiceConfig();
				ServiceRegistry.TaskManager.Add( taskForChangeSetting );

				// Changed notification to SystemMonitor NW The client.
				Notify((int)MessageDefinition.ChangeServiceSetting, null);
			}
			catch (Exception e)
			{
				WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "ResourceMonitorService.SetConfig", e.Message);
				throw;
			}
			finally
			{
				WriteTrace("ResourceMonitorService.SetConfig", false);
			}
		}

		private void ResetPortNo(ServiceConfiguration config)
		{
			if( ServiceRegistry.DefaultData.PortNo != config.PortNo )
			{
				ServiceRegistry.DefaultData.PortNo = config.PortNo;
				// Changed the content of the setting file.
				InitializedDataFactory factory = new InitializedDataFactory();
				try
				{
					factory.Save(ServiceRegistry.DefaultData);
				}
				catch (Exception e)
				{
					ServiceRegistry.DefaultData.PortNo = _Config.PortNo;
					WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "ResourceMonitorService.SetConfig", e.Message);
					throw;
				}
				_Config.PortNo = config.PortNo;
			}
		}

		/// <summary>
		/// Retrieves or sets the service status property of the ResMon service.
		/// </summary>
		public RmServiceStatus Status
		{
			get
			{
				return _Status;
			}
			set
			{
				if( _Status == value )
					return;

				_Status = value;

				ServiceRegistry.Resources.RefreshAllStatus();

				if( _Status == RmServiceStatus.Running )
				{
					// Start a new thread as a task group.
					TFServiceStart taskGroup = new TFServiceStart();
					ServiceRegistry.TaskManager.Add( taskGroup );
				}
				else if( _Status != RmServiceStatus.Running )
				{
					ServiceRegistry.Resources.AddRegatherInfo();

					// Start a new thread as a task group.
					TFServiceStopOrWait taskGroup = new TFServiceStopOrWait();
					ServiceRegistry.TaskManager.Add( taskGroup );
				}

				// Refreshing the service state.
				TFServiceStatus taskGroup2 = new TFServiceStatus();
				ServiceRegistry.TaskManager.Add( taskGroup2 );
			}
		}
		#endregion

		#region Debug log

		public void OnTimer(object source, ElapsedEventArgs e)
		{
			try
			{
				// Memory release
				GC.Collect();
				GC.WaitForPendingFinalizers();
				GC.Collect();
			}
			finally
			{
				_Timer.Enabled = true;
			}
		}

		public void AddConsoleUri(string uri)
		{
			if( _LogConsole != null )
				_LogConsole.AddConsoleUri( uri );
		}
		
		public void RemoveConsoleUri(string uri)
		{
			if( _LogConsole != null )
				_LogConsole.RemoveConsoleUri( uri );
		}

		/// <summary>
		/// Refers to the value of the default configuration file in the debug log output function.
		/// </summary>
		public void WriteLine(string format, params object[] values)
		{
			if( ServiceRegistry.DefaultData != null )
			{
				if( _LogConsole != null )
					_LogConsole.WriteLine( format, values );
			}
		}
		
		/// <summary>
		/// Refers to the value of the default configuration file in the debug log output function.
		/// </summary>
		public void WriteLine(TraceLevel level, string format, params object[] values)
		{
			if( ServiceRegistry.DefaultData != null )
			{
				if( _LogConsole != null )
					_LogConsole.WriteLine( level, format, values );
			}
		}
		
		/// <summary>
		/// Refers to the value of the default configuration file in the debug log output function.
		/// </summary>
		public void WriteTrace(string place, bool inflg)
		{
			if( ServiceRegistry.DefaultData != null )
			{
				if( _LogConsole != null )
					_LogConsole.WriteTrace( place, inflg );
			}
		}
		
		/// <summary>
		/// Refers to the value of the default configuration file in the debug log output function.
		/// </summary>
		public void WriteTrace(string place, bool inflg, TraceLevel level, params object[] values)
		{
			if( ServiceRegistry.DefaultData != null )
			{
				if( _LogConsole != null )
					_LogConsole.WriteTrace( place, inflg, level, values );
			}
		}

		#endregion

		public void AddReceiveNotice(string server, string uri)
		{
			try
			{
				WriteTrace("ResourceMonitorService.AddReceiveNotice", true);
				if (_SendNotice != null)
					_SendNotice.AddReceiveNotice(server, uri);
			}
			finally
			{
				WriteTrace("ResourceMonitorService.AddReceiveNotice", false);
			}
		}

		public void RemoveReceiveNotice(string server, string uri)
		{
			try
			{
				WriteTrace("ResourceMonitorService.RemoveReceiveNotice", true);
				if (_SendNotice != null)
					_SendNotice.RemoveReceiveNotice(server, uri);
			}
			finally
			{
				WriteTrace("ResourceMonitorService.RemoveReceiveNotice", false);
			}
		}

		/// <summary>
		/// NotificationClientIsA connection available/An impossible confirmation/ObjectA processing method that does NOT exist is prepared.
		/// </summary>
		/// <param name="server">The client machine name</param>
		/// <param name="uri">Identifying a client character string</param>
		public void ConnectCheck(string server, string uri)
		{
			if (_SendNotice == null || !_SendNotice.Check(server, uri))
			{
				//Abnormal generation
				throw new ConnectionException(string.Format(RmServer.ErrDisconnectServer, server));
			}
		}

		/// <summary>
		/// It notifies the change event to a client.
		/// (ChgService / ChgFolder / ChgServer / ChgItoring/ NodeActionNotify)
		/// </summary>
		/// <param name="intf">Notification content</param>
		/// <param name="args">Notification content argument</param>
		public void NotifyClient(NotifyClient intf, params object[] args)
		{
			try
			{
				WriteTrace("ResourceMonitorService.NotifyClient", true, TraceLevel.Verbose);
				if (_SendNotice != null)
					_SendNotice.NotifyClient(intf, args);
			}
			finally
			{
				WriteTrace("ResourceMonitorService.NotifyClient", false, TraceLevel.Verbose);
			}
		}

		public void NotifyEx(int id, Exception e, string postMessage, params object[] values)
		{
			NotifyEx(id, null, postMessage, e, values);
		}

		public void NotifyEx(int id, string preMessage, Exception e, params object[] values)
		{
			NotifyEx(id, preMessage, null, e, values);
		}

		public void NotifyEx(int id, string preMessage, string postMessage, Exception e, params object[] values)
		{
			try
			{
				WriteTrace("ResourceMonitorService.NotifyEx [ID:{0}]", true, TraceLevel.Info, id);
				if (_EventMessenger != null)
					_EventMessenger.NotifyEx(id, preMessage, postMessage, e, values);
			}
			finally
			{
				WriteTrace("ResourceMonitorService.NotifyEx", false);
			}
		}

		/// <summary>
		/// Notify processing to an event log or the notification object of the client.
		/// </summary>
		/// <param name="id">Server side ID</param>
		/// <param name="addMessage">It makes a character string and adds it to the output message.</param>
		/// <param name="values">Third argument</param>
		public void Notify(uint id, string addMessage, params object[] values)
		{
			Notify((int)id, addMessage, values);
		}

		public void Notify(int id, string addMessage, params object[] values)
		{
			try
			{
				WriteTrace("ResourceMonitorService.Notify [ID:{0}]", true, TraceLevel.Info, id);
				if (_EventMessenger != null)
					_EventMessenger.Notify(id, addMessage, values);
			}
			finally
			{
				WriteTrace("ResourceMonitorService.Notify", false);
			}
		}

		/// <summary>
		/// Notify processing to an event log or the notification object of the client.
		/// </summary>
		/// <param name="id">Server side ID</param>
		/// <param name="addMessage">It makes a character string and adds it to the output message.</param>
		/// <param name="values">Third argument</param>
		/// <param name="IsNotifyConsole">Do you output it to a console?</param>
		public void Notify(int id, string addMessage, bool IsNotifyConsole, params object[] values)
		{
			try
			{
				WriteTrace("ResourceMonitorService.Notify [ID:{0}]", true, TraceLevel.Info, id);
				if (_EventMessenger != null)
					_EventMessenger.Notify(id, addMessage, IsNotifyConsole, values);
			}
			finally
			{
				WriteTrace("ResourceMonitorService.Notify", false);
			}
		}
	}
}
