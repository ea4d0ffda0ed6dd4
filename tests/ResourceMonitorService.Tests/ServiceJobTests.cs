using System;
using System.Collections;
using System.Linq;
using MireZa.Performance;
using Xunit;

namespace ResourceMonitorService.Tests
{
    /// <summary>
    /// The service's jobs, run by the service started on the SQL Server stand-in.
    /// </summary>
    [Collection("service")]
    public class ServiceJobTests
    {
        private readonly ServiceDatabase Db;

        public ServiceJobTests(ServiceDatabase db)
        {
            Db = db;
        }

        private static ConnectionSetting Accounts(string user, string password)
        {
            ConnectionSetting setting = new ConnectionSetting();
            setting.LinuxAccount.CryptUserName = Cryptography.EncodeCryptoString(user);
            setting.LinuxAccount.CryptPassword = Cryptography.EncodeCryptoString(password);
            return setting;
        }

        private int AddGroupAndServer(string group, string server, string user, string password)
        {
            ResourceManagerInterface resources = Db.Remote().GetResources();
            resources.AddServerGroup(new ServerGroupNode { Name = group }, false);
            int groupID = (int)Db.Rows("SELECT GroupID FROM RM_ServerGroup WHERE GroupName = @p0", group).Single()[0];
            resources.AddServer(groupID, new ServerNode
            {
                Name = server,
                IPAddress = "127.0.0.1",
                OSType = OSType.Linux,
                GetConnectionRule = AcquireConnectionSettingRule.ConnectionSetting,
                ConnectionSettingInformation = Accounts(user, password),
            }, false);
            return groupID;
        }

        [Fact]
        public void ServiceAnswersAConsoleOverRemoting()
        {
            RemoteServerServiceInterface remote = Db.Remote();

            Assert.Equal("5.5", remote.CheckVersion());
            Assert.Equal(RmServer.RootName, remote.GetResources().RootName);
        }

        [Fact]
        public void GroupsAndServersAConsoleAddsAreStoredListedAndRemoved()
        {
            int groupID = AddGroupAndServer("web", "web01", "rmlinux", "rmlinux");
            ResourceManagerInterface resources = Db.Remote().GetResources();

            object[] row = Db.Rows("SELECT ServerID, DeleteFlag, LinuxUser FROM RM_Server s JOIN RM_ConnectionSetting c ON c.ConnectionID = s.ConnectionID WHERE ServerName = 'web01'").Single();
            Assert.Equal(0, row[1]);
            Assert.Equal("rmlinux", Cryptography.DecodeCryptoString((byte[])row[2]));
            ClientResourceManager setting = (ClientResourceManager)resources.GetSetting();
            ServerGroupNode group = (ServerGroupNode)setting.Root.Node("web");
            ServerNode listed = (ServerNode)group.Node("web01");
            Assert.Equal("", listed.ConnectionSettingInformation.LinuxAccount.Password);

            resources.RemoveServer(groupID, (int)row[0], false);

            Assert.Equal(1, Db.Rows("SELECT DeleteFlag FROM RM_Server WHERE ServerName = 'web01'").Single()[0]);
            Assert.Contains(resources.RemovedServersForClient, s => s.Name == "web01");
            Assert.Throws<SvResourceException>(() => ServiceRegistry.Resources.SvServerNode((int)row[0]));
        }

        [Fact]
        public void SameGroupNameIsRefused()
        {
            ResourceManagerInterface resources = Db.Remote().GetResources();
            resources.AddServerGroup(new ServerGroupNode { Name = "twice" }, false);

            Assert.ThrowsAny<Exception>(() => resources.AddServerGroup(new ServerGroupNode { Name = "TWICE" }, false));
            Assert.Single(Db.Rows("SELECT GroupID FROM RM_ServerGroup WHERE GroupName = 'twice'"));
        }

        [Fact]
        public void SummaryTimerWritesTheIntervalsOfCollectedData()
        {
            DateTime end = new DateTime(DateTime.UtcNow.Ticks / TimeSpan.TicksPerHour * TimeSpan.TicksPerHour, DateTimeKind.Utc);
            foreach (float value in new float[] { 10, 20, 60 })
            {
                Db.Rows("INSERT INTO RM_PerformanceData (GroupID, ServerID, CounterID, Datetime, Data) VALUES (9, 9, 9, @p0, @p1)",
                    end.AddMinutes(-10 + value / 10), value);
            }
            SummarySetting set = RmDBSummarySettingUtil.GetSummarySettingFromDB(ServiceRegistry.DataBase.ConnectionForSummarySetting)
                .Cast<SummarySetting>().Single(s => s.SummaryInterval == TimeSpan.FromMinutes(10));
            RmSummaryDataWriter writer = new RmSummaryDataWriter((DataBaseTableAdapter)ServiceRegistry.DataBase.ConnectionForSummaryDataDic[set.SummaryInterval]);

            new OntimerSummaryInstance(set, writer, ServiceRegistry.DBSetting).Execute(end);

            object[] row = Db.Rows("SELECT DataNum, DataTotal, Maximum, Minimum FROM RM_Summary10Minutes WHERE ServerID = 9").Single();
            Assert.Equal(3L, Convert.ToInt64(row[0]));
            Assert.Equal(90f, Convert.ToSingle(row[1]));
            Assert.Equal(60f, Convert.ToSingle(row[2]));
            Assert.Equal(10f, Convert.ToSingle(row[3]));
        }

