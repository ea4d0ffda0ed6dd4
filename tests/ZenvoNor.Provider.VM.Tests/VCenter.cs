/*
 * Sets up a vCenter for VMware provider tests in two places that must agree: a VimHost inventory
 * registered in VimInventory.Hosts under the vCenter's name, and a matching VMManagerStructure
 * written to the configuration DB. The inventory holds one datacenter with two hosts, each in its
 * own compute resource. The constructor's VMs all run on the first host, and the datastore ds1 is
 * attached only to the datacenter, the second compute resource and the second host. Each recorded
 * manager or template queues its delete on the static Made list, which DeleteMade drains. Lookups
 * read the inventory directly or reload the structure from the DB.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VimApi;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM;
using ZenvoNor.Tests;

namespace ZenvoNor.Provider.VM.Tests
{
    /// <summary>
    /// One vCenter in the VimApi stand-in's inventory (a datacenter, a host and its VMs) and the
    /// same vCenter collected into the configuration DB, as the provider finds them.
    /// </summary>
    internal class VCenter
    {
        public readonly string Name = "vc-" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// The inventory answers to these credentials. The DB record below stores the same password
        /// encoded.
        /// </summary>
        public readonly VimHost Host = new VimHost { UserName = "administrator", Password = "secret" };
        public Manager Manager;

        /// <summary>The deletes of what the running test's vCenters and standalone hosts recorded (managers, templates), run by its class's Dispose.</summary>
        internal static readonly List<Action> Made = new List<Action>();

        /// <summary>
        /// Runs the queued deletes in order, then empties the list. If a delete throws, the ones
        /// after it do not run and the list is not cleared.
        /// </summary>
        internal static void DeleteMade()
        {
            Made.ForEach(delete => delete());
            Made.Clear();
        }

        public VCenter(params string[] vmNames)
        {
            // VimInventory.Hosts is shared static state, so writes to it lock on the dictionary.
            lock (VimInventory.Hosts)
                VimInventory.Hosts[Name] = Host;
            Host.Add("Folder", VimHost.RootFolder, "childEntity", new[] { Ref("Datacenter", "datacenter-1") });
            Host.Add("Datacenter", "datacenter-1", "name", "DC1", "vmFolder", Ref("Folder", "group-v1"), "hostFolder", Ref("Folder", "group-h1"));
            // Two compute resources with one host each. Later lines give only domain-s2 and host-2
            // the datastore, and only domain-s2 a resource pool.
            Host.Add("Folder", "group-h1", "childEntity", new[] { Ref("ComputeResource", "domain-s1"), Ref("ComputeResource", "domain-s2") }, "parent", Ref("Datacenter", "datacenter-1"));
            Host.Add("ComputeResource", "domain-s1", "host", new[] { Ref("HostSystem", "host-1") }, "parent", Ref("Folder", "group-h1"));
            Host.Add("HostSystem", "host-1", "name", "esx-" + Name, "runtime.connectionState", HostSystemConnectionState.connected, "parent", Ref("ComputeResource", "domain-s1"));
            Host.Add("ComputeResource", "domain-s2", "host", new[] { Ref("HostSystem", "host-2") }, "parent", Ref("Folder", "group-h1"));
            Host.Add("HostSystem", "host-2", "name", "esx2-" + Name, "runtime.connectionState", HostSystemConnectionState.connected, "parent", Ref("ComputeResource", "domain-s2"));
            // The folder references VMs by name, and each VM below is added under its name as
            // object id, so the references resolve.
            Host.Add("Folder", "group-v1", "childEntity", vmNames.Select(n => Ref("VirtualMachine", n)).ToArray(), "parent", Ref("Datacenter", "datacenter-1"));
            Host.Add("Datastore", "datastore-1", "name", "ds1");
            // Properties assigned after Add add or replace single keys on objects that already
            // exist.
            Host.Objects["datacenter-1"].Properties["datastore"] = new[] { Ref("Datastore", "datastore-1") };
            Host.Objects["domain-s2"].Properties["datastore"] = new[] { Ref("Datastore", "datastore-1") };
            Host.Objects["domain-s2"].Properties["resourcePool"] = Ref("ResourcePool", "resgroup-2");
            Host.Objects["host-2"].Properties["datastore"] = new[] { Ref("Datastore", "datastore-1") };

            var manager = new VMManagerStructure(new Manager
            {
                Type = ManagerType.VirtualCenter,
                HostName = Name,
                Url = new Uri("https://" + Name + "/sdk"),
                UserId = "administrator",
                Password = ZenvoNor.Encoding.Encode("secret"),
            });
            var datacenter = new DatacenterStructure(new PhysicalGroup { Name = "DC1" });
            // The DB host name equals the name property of host-1 in the inventory, and likewise
            // for host2 and host-2 below.
            var host = new VMServerMachineStructure(new Machine { Name = "esx-" + Name, Type = MachineType.VmServer, Uuid = Guid.NewGuid() });
            host.VMServerManager = new VMServerManagerStructure(new Manager { Type = ManagerType.Esx, HostName = "esx-" + Name });
            foreach (string vm in vmNames)
            {
                Guid uuid = Guid.NewGuid();
                // Each VM's uuid is shared by its inventory config.uuid and its DB record, and the
                // VM runs on host-1.
                Host.Add("VirtualMachine", vm, "name", vm, "config.uuid", uuid.ToString(), "runtime.powerState", VirtualMachinePowerState.poweredOn, "runtime.host", Ref("HostSystem", "host-1"), "parent", Ref("Folder", "group-v1"));
                host.VMServerManager.VMCollection.Add(new VMStructure(new Machine { Name = vm, Type = MachineType.VM, Uuid = uuid, PowerStatus = PowerStatus.On }));
            }
            datacenter.VMServerMachineCollection.Add(host);
            // The second host is recorded with no VMs.
            var host2 = new VMServerMachineStructure(new Machine { Name = "esx2-" + Name, Type = MachineType.VmServer, Uuid = Guid.NewGuid() });
            host2.VMServerManager = new VMServerManagerStructure(new Manager { Type = ManagerType.Esx, HostName = "esx2-" + Name });
            datacenter.VMServerMachineCollection.Add(host2);
            manager.DatacenterCollection.Add(datacenter);
            CmdbUtility.CreateVMManager(manager, (level, format, args) => { });
            Manager = manager.Model;
            // The recorded manager is deleted when the test class calls DeleteMade.
            Made.Add(() => RecordedManager.Delete(Manager));
        }

        /// <summary>
        /// A template of the vCenter (a VM marked as template), recorded in the configuration DB.
        /// </summary>
        public Scenario Template(string name)
        {
            // The template is a VM that is off with config.template set, placed on host-1, with
            // its .vmx on ds1.
            Guid uuid = Guid.NewGuid();
            Host.Add("VirtualMachine", name, "name", name, "config.uuid", uuid.ToString(), "config.template", true, "config.files.vmPathName", "[ds1] " + name + "/" + name + ".vmx", "runtime.powerState", VirtualMachinePowerState.poweredOff, "runtime.host", Ref("HostSystem", "host-1"), "resourcePool", Ref("ResourcePool", "resgroup-1"));
            var folder = Host.Objects["group-v1"];
            // childEntity holds an array, so a new array with the template's reference appended
            // replaces it. The cast relies on the constructor having stored a
            // ManagedObjectReference[].
            folder.Properties["childEntity"] = ((ManagedObjectReference[])folder.Properties["childEntity"]).Concat(new[] { Ref("VirtualMachine", name) }).ToArray();
            var template = new Scenario { Name = name, ManagedName = name, Uuid = uuid, Type = ScenarioType.Template };
            CmdbUtility.CreateTemplate(template, null, Manager, (level, format, args) => { });
            // The template's delete is queued after the manager's, so DeleteMade removes the
            // manager first.
            Made.Add(() => CmdbUtility.DeleteTemplate(template, (level, format, args) => { }));
            return template;
        }

        public static ManagedObjectReference Ref(string type, string value)
        {
            return new ManagedObjectReference { type = type, Value = value };
        }

        public VimObject VM(string name)
        {
            // Indexing by name works because VMs and templates are added with their name as object
            // id. An unknown name throws KeyNotFoundException.
            return Host.Objects[name];
        }

        /// <summary>The VM's machine as the configuration DB holds it.</summary>
        public Machine Machine(string name)
        {
            // Reloads from the DB and searches the VMs of all hosts. Single throws unless exactly
            // one VM has the name.
            return CmdbUtility.ReadStructure(Manager).DatacenterCollection.Single().VMServerMachineCollection
                .SelectMany(host => host.VMServerManager.VMCollection).Single(vm => vm.Model.Name == name).Model;
        }

        /// <summary>A VM server of the vCenter as the configuration DB holds it.</summary>
        public Machine VMServer(string hostName)
        {
            // Single throws unless exactly one recorded host has the name, for example "esx2-"
            // followed by Name for the second host.
            return CmdbUtility.ReadStructure(Manager).DatacenterCollection.Single().VMServerMachineCollection
                .Single(host => host.Model.Name == hostName).Model;
        }

        /// <summary>The manager of a VM server of the vCenter as the configuration DB holds it.</summary>
        public Manager VMServerManager(string hostName)
        {
            return CmdbUtility.ReadStructure(Manager).DatacenterCollection.Single().VMServerMachineCollection
                .Single(host => host.Model.Name == hostName).VMServerManager.Model;
        }
    }
}
