/*
 * Checks the refusals and edge rules of the ssc_perf commands rather than their normal output. Bad
 * option sets for show performancedata and add performanceindicator are fed in as theory data,
 * each paired with the single error line expected. The assertions that the service recorded no
 * calls, or saved nothing, show that these checks run before logon or before any save. Other tests
 * cover title numbering on collisions, deletes of unknown titles, a refused logon, a port nothing
 * listens on, and a run of the built program under an unprivileged account.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using MireZa.Performance;
using Xunit;

namespace ssc_perf.Tests
{
    /// <summary>
    /// The rules the commands rest on: the command line's options, the checks of each command
    /// before it reaches the service, the indicators' titles, logon and connection failures, and
    /// the administrator check.
    /// </summary>
    [Collection("ssc_perf")]
    public class RuleTests
    {
        private readonly CommandHost _Host;

        public RuleTests(CommandHost host)
        {
            _Host = host;
        }

        /// <summary>
        /// The options a data query needs besides the node or path, appended to the tests' own
        /// options.
        /// </summary>
        private static readonly string[] Query = { "-indicator", "CPU", "-statistic", "Average", "-server", "127.0.0.1" };

        [Fact]
        public void ColumnEndsTheNodeValues()
        {
            TestService service = new TestService();
            // "-column node" follows the node value, and only web\web01 becomes a target, so
            // "-column" closes the node list rather than "node" being read as a second node.
            _Host.Run(service, new[] { "show", "performancedata", "-node", @"web\web01", "-column", "node" }.Concat(Query).ToArray());
            Assert.Equal(@"LoCaLhOsT\web\web01", ((GraphTarget)Assert.Single(service.Targets)).NodePath);
        }

        public static IEnumerable<object[]> ShowPerformanceDataErrors()
        {
            // Each case pairs the options after "show performancedata" with the one error line
            // expected: a repeated option, an unknown option, a missing statistic, node and path
            // together, an unknown statistic, several nodes and several indicators at once, extra
            // values with a path, a value on the flag -tab, an unreadable start, an end before the
            // start, a 30-second period and a port above the TCP limit of 65535.
            yield return new object[] { new[] { "-node", "a", "-node", "b" }, string.Format(CommandStr.ErrRepeatedKeyWord, "node") };
            yield return new object[] { new[] { "-foo", "1", "-node", "a" }, string.Format(CommandStr.ErrHaveNotThisOptionKey, "foo") };
            yield return new object[] { new[] { "-node", "a", "-indicator", "x" }, string.Format(CommandStr.ShowPerfDataMustEntryOption, "statistic") };
            yield return new object[] { new[] { "-node", "a", "-path", "b", "-indicator", "x", "-statistic", "Average" }, CommandStr.ErrNodeAndPathEntered };
            yield return new object[] { new[] { "-node", "a", "-indicator", "x", "-statistic", "Median" }, string.Format(CommandStr.ErrShowPerfDataStatistic, "statistic", "Median") };
            yield return new object[] { new[] { "-node", "a", "b", "-indicator", "x", "y", "-statistic", "Average" }, CommandStr.ErrShowPerfDataMultiArgument };
            yield return new object[] { new[] { "-path", "a", "b", "-indicator", "x", "y", "-statistic", "Average", "Max" }, CommandStr.ErrArgumentWhenPathSpecified };
            yield return new object[] { new[] { "-node", "a", "-indicator", "x", "-statistic", "Average", "-tab", "yes" }, string.Format(CommandStr.ErrCannotAssignArgumentValue, "tab") };
            yield return new object[] { new[] { "-node", "a", "-indicator", "x", "-statistic", "Average", "-start", "yesterday" }, string.Format(CommandStr.ErrShowPerfDataDateTimeFormat, "start") };
            yield return new object[] { new[] { "-node", "a", "-indicator", "x", "-statistic", "Average", "-start", "2026-12-01 10:00", "-end", "2026-12-01 09:00" }, CommandStr.ErrShowPerfDataTimeCompare };
            yield return new object[] { new[] { "-node", "a", "-indicator", "x", "-statistic", "Average", "-period", "00:00:30" }, CommandStr.ErrShowPerfDataInterval };
            yield return new object[] { new[] { "-node", "a", "-indicator", "x", "-statistic", "Average", "-port", "70000" }, string.Format(CommandStr.ErrArgumentValueMismatch, "port") };
        }

        [Theory]
        [MemberData(nameof(ShowPerformanceDataErrors))]
        public void ShowPerformanceDataRefusesBadOptionsBeforeLogon(string[] options, string message)
        {
            TestService service = new TestService();
            Assert.Equal(new[] { message }, _Host.Run(service, new[] { "show", "performancedata" }.Concat(options).ToArray()));
            // No call reaches the service, so every case is refused before logon.
            Assert.Empty(service.Calls);
        }

        public static IEnumerable<object[]> AddErrors()
        {
            // Cases in order: a script without execString, a Windows counter without counter,
            // execString on a Windows indicator, an unknown type, type given twice, a
            // 257-character title against the 256 limit, a title already held by "Sessions", and a
            // script already run by an existing indicator under another title.
            yield return new object[] { new[] { "-type", "type=Script", "title=T" }, string.Format(CommandStr.AddPerformanceIndicatorSMustEntryOption, "execString") };
            yield return new object[] { new[] { "-type", "type=Windows", "category=C" }, string.Format(CommandStr.AddPerformanceIndicatorWMustEntryOption, "counter") };
            yield return new object[] { new[] { "-type", "type=Windows", "category=C", "counter=N", "execString=x" }, string.Format(CommandStr.ErrHaveNotThisOptionKey, "execString") };
            yield return new object[] { new[] { "-type", "type=Linux" }, string.Format(CommandStr.ErrShowPerfDataStatistic, "type", "<Windows|ESXHost|ESXGuest|Script>") };
            yield return new object[] { new[] { "-type", "type=Script", "type=Script" }, string.Format(CommandStr.ErrRepeatedKeyWord, "type") };
            yield return new object[] { new[] { "-type", "type=Script", "title=" + new string('t', 257), "execString=x" }, string.Format(CommandStr.ErrTooLongInput, "Title", 256) };
            yield return new object[] { new[] { "-type", "type=Script", "title=Sessions", "execString=x" }, string.Format(CommandStr.ErrSameTitlePerformanceindicator, "Sessions") };
            yield return new object[] { new[] { "-type", "type=Script", "title=S2", "execString=sessions.sh" }, string.Format(CommandStr.ErrSamePerformanceindicator, "S2") };
        }

        [Theory]
        [MemberData(nameof(AddErrors))]
        public void AddRefusesBadIndicators(string[] options, string message)
        {
            TestService service = CommandTests.ServiceWithIndicators();
            Assert.Equal(new[] { message }, _Host.Run(service, new[] { "add", "performanceindicator" }.Concat(options).ToArray()));
            // Nothing is saved for any refusal, so the checks finish before SetSetting.
            Assert.Empty(service.Saved);
        }

        [Fact]
        public void AddSeveralIndicatorsTakingFreeTitles()
        {
            TestService service = CommandTests.ServiceWithIndicators();
            // The trailing comma on "counter=Available Bytes," ends the first indicator, and the
            // keys after it describe a second one.
            Assert.Empty(_Host.Run(service, "add", "performanceindicator", "-type", "type=Windows", "category=Memory", "counter=Available Bytes,",
                "type=Script", "title=Users", "execString=users.sh"));
            // With no instance, the Windows title is "Memory()\Available Bytes", which already
            // exists, so "_1" is appended rather than refusing it. "Users" is free and kept as
            // given.
            Assert.Equal(new[] { @"Memory()\Available Bytes", "Sessions", @"Memory()\Available Bytes_1", "Users" },
                Assert.Single(service.Saved).PerformanceInformations.Select(p => p.Title));
        }

        [Fact]
        public void DeleteNeedsExistingTitles()
        {
            TestService service = CommandTests.ServiceWithIndicators();
            // One unknown title among known ones refuses the whole delete, and the error names
            // only the unknown title.
            Assert.Equal(new[] { string.Format(CommandStr.ErrNoQueryResult, "Nope") }, _Host.Run(service, "delete", "performanceindicator", "-title", "Sessions", "Nope"));
            // Without -title, the delete help is printed instead.
            Assert.Equal(CommandStr.DeletePerfIndicatorHelp.Split('\n'), _Host.Run(service, "delete", "performanceindicator"));
            Assert.Empty(service.Saved);
        }

        [Fact]
        public void RefusedLogonStopsTheCommand()
        {
            TestService service = CommandTests.ServiceWithIndicators();
            service.LogonResult = false;
            Assert.Equal(new[] { RmClient.ErrLogonError }, _Host.Run(service, "show", "performanceindicator", "-user", "admin", "-password", "wrong"));
            // The refused logon is the only call: the command stops with RmClient.ErrLogonError
            // and never reads the setting or logs out.
            Assert.Equal(new[] { "Logon admin wrong" }, service.Calls);
        }

        [Fact]
        public void UnreachableServiceIsReported()
        {
            // Port 0 lets the system pick a free port. Stopping the listener leaves that port with
            // nothing listening, so the connection attempt fails.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Assert.Equal(new[] { CommandStr.ErrShowPerfDataDisconnectService },
                _Host.Run(null, "show", "performanceindicator", "-server", "127.0.0.1", "-port", port.ToString()));
        }

        /// <summary>
        /// Under Mono the Administrators role is root's group: run as nobody, the program refuses
        /// before it reads its arguments. (The tests themselves run as root, as the rest shows.)
        /// </summary>
        [Fact]
        public void OnlyAnAdministratorMayRunIt()
        {
            // setpriv switches user and group to 65534 and drops all extra groups before mono
            // starts the built program. "-v" would otherwise print the version with no service at
            // all.
            ProcessStartInfo start = new ProcessStartInfo("setpriv", "--reuid=65534 --regid=65534 --clear-groups mono \"" + System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ssc_perf.exe") + "\" -v")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process process = Process.Start(start))
            {
                // Standard output and standard error are joined, so the expected text is matched
                // whichever stream the refusal goes to.
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                // The refusal must be the only output and must name the account the program ran
                // as.
                Assert.Equal(string.Format(CommandStr.ErrHaveNoAuthority, "nobody") + Environment.NewLine, output);
            }
        }
    }
}
