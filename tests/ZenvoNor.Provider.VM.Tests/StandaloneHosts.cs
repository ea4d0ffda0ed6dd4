/*
 * Builds a standalone ESX manager over two hosts for VMware provider tests. Each host gets its own
 * VimHost inventory with the same ha-* object ids, registered in the shared VimInventory.Hosts
 * under its host name. All VMs go on the first host, and the manager's name is registered to the
 * first host's inventory as well. The same layout is mirrored in a VMManagerStructure, written to
 * the configuration DB through CmdbUtility.CreateVMManager, and a delete for it is queued on
 * VCenter.Made. The readers either reload the structure from the DB (VMServer, Machine,
 * RecordedOn) or search a host's inventory (VM).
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
    /// A standalone ESX manager (answering as the first host) with two hosts in the VimApi stand-in,
    /// each its own service (root, no password), sharing the datastore shared1, with the VMs on the
    /// first host, each with a switch vSwitch0 on the first of its two physical NICs and the port
    /// group "VM Network"; and the same collected into the configuration DB.
    /// </summary>
    internal class StandaloneHosts
    {
        /// <summary>
        /// The random suffix keeps this instance's manager and host names unique among the keys of
        /// the shared VimInventory.Hosts.
        /// </summary>
        public readonly string Name = "esxs-" + Guid.NewGuid().ToString("N");
        public readonly VimHost[] Hosts = new VimHost[2];
        public Manager Manager;

        public StandaloneHosts(params string[] vmNames)
        {
            // One dictionary is shared as both hosts' Files, so a file written through either host
            // is visible through the other.
            var files = new Dictionary<string, Dictionary<string, object>>();
            var manager = new VMManagerStructure(new Manager { Type = ManagerType.StandaloneEsxManager, HostName = Name, UserId = "root" });
            var datacenter = new DatacenterStructure(new PhysicalGroup { Name = "DC1" });
            // Both hosts can reuse the same object ids (ha-datacenter, ha-host and so on) because
            // each has its own inventory.
            for (int i = 0; i < 2; i++)
            {
                var esx = new VimHost { UserName = "root", Password = "", About = new AboutInfo { version = "6.0.0", apiType = "HostAgent" }, Files = files };
                esx.Add("Folder", VimHost.RootFolder, "childEntity", new[] { VCenter.Ref("Datacenter", "ha-datacenter") });
                esx.Add("Datacenter", "ha-datacenter", "vmFolder", VCenter.Ref("Folder", "ha-folder-vm"), "hostFolder", VCenter.Ref("Folder", "ha-folder-host"));
                // Only the first host's VM folder lists the VMs. The second host's folder is
                // empty.
                esx.Add("Folder", "ha-folder-vm", "childEntity", (i == 0 ? vmNames : new string[0]).Select(n => VCenter.Ref("VirtualMachine", n)).ToArray(), "parent", VCenter.Ref("Datacenter", "ha-datacenter"));
                esx.Add("Folder", "ha-folder-host", "childEntity", new[] { VCenter.Ref("ComputeResource", "ha-compute-res") }, "parent", VCenter.Ref("Datacenter", "ha-datacenter"));
                esx.Add("ComputeResource", "ha-compute-res", "host", new[] { VCenter.Ref("HostSystem", "ha-host") }, "resourcePool", VCenter.Ref("ResourcePool", "ha-root-pool"),
                    "datastore", new[] { VCenter.Ref("Datastore", "ds-shared") }, "parent", VCenter.Ref("Folder", "ha-folder-host"));
                esx.Add("ResourcePool", "ha-root-pool", "name", "Resources", "parent", VCenter.Ref("ComputeResource", "ha-compute-res"));
                // Keys tie the network together: vSwitch0 lists vmnic0 and the VM Network port
                // group, and the port group points back to vSwitch0. vmnic1 is on no switch.
                esx.Add("HostSystem", "ha-host", "name", HostName(i), "runtime.connectionState", HostSystemConnectionState.connected,
                    "datastore", new[] { VCenter.Ref("Datastore", "ds-shared") }, "network", new[] { VCenter.Ref("Network", "network-1") }, "parent", VCenter.Ref("ComputeResource", "ha-compute-res"),
                    "configManager.networkSystem", VCenter.Ref("HostNetworkSystem", "networkSystem"), "config.network", new HostNetworkInfo
                    {
                        pnic = new[] { new PhysicalNic { key = "key-vim.host.PhysicalNic-vmnic0", device = "vmnic0" }, new PhysicalNic { key = "key-vim.host.PhysicalNic-vmnic1", device = "vmnic1" } },
                        vswitch = new[] { new HostVirtualSwitch { name = "vSwitch0", key = "key-vim.host.VirtualSwitch-vSwitch0", pnic = new[] { "key-vim.host.PhysicalNic-vmnic0" },
                            portgroup = new[] { "key-vim.host.PortGroup-VM Network" }, spec = new HostVirtualSwitchSpec { bridge = new HostVirtualSwitchBondBridge { nicDevice = new[] { "vmnic0" } } } } },
                        portgroup = new[] { new HostPortGroup { key = "key-vim.host.PortGroup-VM Network", vswitch = "key-vim.host.VirtualSwitch-vSwitch0", spec = new HostPortGroupSpec { name = "VM Network", vswitchName = "vSwitch0" } } },
                    });
                esx.Add("HostNetworkSystem", "networkSystem", "host", VCenter.Ref("HostSystem", "ha-host"));
                esx.Add("Network", "network-1", "name", "VM Network");
                // The L suffix keeps the shifts 64-bit: 100L << 30 is 107374182400 bytes, whereas
                // 100 << 30 as an int would overflow.
                esx.Add("Datastore", "ds-shared", "name", "shared1", "info", new DatastoreInfo { name = "shared1" }, "summary", new DatastoreSummary { name = "shared1", capacity = 100L << 30, freeSpace = 50L << 30, accessible = true });
                // VimInventory.Hosts is static and shared, so writes to it lock on the dictionary.
                lock (VimInventory.Hosts)
                    VimInventory.Hosts[HostName(i)] = esx;
                Hosts[i] = esx;
                // The DB record of each host gets a fresh uuid that no inventory value matches.
                var host = new VMServerMachineStructure(new Machine { Name = HostName(i), Type = MachineType.VmServer, Uuid = Guid.NewGuid() });
                host.VMServerManager = new VMServerManagerStructure(new Manager { Type = ManagerType.Esx, HostName = HostName(i), UserId = "root" });
                datacenter.VMServerMachineCollection.Add(host);
            }
            foreach (string vm in vmNames)
            {
                Guid uuid = Guid.NewGuid();
                // For example, vm "a" gives "[shared1] a/a.vmx". The same string goes into the
                // inventory and into the DB record.
                string path = "[shared1] " + vm + "/" + vm + ".vmx";
                Hosts[0].Add("VirtualMachine", vm, "name", vm, "config.uuid", uuid.ToString(), "runtime.powerState", VirtualMachinePowerState.poweredOn, "guest.guestState", "running",
                    "runtime.host", VCenter.Ref("HostSystem", "ha-host"), "resourcePool", VCenter.Ref("ResourcePool", "ha-root-pool"), "parent", VCenter.Ref("Folder", "ha-folder-vm"),
                    "datastore", new[] { VCenter.Ref("Datastore", "ds-shared") }, "config.files.vmPathName", path);
                // Records the VM under the first host only, where the inventory also puts it.
                datacenter.VMServerMachineCollection[0].VMServerManager.VMCollection.Add(
                    new VMStructure(new Machine { Name = vm, Type = MachineType.VM, Uuid = uuid, PowerStatus = PowerStatus.On, Path = path }));
            }
            lock (VimInventory.Hosts)
                VimInventory.Hosts[Name] = Hosts[0];
            manager.DatacenterCollection.Add(datacenter);
            // The log callback discards every message.
            CmdbUtility.CreateVMManager(manager, (level, format, args) => { });
            Manager = manager.Model;
            // VCenter.DeleteMade, run by the test class's Dispose, deletes the recorded manager.
            VCenter.Made.Add(() => RecordedManager.Delete(Manager));
        }

        public string HostName(int i)
        {
            // For example, i = 0 gives "esx1-" followed by Name, and i = 1 gives "esx2-" followed
            // by Name.
            return "esx" + (i + 1) + "-" + Name;
        }

        private VMServerMachineStructure Host(int i)
        {
            // Reloads the whole structure from the DB on every call, so results reflect jobs run
            // since construction. Single throws unless exactly one host has the name.
            return CmdbUtility.ReadStructure(Manager).DatacenterCollection.Single().VMServerMachineCollection.Single(h => h.Model.Name == HostName(i));
        }

        /// <summary>The VM server of the host as the configuration DB holds it.</summary>
        public Machine VMServer(int i)
        {
            return Host(i).Model;
        }

        /// <summary>The ESX manager of the host as the configuration DB holds it.</summary>
        public Manager VMServerManager(int i)
        {
            return Host(i).VMServerManager.Model;
        }

        /// <summary>The VM's machine as the configuration DB holds it, on the host it is recorded on.</summary>
        public Machine Machine(string name)
        {
            // Searches both hosts' records, so a VM recorded on either host is found. Single
            // throws if the name is recorded on neither host or more than once.
            return new[] { 0, 1 }.SelectMany(i => Host(i).VMServerManager.VMCollection).Single(vm => vm.Model.Name == name).Model;
        }

        /// <summary>Whether the configuration DB records the VM on the host.</summary>
        public bool RecordedOn(int i, string name)
        {
            return Host(i).VMServerManager.VMCollection.Any(vm => vm.Model.Name == name);
        }

        /// <summary>The VM of the name that the host's own service holds; null when none.</summary>
        public VimObject VM(int i, string name)
        {
            // Matches on the name property rather than the object id, so a VM created under any id
            // is found. SingleOrDefault throws if two VMs share the name.
            return Hosts[i].Objects.Values.SingleOrDefault(o => o.Type == "VirtualMachine" && (string)o.Properties["name"] == name);
        }
    }
}
