/*
 * Unit tests that call the web connector's logic directly, without the host. They cover version
 * selection and parsing in WebOperationFactory, host and path designator parsing, the request
 * validators and the monitoring time-window check. Each rule is shown by one accepted input and by
 * the inputs that throw its specific Http exception.
 */
using System;
using Xunit;
using ZenvoNor.WebConnector.Api.Groups;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs;
using ZenvoNor.WebConnector.Models.Validator;
using DiskProfile = ZenvoNor.WebConnector.Models.Base.v20131013.DiskProfile;
using DiskProfiles = ZenvoNor.WebConnector.Models.Base.v20131013.DiskProfiles;

namespace ZenvoNor.WebConnector.Tests
{
    public class OperationFactoryTests
    {
        [Fact]
        public void WithoutVersionHeaderTheNewestRevisionServes()
        {
            // No version is given here, so Create resolves GetGroupDetail to its newest revision,
            // GetGroupDetail3, passing "/g" as its one string argument.
            var operation = WebOperationFactory.Create<GetGroupDetail>(new[] { typeof(string) }, new object[] { "/g" });
            Assert.IsType<GetGroupDetail3>(operation);
        }

        [Fact]
        public void VersionIsReadWithOrWithoutDashesAndUnknownOnesAreRefused()
        {
            Assert.Equal(ApiVersion.v20130406, WebOperationFactory.ParseVersion("2013-04-06"));
            Assert.Equal(ApiVersion.v20130406, WebOperationFactory.ParseVersion("20130406"));
            // A well-formed date that names no known version throws, rather than falling back to
            // another version.
            Assert.Throws<HttpBadRequestException>(() => WebOperationFactory.ParseVersion("2013-04-07"));
        }
    }

    public class DesignatorTests
    {
        [Fact]
        public void VirtualViewPathNamesManagerDatacenterServerAndHost()
        {
            var d = new HostDesignator("virtual:mgr/dc/srv/vm1");
            Assert.Equal(HostDesignatorType.VirtualViewPath, d.Type);
            // The four segments after virtual: map in order to the manager, datacenter, VM server
            // and host; only two segments are too few.
            Assert.Equal(new[] { "mgr", "dc", "srv", "vm1" }, new[] { d.VirtualManagerName, d.DatacenterName, d.VMServerName, d.HostName });
            Assert.Throws<HttpInvalidArgumentException>(() => new HostDesignator("virtual:mgr/dc"));
        }

        [Fact]
        public void FullPathNeedsAGroupAboveTheHost()
        {
            // The operations: scheme is stripped, along with the empty segment from // and the
            // trailing slash, leaving /tenant/g/host1. Its last segment is the host name and the
            // rest is the group path.
            var d = new HostDesignator("operations:/tenant//g/host1/");
            Assert.Equal(HostDesignatorType.FullPath, d.Type);
            Assert.Equal("/tenant/g/host1", d.FullPath);
            Assert.Equal("host1", d.HostName);
            Assert.Equal("/tenant/g", d.GroupPath);
            // A host directly under the root has no group above it and is refused, as is an
            // unknown scheme such as ftp:.
            Assert.Throws<HttpInvalidArgumentException>(() => new HostDesignator("/host1"));
            Assert.Throws<HttpInvalidArgumentException>(() => new HostDesignator("ftp:/g/host1"));
        }

        [Fact]
        public void UuidIsTakenAsMachineUuid()
        {
            var id = Guid.NewGuid();
            // A string that parses as a GUID is taken as a machine UUID rather than as a path.
            var d = new HostDesignator(id.ToString());
            Assert.Equal(HostDesignatorType.MachineUuid, d.Type);
            Assert.Equal(id, d.MachineUuid);
        }

        [Fact]
        public void PathSchemaDefaultsAndSingularOperationAlias()
        {
            // The singular operation: is read as the Operations scheme and overrides the default
            // type passed in.
            Assert.Equal(PathDesignatorType.Operations, new PathDesignator("operation:/g", PathDesignatorType.Resource).Type);
            // With no scheme in the string, the default type supplies one, so the designator gains
            // the virtual: prefix. The last of the three names is the VM server.
            var v = new PathDesignator("mgr/dc/srv", PathDesignatorType.Virtual);
            Assert.Equal("virtual:mgr/dc/srv", v.Designator);
            Assert.Equal("srv", v.VMServerName);
            Assert.Throws<HttpInvalidArgumentException>(() => new PathDesignator("ftp:/g", PathDesignatorType.Resource));
            // A whitespace-only string counts as missing and throws the null-argument exception,
            // not the invalid-argument one.
            Assert.Throws<HttpArgumentNullException>(() => new PathDesignator(" ", PathDesignatorType.Resource));
        }
    }

