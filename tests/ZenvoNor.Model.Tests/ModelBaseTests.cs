/*
 * Exercises the change tracking of model objects: each property set records a column, and
 * GetUpdateString renders the recorded columns as a SQL SET list with ThreadId and LastUpdateDate
 * appended. SetIgnoreDiff and ResetDiff keep changes out of that list. Copy moves values between
 * objects with or without their recorded changes. The last test checks that the types serialize
 * through DataContractSerializer.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.Model.Tests
{
    /// <summary>
    /// The change tracking that an update job sends to the configuration database, and Copy.
    /// </summary>
    public class ModelBaseTests
    {
        [Fact]
        public void GetUpdateString_WritesEachSetColumnAsSqlLiteral()
        {
            var machine = new Machine();
            machine.Name = "x";
            // Only the last value of a column is written, with its single quote doubled, so O'Neil
            // becomes 'O''Neil'.
            machine.Name = "O'Neil";
            // A true bool is written as 1, and the enum as its number, 2 for PowerStatus.On.
            machine.ProtectFlag = true;
            machine.PowerStatus = PowerStatus.On;

            string sql = machine.GetUpdateString(false);

            Assert.StartsWith("Name='O''Neil',ProtectFlag=1,PowerStatus=2,ThreadId='", sql);
            Assert.Contains(",LastUpdateDate='", sql);
        }

        [Fact]
        public void GetUpdateString_LeavesPasswordOutUnlessAsked()
        {
            var manager = new Manager();
            manager.Password = "secret";

            // With only the password changed and the flag false, nothing is written at all, not
            // even ThreadId.
            Assert.Equal(string.Empty, manager.GetUpdateString(false));
            Assert.StartsWith("Password='secret',ThreadId=", manager.GetUpdateString(true));
        }

        [Fact]
        public void GetUpdateString_WritesDatesAtTheDatabasePrecision()
        {
            var history = new MachineAccessHistory();
            history.RevisionStart = new DateTime(2014, 3, 5, 9, 7, 3, 41);
            history.RevisionEnd = new DateTime(2014, 3, 5, 9, 7, 3, 999);

            // Milliseconds are rounded to the steps the database column keeps: 41 ms becomes .040,
            // and 999 ms carries into the next second as 9:7:4.000. Date and time fields are not
            // zero-padded.
            Assert.StartsWith("RevisionStart='2014/3/5 9:7:3.040',RevisionEnd='2014/3/5 9:7:4.000',", history.GetUpdateString(false));
        }

        [Fact]
        public void IgnoredAndResetChangesAreNotWritten()
        {
            var machine = new Machine();
            // While diffs are ignored the value still changes, but no column is recorded.
            machine.SetIgnoreDiff(true);
            machine.Name = "loaded";
            machine.SetIgnoreDiff(false);
            Assert.Equal("loaded", machine.Name);
            Assert.Equal(string.Empty, machine.GetUpdateString(true));

            machine.Location = "rack1";
            // ResetDiff drops the recorded Location change.
            machine.ResetDiff();
            Assert.Equal(string.Empty, machine.GetUpdateString(true));
        }

        [Fact]
        public void Copy_TakesValuesButNotTheSourceChanges()
        {
            var source = new Manager { HostName = "host1", PortNo = 443, Type = ManagerType.VirtualCenter };
            source.ExtendedParameters["key"] = "value";
            var target = new Manager();

            // Copied values are not recorded as changes, so the update string stays empty.
            target.Copy(source);

            Assert.Equal("host1", target.HostName);
            Assert.Equal(443, target.PortNo);
            Assert.Equal(ManagerType.VirtualCenter, target.Type);
            Assert.Equal(string.Empty, target.GetUpdateString(true));
            // The extended parameters are copied, not shared, so changing the target leaves the
            // source unchanged.
            target.ExtendedParameters["key"] = "changed";
            Assert.Equal("value", source.ExtendedParameters["key"]);
        }

        [Fact]
        public void Copy_WithDiffFlag_TakesTheSourceChanges()
        {
            var source = new Manager { HostName = "host1" };
            var target = new Manager();
            target.Version = "old";

            // With the flag set, the target takes the source's recorded changes, and its own
            // earlier Version change is dropped.
            target.Copy(source, true);

            string sql = target.GetUpdateString(false);
            Assert.StartsWith("HostName='host1',ThreadId=", sql);
            Assert.DoesNotContain("Version", sql);
        }

        [Fact]
        public void Copy_NullSourceThrows()
        {
            Assert.Throws<ArgumentNullException>(() => new Manager().Copy<Manager>(null));
        }

        [Fact]
        public void DataContract_RoundTripKeepsValuesAndCollections()
        {
            var profile = new MonitoringProfile { Name = "p", ResourcePoolType = ResourcePoolType.Shared };
            profile.MonitoringSettings = new[] { new MonitoringSetting { Name = "cpu", Interval = 5 } };
            // Flag combinations and collection types must round-trip too.
            var partitions = new DiskPartitionCollection { new DiskPartition { Name = "ds1", Type = DiskType.DataStore | DiskType.Thin } };

            var profileCopy = RoundTrip(profile);
            var partitionsCopy = RoundTrip(partitions);

            Assert.Equal("p", profileCopy.Name);
            Assert.Equal(ResourcePoolType.Shared, profileCopy.ResourcePoolType);
            Assert.Equal("cpu", Assert.Single(profileCopy.MonitoringSettings).Name);
            Assert.Equal(5, profileCopy.MonitoringSettings[0].Interval);
            Assert.Equal(DiskType.DataStore | DiskType.Thin, Assert.Single(partitionsCopy).Type);
        }

        private static T RoundTrip<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, value);
            // Rewinds the stream before reading; otherwise ReadObject would start at the end of
            // what was written.
            stream.Position = 0;
            return (T)serializer.ReadObject(stream);
        }
    }
}
