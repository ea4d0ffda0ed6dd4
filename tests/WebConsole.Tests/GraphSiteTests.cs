/*
 * Makes a resource pool with two monitored metrics. It then checks that the pool's graph action
 * offers only the pool's own indicator for a sub pool, and that a saved graph setting comes back
 * on the next read.
 */
using System;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>The performance graph pages of the site in front of the management server's stand-in.</summary>
    public partial class StandInPagesTests
    {
        [Fact]
        public void ResourcePoolPerfGraph_OffersThePoolsIndicators_AndKeepsTheUsersSetting()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            ResourcePoolCompound pool = data.CreateResourcePool(site.CategoryId, new ResourcePoolCompound { Name = "pool-" + Guid.NewGuid().ToString("N") }, Guid.Empty).Keys.Single();
            // Two metrics are enabled, one for the pool's CPU and one for power. The sub-pool view
            // must list only the first.
            data.SetMonitoringProfile(ElementType.Unknown, pool.Identifier, new MonitoringProfile
            {
                Enabled = true,
                MonitoringSettings = new[]
                {
                    new MonitoringSetting { Name = "Resource Pool CPU Usage (%)", MetricId = 200, Enabled = true, Interval = 5 },
                    new MonitoringSetting { Name = "Current Power (W)", MetricId = 101, Enabled = true, Interval = 5 },
                },
            });
            CookieContainer cookies = site.LogIn();
            string page = "Operating/Action/ResourcePerfmanceGraphAction/ResourcePoolPerfGraphAction.aspx?resourcepoolName=" + pool.Name + "&resourcepoolId=" + pool.Identifier.ToString("N");

            string subPool = site.Read(page + "&isSubPool=true", cookies);
            Assert.Contains("Resource Pool CPU Usage (%)", subPool);
            Assert.DoesNotContain("Current Power (W)", subPool);

            // Saves period 6 with unit 2 and statInfo 1 and chooses the power indicator. The next
            // read must return these values.
            site.Read(page + "&action=saveGraphSetting&statInfo=1&graphMode=1&startDateTime=1700000000000&isSpecifiedEndTime=0&period=6&periodUnit=2"
                + "&autoPlotInterval=true&pageSize=20&machinePerfIndicatorList=" + WebUtility.UrlEncode("Current Power (W)"), cookies);
            string saved = site.Read(page + "&isSubPool=false", cookies);
            // The pool is removed before the assertions run, so a failing assertion does not leave
            // it behind.
            data.DeleteResourcePool(new[] { pool.Identifier });
            Assert.Contains("\"period\":6", saved);
            Assert.Contains("\"statInfo\":1", saved);
            Assert.Contains("Current Power (W)", saved);
        }
    }
}
