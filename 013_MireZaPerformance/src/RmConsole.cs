/*
 * Gives the console windows their display texts from a resource set loaded once, keyed by the id
 * as a decimal string. Each property maps a fixed id to Str; for example, Title reads key "1" and
 * MsgNotConnected reads key "25". Every window in the console reads its labels, menu items and
 * messages through these properties.
 */
namespace MireZa.Performance
{
	using System.Reflection;
	using System.Resources;
	using System.Threading;

	/// <summary>
	/// The console windows' texts (resources MireZa.Performance.rm_console), by number as
	/// RmClient's; 2100 plus a builtin value's ID describes that value.
	/// </summary>
	public class RmConsole
	{
		/// <summary>
		/// Loaded by the static constructor and never replaced, so all texts come from the UI
		/// culture current at the first use of this class; a later culture change has no effect.
		/// </summary>
		private static ResourceSet rs;

		static RmConsole()
		{
			// The resource base name must match the embedded resource in this assembly, or no text
			// can be found.
			ResourceManager rm = new ResourceManager("MireZa.Performance.rm_console", Assembly.GetAssembly(typeof(RmConsole)));
			// The two true flags create the set if it is not loaded yet and fall back to parent
			// cultures, ending at the neutral resources.
			rs = rm.GetResourceSet(Thread.CurrentThread.CurrentUICulture, true, true);
		}

		/// <summary>
		/// Any id works, but only ids with an entry in the resource file give text.
		/// </summary>
		public static string Str(int id)
		{
			// ResourceSet.GetString returns null for a missing key. The result is then an empty
			// label, or an ArgumentNullException where the text is used as a String.Format
			// pattern.
			return rs.GetString(id.ToString());
		}

		/// <summary>
		/// Ids 1 to 3 hold the window title and the shared OK and Cancel captions used by every
		/// dialog.
		/// </summary>
		public static string Title
		{
			get { return Str(1); }
		}

		public static string OK
		{
			get { return Str(2); }
		}

		public static string Cancel
		{
			get { return Str(3); }
		}

		/// <summary>
		/// Ids 11 to 26 and 105 to 108 hold the message texts that are passed to RmGuiMsg.
		/// </summary>
		public static string MsgErrorAlreadyDisconnect
		{
			get { return Str(11); }
		}

		public static string MsgFileNameExist
		{
			get { return Str(12); }
		}

		public static string MsgIllegalFileName
		{
			get { return Str(13); }
		}

		public static string MsgInvalidInputCharcters
		{
			get { return Str(14); }
		}

		public static string MsgNoAppointPvmPath
		{
			get { return Str(15); }
		}

		public static string MsgNoSelectPerformanceInformation
		{
			get { return Str(16); }
		}

		public static string MsgNullExecutingStr
		{
			get { return Str(17); }
		}

		public static string MsgNullFileName
		{
			get { return Str(18); }
		}

		public static string MsgNullPerformanceInformationName
		{
			get { return Str(19); }
		}

		public static string MsgNullResourceName
		{
			get { return Str(20); }
		}

		public static string MsgNullServerGroupName
		{
			get { return Str(21); }
		}

		public static string MsgOutputError
		{
			get { return Str(22); }
		}

		public static string MsgOverServerGroupName
		{
			get { return Str(23); }
		}

		public static string MsgNoSelectNode
		{
			get { return Str(24); }
		}

		public static string MsgNotConnected
		{
			get { return Str(25); }
		}

		/// <summary>
		/// Used as a String.Format pattern with the node's name, so its resource text must contain
		/// {0}.
		/// </summary>
		public static string MsgConfirmRemove
		{
			get { return Str(26); }
		}

		public static string PatternStringGroupName
		{
			get { return Str(31); }
		}

		public static string ServerGroupName
		{
			get { return Str(32); }
		}

		/// <summary>
		/// Ids 41 onward hold captions and labels. Each property owns one id, so two properties
		/// must never share a number.
		/// </summary>
		public static string Connect
		{
			get { return Str(41); }
		}

		public static string Disconnect
		{
			get { return Str(42); }
		}

		public static string Server
		{
			get { return Str(43); }
		}

		public static string Port
		{
			get { return Str(44); }
		}

		public static string UserName
		{
			get { return Str(45); }
		}

		public static string Password
		{
			get { return Str(46); }
		}

		public static string AddServerGroup
		{
			get { return Str(47); }
		}

		public static string ChangeServerGroup
		{
			get { return Str(48); }
		}

		public static string RemoveNode
		{
			get { return Str(49); }
		}

		public static string PerformanceIndicators
		{
			get { return Str(50); }
		}

		public static string CollectSettings
		{
			get { return Str(51); }
		}

		public static string ExportEvents
		{
			get { return Str(52); }
		}

		public static string Pause
		{
			get { return Str(53); }
		}

