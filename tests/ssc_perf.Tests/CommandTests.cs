/*
 * Runs each ssc_perf command once through the shared CommandHost against a TestService, then
 * checks both the printed lines and what the service was asked to do. Every test builds its own
 * TestService and passes it with a command line to _Host.Run. It then reads back the service's
 * recorded Calls, Targets, Start, Plot and Saved settings. A data command goes from logon, through
 * the path mapping or the indicator setting, to the graph data and logout, and the assertions
 * follow that order. ServiceWithIndicators supplies a fixed pair of indicators that the add, show
 * and delete tests, and RuleTests too, build on.
 */
using System;
using System.Linq;
using MireZa.Performance;
using Xunit;

namespace ssc_perf.Tests
{
    /// <summary>
    /// One run of each command: help, version, show performancedata (by node and by the management
    /// server's path), add, show and delete performanceindicator.
    /// </summary>
    [Collection("ssc_perf")]
    public class CommandTests
    {
        /// <summary>
        /// Shared by every test in the "ssc_perf" collection, which xunit does not run in parallel.
        /// </summary>
        private readonly CommandHost _Host;

        /// <summary>
        /// xunit hands in the collection's single CommandHost, so state kept in the host outlives
        /// one test.
        /// </summary>
        public CommandTests(CommandHost host)
        {
            _Host = host;
        }

        /// <summary>
        /// Builds a service holding two indicators. The first is a builtin one titled
        /// "Memory()\Available Bytes", with ID 2 and a description. The second is a script one
        /// titled "Sessions" that runs sessions.sh and has no description. RuleTests reuses it,
        /// because duplicate title and duplicate script checks need existing entries to collide
        /// with.
        /// </summary>
        internal static TestService ServiceWithIndicators()
        {
            TestService service = new TestService();
            PerformanceInformation memory = new PerformanceInformation(@"Memory()\Available Bytes", PerformanceInformationSettingType.Builtin) { ID = 2, Description = "free memory" };
            memory.Add(new BuiltinPerformanceInformation(2, 2, ""));
            service.PerformanceSetting.Add(memory);
            PerformanceInformation script = new PerformanceInformation("Sessions", PerformanceInformationSettingType.Default) { ID = 3 };
            script.Add(new CustomPerformanceInformation("", "sessions.sh", "", ProviderType.CpiProvider));
            service.PerformanceSetting.Add(script);
            return service;
        }

        [Fact]
        public void NoArgumentsShowTheHelp()
        {
            // With no arguments at all, the whole help text is printed, one element per line of
            // CommandStr.Help.
            Assert.Equal(CommandStr.Help.Split('\n'), _Host.Run(null));
        }

        [Fact]
        public void VersionIsShownWithoutTheService()
        {
            TestService service = new TestService();
            Assert.Equal(new[] { CommandStr.Version }, _Host.Run(service, "-v"));
            // The version is printed without any logon, so the service records no calls.
            Assert.Empty(service.Calls);
        }

        [Fact]
        public void ShowPerformanceDataOfANode()
        {
            TestService service = new TestService { Values = new[] { 1.5f, 2.5f, 3.5f } };
            DateTime start = new DateTime(2026, 12, 1, 10, 0, 0);
            // The window runs from start to three minutes later, and the service reports a
            // one-minute plot period, so three points are expected.
            string[] lines = _Host.Run(service, "show", "performancedata", "-node", @"web\web01", "-indicator", "CPU", "-statistic", "average",
                "-start", "2026-12-01 10:00:00", "-end", "2026-12-01 10:03:00", "-noblank",
                "-server", "127.0.0.1", "-port", CommandHost.Port.ToString(), "-user", "admin", "-password", "secret");

            // The given user and password are used for logon, and logout follows once the data is
            // read, with nothing recorded between them.
            Assert.Equal(new[] { "Logon admin secret", "Logout admin" }, service.Calls);
            GraphTarget target = Assert.IsType<GraphTarget>(Assert.Single(service.Targets));
            // The node given on the command line is expected with the prefix seen here in front of
            // it.
            Assert.Equal(@"LoCaLhOsT\web\web01", target.NodePath);
            Assert.Equal("CPU", target.PfmTitle);
            Assert.Equal(StatisticalMethod.Average, target.StatMethod);
            // Local start time is converted to UTC before it reaches ChangeSetting.
            Assert.Equal(start.ToUniversalTime(), service.Start);
            Assert.Equal(TimeSpan.FromMinutes(1), service.Plot);
            // The service's times are UTC offsets from Start, but the printed rows show local
            // start plus 1, 2 and 3 minutes, so times are expected back in local form. Rows are
            // comma separated, under a header naming the indicator.
            Assert.Equal(new[]
            {
                string.Format(CommandStr.ShowPerfDataTitlePerfInfor, start, start.AddMinutes(3), TimeSpan.FromMinutes(3), @"web\web01", StatisticalMethod.Average),
                CommandStr.ShowPerfDataTitleDateTime + ",CPU",
                start.AddMinutes(1) + "," + 1.5f,
                start.AddMinutes(2) + "," + 2.5f,
                start.AddMinutes(3) + "," + 3.5f,
            }, lines);
        }

