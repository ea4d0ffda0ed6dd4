/*
 * Serves localized text from the embedded resource "MireZa.Performance.RmtoolStr", looked up by
 * numeric id converted to a string key. The static constructor loads one resource set for the
 * current UI culture of the thread that first touches the class; later culture changes have no
 * effect. Each property maps a fixed id: 1–12 for period, span and status words; 20–26 for
 * progress descriptions; 30 for the title; 40–43 for error text; 50–55 for logging formats.
 */
using System;
using System.Text;
using System.Resources;
using System.Diagnostics;

namespace MireZa.Performance
{
	class RmtoolStr
	{
		/// <summary>
		/// Shared by every property; loaded once per application domain.
		/// </summary>
		static ResourceSet rs;
		static RmtoolStr()
		{
			ResourceManager resMan = new ResourceManager("MireZa.Performance.RmtoolStr",System.Reflection.Assembly.GetAssembly(typeof(RmtoolStr)));			
			// The two true arguments create the set if it is not loaded yet and fall back to
			// parent cultures.
			rs = resMan.GetResourceSet(System.Threading.Thread.CurrentThread.CurrentUICulture, true, true);
		}
		/// <summary>
		/// The id becomes a key such as "12". ResourceSet.GetString returns null for a key that is
		/// absent.
		/// </summary>
		public static string Str(int id)
		{
			return rs.GetString(id.ToString());
		}

		public static string PeriodYear
		{
			get
			{
				return Str(1);
			}
		}
		public static string PeriodMonth
		{
			get
			{
				return Str(2);
			}
		}
		public static string PeriodWeek
		{
			get
			{
				return Str(3);
			}
		}
		public static string PeriodDay
		{
			get
			{
				return Str(4);
			}
		}
		public static string PeriodHour
		{
			get
			{
				return Str(5);
			}
		}
		public static string PeriodMinute
		{
			get
			{
				return Str(6);
			}
		}
		public static string SpanDay
		{
			get
			{
				return Str(7);
			}
		}
		public static string SpanHour
		{
			get
			{
				return Str(8);
			}
		}
		public static string SpanMinute
		{
			get
			{
				return Str(9);
			}
		}
		public static string WarningService
		{
			get
			{
				return Str(10);
			}
		}
		public static string WarningStop
		{
			get
			{
				return Str(11);
			}
		}
		public static string InfoFinished
		{
			get
			{
				return Str(12);
			}
		}
		public static string DescribeInit
		{
			get
			{
				return Str(20);
			}
		}
		public static string DescribeStop
		{
			get
			{
				return Str(21);
			}
		}
		public static string DescribeStartService
		{
			get
			{
				return Str(22);
			}
		}
		public static string DescribeStopService
		{
			get
			{
				return Str(23);
			}
		}
		public static string DescribeDeleteData
		{
			get
			{
				return Str(24);
			}
		}
		public static string DescribeDoResummary
		{
			get
			{
				return Str(25);
			}
		}
		public static string DescribeSaveSetting
		{
			get
			{
				return Str(26);
			}
		}
		public static string Title
		{
			get
			{
				return Str(30);
			}
		}
		public static string ErrorSummarySetting
		{
			get
			{
				// The resource text stores the two characters backslash and n; this turns them
				// into real line breaks. Only ids 40, 42 and 43 get this treatment.
				return Str(40).Replace( @"\n", "\n");
			}
		}
		public static string ErrorDBSizeOutOfWarning
		{
			get
			{
				return Str(41);
			}
		}
		public static string ErrorInit
		{
			get
			{
				return Str(42).Replace(@"\n", "\n");
			}
		}

		public static string ErrorException{
			get {
				return Str(43).Replace(@"\n", "\n");
			}
		}

		//-------------------------------------------------
		// Logging related constants
		//-------------------------------------------------

		/// <summary>
		/// Logging Time Format String
		/// </summary>
		public static string LoggingTimeFormatString
		{
			get
			{
				return Str(50);
			}
		}

		/// <summary>
		/// Logging Trace Error Message Format String
		/// </summary>
		public static string LoggingErrorMessageTraceFormatString
		{
			get
			{
				// Used with a method name, message and stack trace, as in the constructors and
				// service calls.
				return Str(51);
			}
		}


		/// <summary>
		/// Logging Error Message Format String
		/// </summary>
		public static string LoggingErrorMessageFormatString
		{
			get
			{
				// SaveSetting passes only the method name and message with this format, not a
				// stack trace.
				return Str(52);
			}
		}

		/// <summary>
		/// Logging Trace Warning Message Format String
		/// </summary>
		public static string LoggingWarningMessageTraceFormatString
		{
			get
			{
				return Str(53);
			}
		}

		/// <summary>
		/// Logging Warning Message Format String
		/// </summary>
		public static string LoggingWarningMessageFormatString
		{
			get
			{
				// The warning format used when a setting falls back to a default or summary
				// loading fails.
				return Str(54);
			}
		}
		/// <summary>
		/// Logging Info Message Format String
		/// </summary>
		public static string LoggingInfoMessageFormatString
		{
			get
			{
				return Str(55);
			}
		}



	}
}