        [Fact]
        public void LinuxMemoryIsGatheredOverSsh()
        {
            AddGroupAndServer("linux", "local", "rmlinux", "rmlinux");
            SvServerNode server = (SvServerNode)ServiceRegistry.Resources.Find("" + RmServer.RootName + "\\linux\\local");
            LinuxPerformanceInformation rate = new LinuxPerformanceInformation(4, (int)PerformanceCounterId.MemoryAvailableRateOfCatProc, "");
            DataAnalyzer analyzer = new DataAnalyzerFactory().make(server, new PerformanceInformation("memory", PerformanceInformationSettingType.Built_in), rate);
            analyzer.InitTime(DateTime.UtcNow, TimeSpan.FromMinutes(1));

            float value = analyzer.GetData().Data;

            Assert.InRange(value, 0.01f, 100f);
        }

        [Fact]
        public void ALinuxServersIndicatorIsGatheredIntoTheDatabase()
        {
            AddGroupAndServer("gather", "self", "rmlinux", "rmlinux");
            RemoteServerServiceInterface remote = Db.Remote();
            int serverID = (int)Db.Rows("SELECT ServerID FROM RM_Server WHERE ServerName = 'self'").Single()[0];
            ClientPerformanceSetting indicators = (ClientPerformanceSetting)remote.GetPerformanceSetting().GetSetting();
            PerformanceInformation memory = new PerformanceInformation("gathered memory", PerformanceInformationSettingType.Built_in);
            memory.Add(new BuiltinPerformanceInformation(2, (int)BuiltinPerformanceIndexID.CMDI_TYPE_MEMORY_USED_PERCENT, ""));
            indicators.Add(memory);
            remote.GetPerformanceSetting().SetSetting(indicators);
            int counterID = ((ClientPerformanceSetting)remote.GetPerformanceSetting().GetSetting()).Find("gathered memory").ID;
            ClientPerformanceCollectSetting collect = (ClientPerformanceCollectSetting)remote.GetPerformanceCollectSetting().GetSetting();
            collect.AddTarget(new PerformanceCollectTarget { PerformanceInformationID = counterID, NodeID = serverID, NodeType = RmTargetNodeLevel.Server, GatheringTimeSpan = TimeSpan.FromMinutes(1) });
            collect.ChangedNodes = new System.Collections.Generic.List<Node>();

            remote.GetPerformanceCollectSetting().SetSetting(collect);

            DateTime until = DateTime.UtcNow.AddMinutes(3);
            while (Db.Rows("SELECT Data FROM RM_PerformanceData WHERE ServerID = @p0 AND CounterID = @p1", serverID, counterID).Count == 0 && DateTime.UtcNow < until)
            {
                System.Threading.Thread.Sleep(1000);
            }
            object[] row = Db.Rows("SELECT Data FROM RM_PerformanceData WHERE ServerID = @p0 AND CounterID = @p1", serverID, counterID).First();
            Assert.InRange(Convert.ToSingle(row[0]), 0.01f, 100f);
        }

        [Fact]
        public void AServerOverItsThresholdIsInError()
        {
            int groupID = AddGroupAndServer("thr", "hot", "rmlinux", "rmlinux");
            RemoteServerServiceInterface remote = Db.Remote();
            int serverID = (int)Db.Rows("SELECT ServerID FROM RM_Server WHERE ServerName = 'hot'").Single()[0];
            ClientPerformanceSetting indicators = (ClientPerformanceSetting)remote.GetPerformanceSetting().GetSetting();
            PerformanceInformation cpu = new PerformanceInformation("watched cpu", PerformanceInformationSettingType.Built_in);
            cpu.Add(new BuiltinPerformanceInformation(1, (int)BuiltinPerformanceIndexID.CMDI_TYPE_CPU_TOTAL, ""));
            indicators.Add(cpu);
            remote.GetPerformanceSetting().SetSetting(indicators);
            cpu = ((ClientPerformanceSetting)remote.GetPerformanceSetting().GetSetting()).Find("watched cpu");
            ClientThresholdSetting thresholds = (ClientThresholdSetting)remote.GetThresholdSetting().GetSetting();
            ThresholdMethod method = new ThresholdMethod { MethodName = "cpu high", PerformanceInformation = cpu, CheckCount = 1, OverCount = 1 };
            method.Thresholds.Add(new Threshold { CheckDir = CheckDirection.Upper, ErrorLevel = ErrorLevel.Error, Value = 80f });
            thresholds.AddMethod(method);
            remote.GetThresholdSetting().SetSetting(thresholds);
            thresholds = (ClientThresholdSetting)remote.GetThresholdSetting().GetSetting();
            while (DateTime.UtcNow.Second > 45)
            {
                System.Threading.Thread.Sleep(1000);
            }
            Db.Rows("INSERT INTO RM_PerformanceData (GroupID, ServerID, CounterID, Datetime, Data) VALUES (@p0, @p1, @p2, @p3, 95)",
                groupID, serverID, cpu.ID, new DateTime(DateTime.UtcNow.Ticks / TimeSpan.TicksPerMinute * TimeSpan.TicksPerMinute).AddSeconds(-30));
            thresholds.AddTarget(new ThresholdTarget(thresholds.GetMethod("cpu high"), "hot", RmTargetNodeLevel.Server, TargetNodeType.Server, serverID));
            remote.GetThresholdSetting().SetSetting(thresholds);
            Func<ThresholdMonitoringInstance> instance = () => ServiceRegistry.ThresholdManager.ThresholdMonitoringInstances
                .Cast<ThresholdMonitoringInstance>().FirstOrDefault(i => i.TargetNodeID == serverID);
            DateTime until = DateTime.UtcNow.AddSeconds(30);
            while (instance() == null && DateTime.UtcNow < until)
            {
                System.Threading.Thread.Sleep(200);
            }

            instance().Check();

            ServerNode server = (ServerNode)((ServerGroupNode)((ClientResourceManager)remote.GetResources().GetSetting()).Root.Node("thr")).Node("hot");
            Assert.Equal(RmThresholdStatus.Error, server.ThreStatus);
        }
    }
}