    public class ValidatorTests
    {
        [Fact]
        public void PortListsNeedRisingRangesAndNoRepeats()
        {
            // Single ports and ranges can be mixed. Of the refused inputs, 80,80 repeats a port,
            // 90-80 is a falling range, and 65536 is above the 16-bit maximum of 65535.
            BaseValidator.ValidateMultiPort("80,443,8000-8080", "Ports");
            Assert.Throws<HttpInvalidArgumentException>(() => BaseValidator.ValidateMultiPort("80,80", "Ports"));
            Assert.Throws<HttpInvalidArgumentException>(() => BaseValidator.ValidateMultiPort("90-80", "Ports"));
            Assert.Throws<HttpInvalidArgumentException>(() => BaseValidator.ValidateMultiPort("65536", "Ports"));
        }

        [Fact]
        public void VlanIdOneOnlyInAPrivatePair()
        {
            BaseValidator.ValidateVLANID("4094", "VLANID");
            // VLAN 1 is accepted only when paired with another ID. On its own it is refused, and
            // so is a list of three IDs.
            BaseValidator.ValidateVLANID("1,100", "VLANID");
            Assert.Throws<HttpInvalidArgumentException>(() => BaseValidator.ValidateVLANID("1", "VLANID"));
            Assert.Throws<HttpInvalidArgumentException>(() => BaseValidator.ValidateVLANID("2,3,4", "VLANID"));
        }

        [Fact]
        public void CidrBlockNeedsAddressAndPrefix()
        {
            BaseValidator.ValidateCidrBlockIPAddress("10.0.0.0/8", "Cidr");
            // Both parts are required; an address without a /prefix, or a name in place of the
            // address, throws.
            Assert.Throws<HttpInvalidCidrBlockIPAddressException>(() => BaseValidator.ValidateCidrBlockIPAddress("10.0.0.0", "Cidr"));
            Assert.Throws<HttpInvalidCidrBlockIPAddressException>(() => BaseValidator.ValidateCidrBlockIPAddress("host/8", "Cidr"));
        }

        [Fact]
        public void SnapshotsMayBeOmittedOnlyWithDeleteAll()
        {
            // DeleteAll lets the snapshot list be left out; without it, the empty list throws.
            // Calling Validate on null throws bad request rather than NullReferenceException, so
            // Validate is an extension method that checks for null itself.
            new DeleteSnapshot { Host = "/g/h", DeleteAll = true }.Validate();
            Assert.Throws<HttpArgumentEmptyException>(() => new DeleteSnapshot { Host = "/g/h" }.Validate());
            Assert.Throws<HttpBadRequestException>(() => ((DeleteSnapshot)null).Validate());
        }

        /// <summary>
        /// Builds an Add disk request, thin by default and with no device slot unless one is given.
        /// </summary>
        private static DiskProfile Disk(string type, int size, string diskType = "Thin", string slot = null)
        {
            return new DiskProfile { RequestType = "Add", Type = type, DiskType = diskType, Size = size, DeviceSlot = slot };
        }

        [Fact]
        public void NewHostDisksAreAddsWithOneSystemDisk()
        {
            // With true, one system disk of size 0 plus a 20 extended disk passes, while the same
            // system disk alone fails with false. Two system disks, a fixed device slot and a
            // Raw_Physical disk type each throw their own exception.
            new DiskProfiles { Disk("SystemDisk", 0), Disk("ExtendedDisk", 20) }.ValidateCreateHostRequest(true);
            Assert.Throws<HttpInvalidArgumentException>(() => new DiskProfiles { Disk("SystemDisk", 0) }.ValidateCreateHostRequest(false));
            Assert.Throws<HttpDuplicatedDiskProfileException>(() => new DiskProfiles { Disk("SystemDisk", 20), Disk("SystemDisk", 20) }.ValidateCreateHostRequest(true));
            Assert.Throws<HttpInvalidDiskProfileException>(() => new DiskProfiles { Disk("ExtendedDisk", 20, slot: "SCSI:0:1") }.ValidateCreateHostRequest(true));
            Assert.Throws<HttpInvalidArgumentException>(() => new DiskProfiles { Disk("ExtendedDisk", 20, "Raw_Physical") }.ValidateCreateHostRequest(true));
        }
    }

    public class MonitoringRuleTests
    {
        [Fact]
        public void WindowHoldsAtLeastOneWholeInterval()
        {
            var logic = new MonitoringLogic();
            var start = new DateTime(2015, 12, 1, 10, 0, 0, DateTimeKind.Utc);
            // A 5-minute window with a 5-minute interval holds exactly one interval and passes. A
            // 4-minute window holds none and throws the range exception, and a zero interval
            // throws the interval exception even over an hour.
            logic.ValidateDateTimeRange(start, start.AddMinutes(5), TimeSpan.FromMinutes(5));
            Assert.Throws<HttpInvalidDateTimeRangeException>(() => logic.ValidateDateTimeRange(start, start.AddMinutes(4), TimeSpan.FromMinutes(5)));
            Assert.Throws<HttpInvalidIntervalException>(() => logic.ValidateDateTimeRange(start, start.AddHours(1), TimeSpan.Zero));
        }
    }
}
