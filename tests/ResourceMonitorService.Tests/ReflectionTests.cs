using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading;
using System.Transactions;
using Caltetix.UniversalConnectorService;
using MireZa.Performance;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace ResourceMonitorService.Tests
{
    /// <summary>
    /// Reflect PVM, as the console's command asks the service for it: the configuration DB's groups
    /// whose monitoring profile names this monitor become RM groups and servers, from the
    /// management server's stand-in (in this process, on a loopback address of this run that the
    /// service's settings name, at the port the service calls), on pvminf of the SQL Server stand-in.
    /// </summary>
    [Collection("service")]
    public class ReflectionTests : IDisposable
    {
        private readonly ServiceDatabase Db;
        private readonly ServiceHost Host;
        private readonly ManagementServer.UniversalConnectorServer Data = new ManagementServer.UniversalConnectorServer();
        private readonly List<Action> CleanUp = new List<Action>();

        public ReflectionTests(ServiceDatabase db)
        {
            Db = db;
            new ZenvoNor.Tests.ConfigurationDatabase();
            string address = "127.0.36." + (20 + System.Diagnostics.Process.GetCurrentProcess().Id % 200);
            Host = new ServiceHost(ManagementServer.ServiceType.Build());
            Host.AddServiceEndpoint(typeof(IUniversalConnectorServer), new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue },
                "net.tcp://" + address + ":26102/UniversalConnectorServer");
            Host.Open();
            // Mono's service model leaves an ambient transaction of the host's open on this thread,
            // in which the configuration DB's own units of work would enlist.
            Transaction.Current = null;
            var config = Db.Remote().ServiceConfiguration;
            config.SystemProvisioningServerName = address;
            Db.Remote().SetServiceConfiguration(config);
        }

        public void Dispose()
        {
            var config = Db.Remote().ServiceConfiguration;
            config.SystemProvisioningServerName = "";
            Db.Remote().SetServiceConfiguration(config);
            Host.Abort();
            CleanUp.Reverse();
            CleanUp.ForEach(a => a());
        }

        /// <summary>
        /// A Linux group (its name given back) of a new category (its name and "-cat") with a host at 127.0.0.1
        /// ("h-" and its name) running a machine, its profile (as ssc monitoringprofile set sends it) naming the monitor.
        /// </summary>
        private string MonitoredGroup(string monitor)
        {
            string name = "r" + Guid.NewGuid().ToString("N").Substring(0, 8);
            ServerGroup category = new ServerGroup { Identifier = Guid.NewGuid(), Name = name + "-cat", Type = ServerGroupType.Category };
            Data.CreateGroup(category);
            CleanUp.Add(() => Data.DeleteGroup(category.Identifier));
            ServerGroup group = new ServerGroup { Identifier = Guid.NewGuid(), Name = name, Type = ServerGroupType.General, ParentGroupId = category.Identifier, OperatingSystemType = OperatingSystemType.Linux };
            Data.CreateGroup(group);
            CleanUp.Add(() => Data.DeleteGroup(group.Identifier));
            Machine machine = new Machine { Identifier = Guid.NewGuid(), Name = "m-" + name, ManagedStatus = ManagedStatus.Managed, PowerStatus = PowerStatus.On, OperatingSystemStatus = OperatingSystemStatus.On };
            using (new TransactionScope(TransactionScopeOption.Suppress))
            using (ZenvoNor.ConfigurationManagement.Transaction transaction = ZenvoNor.ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine);
                transaction.Commit();
            }
            CleanUp.Add(() => Data.DeleteMachine(new[] { machine.Identifier }));
            Data.CreateHost(group.Identifier, new ServerDefinition { HostName = "h-" + name, OperatingSystem = OperatingSystemType.Linux, MachineId = machine.Identifier, RunningGroupId = group.Identifier, UsedFlag = true },
                1, new IpAddressDefinition { IpAddress = IPAddress.Loopback, NicNumber = 1 }, null);
            ServerDefinition host = Data.EnumerateServerDefinitionOfGroup(group.Identifier).Single();
            CleanUp.Add(() => { host.MachineId = Guid.Empty; Data.UpdateServerDefinition(host, false); Data.DeleteServerDefinition(host.Identifier); });
            Data.SetMonitoringProfile(ElementType.ServerGroup, group.Identifier, new MonitoringProfile
            {
                Name = name,
                Enabled = true,
                MonitoringSettings = new[]
                {
                    new MonitoringSetting { Name = "CPU Usage (%)", Enabled = true, Interval = 60 },
                    new MonitoringSetting { Name = "Physical Memory Space Ratio (%)", Enabled = true, Interval = 60 },
                },
                ExtendedParameters = new Dictionary<string, string>
                {
                    { "SysmonPerfManagerName", monitor }, { "SysmonPerfPortNo", "26200" }, { "SysmonPerfAccountName", "rmlinux" },
                    { "SysmonPerfAccountPassword", "rmlinux" }, { "SysmonPerfUpdatePassword", "True" },
                },
            });
            return name;
        }

        private static T WaitFor<T>(Func<T> read, int seconds) where T : class
        {
            DateTime until = DateTime.UtcNow.AddSeconds(seconds);
            T value;
            while ((value = read()) == null && DateTime.UtcNow < until)
            {
                Thread.Sleep(500);
            }
            return value;
        }

        /// <summary>The RM group made from the group of that name, as its path in the management server names it.</summary>
        private object[] RmGroup(string name)
        {
            return Db.Rows("SELECT GroupID, ResourceType, ConnectionID FROM RM_ServerGroup WHERE SysPvGroupName = @p0", @"\\" + name + @"-cat\" + name).SingleOrDefault();
        }

        /// <summary>What the service's log file has had written since it was seen that long.</summary>
        private static string Since(string log, long seen)
        {
            using (FileStream stream = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader reader = new StreamReader(stream))
            {
                stream.Seek(seen, SeekOrigin.Begin);
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void ReflectPvmMakesTheGroupAndServerOfAGroupThatNamesThisMonitorAndGathersThem()
        {
            string taken = MonitoredGroup("127.0.0.1");
            string others = MonitoredGroup("10.99.99.99");
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rm_service.log");
            long seen = File.Exists(log) ? new FileInfo(log).Length : 0;

            Db.Remote().GetResources().ReflectPvmResources();

            object[] group = WaitFor(() => RmGroup(taken), 60);
            Assert.NotNull(group);
            Assert.Equal((int)MonitorResourceType.GroupHost, (int)group[1]);
            byte[] user = (byte[])Db.Rows("SELECT LinuxUser, LinuxPassword FROM RM_ConnectionSetting WHERE ConnectionID = @p0", group[2]).Single()[0];
            Assert.Equal("rmlinux", Cryptography.DecodeCryptoString(user));
            object[] server = Db.Rows("SELECT ServerName, IPAddress, OSType FROM RM_Server WHERE GroupID = @p0", group[0]).Single();
            Assert.Equal("h-" + taken, server[0]);
            // The parts and processors of each host are read, also of a machine that has none.
            Assert.DoesNotContain("Failed to get Parts information on machine 'h-" + taken + "'", Since(log, seen));
            Assert.Equal("127.0.0.1", server[1]);
            Assert.Equal((int)OSType.Linux, (int)server[2]);
            // The group's collect targets are written after its group and server rows.
            Assert.Equal(new[] { "CPU Usage (%)", "Physical Memory Space Ratio (%)" }, WaitFor(() =>
            {
                string[] titles = Db.Rows(
                    "SELECT p.Title FROM RM_PerformanceCollectTarget t JOIN RM_PerformanceInformation p ON p.CounterID = t.PerformanceInformationID WHERE t.NodeID = @p0 AND t.TargetNodeType = @p1 AND t.GatheringTimeSpan = 60 ORDER BY p.Title",
                    group[0], (int)RmTargetNodeLevel.ServerGroup).Select(r => (string)r[0]).ToArray();
                return titles.Length < 2 ? null : titles;
            }, 60));

            // Gathered over SSH with the profile's account.
            Assert.NotNull(WaitFor(() => Db.Rows("SELECT Data FROM RM_PerformanceData WHERE GroupID = @p0", group[0]).FirstOrDefault(), 150));
            Assert.Null(RmGroup(others));
        }

        [Fact]
        public void AReflectionThatFailsRaisesEvent31WithWhatFailed()
        {
            string name = MonitoredGroup("127.0.0.1");
            Db.Remote().GetResources().ReflectPvmResources();
            Assert.NotNull(WaitFor(() => RmGroup(name), 60));
            Host.Abort();
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rm_service_event.log");
            long seen = File.Exists(log) ? new FileInfo(log).Length : 0;

            // Asked again once the first reflection has ended (one runs at a time).
            Assert.NotNull(WaitFor(() =>
            {
                try
                {
                    Db.Remote().GetResources().ReflectPvmResources();
                    return "asked";
                }
                catch (TaskException)
                {
                    return null;
                }
            }, 60));

            Func<string> failed = () =>
            {
                string text = Since(log, seen);
                int at = text.LastIndexOf("\t31\t", StringComparison.Ordinal);
                return at < 0 || !text.Substring(at).Contains(RmServer.ErrReflectServerGroup) ? null : text.Substring(at);
            };
            string notice = WaitFor(failed, 60);
            Assert.NotNull(notice);
            Assert.Contains(RmServer.ErrReflectResourcePool, notice);
        }
    }
}
