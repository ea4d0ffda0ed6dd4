using System;
using System.Reflection;
using MireZa.Performance;
using Xunit;

namespace ResourceMonitorService.Tests
{
    public class MessageTextTests
    {
        // Every event, trace and error text of the service comes from the embedded rm_server
        // resources by its numeric ID; a text that is missing comes back null.
        [Fact]
        public void EveryServiceTextResolves()
        {
            foreach (PropertyInfo p in typeof(RmServer).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                Assert.False(string.IsNullOrEmpty((string)p.GetValue(null)), p.Name);
            }
            Assert.Equal("a: b: c", string.Format(RmServer.LoggingErrorMessageTraceFormatString, "a", "b", "c"));
        }
    }

    public class CustomVariableTests
    {
        [Fact]
        public void UnknownHostOrNameIsAConversionError()
        {
            SvCustomVariableManager manager = new SvCustomVariableManager();
            Guid host = Guid.NewGuid();
            manager.Variables.Add(host, new System.Collections.Generic.Dictionary<string, string> { { "DISK", "C:" } });

            Assert.Equal("C:", manager.GetCustomValue(host, "DISK"));
            Assert.Equal(ParameterConvertErrorType.Other,
                Assert.Throws<ParameterConvertException>(() => manager.GetCustomValue(host, "NONE")).Type);
            Assert.Throws<ParameterConvertException>(() => manager.GetCustomValue(Guid.Empty, "DISK"));
        }
    }

    public class SharedRuleTests
    {
        // The console and the command line name a node by its path: root, root\group, root\group\server.
        [Fact]
        public void NodePathGivesLevelAndNames()
        {
            RootNode root = new RootNode { Name = "mgr" };
            ServerGroupNode group = new ServerGroupNode { ID = 1, Name = "g1" };
            ServerNode server = new ServerNode { ID = 2, Name = "s1" };
            root.Add(group);
            group.Add(server);

            string[] parts;
            Assert.Equal(RmTargetNodeLevel.Server, Node.GetLevel(server.Path, out parts));
            Assert.Equal(new[] { "mgr", "g1", "s1" }, parts);
            Assert.Equal(RmTargetNodeLevel.ServerGroup, Node.GetLevel(group.Path));
            Assert.Equal(RmTargetNodeLevel.Root, Node.GetLevel(root.Path));
            Assert.Equal("mgr", Node.GetNodeName(server.Path, RmTargetNodeLevel.ManagementServer));
            Assert.Throws<ArgumentException>(() => Node.GetLevel(@"a\b\c\d"));
            Assert.Same(server, ((GroupNode)root.Node("G1")).Node(2));
        }

        // Accounts are encrypted by the console and decrypted by the service; the service
        // re-encrypts stored accounts when the algorithm changes.
        [Fact]
        public void AccountsSurviveEncryptionAndReEncryption()
        {
            byte[] sent = Cryptography.EncodeCryptoString("user1");
            Assert.Equal("user1", Cryptography.DecodeCryptoString(sent));
            Assert.Equal("", Cryptography.DecodeCryptoString((byte[])null));

            byte[] old = Cryptography.EncodeCryptoString("DES", "secret");
            byte[] renewed = Cryptography.EncodeCryptoString(Cryptography.GetEncryptionAlgorithm(), Cryptography.DecodeCryptoString("DES", old));
            Assert.Equal("secret", Cryptography.DecodeCryptoString(renewed));
        }

        // Timers of the service wait for the next step of their grid; a grid step counts as due.
        [Fact]
        public void TimerWaitsForTheNextGridStep()
        {
            TimeSpan hour = TimeSpan.FromHours(1);
            DateTime now = DateTime.UtcNow;
            double wait = RmTime.GetInterval(now.AddMinutes(-10), hour);
            Assert.InRange(wait, TimeSpan.FromMinutes(49).TotalMilliseconds, TimeSpan.FromMinutes(51).TotalMilliseconds);
            Assert.True(RmTime.CheckNowTime(now.AddHours(-5), now.AddHours(-2), hour));
            Assert.False(RmTime.CheckNowTime(now.AddHours(-5), now, hour));
            Assert.Equal(TimeSpan.FromMinutes(30), RmTime.MultiplePlotPeriod(TimeSpan.FromMinutes(25), TimeSpan.FromMinutes(10)));
        }

        // A threshold's notice to PVM is stored as one event ID and read back from it.
        [Fact]
        public void NoticeDivisionRoundTripsThroughThePvmId()
        {
            uint id = NoticeDivision.ConvertToPVMID(new NoticeDivision(6, NoticeType.UserNotice), null);
            NoticeDivision back = NoticeDivision.ConvertToNoticeDivision(id);
            Assert.Equal(6, back.Num);
            Assert.Equal(NoticeType.UserNotice, back.NoticeType);
            Assert.Equal(NoticeType.NotDefined, NoticeDivision.ConvertToNoticeDivision(0).NoticeType);
        }

        // Threshold events (type 5) are warnings or errors by their ID.
        [Fact]
        public void ThresholdEventTypeFollowsItsId()
        {
            Assert.Equal(System.Diagnostics.EventLogEntryType.Error, EventMessage.GetEventLogType(EventMessage.TypeThreshold, 32));
            Assert.Equal(System.Diagnostics.EventLogEntryType.Warning, EventMessage.GetEventLogType(EventMessage.TypeThreshold, 34));
            Assert.Equal(System.Diagnostics.EventLogEntryType.Error, EventMessage.GetEventLogType(EventMessage.TypeSeriousError, 5));
        }
    }
}
