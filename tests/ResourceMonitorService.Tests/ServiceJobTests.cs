/*
 * Exercises the resource monitor service running in this test process, mostly through the
 * console's remote interface from `Db.Remote()` and partly by reaching into `ServiceRegistry`
 * directly. `Db.Rows` runs SQL with positional `@p0`, `@p1` parameters, both to check what the
 * service stored and to insert performance rows by hand. Most tests change a setting by reading
 * the whole setting object with `GetSetting`, adding to it and sending it back with `SetSetting`.
 * They then poll the registry or a table with a time limit, because gathering and threshold
 * instances appear only after the service has applied the change. The class shares one database
 * with the rest of the "service" collection, so each test that adds a group gives it its own name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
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
        /// <summary>
        /// Collection fixture: `Remote()` returns the console-facing service object, `Rows` runs
        /// SQL and returns each row as an object array, and `Port` is the service's remoting port.
        /// </summary>
        private readonly ServiceDatabase Db;

        public ServiceJobTests(ServiceDatabase db)
        {
            Db = db;
        }

        /// <summary>
        /// Only the Linux account carries credentials. The Windows account gets an encoded empty
        /// user name and no password. Both values are encrypted as the console would send them.
        /// </summary>
        private static ConnectionSetting Accounts(string user, string password)
        {
            ConnectionSetting setting = new ConnectionSetting();
            setting.LinuxAccount.CryptUserName = Cryptography.EncodeCryptoString(user);
            setting.LinuxAccount.CryptPassword = Cryptography.EncodeCryptoString(password);
            setting.WindowsAccount.CryptUserName = Cryptography.EncodeCryptoString("");
            return setting;
        }

        private int AddGroupAndServer(string group, string server, string user, string password, OSType os = OSType.Linux, bool groupSettings = true)
        {
            ResourceManagerInterface resources = Db.Remote().GetResources();
            resources.AddServerGroup(new ServerGroupNode { Name = group }, false);
            // The ID is read back by name. `Single` fails the test if the group was not stored or
            // the name matched more than one row.
            int groupID = (int)Db.Rows("SELECT GroupID FROM RM_ServerGroup WHERE GroupName = @p0", group).Single()[0];
            // The `ConnectionSetting` rule makes the server use the accounts given here.
            resources.AddServer(groupID, new ServerNode
            {
                Name = server,
                IPAddress = "127.0.0.1",
                OSType = os,
                GetConnectionRule = AcquireConnectionSettingRule.ConnectionSetting,
                ConnectionSettingInformation = Accounts(user, password),
                SucceedFlag = groupSettings,
            }, false);
            return groupID;
        }

        [Fact]
        public void ServiceAnswersAConsoleOverRemoting()
        {
            RemoteServerServiceInterface remote = Db.Remote();

            // The version string the service reports to a console must be exactly "5.5".
            Assert.Equal("5.5", remote.CheckVersion());
            Assert.Equal(RmServer.RootName, remote.GetResources().RootName);
        }

        [Fact]
        public void TheServiceReadsSettingsButNoRemoteObjectFromACaller()
        {
            // The service runs in this process: its threshold setting is called over TCP by its URL, as another host would.
            string uri = System.Runtime.Remoting.RemotingServices.GetObjectUri((MarshalByRefObject)Db.Remote().GetThresholdSetting());
            // `GetObjectUri` gives the object's published URI, and `Activator.GetObject` builds a
            // plain TCP proxy to it at the service's port. `TrimStart` leaves exactly one slash
            // between the port and the URI.
            ThresholdSettingInterface setting = (ThresholdSettingInterface)Activator.GetObject(typeof(ThresholdSettingInterface), string.Format("tcp://127.0.0.1:{0}/{1}", Db.Port, uri.TrimStart('/')));
            // `MemoryStream` derives from `MarshalByRefObject`, so it travels as a remote object
            // reference. The expected `SecurityException` shows the service's channel refuses to
            // take such a reference from a caller.
            Assert.Throws<System.Security.SecurityException>(() => setting.SetSetting(new System.IO.MemoryStream()));
        }

        [Fact]
        public void GroupsAndServersAConsoleAddsAreStoredListedAndRemoved()
        {
            int groupID = AddGroupAndServer("web", "web01", "rmlinux", "rmlinux");
            ResourceManagerInterface resources = Db.Remote().GetResources();

            // Column order is ServerID, DeleteFlag, LinuxUser. The join reaches the server's own
            // connection row, where the account is stored encrypted.
            object[] row = Db.Rows("SELECT ServerID, DeleteFlag, LinuxUser FROM RM_Server s JOIN RM_ConnectionSetting c ON c.ConnectionID = s.ConnectionID WHERE ServerName = 'web01'").Single();
            Assert.Equal(0, row[1]);
            Assert.Equal("rmlinux", Cryptography.DecodeCryptoString((byte[])row[2]));
            ClientResourceManager setting = (ClientResourceManager)resources.GetSetting();
            ServerGroupNode group = (ServerGroupNode)setting.Root.Node("web");
            ServerNode listed = (ServerNode)group.Node("web01");
            // The setting handed back to a console carries the account with an empty password.
            Assert.Equal("", listed.ConnectionSettingInformation.LinuxAccount.Password);

            // Removal is a soft delete: the row stays with `DeleteFlag` set to 1. The server is
            // then listed in `RemovedServersForClient`, and the in-memory registry no longer
            // resolves its ID.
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

            // "TWICE" differs from "twice" only in case, and the service must still refuse it. The
            // single remaining row shows the refusal stored nothing.
            Assert.ThrowsAny<Exception>(() => resources.AddServerGroup(new ServerGroupNode { Name = "TWICE" }, false));
            Assert.Single(Db.Rows("SELECT GroupID FROM RM_ServerGroup WHERE GroupName = 'twice'"));
        }

        [Fact]
        public void SummaryTimerWritesTheIntervalsOfCollectedData()
        {
            // Truncates the current UTC time to the whole hour, e.g. 14:37:12 becomes 14:00:00.
            // `end` is then a boundary of the 10-minute summary grid.
            DateTime end = new DateTime(DateTime.UtcNow.Ticks / TimeSpan.TicksPerHour * TimeSpan.TicksPerHour, DateTimeKind.Utc);
            foreach (float value in new float[] { 10, 20, 60 })
            {
                // The timestamp is `end` minus 10 minutes plus value/10 minutes. So 10 lands at −9
                // min, 20 at −8 min and 60 at −4 min, all inside the 10 minutes before `end`. IDs
                // 9/9/9 need no matching group, server or counter rows.
                Db.Rows("INSERT INTO RM_PerformanceData (GroupID, ServerID, CounterID, Datetime, Data) VALUES (9, 9, 9, @p0, @p1)",
                    end.AddMinutes(-10 + value / 10), value);
            }
            // Picks the stored summary setting whose interval is 10 minutes. `Single` fails if
            // there is none or more than one. The writer uses the table adapter registered for
            // that same interval.
            SummarySetting set = RmDBSummarySettingUtil.GetSummarySettingFromDB(ServiceRegistry.DataBase.ConnectionForSummarySetting)
                .Cast<SummarySetting>().Single(s => s.SummaryInterval == TimeSpan.FromMinutes(10));
            RmSummaryDataWriter writer = new RmSummaryDataWriter((DataBaseTableAdapter)ServiceRegistry.DataBase.ConnectionForSummaryDataDic[set.SummaryInterval]);

            // Runs one summary step for the interval ending at `end`, writing into
            // `RM_Summary10Minutes`.
            new OntimerSummaryInstance(set, writer, ServiceRegistry.DBSetting).Execute(end);

            // Expected from the three rows: count 3, total 10+20+60 = 90, maximum 60, minimum 10.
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
            // Servers are found by path: root name, group name and server name joined with
            // backslashes.
            SvServerNode server = (SvServerNode)ServiceRegistry.Resources.Find(RmServer.RootName + "\\linux\\local");
            // 4 is passed through as the indicator's first argument. The counter ID selects the
            // available-memory rate.
            LinuxPerformanceInformation rate = new LinuxPerformanceInformation(4, (int)PerformanceCounterId.MemoryAvailableRateOfCatProc, "");
            DataAnalyzer analyzer = new DataAnalyzerFactory().make(server, new PerformanceInformation("memory", PerformanceInformationSettingType.Built_in), rate);
            // `InitTime` is called before `GetData` with the current time and a one-minute step.
            analyzer.InitTime(DateTime.UtcNow, TimeSpan.FromMinutes(1));

            float value = analyzer.GetData().Data;

            // A real SSH read of this machine's memory as a percentage. The lower bound 0.01 also
            // rules out a zero result from a failed read.
            Assert.InRange(value, 0.01f, 100f);
        }

        [Fact]
        public void AVmwareHostsFreeDiskRateCountsOnlyItsVmhbaVolumes()
        {
            AddGroupAndServer("vdf", "v01", "rmlinux", "rmlinux");
            SvServerNode server = (SvServerNode)ServiceRegistry.Resources.Find(RmServer.RootName + "\\vdf\\v01");
            EDAVdf vdf = new EDAVdf(server, new PerformanceInformation("disk", PerformanceInformationSettingType.Built_in),
                new LinuxPerformanceInformation(4, (int)PerformanceCounterId.DiskAvailableRateOfCatProc, ""));
            // Replaces the analyzer's private command before `InitTime` and `GetData`, so the
            // output parsed is the two echoed df-style lines.
            typeof(DataAnalyzer).GetField("_Command", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(vdf, "echo 'vmhba1:0:0:1 1000 600 400 60% /vmfs'; echo 'none 3000 0 3000 0% /proc'");
            vdf.InitTime(DateTime.UtcNow, TimeSpan.FromMinutes(1));

            // Only the vmhba volume counts: 400 free of 1000 gives 40%. Counting the `/proc` line
            // as well would give (400+3000)/(1000+3000) = 85%.
            Assert.Equal(40f, vdf.GetData().Data);
        }

        [Fact]
        public void AGroupsOwnAccountAsItsDialogSavesItIsUsedForItsServers()
        {
            ResourceManagerInterface resources = Db.Remote().GetResources();
            // The group carries the account under the `AvailableExSetting` rule.
            resources.AddServerGroup(new ServerGroupNode { Name = "owned", GetConnectionRule = AcquireConnectionSettingRule.AvailableExSetting,
                ConnectionSettingInformation = Accounts("rmlinux", "rmlinux") }, false);
            int groupID = (int)Db.Rows("SELECT GroupID FROM RM_ServerGroup WHERE GroupName = 'owned'").Single()[0];
            // The member has empty accounts and no rule of its own, so a successful memory read at
            // 577 shows the group's account was used.
            resources.AddServer(groupID, new ServerNode { Name = "member", IPAddress = "127.0.0.1", OSType = OSType.Linux, ConnectionSettingInformation = Accounts("", "") }, false);
            SvServerNode server = (SvServerNode)ServiceRegistry.Resources.Find(RmServer.RootName + "\\owned\\member");
            LinuxPerformanceInformation rate = new LinuxPerformanceInformation(4, (int)PerformanceCounterId.MemoryAvailableRateOfCatProc, "");
            DataAnalyzer analyzer = new DataAnalyzerFactory().make(server, new PerformanceInformation("memory", PerformanceInformationSettingType.Built_in), rate);
            analyzer.InitTime(DateTime.UtcNow, TimeSpan.FromMinutes(1));

            Assert.InRange(analyzer.GetData().Data, 0.01f, 100f);
        }

        /// <summary>
        /// A value, and the rates (CPU usage, network) from their second read on.
        /// </summary>
        [Fact]
        public void ALinuxServersIndicatorsAreGatheredIntoTheDatabase()
        {
            // `SucceedFlag` is false here, unlike most other tests.
            AddGroupAndServer("gather", "self", "rmlinux", "rmlinux", groupSettings: false);
            RemoteServerServiceInterface remote = Db.Remote();
            int serverID = (int)Db.Rows("SELECT ServerID FROM RM_Server WHERE ServerName = 'self'").Single()[0];
            ClientPerformanceSetting indicators = (ClientPerformanceSetting)remote.GetPerformanceSetting().GetSetting();
            // Counter IDs are looked up by their display titles in the performance setting the
            // console would show.
            int[] counterIDs = new[] { "Physical Memory Space Ratio (%)", "CPU Usage (%)", "Network Transfer Rate (Byte/sec)" }.Select(t => indicators.Find(t).ID).ToArray();
            ClientPerformanceCollectSetting collect = (ClientPerformanceCollectSetting)remote.GetPerformanceCollectSetting().GetSetting();
            foreach (int counterID in counterIDs)
                collect.AddTarget(new PerformanceCollectTarget { PerformanceInformationID = counterID, NodeID = serverID, NodeType = RmTargetNodeLevel.Server, GatheringTimeSpan = TimeSpan.FromMinutes(1) });

            // Sending the collect setting back makes the service start gathering the three targets
            // for this server.
            remote.GetPerformanceCollectSetting().SetSetting(collect);

            Func<int, List<object[]>> rows = id => Db.Rows("SELECT Data FROM RM_PerformanceData WHERE ServerID = @p0 AND CounterID = @p1", serverID, id);
            DateTime until = DateTime.UtcNow.AddMinutes(3);
            // Polls once a second for up to three minutes until every counter has at least one
            // stored row. CPU usage and network rates need two reads before they yield a value.
            while (counterIDs.Any(id => rows(id).Count == 0) && DateTime.UtcNow < until)
            {
                System.Threading.Thread.Sleep(1000);
            }
            Assert.InRange(Convert.ToSingle(rows(counterIDs[0]).First()[0]), 0.01f, 100f);
            Assert.InRange(Convert.ToSingle(rows(counterIDs[1]).First()[0]), 0.01f, 100f);
            // The network rate may be zero on an idle host, so only a negative value fails.
            Assert.True(Convert.ToSingle(rows(counterIDs[2]).First()[0]) >= 0);
        }

        [Fact]
        public void EachBuiltinIndicatorTheCollectDialogListsIsInThePerformanceSetting()
        {
            ClientPerformanceSetting indicators = (ClientPerformanceSetting)Db.Remote().GetPerformanceSetting().GetSetting();

            // Walks every built-in resource and every index it lists. Each index must appear in
            // the performance setting by name as `Built_in`, and its first entity must carry the
            // same index ID.
            foreach (BuiltinResource resource in ServiceRegistry.BuiltinPfmData.GetAllResources())
            {
                foreach (BuiltinPerformanceIndex index in resource.PerformanceIndexs)
                {
                    PerformanceInformation info = indicators.Find(index.Name);
                    Assert.Equal(PerformanceInformationSettingType.Built_in, info.Type);
                    Assert.Equal(index.ID, ((BuiltinPerformanceInformation)info.Entities[0]).PerformanceIndexID);
                }
            }
        }

        [Fact]
        public void AGroupsCollectTargetIsGatheredForAServerAddedToIt()
        {
            int groupID = AddGroupAndServer("grouped", "added", "rmlinux", "rmlinux");
            RemoteServerServiceInterface remote = Db.Remote();
            int counterID = ((ClientPerformanceSetting)remote.GetPerformanceSetting().GetSetting()).Find("Physical Memory Space Ratio (%)").ID;
            ClientPerformanceCollectSetting collect = (ClientPerformanceCollectSetting)remote.GetPerformanceCollectSetting().GetSetting();
            // The target is set on the group, not the server. The service must expand it to the
            // group's members.
            collect.AddTarget(new PerformanceCollectTarget { PerformanceInformationID = counterID, NodeID = groupID, NodeType = RmTargetNodeLevel.ServerGroup, GatheringTimeSpan = TimeSpan.FromMinutes(1) });

            remote.GetPerformanceCollectSetting().SetSetting(collect);

            // Passes once any gathering instance belongs to the server named "added" and this
            // counter. The loop polls every 200 ms for up to 30 seconds.
            Func<bool> gathering = () => ServiceRegistry.GatheringInstanceManager.AllInstance().Any(i => i.Server.Name == "added" && i.PfmInf.ID == counterID);
            DateTime until = DateTime.UtcNow.AddSeconds(30);
            while (!gathering() && DateTime.UtcNow < until)
            {
                System.Threading.Thread.Sleep(200);
            }
            Assert.True(gathering());
        }

        /// <summary>
        /// The group is gone while its servers still gather (their stop tasks held up behind the manager).
        /// </summary>
        [Fact]
        public void DroppingTheCollectTargetOfARemovedGroupStopsEachOfItsServersGathering()
        {
            int groupID = AddGroupAndServer("dropped", "d01", "rmlinux", "rmlinux");
            RemoteServerServiceInterface remote = Db.Remote();
            // A second server is added so the group expands into two gathering instances.
            remote.GetResources().AddServer(groupID, new ServerNode { Name = "d02", IPAddress = "127.0.0.1", OSType = OSType.Linux,
                GetConnectionRule = AcquireConnectionSettingRule.ConnectionSetting, ConnectionSettingInformation = Accounts("rmlinux", "rmlinux"), SucceedFlag = true }, false);
            int counterID = ((ClientPerformanceSetting)remote.GetPerformanceSetting().GetSetting()).Find("Physical Memory Space Ratio (%)").ID;
            PerformanceCollectTarget target = new PerformanceCollectTarget { PerformanceInformationID = counterID, NodeID = groupID, NodeType = RmTargetNodeLevel.ServerGroup, GatheringTimeSpan = TimeSpan.FromMinutes(1) };
            ClientPerformanceCollectSetting collect = (ClientPerformanceCollectSetting)remote.GetPerformanceCollectSetting().GetSetting();
            collect.AddTarget(target);
            remote.GetPerformanceCollectSetting().SetSetting(collect);
            DateTime until = DateTime.UtcNow.AddSeconds(30);
            // Waits, up to 30 seconds, until both servers have a gathering instance for the
            // counter.
            while (ServiceRegistry.GatheringInstanceManager.AllInstance().Count(i => i.Group.ID == groupID && i.PfmInf.ID == counterID) < 2 && DateTime.UtcNow < until)
            {
                System.Threading.Thread.Sleep(200);
            }

            // Per the test's summary, holding both locks keeps the service's stop tasks waiting,
            // so both gathering instances still exist after the group is removed.
            lock (ServiceRegistry.TaskManager)
            lock (ServiceRegistry.GatheringInstanceManager)
            {
                ServiceRegistry.Resources.RemoveServerGroup(groupID, false);

                // Even with the group gone, building the deletion tasks for the group target must
                // yield one `TIPerformanceInformationDeleting` per gathering server, i.e. 2.
                Assert.Equal(2, new TFPerformanceCollectTargetDeleting(target).Make().OfType<TIPerformanceInformationDeleting>().Count());
            }
        }

        [Fact]
        public void AServerOverItsThresholdIsInError()
        {
            int groupID = AddGroupAndServer("thr", "hot", "rmlinux", "rmlinux");
            RemoteServerServiceInterface remote = Db.Remote();
            int serverID = (int)Db.Rows("SELECT ServerID FROM RM_Server WHERE ServerName = 'hot'").Single()[0];
            PerformanceInformation cpu = ((ClientPerformanceSetting)remote.GetPerformanceSetting().GetSetting()).Find("CPU Usage (%)");
            ClientThresholdSetting thresholds = (ClientThresholdSetting)remote.GetThresholdSetting().GetSetting();
            // With `CheckCount` and `OverCount` both 1, a single reading over the limit is enough.
            ThresholdMethod method = new ThresholdMethod { MethodName = "cpu high", PerformanceInformation = cpu, CheckCount = 1, OverCount = 1 };
            method.Thresholds.Add(new Threshold { CheckDir = CheckDirection.Upper, ErrorLevel = ErrorLevel.Error, Value = 80f });
            thresholds.AddMethod(method);
            remote.GetThresholdSetting().SetSetting(thresholds);
            // Re-read so `GetMethod` at 693 returns the method as the service stored it.
            thresholds = (ClientThresholdSetting)remote.GetThresholdSetting().GetSetting();
            // Truncates the current time to the whole second.
            DateTime now = new DateTime(DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond);
            // Four CPU readings of 95, which is over the limit of 80, placed 10, 40, 70 and 100
            // seconds in the past.
            foreach (int seconds in new[] { 10, 40, 70, 100 })
            {
                Db.Rows("INSERT INTO RM_PerformanceData (GroupID, ServerID, CounterID, Datetime, Data) VALUES (@p0, @p1, @p2, @p3, 95)",
                    groupID, serverID, cpu.ID, now.AddSeconds(-seconds));
            }
            thresholds.AddTarget(new ThresholdTarget(thresholds.GetMethod("cpu high"), "hot", RmTargetNodeLevel.Server, TargetNodeType.Server, serverID));
            remote.GetThresholdSetting().SetSetting(thresholds);
            // Finds the threshold instance the service creates for this server's ID. The loop
            // waits up to 30 seconds for it to appear.
            Func<ThresholdMonitoringInstance> instance = () => ServiceRegistry.ThresholdManager.ThresholdMonitoringInstances
                .Cast<ThresholdMonitoringInstance>().FirstOrDefault(i => i.TargetNodeID == serverID);
            DateTime until = DateTime.UtcNow.AddSeconds(30);
            while (instance() == null && DateTime.UtcNow < until)
            {
                System.Threading.Thread.Sleep(200);
            }

            // Runs the check directly rather than waiting for the service's timer.
            instance().Check();

            // The status is read back through the console's resource tree, as a console would see
            // it.
            ServerNode server = (ServerNode)((ServerGroupNode)((ClientResourceManager)remote.GetResources().GetSetting()).Root.Node("thr")).Node("hot");
            Assert.Equal(RmThresholdStatus.Error, server.ThreStatus);
        }

        [Fact]
        public void AnEsxHostsDatastoresAndCountersAreReadThroughItsWebService()
        {
            VimApi.VimHost host = new VimApi.VimHost { UserName = "esxuser", Password = "esxpass" };
            host.ConnectInfo.host = new VimApi.HostListSummary { host = new VimApi.ManagedObjectReference { type = "HostSystem", Value = "host-1" } };
            // `<< 30` multiplies by 2^30, so these are 100 GiB with 25 free and 300 GiB with 75
            // free. Each store and their sum (100 of 400) are all 25% free.
            host.ConnectInfo.datastore = new[] { Datastore("ds-1", 100L << 30, 25L << 30), Datastore("ds-2", 300L << 30, 75L << 30) };
            // One counter, key 6: cpu.wait in milliseconds, summed per sample and reported as a
            // delta.
            host.Counters = new[] { new VimApi.PerfCounterInfo { key = 6, groupInfo = new VimApi.ElementDescription { key = "cpu" },
                nameInfo = new VimApi.ElementDescription { key = "wait" }, unitInfo = new VimApi.ElementDescription { key = "millisecond" },
                rollupType = VimApi.PerfSummaryType.summation, statsType = VimApi.PerfStatsType.delta } };
            // Stores 5000 as the value of counter 6 for entity "host-1" with an empty instance.
            host.Values[VimApi.VimHost.ValueKey("host-1", 6, "")] = 5000;
            // The fake host is registered under the IP that `AddGroupAndServer` gives the server.
            VimApi.VimInventory.Hosts["127.0.0.1"] = host;
            AddGroupAndServer("esx", "esx01", "esxuser", "esxpass", OSType.VMware);
            SvServerNode server = (SvServerNode)ServiceRegistry.Resources.Find(RmServer.RootName + "\\esx\\esx01");
            PerformanceInformation info = new PerformanceInformation("esx", PerformanceInformationSettingType.Built_in);

            EsxPerfDataProvider disk = new EsxPerfDataProvider(server, new LinuxPerformanceInformation(0, (int)ESXPerformanceIndex.DISK_AVAILABLE_PERCENT, ""), info);
            disk.InitTime(DateTime.UtcNow, TimeSpan.FromMinutes(1));
            EsxPerfDataProvider cpu = new EsxPerfDataProvider(server, new LinuxPerformanceInformation(0, (int)ESXPerformanceIndex.CPU_PERCENT, ""), info);
            cpu.InitTime(DateTime.UtcNow, TimeSpan.FromMinutes(1));

            // Disk availability comes out as 25%, matching the datastore figures above.
            Assert.Equal(25f, disk.GetRawData().Single().Data);
            RawData[] samples = cpu.GetRawData();
            // The CPU counter yields three samples for the one-minute step, each 50 from the
            // stored value 5000.
            Assert.Equal(3, samples.Length);
            Assert.All(samples, d => Assert.Equal(50f, d.Data));
        }

        /// <summary>
        /// Builds a datastore connection entry with its ID, capacity and free space in bytes.
        /// </summary>
        private static VimApi.HostDatastoreConnectInfo Datastore(string id, long capacity, long free)
        {
            return new VimApi.HostDatastoreConnectInfo { summary = new VimApi.DatastoreSummary
            {
                datastore = new VimApi.ManagedObjectReference { type = "Datastore", Value = id },
                capacity = capacity,
                freeSpace = free,
            } };
        }

        [Fact]
        public void AXenHostsMemoryIsReadThroughItsPool()
        {
            XenAPI.XenPool pool = new XenAPI.XenPool { UserName = "root", Password = "xenpass" };
            // The host's metrics object is registered in the pool under its own reference, marked
            // live. The host's address matches the server IP added below.
            XenAPI.Host host = new XenAPI.Host { address = "127.0.0.1", metrics = pool.Add("OpaqueRef:m1", new XenAPI.Host_metrics { live = true }) };
            host.data_sources.Add(new XenAPI.Data_source { name_label = "memory_free_kib", value = 1048576 });
            host.data_sources.Add(new XenAPI.Data_source { name_label = "memory_total_kib", value = 4194304 });
            pool.Add("OpaqueRef:h1", host);
            pool.Add("OpaqueRef:p1", new XenAPI.Pool());
            XenAPI.XenInventory.Pools["127.0.0.1"] = pool;
            AddGroupAndServer("xen", "xen01", "root", "xenpass", OSType.Xen);
            SvServerNode server = (SvServerNode)ServiceRegistry.Resources.Find(RmServer.RootName + "\\xen\\xen01");
            PerformanceInformation info = new PerformanceInformation("xen", PerformanceInformationSettingType.Built_in);
            XenPerfDataProvider memory = XenPerfDataFactory.Make(server, info, new LinuxPerformanceInformation(0, (int)PerformanceCounterId.MemoryAvailableRateOfCatProc, ""));
            memory.InitTime(DateTime.UtcNow, TimeSpan.FromMinutes(1));

            // 1048576 KiB free of 4194304 KiB total is 1 GiB of 4 GiB, i.e. 25% available.
            Assert.Equal(25f, memory.GetData().Data);
        }

        [Fact]
        public void CollectedDataIsReadBackAsAGraphOrCommandLineWould()
        {
            int groupID = AddGroupAndServer("graph", "g01", "rmlinux", "rmlinux");
            RemoteServerServiceInterface remote = Db.Remote();
            int serverID = (int)Db.Rows("SELECT ServerID FROM RM_Server WHERE ServerName = 'g01'").Single()[0];
            int counterID = ((ClientPerformanceSetting)remote.GetPerformanceSetting().GetSetting()).Find("Network Transfer Rate (Byte/sec)").ID;
            // Two hours before the current whole hour, so the 20-minute window lies wholly in the
            // past.
            DateTime start = new DateTime(DateTime.UtcNow.Ticks / TimeSpan.TicksPerHour * TimeSpan.TicksPerHour).AddHours(-2);
            // Samples at minutes 1, 2 and 11 with values 10, 20 and 110. The first 10-minute step
            // holds the first two samples, the second step holds the last.
            foreach (int minute in new[] { 1, 2, 11 })
            {
                Db.Rows("INSERT INTO RM_PerformanceData (GroupID, ServerID, CounterID, Datetime, Data) VALUES (@p0, @p1, @p2, @p3, @p4)",
                    groupID, serverID, counterID, start.AddMinutes(minute), (float)minute * 10);
            }
            PerformanceStateManagerInterface graph = remote.GetPerformanceStateManager("localhost");

            StatisticalMethod[] methods = { StatisticalMethod.Average, StatisticalMethod.Latest, StatisticalMethod.Count, StatisticalMethod.Cumulative };
            // One graph target per statistical method, all on the same server path and counter,
            // for a 20-minute window in 10-minute steps.
            graph.ChangeSetting(new ArrayList(methods.Select(m => new GraphTarget("localhost\\graph\\g01", "Network Transfer Rate (Byte/sec)", m, true, true, 1, null)).ToArray()),
                start, TimeSpan.FromMinutes(20), TimeSpan.FromMinutes(10), true);
            ArrayList plots = graph.GetData();

            // Average per step: first step (10+20)/2 = 15, second step 110.
            Assert.Equal(new[] { 15f, 110f }, ((Data[])plots[0]).Select(d => d.Value).Take(2));
            // Latest: 20 then 110.
            Assert.Equal(new[] { 20f, 110f }, ((Data[])plots[1]).Select(d => d.Value).Take(2));
            // Count: 2 then 1.
            Assert.Equal(new[] { 2f, 1f }, ((Data[])plots[2]).Select(d => d.Value).Take(2));
            // Cumulative: 10+20 = 30 then 110.
            Assert.Equal(new[] { 30f, 110f }, ((Data[])plots[3]).Select(d => d.Value).Take(2));
            graph.End();
        }

        [Fact]
        public void ALiveGraphTakesANewSampleOfAServerNoLongerKnown()
        {
            // There are no assertions: the test passes if adding a sample for server ID −5, which
            // no group holds, throws on neither the non-updating pass nor the updating pass.
            RealTimeGraphData graph = new RealTimeGraphData(new ServerGroupNode(), StatisticalMethod.Average);
            foreach (bool update in new[] { false, true })
            {
                graph.AddData(new ServerData { ServerID = -5, Data = new Data { Time = DateTime.UtcNow, Value = 1f } }, update);
                graph.AddStatisticalData(update);
            }
        }

        [Fact]
        public void AConsolesServiceConfigurationIsStored()
        {
            RemoteServerServiceInterface remote = Db.Remote();
            ServiceConfiguration config = remote.ServiceConfiguration;
            config.DBSizeWarningValue = 7;
            config.ConnectionSettingInformation = Accounts("monitor", "secret");

            remote.SetServiceConfiguration(config);

            object[] row = Db.Rows("SELECT s.DataBaseSizeWarningValue, c.LinuxUser FROM RM_ServiceSetting s JOIN RM_ConnectionSetting c ON c.ConnectionID = s.ConnectionID").Single();
            // The warning value comes back from the database as text, so it is parsed with the
            // invariant culture.
            Assert.Equal(7f, float.Parse((string)row[0], System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal("monitor", Cryptography.DecodeCryptoString((byte[])row[1]));
            // The account is checked both in the stored row and in the configuration the service
            // returns.
            Assert.Equal("monitor", Cryptography.DecodeCryptoString(remote.ServiceConfiguration.ConnectionSettingInformation.LinuxAccount.CryptUserName));
        }

        [Fact]
        public void AServerIsSuspendedAfterTheAllowedAccessErrorsAndResumesOnRecovery()
        {
            // The wrong password leaves the server unable to log on, matching the access errors
            // raised by hand below.
            AddGroupAndServer("flaky", "f01", "rmlinux", "wrong");
            SvServerNode server = (SvServerNode)ServiceRegistry.Resources.Find(RmServer.RootName + "\\flaky\\f01");
            Func<RmGathering> seen = () => ((ServerNode)((ServerGroupNode)((ClientResourceManager)Db.Remote().GetResources().GetSetting()).Root.Node("flaky")).Node("f01")).GatheringStatus;

            // Starts at 1, so it raises one error fewer than the allowed count. With an allowed
            // count of 3, two errors leave gathering running and the third suspends it.
            for (int i = 1; i < ServiceRegistry.DefaultData.AllowGatheringErrorNum; i++)
            {
                ServiceRegistry.Resources.SvSetAccessError(server);
            }
            Assert.NotEqual(RmGathering.SuspendError, seen());
            ServiceRegistry.Resources.SvSetAccessError(server);
            Assert.Equal(RmGathering.SuspendError, seen());
            // One recovery puts the server straight back to `ON`.
            ServiceRegistry.Resources.SvSetAccessRecover(server);
            Assert.Equal(RmGathering.ON, seen());
        }

        [Fact]
        public void AScriptGatheredOnAServerInAccessErrorRecoversIt()
        {
            AddGroupAndServer("scripted", "sc01", "rmlinux", "rmlinux", groupSettings: false);
            RemoteServerServiceInterface remote = Db.Remote();
            int serverID = (int)Db.Rows("SELECT ServerID FROM RM_Server WHERE ServerName = 'sc01'").Single()[0];
            ClientPerformanceSetting indicators = (ClientPerformanceSetting)remote.GetPerformanceSetting().GetSetting();
            PerformanceInformation metric = new PerformanceInformation("metric", PerformanceInformationSettingType.Default);
            // The script prints "@metric 5", which the assertion at 863 expects to read back as
            // the value 5.
            metric.Add(new CustomPerformanceInformation("", "echo @metric 5", "", ProviderType.SCRIPT));
            indicators.Add(metric);
            remote.GetPerformanceSetting().SetSetting(indicators);
            int counterID = ((ClientPerformanceSetting)remote.GetPerformanceSetting().GetSetting()).Find("metric").ID;
            ClientPerformanceCollectSetting collect = (ClientPerformanceCollectSetting)remote.GetPerformanceCollectSetting().GetSetting();
            collect.AddTarget(new PerformanceCollectTarget { PerformanceInformationID = counterID, NodeID = serverID, NodeType = RmTargetNodeLevel.Server, GatheringTimeSpan = TimeSpan.FromMinutes(1) });
            remote.GetPerformanceCollectSetting().SetSetting(collect);
            Func<RemoteScriptGatheringInstance> gathering = () => ServiceRegistry.GatheringInstanceManager.AllInstance()
                .OfType<RemoteScriptGatheringInstance>().FirstOrDefault(i => i.Server.ID == serverID);
            DateTime until = DateTime.UtcNow.AddSeconds(30);
            while (gathering() == null && DateTime.UtcNow < until)
            {
                System.Threading.Thread.Sleep(200);
            }
            // Raises the full allowed number of access errors, enough to suspend the server.
            for (int i = 0; i < ServiceRegistry.DefaultData.AllowGatheringErrorNum; i++)
            {
                ServiceRegistry.Resources.SvSetWindowsSSHAccessError(gathering().Server);
            }

            // Reading the script's value succeeds, and that success alone puts the server back to
            // `ON`.
            Assert.Equal(5f, gathering().GetDatas().Single().Data);
            Assert.Equal(RmGathering.ON, gathering().Server.GatheringStatus);
        }

        [Fact]
        public void AConsoleSeesTheEventsTheServiceRaises()
        {
            // Binding port 0 and stopping again yields a free loopback port for the console's
            // event listener.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int guiPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            ResourceMonitorClient console = new ResourceMonitorClient();
            console.Init("127.0.0.1", guiPort, "true");
            List<int> seen = new List<int>();
            // Events arrive on another thread, so the list is only written under its lock.
            console.EventOccurred += e => { lock (seen) seen.Add(e.Id); };
            // Connects the console to the service's remoting port.
            ManagementServerManager manager = console.Set("admin", "secret", "127.0.0.1", Db.Port, RmConnect.Connect);
            manager.Connect();
            try
            {
                // Pausing and continuing the service raise events 3 and 4. The loop waits up to 20
                // seconds for event 4.
                Db.Remote().ServicePause();
                Db.Remote().ServiceContinue();

                DateTime until = DateTime.UtcNow.AddSeconds(20);
                while (DateTime.UtcNow < until && !seen.Contains(4))
                {
                    System.Threading.Thread.Sleep(200);
                }
                // Keeps only IDs 3 and 4 and checks that they arrived in that order.
                lock (seen) Assert.Equal(new[] { 3, 4 }, seen.Where(id => id == 3 || id == 4));
            }
            finally
            {
                // The finally block disconnects and ends the console even if the assertion fails.
                manager.Disconnect();
                console.End();
            }
        }

        [Fact]
        public void AScriptIndicatorAsSscPerfAddsItIsStoredAsACustomOne()
        {
            RemoteServerServiceInterface remote = Db.Remote();
            ClientPerformanceSetting indicators = (ClientPerformanceSetting)remote.GetPerformanceSetting().GetSetting();
            PerformanceInformation users = new PerformanceInformation("logged users", PerformanceInformationSettingType.Default);
            // Under `CpiProvider`, the command line is the counter name.
            users.Add(new CustomPerformanceInformation("", "who | wc -l", "", ProviderType.CpiProvider));
            indicators.Add(users);

            remote.GetPerformanceSetting().SetSetting(indicators);

            PerformanceInformation stored = ((ClientPerformanceSetting)remote.GetPerformanceSetting().GetSetting()).Find("logged users");
            // An indicator sent as `Default` is stored as `Custom`, keeping its command as the
            // counter name.
            Assert.Equal(PerformanceInformationSettingType.Custom, stored.Type);
            Assert.Equal("who | wc -l", ((CustomPerformanceInformation)stored.Entities.Single()).CounterName);
        }

        [Fact]
        public void AnIndicatorWhoseScriptCannotBeStoredLeavesNoDefinitionBehind()
        {
            RemoteServerServiceInterface remote = Db.Remote();
            ClientPerformanceSetting indicators = (ClientPerformanceSetting)remote.GetPerformanceSetting().GetSetting();
            PerformanceInformation broken = new PerformanceInformation("no script", PerformanceInformationSettingType.Default);
            // A null script makes the indicator impossible to store.
            broken.Add(new CustomPerformanceInformation("", null, "", ProviderType.CpiProvider));
            indicators.Add(broken);

            Assert.ThrowsAny<Exception>(() => remote.GetPerformanceSetting().SetSetting(indicators));

            // The failed save must not leave a definition row with the indicator's title.
            Assert.Empty(Db.Rows("SELECT CounterID FROM RM_PerformanceInformation WHERE Title = 'no script'"));
        }

        [Fact]
        public void TheCommandLinesLogonWithNoUserIsTheLocalAdministratorsAndAConsolesIsRefused()
        {
            RemoteServerServiceInterface remote = Db.Remote();
            // An empty user name and an empty password, encrypted as the console would send them.
            byte[] none = Cryptography.EncodeCryptoString("");

            // Without a caller host the empty logon is accepted. Given a console host name, the
            // same logon is refused.
            Assert.True(remote.Logon(none, none));
            Assert.False(remote.Logon(none, none, "console-host"));
        }

        [Fact]
        public void AConsolePausesAndContinuesTheService()
        {
            RemoteServerServiceInterface remote = Db.Remote();

            remote.ServicePause();
            RmServiceStatus paused = remote.Status;
            remote.ServiceContinue();

            // While paused, the status reads `Stop`. After continuing, it reads `Running`.
            Assert.Equal(RmServiceStatus.Stop, paused);
            Assert.Equal(RmServiceStatus.Running, remote.Status);
        }
    }
}
