/*
 * Loads one localized string table when the class is first used and exposes each entry as a static
 * property with a fixed numeric key. The keys fall into bands (1–3, 11–15, 21–28, 31–33, 41–44,
 * 51–53, 2001–2018 and 2050–2056), and each property reads one key through Str.
 */
using System.Text;
using System.Resources;
using System.Reflection;
using System.Threading;

namespace MireZa.Performance
{
	/// --------------------------------------------------
	/// <summary>
	/// Resmgr client用リソースファイルのクラスです。
	/// </summary>
	/// --------------------------------------------------
	public class RmClient
	{
		private static ResourceSet rs;

		/// <summary>
		/// The static constructor runs once per application domain, so the table reflects the UI
		/// culture of the thread that first touches RmClient; later culture changes are not picked
		/// up.
		/// </summary>
		static RmClient()
		{
			ResourceManager rm = new ResourceManager("MireZa.Performance.rm_client", Assembly.GetAssembly(typeof(RmClient)));
			// The two true arguments let the manager load the set if needed and fall back to
			// parent cultures when the exact culture has no resources.
			rs = rm.GetResourceSet(Thread.CurrentThread.CurrentUICulture, true, true);
		}

		/// <summary>
		/// Looks the entry up by the decimal text of the number, e.g. Str(44) reads the entry named
		/// "44".
		/// </summary>
		public static string Str(int id)
		{
			return rs.GetString(id.ToString());
		}

		public static string ErrIllegalGatherSpan
		{
			get { return Str(1); }
		}

		public static string ErrIllegalDeleteSpan
		{
			get { return Str(2); }
		}

		public static string ErrIllegalSavePeriod
		{
			get { return Str(3); }
		}

		public static string ErrNotExistNodeInLevel
		{
			get { return Str(11); }
		}
		public static string ErrExistNode
		{
			get { return Str(12); }
		}
		public static string ErrExistPvmGroup
		{
			get { return Str(13); }
		}
		public static string ErrNotExistNode
		{
			get { return Str(14); }
		}
		public static string ErrIllegalNodeName
		{
			get { return Str(15); }
		}

		public static string ErrIllegalPortNo
		{
			get { return Str(21); }
		}
		public static string ErrLogonError
		{
			get { return Str(22); }
		}
		public static string ErrDisconnectService
		{
			get { return Str(23); }
		}
		public static string ErrCanotReadBuiltinPfmXml
		{
			get { return Str(24); }
		}
		public static string ErrCanotReadLinuxPfmXml
		{
			get { return Str(25); }
		}
		public static string ErrCanotReadOSInf
		{
			get { return Str(26); }
		}
		public static string ErrLogonTimeOut
		{
			get { return Str(27); }
		}
		public static string ErrVersionUnmatch
		{
			get { return Str(28); }
		}
		/// <summary>
		/// ChangeTarget and Update in GraphManager pass this text and ErrWrongPlotSpan to their
		/// time checks.
		/// </summary>
		public static string ErrWrongDisplaySpan
		{
			get { return Str(31); }
		}
		public static string ErrWrongPlotSpan
		{
			get { return Str(32); }
		}
		public static string ErrWrongDisplayStartTime
		{
			get { return Str(33); }
		}

		public static string ErrNotExistPfmInf
		{
			get { return Str(41); }
		}
		public static string ErrExceedMaxPfmInf
		{
			get { return Str(42); }
		}
		public static string ErrExistSamePfmInf
		{
			get { return Str(43); }
		}
		/// <summary>
		/// Used by ClientPerformanceCollectSetting when a target with the same node and performance
		/// information key already exists.
		/// </summary>
		public static string ErrExistSamePfmTitle
		{
			get { return Str(44); }
		}
		public static string ErrThresholdMethodAlreadyExist
		{
			get { return Str(51); }
		}
		public static string ErrThresholdTargetAlreadyExist
		{
			get { return Str(52); }
		}
		public static string ErrWrongNotificationForCustomPfmInf
		{
			get { return Str(53); }
		}

		public static string UserName
		{
			get { return Str(2001); }
		}
		public static string Password
		{
			get { return Str(2002); }
		}
		public static string SystemProvisioningServerName
		{
			get { return Str(2003); }
		}
		public static string SystemMonitorServerName
		{
			get { return Str(2004); }
		}
		public static string KeyFile
		{
			get { return Str(2005); }
		}
		public static string HostName
		{
			get { return Str(2006); }
		}
		public static string ServerGroup
		{
			get { return Str(2011); }
		}
		public static string Server
		{
			get { return Str(2012); }
		}
		public static string ServerGroupName
		{
			get { return Str(2013); }
		}
		public static string ServerName
		{
			get { return Str(2014); }
		}
		public static string SysPvServerGroupName
		{
			get { return Str(2015); }
		}
		public static string Memo
		{
			get { return Str(2016); }
		}
		public static string Root
		{
			get { return Str(2017); }
		}
		public static string IPAddress
		{
			get { return Str(2018); }
		}
		public static string LogEventID
		{
			get { return Str(2050); }
		}

		public static string LogEventTime
		{
			get { return Str(2051); }
		}
		public static string LogEventSourceServer
		{
			get { return Str(2052); }
		}
		public static string LogEventType
		{
			get { return Str(2053); }
		}
		public static string LogEventDisplayLevel
		{
			get { return Str(2054); }
		}
		public static string LogEventCategory
		{
			get { return Str(2055); }
		}
		public static string LogEventDescription
		{
			get { return Str(2056); }
		}
	}
}
