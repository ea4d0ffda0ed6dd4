/*
 * Drives the placement commands: restriction groups of hosts, placement rules on a VM-server
 * group, and home positions of VM hosts. Groups are made with their models and hosts through the
 * server client, and RunningHost also writes a machine row and assigns it to the host. Run fails
 * the test on any non-success and returns the output, which apply-position uses to hand back a job
 * number. The cleanup at the end of the second test has to follow the order of use, releasing
 * resources before hosts, machines and groups are deleted.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>The placement rule and restriction group commands against the management server's stand-in.</summary>
    [Collection("console")]
    public sealed class PlacementRuleCommandTests : IDisposable
    {
        private readonly CommandTable ssc = new CommandTable();

        private readonly ManagementServer server = new ManagementServer();

        public void Dispose()
        {
            this.server.Dispose();
        }

        /// <summary>
        /// Returns the whole output, which holds the job number for apply-position.
        /// </summary>
        private string Run(params string[] args)
        {
            string output, error;
            Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, args), string.Join(" ", args) + ": " + error);
            return output;
        }

        [Fact]
        public void ARestrictionGroupTakesHostsAndARuleUntilItIsDeleted()
        {
            // One prefix is shared by every group and restriction-group name in the test.
            string prefix = Guid.NewGuid().ToString("N").Substring(0, 8);
            ZenvoNor.Tests.MadeRows.Note(prefix);
            var vms = new ServerGroup { Identifier = Guid.NewGuid(), Name = "vms-" + prefix, Type = ServerGroupType.General };
            // The VMServer model of the vms group is where placement rules are stored.
            var vmsModel = new ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = ServerGroupType.VMServer, SubType = ServerGroupSubType.Container };
            server.Client.CreateGroupAndModel(vms, vmsModel);
            var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "web-" + prefix, Type = ServerGroupType.General };
            var model = new ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = ServerGroupType.VM, SubType = ServerGroupSubType.Container };
            server.Client.CreateGroupAndModel(group, model);
            // Two hosts in the web group are the members added to the restriction group.
            server.Client.CreateHost(group.Identifier, new ServerDefinition { HostName = "web1" }, 1, null, null);
            server.Client.CreateHost(group.Identifier, new ServerDefinition { HostName = "web2" }, 1, null, null);
            string restrictionGroupName = "rg-" + prefix;

            Run("vmop", "create-group", group.Name, restrictionGroupName);
            Run("vmop", "add-member", group.Name, restrictionGroupName, "web1", "web2");
            RestrictionGroup restrictionGroup = server.Client.EnumerateRestrictionGroup(group.Identifier, RestrictionGroupType.None).Single();
            Assert.Equal(restrictionGroupName, restrictionGroup.Name);
            // The names are sorted before the compare, because the enumeration order is not fixed.
            Assert.Equal(new[] { "web1", "web2" }, server.Client.EnumerateServerDefinitionByRestrictionGroup(restrictionGroup.Identifier).Select(h => h.HostName).OrderBy(n => n));

            // The two web hosts run on one VM server.
            Run("vmop", "set-rule", vms.Name, "(" + restrictionGroupName + ")", "-type", "eq");
            // The rule is read through the model's identifier, not the vms group's.
            PlacementRestrictionDetail rule = server.Client.EnumeratePlacementRestrictionDetailByGroupId(vmsModel.Identifier).Single();
            Assert.Equal(restrictionGroupName, rule.SourceHostName);
            Assert.Equal(RestrictionType.Equal, rule.Type);

            Run("vmop", "delete-group", group.Name, restrictionGroupName);
            Assert.Empty(server.Client.EnumerateRestrictionGroup(group.Identifier, RestrictionGroupType.None));
            // Deleting the restriction group also removes the rule that names it.
            Assert.Empty(server.Client.EnumeratePlacementRestrictionDetailByGroupId(vmsModel.Identifier));
        }

        /// <summary>A group with its model, a host and a machine of the model's type that the host runs, as assigning it leaves them.</summary>
        private ServerDefinition RunningHost(ServerGroup group, ServerGroupType modelType, MachineType machineType)
        {
            server.Client.CreateGroupAndModel(group, new ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = modelType, SubType = ServerGroupSubType.Container });
            server.Client.CreateHost(group.Identifier, new ServerDefinition { HostName = group.Name + "-h" }, 1, null, null);
            ServerDefinition host = server.Client.EnumerateServerDefinitionOfGroup(group.Identifier).Single();
            var machine = new Model.Machine { Identifier = Guid.NewGuid(), Name = group.Name + "-m", Type = machineType | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
            VirtualCommandTests.Change(t => t.GetDao<ConfigurationManagement.Dao.Machine>().Create(machine));
            server.Client.AssignResource(group.Identifier, machine.Identifier, host.Identifier, false, Guid.Empty, true);
            return server.Client.QueryServerDefinition(host.Identifier);
        }

        [Fact]
        public void AVmHostTakesAHomePositionOnAVmServerHostAndIsMovedThere()
        {
            string prefix = Guid.NewGuid().ToString("N").Substring(0, 8);
            ZenvoNor.Tests.MadeRows.Note(prefix);
            var vms = new ServerGroup { Identifier = Guid.NewGuid(), Name = "vms-" + prefix, Type = ServerGroupType.General };
            var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "web-" + prefix, Type = ServerGroupType.General };
            ServerDefinition vmServer = RunningHost(vms, ServerGroupType.VMServer, MachineType.VMServer);
            ServerDefinition vm = RunningHost(group, ServerGroupType.VM, MachineType.VirtualMachine);

            // The target is given as group name and host name joined by a slash, under the key
            // "home".
            Run("vmop", "set-position", group.Name, vm.HostName, vms.Name + "/" + vmServer.HostName, "-key", "home");
            // apply-position prints the job number, and trimming it lets it match JobNumber.
            string job = Run("vmop", "apply-position", group.Name, vm.HostName, "-key", "home").Trim();
            Model.Machine machine = server.Client.QueryMachine(vm.MachineId);
            // The job has to be among the machine's last 10 history entries with the situation
            // "Completed".
            Assert.Contains(server.Client.EnumerateJobHistoryByModel(machine.Identifier, machine.Name, ElementType.Machine, Guid.Empty, false, 10), j => j.JobNumber == job && j.Situation == "Completed");

            // set-position keeps the home position as a general parameter named "HomePosition."
            // plus the group identifier in N format plus ".home", and that parameter is deleted
            // here.
            VirtualCommandTests.Change(t => t.GetDao<ConfigurationManagement.Dao.GeneralParameter>().Delete(t.GetDao<ConfigurationManagement.Dao.GeneralParameter>().Read("HomePosition." + group.Identifier.ToString("N") + ".home")));
            foreach (var pair in new[] { Tuple.Create(vms, vmServer), Tuple.Create(group, vm) })
            {
                // Each host's machine is released before its definition, machine and group are
                // deleted.
                server.Client.ReleaseResource(pair.Item1.Identifier, new[] { pair.Item2.MachineId }, false, true, false, true);
                server.Client.DeleteServerDefinition(pair.Item2.Identifier);
                server.Client.DeleteMachine(new[] { pair.Item2.MachineId });
                server.Client.DeleteGroup(pair.Item1.Identifier);
            }
        }
    }
}
