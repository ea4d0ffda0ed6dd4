/*
 * Calls the web utility helpers directly, without the site: script date parsing, log level names
 * and log entry ordering.
 */
using System;
using Resources;
using WebConsole.Web.Util;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>What the operation log pages read from the browser and write back.</summary>
    public class LogTextTests
    {
        [Fact]
        public void ScriptDate_IsMillisecondsSince1970Utc_AndOtherTextIsAFormatError()
        {
            // 86401000 ms is 86400 s plus 1 s, which is one day and one second after the 1970
            // epoch in UTC.
            Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 1, DateTimeKind.Utc), SSCUtility.ConvertJSDateValueToUTCDateTime("86401000"));
            Assert.Throws<FormatException>(() => SSCUtility.ConvertJSDateValueToUTCDateTime("yesterday"));
            // Text that is not a number and null text both end in FormatException.
            Assert.Throws<FormatException>(() => SSCUtility.ConvertJSDateValueToUTCDateTime(null));
        }

        [Fact]
        public void LogLevel_IsNamedByItsKind_AnyOfItsSpellings()
        {
            // The level text is matched regardless of case, so "warning" gives the warning text.
            Assert.Equal(Messages.Text_LogLevel_Warning, JobLogUtility.GetGlobalizedLogLevel(new ManagementLogHistory { LogLevel = "warning" }));
            Assert.Equal(Messages.Text_LogLevel_Normal, JobLogUtility.GetGlobalizedLogLevel(EventHistoryLevel.Notice));
            // A level text with no known kind is returned as it was given.
            Assert.Equal("Audit", JobLogUtility.GetGlobalizedLogLevel(new ManagementLogHistory { LogLevel = "Audit" }));
        }

        [Fact]
        public void LogEntries_AreSortedNewestFirst()
        {
            ManagementLogHistory[] logs = { new ManagementLogHistory { EntryDate = new DateTime(2020, 1, 1) }, new ManagementLogHistory { EntryDate = new DateTime(2021, 1, 1) } };
            // The comparison puts the 2021 entry before the 2020 one.
            Array.Sort(logs, SSCComparison.CompareLogDetailByAcceptDate);
            Assert.Equal(2021, logs[0].EntryDate.Year);
        }
    }
}
