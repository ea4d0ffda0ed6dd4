using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Threading;

namespace MireZa.Performance
{
    /// <summary>
    /// This class is used to operate string resource.
    /// </summary>
    public class CommandStr
    {
        private static ResourceSet rs;

        static CommandStr()
        {
            // The resource set is loaded once, for the UI culture at the time of first use, so
            // later changes of culture are not followed.
            ResourceManager rm = new ResourceManager("MireZa.Performance.CommandResource", typeof(CommandStr).Assembly);
            // The two true arguments create the set if it is not loaded yet and let lookup fall
            // back to parent cultures.
            rs = rm.GetResourceSet(Thread.CurrentThread.CurrentUICulture, true, true);
        }

        /// <summary>
        /// Usage of division is "id".
        /// </summary>
        /// <param name="id">resource id.</param>
        /// <returns>resource string</returns>
        public static string Str(int id)
        {
            // Resource keys are the decimal text of the id, for example 1001 becomes "1001". A
            // missing key returns null.
            return rs.GetString(id.ToString());
        }
        /// <summary>
        /// Support the acquisition of data from the resource file.
        /// </summary>
        /// <param name="id">resource id.</param>
        /// <returns>resource string</returns>
        public static string GetTextResource(string id)
        {
            return rs.GetString(id.ToString());
        }

        /// <summary>
        /// Property of "Help Strings".
        /// </summary>
        public static string Help
        {
            get
            {
                return Str(1);
            }
        }

        /// <summary>
        ///Property of "Version".
        /// </summary>
        public static string Version
        {
            get
            {
                return Str(2);
            }
        }

        /// <summary>
        ///Property of "LoggingTimeFormatString".
        /// </summary>
        public static string LoggingTimeFormatString
        {
            get
            {
                // This string is the DateTime format for the log header, so a broken resource
                // changes every log line.
                return Str(3);
            }
        }

        /// <summary>
        ///Property of "ErrCommand".
        /// </summary>
        public static string ErrCommand
        {
            get
            {
                return Str(4);
            }
        }

        /// <summary>
        ///Property of "ShowPerfDataHelp".
        /// </summary>
        public static string ShowPerfDataHelp
        {
            get
            {
                // Ids from 500 up are command-specific texts, and ids from 1000 up are error
                // messages.
                return Str(500);
            }
        }


        /// <summary>
        ///Property of "ShowPerfDataMustEntryOption".
        /// </summary>
        public static string ShowPerfDataMustEntryOption
        {
            get
            {
                return Str(501);
            }
        }
        /// <summary>
        ///Property of "ShowPerfDataTitleNode".
        /// </summary>
        public static string ShowPerfDataTitleNode
        {
            get
            {
                return Str(502);
            }
        }

        /// <summary>
        ///Property of "ShowPerfDataTitlePerfInfor".
        /// </summary>
        public static string ShowPerfDataTitlePerfInfor
        {
            get
            {
                return Str(503);
            }
        }
        /// <summary>
        ///Property of "ShowPerfDataTitleStatisticalWay".
        /// </summary>
        public static string ShowPerfDataTitleStatisticalWay
        {
            get
            {
                return Str(504);
            }
        }
        /// <summary>
        ///Property of "ShowPerfDataTitleDateTime".
        /// </summary>
        public static string ShowPerfDataTitleDateTime
        {
            get
            {
                return Str(505);
            }
        }
        /// <summary>
        ///Property of "ShowPerfDataTitle".
        /// </summary>
        public static string ShowPerfDataTitle
        {
            get
            {
                return Str(506);
            }
        }


        /// <summary>
        ///Property of "AddPerformanceIndicatorSMustEntryOption".
        /// </summary>
        public static string AddPerformanceIndicatorSMustEntryOption
        {
            get
            {
                return Str(507);
            }
        }