		public static string Continue
		{
			get { return Str(54); }
		}

		public static string Exit
		{
			get { return Str(55); }
		}

		public static string Edit
		{
			get { return Str(56); }
		}

		public static string Add
		{
			get { return Str(57); }
		}

		public static string Apply
		{
			get { return Str(58); }
		}

		/// <summary>
		/// Formatted with the server host in Client_LogonChecked, so the text must contain {0}.
		/// </summary>
		public static string StatusConnected
		{
			get { return Str(59); }
		}

		public static string StatusDisconnected
		{
			get { return Str(60); }
		}

		public static string PvmPath
		{
			get { return Str(61); }
		}

		/// <summary>
		/// Ids 68 and 69 appear here ahead of 62 to 67, so the listing is not in id order; scan the
		/// whole class for a free id before adding one.
		/// </summary>
		public static string File
		{
			get { return Str(68); }
		}

		public static string ReflectPvm
		{
			get { return Str(69); }
		}

		/// <summary>
		/// Dialog titles are spread over 62 to 64 and 76 to 78.
		/// </summary>
		public static string PfmInfoSetDlgTitle
		{
			get { return Str(62); }
		}

		public static string CollectDataSetDlgTitle
		{
			get { return Str(63); }
		}

		public static string PvmPathSetDlgTitle
		{
			get { return Str(64); }
		}

		/// <summary>
		/// Ids 65 to 67 are column header texts.
		/// </summary>
		public static string ColumnTitle
		{
			get { return Str(65); }
		}

		public static string ColumnDescription
		{
			get { return Str(66); }
		}

		public static string ColumnSpan
		{
			get { return Str(67); }
		}

		public static string AddServer
		{
			get { return Str(70); }
		}

		public static string ChangeServer
		{
			get { return Str(71); }
		}

		public static string ThresholdSettings
		{
			get { return Str(72); }
		}

		public static string ServiceSettings
		{
			get { return Str(73); }
		}

		public static string Graph
		{
			get { return Str(74); }
		}

		public static string ServiceMenu
		{
			get { return Str(75); }
		}

		public static string ServerSetDlgTitle
		{
			get { return Str(76); }
		}

		public static string ThresholdSetDlgTitle
		{
			get { return Str(77); }
		}

		public static string ServiceConfigDlgTitle
		{
			get { return Str(78); }
		}

		public static string OS
		{
			get { return Str(79); }
		}

		/// <summary>
		/// Ids 79 to 104 are field labels for the server, threshold and service settings dialogs.
		/// </summary>
		public static string Weight
		{
			get { return Str(80); }
		}

		public static string GatheringFlag
		{
			get { return Str(81); }
		}

		public static string SucceedFlag
		{
			get { return Str(82); }
		}

		public static string OwnAccount
		{
			get { return Str(83); }
		}

		public static string WindowsAccount
		{
			get { return Str(84); }
		}

		public static string SshAccount
		{
			get { return Str(85); }
		}

		public static string ThresholdMethods
		{
			get { return Str(86); }
		}

		public static string MethodName
		{
			get { return Str(87); }
		}

		public static string Statistic
		{
			get { return Str(88); }
		}

		public static string CheckCount
		{
			get { return Str(89); }
		}

		public static string OverCount
		{
			get { return Str(90); }
		}

		public static string UpperError
		{
			get { return Str(91); }
		}

		public static string UpperWarning
		{
			get { return Str(92); }
		}

		public static string LowerError
		{
			get { return Str(93); }
		}

		public static string LowerWarning
		{
			get { return Str(94); }
		}

		public static string AddMethod
		{
			get { return Str(95); }
		}

		public static string Watch
		{
			get { return Str(96); }
		}

		public static string StopWatching
		{
			get { return Str(97); }
		}

		public static string WatchedBy
		{
			get { return Str(98); }
		}

		public static string DBSizeWarning
		{
			get { return Str(99); }
		}

		public static string DebugLogLevel
		{
			get { return Str(100); }
		}

		public static string DebugLogFileSize
		{
			get { return Str(101); }
		}

		public static string DebugLogFileCount
		{
			get { return Str(102); }
		}

		public static string ReflectPvmEvery
		{
			get { return Str(103); }
		}

		public static string Renotify
		{
			get { return Str(104); }
		}

		public static string MsgNullMethodName
		{
			get { return Str(105); }
		}

		public static string MsgIllegalNumber
		{
			get { return Str(106); }
		}

		public static string MsgNoThreshold
		{
			get { return Str(107); }
		}

		public static string MsgNullServerName
		{
			get { return Str(108); }
		}

		/// <summary>
		/// Ids 109 and 110 end the range, so the next free id above is 111.
		/// </summary>
		public static string GraphSettings
		{
			get { return Str(109); }
		}

		public static string MessageShowFlag
		{
			get { return Str(110); }
		}
	}
}
