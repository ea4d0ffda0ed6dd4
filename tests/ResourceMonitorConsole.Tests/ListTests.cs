/*
 * Tests lists of servers made from a fixed definition against the test service's resource tree.
 * Each test adds the list to the client's ListManager. It applies a dynamic definition with
 * DynamicDataMake, fills the rows with DataSet, and then checks the rows, the columns, the graph
 * targets or the filtered view. The list is always deleted afterwards, because every test in the
 * "console" collection shares one ConsoleHost.
 */
using System;
using System.Data;
using System.Linq;
using MireZa.Performance;
using Xunit;

namespace ResourceMonitorConsole.Tests
{
    /// <summary>
    /// Lists of servers: a list made from its definition holds the connected services' servers,
    /// takes columns for the indicators, and filters on the columns that are shown and searched.
    /// </summary>
    [Collection("console")]
    public class ListTests
    {
        private readonly ConsoleHost _Host;

        /// <summary>
        /// xUnit builds a new instance of this class for every test, so Restore runs before each
        /// one. Being in the "console" collection keeps these tests from running at the same time
        /// as the other classes that share the host.
        /// </summary>
        public ListTests(ConsoleHost host)
        {
            _Host = host;
            host.Restore();
        }

        /// <summary>
        /// Five columns are bound to a DataID. The last one has only a title and a type.
        /// IndicatorColumnsFollowTheDynamicDefinition expects it to be dropped once a dynamic
        /// definition is applied.
        /// </summary>
        private static ListTable Definition()
        {
            return new ListTable
            {
                Title = "servers",
                Type = ListType.SelectTree,
                Columns = new[]
                {
                    new ListColumn("管理サーバ名", "System.String", true, DataID.Host, null, false, null, null, 0),
                    new ListColumn("ID", "System.String", false, DataID.NodeID, null, false, null, null, 0),
                    new ListColumn("サーバ名", "System.String", true, DataID.NodeName, null, true, null, null, 0),
                    new ListColumn("OS", "System.String", true, DataID.OSType, null, true, null, null, 0),
                    new ListColumn("IP", "System.String", false, DataID.IPAddress, null, true, null, null, 0),
                    new ListColumn("old indicator", "System.Single"),
                },
            };
        }

        /// <summary>
        /// Holds one average statistic and no indicators, so the list keeps only the definition's
        /// own columns.
        /// </summary>
        private static ListDynamicData NoIndicators()
        {
            return new ListDynamicData { Statistics = new[] { new ListStatistics { Title = "avg", Method = StatisticalMethod.Average } } };
        }

        [Fact]
        public void ListHoldsTheConnectedServers()
        {
            ListDataMaker list = _Host.Client.ListManager.Add(Definition());
            try
            {
                // The dynamic definition is applied before DataSet fills the rows, and every test
                // here keeps that order.
                list.DynamicDataMake(NoIndicators(), null);
                list.DataSet();
                // Single fails unless there is exactly one row, which matches the one server the
                // test service's tree holds.
                DataRow row = list.Data.Rows.Cast<DataRow>().Single();
                Assert.Equal("127.0.0.1", row["管理サーバ名"]);
                Assert.Equal("web01", row["サーバ名"]);
                Assert.Equal("Linux", row["OS"]);
                Assert.Equal("192.0.2.1", row["IP"]);
            }
            finally
            {
                // Deleting in finally keeps a failed assertion from leaving the list in the shared
                // ListManager for later tests.
                _Host.Client.ListManager.Delete(list.ID);
            }
        }

        [Fact]
        public void IndicatorColumnsFollowTheDynamicDefinition()
        {
            ListDataMaker list = _Host.Client.ListManager.Add(Definition());
            try
            {
                ListDynamicData dyn = new ListDynamicData
                {
                    PerformanceDatas = new[] { new ListPerformanceData { Title = "Physical Memory Space Ratio (%)" } },
                    Statistics = new[] { new ListStatistics { Title = "avg", Method = StatisticalMethod.Average }, new ListStatistics { Title = "max", Method = StatisticalMethod.Maximum } },
                };
                // The second argument picks a statistic by its title. "max" is kept as StatTitle
                // and becomes Maximum on the graph target.
                list.DynamicDataMake(dyn, "max");
                Assert.Equal("max", list.StatTitle);
                GraphTarget target = (GraphTarget)list.GraphTargets.Cast<object>().Single();
                // The path joins the management server's address, the group name and the server
                // name with backslashes.
                Assert.Equal(@"127.0.0.1\web\web01", target.NodePath);
                Assert.Equal(StatisticalMethod.Maximum, target.StatMethod);
                Assert.True(list.Data.Columns.Contains("Physical Memory Space Ratio (%)"));
                // A dynamic column the definition no longer names goes.
                Assert.False(list.Data.Columns.Contains("old indicator"));
            }
            finally
            {
                _Host.Client.ListManager.Delete(list.ID);
            }
        }

        /// <summary>
        /// "web" matches the server name, and "linux" matches the OS "Linux" in spite of its case.
        /// Part of the IP value finds nothing, though the row holds it; that column differs from
        /// the name and OS columns in its third ListColumn argument. A filter with a quote, an
        /// asterisk and brackets gives no rows and is not expected to throw. An empty filter keeps
        /// every row.
        /// </summary>
        [Theory]
        [InlineData("web", 1)]
        [InlineData("linux", 1)]
        [InlineData("192.0.2", 0)]
        [InlineData("O'Neil*[x]", 0)]
        [InlineData("", 1)]
        public void FilterSearchesTheShownSearchedColumns(string filter, int rows)
        {
            ListDataMaker list = _Host.Client.ListManager.Add(Definition());
            try
            {
                list.DynamicDataMake(NoIndicators(), null);
                list.DataSet();
                list.SetFilter(filter);
                // DefaultView.Count counts only the rows that pass the filter, while Data.Rows
                // would still hold them all.
                Assert.Equal(rows, list.Data.DefaultView.Count);
            }
            finally
            {
                _Host.Client.ListManager.Delete(list.ID);
            }
        }
    }
}