        /// <summary>
        ///Property of "AddPerformanceIndicatorWMustEntryOption.
        /// </summary>
        public static string AddPerformanceIndicatorWMustEntryOption
        {
            get
            {
                return Str(508);
            }
        }
        public static string ShowPerfIndicatorHelp
        {
            get
            {
                return Str(509);
            }
        }
        public static string AddPerfIndicatorHelp
        {
            get
            {
                return Str(510);
            }
        }
        public static string DeletePerfIndicatorHelp
        {
            get
            {
                return Str(511);
            }
        }


        /// <summary>
        /// Property of "ErrHaveNoAuthority"
        /// </summary>
        public static string ErrHaveNoAuthority
        {
            get
            {
                return Str(1000);
            }
        }

        /// <summary>
        /// Property of "ErrRepeatedKeyWord"
        /// </summary>
        public static string ErrRepeatedKeyWord
        {
            get
            {
                return Str(1001);
            }
        }


        /// <summary>
        /// Property of "ErrHaveNotThisOptionKey"
        /// </summary>
        public static string ErrHaveNotThisOptionKey
        {
            get
            {
                return Str(1002);
            }
        }

        /// <summary>
        /// Property of "ErrNoArgumentValue".
        /// </summary>
        public static string ErrNoArgumentValue
        {
            get
            {
                return Str(1003);
            }
        }

        /// <summary>
        /// Property of "ErrShowPerfDataDisconnectService".
        /// </summary>
        public static string ErrShowPerfDataDisconnectService
        {
            get
            {
                return Str(1004);
            }
        }

        /// <summary>
        /// Property of "ErrShowPerfDataStatistic".
        /// </summary>
        public static string ErrShowPerfDataStatistic
        {
            get
            {
                return Str(1005);
            }
        }

        /// <summary>
        /// Property of "ErrShowPerfDataMultiArgument".
        /// </summary>
        public static string ErrShowPerfDataMultiArgument
        {
            get
            {
                return Str(1006);
            }
        }
        /// <summary>
        /// Property of "ErrShowPerfDataDateTimeFormat".
        /// </summary>
        public static string ErrShowPerfDataDateTimeFormat
        {
            get
            {
                return Str(1007);
            }
        }

        /// <summary>
        /// Property of "ErrShowPerfDataTimeCompare".
        /// </summary>
        public static string ErrShowPerfDataTimeCompare
        {
            get
            {
                return Str(1008);
            }
        }

        /// <summary>
        /// Property of "ErrShowPerfDataTimeSpanFormat".
        /// </summary>
        public static string ErrShowPerfDataTimeSpanFormat
        {
            // This property reads id 1007, the same id as ErrShowPerfDataDateTimeFormat, so both
            // give the same text.
            get
            {
                return Str(1007);
            }
        }

        /// <summary>
        /// Property of "ErrShowPerfDataInterval".
        /// </summary>
        public static string ErrShowPerfDataInterval
        {
            get
            {
                // Id 1009 is never read by any property here.
                return Str(1010);
            }
        }

        /// <summary>
        /// Property of "ErrCannotAssignArgumentValue"
        /// </summary>
        public static string ErrCannotAssignArgumentValue
        {
            get
            {
                return Str(1011);
            }
        }

        /// <summary>
        /// The properties below have no comments, but they follow the same rule: each returns the
        /// resource whose key is its id.
        /// </summary>
        public static string ErrArgumentValueMismatch
        {
            get
            {
                return Str(1012);
            }
        }

        public static string ErrNodeAndPathEntered
        {
            get
            {
                return Str(1013);
            }
        }

        public static string ErrArgumentWhenPathSpecified
        {
            get
            {
                return Str(1014);
            }
        }

        public static string ErrNoQueryResult
        {
            get
            {
                return Str(1015);
            }
        }

        public static string ErrSamePerformanceindicator
        {
            get
            {
                return Str(1016);
            }
        }

        public static string ErrSameTitlePerformanceindicator
        {
            get
            {
                return Str(1017);
            }
        }

        public static string ErrTooLongInput
        {
            get
            {
                return Str(1018);
            }
        }
    }
}