        [Fact]
        public void ShowPerformanceDataUnderAManagementServerPath()
        {
            TestService service = new TestService { Values = new[] { 1.5f } };
            // Keys name management-server groups and servers, and values are resource tree paths
            // under RootName "Root". Only the grp entries should be picked by "/grp".
            service.PathMapping.Add("ServerGroup:grp", @"Root\web");
            service.PathMapping.Add("Server:grp/web01", @"Root\web\web01");
            service.PathMapping.Add("Server:grp/web02", @"Root\web\web02");
            service.PathMapping.Add("Server:other/db01", @"Root\db\db01");
            DateTime start = new DateTime(2026, 12, 1, 10, 0, 0);
            // "-period 00:01:00" sets the window to one minute after start, and "-t" switches the
            // separator from commas to tabs.
            string[] lines = _Host.Run(service, "show", "performancedata", "-path", "/grp", "-indicator", "CPU", "-statistic", "Max",
                "-start", "2026-12-01 10:00:00", "-period", "00:01:00", "-t", "-noblank", "-server", "127.0.0.1");

            // "Root" in the mapped paths is replaced by the same prefix as for a node, and
            // other/db01 is left out because it is outside "/grp".
            Assert.Equal(new[] { @"LoCaLhOsT\web\web01", @"LoCaLhOsT\web\web02" }, service.Targets.Cast<GraphTarget>().Select(t => t.NodePath));
            // Each server becomes a column named by its management-server path. With Values {1.5}
            // and two targets, TestService.GetData gives 1.5 for the first and 1.5 + 1 = 2.5 for
            // the second.
            Assert.Equal(new[]
            {
                string.Format(CommandStr.ShowPerfDataTitleNode, start, start.AddMinutes(1), TimeSpan.FromMinutes(1), "CPU", StatisticalMethod.Max),
                CommandStr.ShowPerfDataTitleDateTime + "\tgrp/web01\tgrp/web02",
                start.AddMinutes(1) + "\t" + 1.5f + "\t" + 2.5f,
            }, lines);
        }

        [Fact]
        public void AddPerformanceIndicator()
        {
            TestService service = ServiceWithIndicators();
            // Everything after "-type" is key=value pairs describing one indicator.
            string[] lines = _Host.Run(service, "add", "performanceindicator", "-type", "type=Windows", "category=Processor",
                "counter=% Processor Time", "instance=_Total", "description=CPU use");

            Assert.Empty(lines);
            // Without -user and -password, logon and logout still happen, with no user name or
            // password given. GetSetting between them shows the existing indicators were read.
            Assert.Equal(new[] { "Logon  ", "GetSetting", "Logout " }, service.Calls);
            PerformanceInformation added = Assert.Single(service.Saved).PerformanceInformations.Last();
            // The new indicator is appended after the two existing ones, and the whole setting is
            // saved once.
            Assert.Equal(3, service.Saved[0].PerformanceInformations.Length);
            // A Windows title is built as category(instance)\counter.
            Assert.Equal(@"Processor(_Total)\% Processor Time", added.Title);
            Assert.Equal("CPU use", added.Description);
            CustomPerformanceInformation counter = Assert.IsType<CustomPerformanceInformation>(Assert.Single(added.Entities));
            Assert.Equal(new[] { "Processor", "% Processor Time", "_Total" }, new[] { counter.CategoryName, counter.CounterName, counter.InstanceName });
            // "type=Windows" maps to ProviderType.Windows, and category, counter and instance are
            // copied as given.
            Assert.Equal(ProviderType.Windows, counter.ProviderType);
        }

        [Fact]
        public void ShowPerformanceIndicators()
        {
            TestService service = ServiceWithIndicators();
            string[] lines = _Host.Run(service, "show", "performanceindicator", "-server", "127.0.0.1", "-user", "admin", "-password", "secret");

            // The title column is padded to 27 characters before the description. "Sessions" has
            // no description, so its line is the bare title.
            Assert.Equal(new[] { "Title".PadRight(27) + " Description", @"Memory()\Available Bytes".PadRight(27) + " free memory", "Sessions" }, lines);
            // Showing indicators reads the setting but never saves it.
            Assert.Empty(service.Saved);
            Assert.Equal("Logout admin", service.Calls.Last());
        }

        [Fact]
        public void DeletePerformanceIndicator()
        {
            TestService service = ServiceWithIndicators();
            string[] lines = _Host.Run(service, "delete", "performanceindicator", "-title", "Sessions", "-user", "admin", "-password", "secret");

            Assert.Empty(lines);
            // Only the named indicator is removed, and the rest are saved back in one SetSetting
            // call.
            Assert.Equal(new[] { @"Memory()\Available Bytes" }, Assert.Single(service.Saved).PerformanceInformations.Select(p => p.Title));
        }
    }
}
