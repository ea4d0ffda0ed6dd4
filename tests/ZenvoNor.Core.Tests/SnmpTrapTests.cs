/*
 * Checks how vendor SNMP traps become resource events under the vendor rule that CoreEnvironment
 * writes. Trap builds a trap for that enterprise with three bindings: a code string for the event
 * id, the message as UTF-8 bytes, and a location address. The first two tests go through
 * SNMPTrapManager.Instance, which loads the rules, receives traps through Notify and passes events
 * to ResourceEventListener, where Take reads them back. The remaining tests call
 * VendorSpecificRule.MakeResourceEvent directly, on a rule read from the trap folder or built in
 * code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Xunit;
using ZenvoNor.Core;

namespace ZenvoNor.Core.Tests
{
    /// <summary>
    /// Vendor SNMP traps turned into resource events: through the trap manager as the server
    /// loads and notifies it, then the rule's checks one by one.
    /// </summary>
    [Collection("core")]
    public class SnmpTrapTests
    {
        private const string Enterprise = CoreEnvironment.Enterprise;

        private static SNMPTrap Trap(string code, string location)
        {
            var trap = new SNMPTrap { Enterprise = Enterprise, AgentAddress = IPAddress.Parse("127.0.0.5"), SourceAddress = IPAddress.Parse("127.0.0.5") };
            // The binding keys end in .0 while the rule names OIDs without it; the OID test shows
            // the key losing its last part. code=17 passes through the regex and the ev-{0} format
            // to become ev-17.
            trap.SnmpVarBindList["1.3.6.1.4.1.9999.1.0"] = new List<object> { "code=" + code };
            // Stored as bytes; the vendor's utf-8 encoding turns them back into "fan 2 stopped" in
            // the event.
            trap.SnmpVarBindList["1.3.6.1.4.1.9999.2.0"] = new List<object> { System.Text.Encoding.UTF8.GetBytes("fan 2 stopped") };
            trap.SnmpVarBindList["1.3.6.1.4.1.9999.3.0"] = new List<object> { location };
            return trap;
        }

        private static VendorSpecificRule Rule()
        {
            // A new reader on every call, so each test gets a rule read fresh from the folder.
            return new TrapEventDataReader(CoreEnvironment.TrapEventFolder).VendorSpecificRuleList[Enterprise];
        }

        [Fact]
        public void TrapManagerTurnsAVendorTrapIntoAResourceEventSentToTheListener()
        {
            SNMPTrapManager manager = SNMPTrapManager.Instance;
            Assert.True(manager.Load());
            // Drains events left by other tests, so the single Take below sees only this trap's
            // event.
            while (ResourceEventListener.Take() != null) { }

            manager.Notify(new MachineEvent(Trap("17", "127.0.0.9")));

            ResourceEvent sent = ResourceEventListener.Take();
            Assert.NotNull(sent);
            Assert.Equal("SNMPEventLogService", sent.ProviderId);
            Assert.Equal(EventCategory.TargetDown, sent.Category);
            Assert.Equal("ev-17", sent.Detail.Id);
            Assert.Equal(Severity.major, sent.Detail.Severity);
            Assert.Equal("fan 2 stopped", sent.Detail.Messages);
            // LogMessage fills "{0} from {1}" with the event's message and the agent address, not
            // with the location.
            Assert.Equal("Fan failure from 127.0.0.5", sent.Target.LogMessage);
            // The target device comes from the location binding, not from the agent or source
            // address.
            Assert.Equal(IPAddress.Parse("127.0.0.9"), sent.TargetDevice.Ip);
            // AllEvents lists the vendor's defined events in the order the file gives them.
            Assert.Equal(new[] { "ev-17", "ev-30" }, Array.ConvertAll(manager.AllEvents(), e => e.Detail.Id));
        }

        [Fact]
        public void TrapsThatTheRulesDoNotCoverAreDropped()
        {
            SNMPTrapManager manager = SNMPTrapManager.Instance;
            Assert.True(manager.Load());
            while (ResourceEventListener.Take() != null) { }

            SNMPTrap otherVendor = Trap("17", "127.0.0.9");
            // An enterprise that has no rule.
            otherVendor.Enterprise = "1.3.6.1.4.1.1";
            manager.Notify(new MachineEvent(otherVendor));
            SNMPTrap pet = Trap("17", "127.0.0.9");
            // The enterprise and code match, but the PET trap type is still dropped.
            pet.TrapType = TrapType.PetTrap;
            manager.Notify(new MachineEvent(pet));
            // Code 18 gives ev-18, which the vendor does not define.
            manager.Notify(new MachineEvent(Trap("18", "127.0.0.9")));

            // Null shows that none of the three traps produced an event.
            Assert.Null(ResourceEventListener.Take());
        }

        [Fact]
        public void ATrapWithoutTheRequiredBindingsMakesNoEvent()
        {
            SNMPTrap trap = Trap("17", "127.0.0.9");
            trap.SnmpVarBindList.Remove("1.3.6.1.4.1.9999.3.0");
            // Without the location binding the rule returns null, not an event without a device.
            Assert.Null(Rule().MakeResourceEvent(trap));

            SNMPTrap noMessage = Trap("17", "127.0.0.9");
            noMessage.SnmpVarBindList.Remove("1.3.6.1.4.1.9999.2.0");
            Assert.Null(Rule().MakeResourceEvent(noMessage));
        }

        [Fact]
        public void OidsAreTrimmedButTheStandardTrapOidsKept()
        {
            SNMPTrap trap = Trap("17", "127.0.0.9");
            // Adds the standard trap OID binding. It keeps its trailing .0, while the vendor's
            // binding loses its last part.
            trap.SnmpVarBindList["1.3.6.1.6.3.1.1.4.1.0"] = new List<object> { Enterprise };

            Assert.NotNull(Rule().MakeResourceEvent(trap));
            Assert.Contains("1.3.6.1.4.1.9999.1", trap.SnmpVarBindList.Keys);
            Assert.Contains("1.3.6.1.6.3.1.1.4.1.0", trap.SnmpVarBindList.Keys);
        }

        [Fact]
        public void AnUnknownSeverityBecomesMinor()
        {
            var events = new Dictionary<string, TrapEventDefinition>
            {
                { "ev-17", new TrapEventDefinition { EventId = "ev-17", Message = "Fan failure", Severity = (Severity)99 } },
            };
            // Built in code, so that the definition can carry a severity outside the known values.
            var param = new List<REVendorSpecificDataSourceParameter> { new REVendorSpecificDataSourceParameter("1.3.6.1.4.1.9999.1", @"code=(\d+)", "VariableBindings", 0) };
            var sources = new Dictionary<string, REVendorSpecificDataSource>
            {
                { "EventId", new REVendorSpecificDataSource("ev-{0}", param) },
                { "LogMessage", new REVendorSpecificDataSource("log", new List<REVendorSpecificDataSourceParameter>()) },
                { "Message", new REVendorSpecificDataSource("msg", new List<REVendorSpecificDataSourceParameter>()) },
                { "DeviceLocation", new REVendorSpecificDataSource("127.0.0.9", new List<REVendorSpecificDataSourceParameter>()) },
            };
            var rule = new VendorSpecificRule(sources, Enterprise, 1, System.Text.Encoding.UTF8, events, null, null, null);

            Assert.Equal(Severity.minor, rule.MakeResourceEvent(Trap("17", "127.0.0.9")).Detail.Severity);
        }

        [Fact]
        public void ATrapFromAnArrayControllerNamesTheArrayAndTheVolumeItIsAbout()
        {
            var random = new Random();
            // A random 127 prefix keeps this test's array addresses from matching rows left in the
            // shared database.
            string prefix = string.Format("127.{0}.{1}.", random.Next(1, 255), random.Next(1, 255));
            var array = new Model.DiskArray { Name = "array", IpAddress = IPAddress.Parse(prefix + "20") };
            // Controller addresses are stored as a comma-separated list; the trap below comes from
            // the second one.
            array.ExtendedParameters["ControllerIPAddress"] = prefix + "21," + prefix + "22";
            var volume = new Model.DiskVolume { Name = "vol-26", Number = 26 };
            using (var transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ConfigurationManagement.Dao.DiskArray>().Create(array);
                volume.DiskArrayId = array.Identifier;
                transaction.GetDao<ConfigurationManagement.Dao.DiskVolume>().Create(volume);
                transaction.Commit();
            }
            try
            {
                SNMPTrap trap = Trap("30", prefix + "22");
                // The ev-30 node reads binding .2 with IDHEX. Read as hexadecimal, 1A is 26, the
                // number of the volume created above.
                trap.SnmpVarBindList["1.3.6.1.4.1.9999.2.0"] = new List<object> { "1A" };

                ResourceEvent made = Rule().MakeResourceEvent(trap);

                Assert.Equal(Severity.critical, made.Detail.Severity);
                // The event names the array by its own address, even though the trap came from a
                // controller address.
                Assert.Equal(IPAddress.Parse(prefix + "20"), made.TargetDevice.Ip);
                Assert.Equal(volume.Identifier, Assert.IsType<Model.DiskVolume>(made.TargetDevice.TargetModel).Identifier);
            }
            finally
            {
                // The volume is deleted before the array it belongs to.
                using (var transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    transaction.GetDao<ConfigurationManagement.Dao.DiskVolume>().Delete(volume.Identifier);
                    transaction.GetDao<ConfigurationManagement.Dao.DiskArray>().Delete(array.Identifier);
                    transaction.Commit();
                }
            }
        }
    }
}
