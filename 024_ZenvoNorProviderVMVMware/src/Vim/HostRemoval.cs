using System.Collections.Generic;
using System.Linq;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Base of the distributed virtual switches (of any kind): their name and UUID, and all of the
    /// manager's.
    /// </summary>
    public abstract partial class DistributedVirtualSwitchBase : ManagedEntity
    {
        public const string PROP_Name = "name";
        public const string PROP_Uuid = "uuid";

        protected DistributedVirtualSwitchBase(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        public string Name { get { return (string)this.GetProperty(PROP_Name); } }

        public string Uuid { get { return (string)this.GetProperty(PROP_Uuid); } }

        internal static DistributedVirtualSwitchBase[] FindAll(Connection conn)
        {
            return conn.RetrieveDistributedVirtualSwitch(new string[] { PROP_Name, PROP_Uuid }).Select(oc => (DistributedVirtualSwitchBase)conn.CreateDistributedVirtualSwitch(oc))
                .Concat(conn.RetrieveVMwareDistributedVirtualSwitch(new string[] { PROP_Name, PROP_Uuid }).Select(oc => (DistributedVirtualSwitchBase)conn.CreateDistributedVirtualSwitch(oc)))
                .ToArray();
        }
    }

    public partial class DistributedVirtualPortgroup
    {
        internal static DistributedVirtualPortgroup[] FindAll(Connection conn)
        {
            return conn.RetrieveDistributedVirtualPortgroup(new string[] { "name", "config" }).Select(oc => conn.CreateDistributedVirtualPortgroup(oc)).ToArray();
        }
    }

    public partial class HostSystem
    {
        public const string PROP_NetworkInfo = "config.network";
        public const string PROP_Vm = "vm";

        /// <summary>The host's network (switches, port groups, its proxies of distributed switches), as last read.</summary>
        internal HostNetworkInfo NetworkInfo { get { return this.GetProperty(PROP_NetworkInfo) as HostNetworkInfo; } }

        internal Task DisconnectHost()
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.DisconnectHost_Task(this.Self)));
        }

        /// <summary>Takes the host out of the inventory (with its VMs).</summary>
        internal Task Destroy()
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.Destroy_Task(this.Self)));
        }

        /// <summary>The VMs and templates registered on the host.</summary>
        internal VirtualMachine[] GetVirtualMachines()
        {
            ManagedObjectReference[] vms = this.Refresh(PROP_Vm) as ManagedObjectReference[] ?? new ManagedObjectReference[0];
            return vms.Select(mor =>
            {
                VirtualMachine vm = this.Conn.CreateVirtualMachine(mor);
                vm.Refresh(new string[] { VirtualMachine.PROP_Name, VirtualMachine.PROP_Template, VirtualMachine.PROP_ConfigFile });
                return vm;
            }).ToArray();
        }
    }

    public partial class ComputeResource
    {
        /// <summary>Whether it is a cluster.</summary>
        internal bool IsClusterComputeResource
        {
            get { return this.Self.type == "ClusterComputeResource"; }
        }

        /// <summary>Takes the compute resource (a standalone host's) out of the inventory, with its host.</summary>
        internal Task Destroy()
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.Destroy_Task(this.Self)));
        }
    }

    public partial class VirtualMachine
    {
        public const string PROP_Datastore = "datastore";

        /// <summary>Whether it is a template, as last read.</summary>
        internal bool Template
        {
            get
            {
                object template = this.GetProperty(PROP_Template);
                return template != null && (bool)template;
            }
        }

        internal Datastore[] GetAssociatedDatastores()
        {
            ManagedObjectReference[] stores = this.Refresh(PROP_Datastore) as ManagedObjectReference[] ?? new ManagedObjectReference[0];
            return stores.Select(mor => this.Conn.CreateDatastore(mor)).ToArray();
        }
    }

    public partial class Datastore
    {
        public const string PROP_Host = "host";
        public const string PROP_Info = "info";

        /// <summary>The hosts that mount the datastore, as last read.</summary>
        internal DatastoreHostMount[] Host { get { return this.GetProperty(PROP_Host) as DatastoreHostMount[]; } }

        internal DatastoreInfo DatastoreInfo { get { return this.GetProperty(PROP_Info) as DatastoreInfo; } }
    }

    /// <summary>
    /// A host's network as the provider checks it: the distributed switches the host is a member
    /// of (its proxy switches, by the switch's UUID).
    /// </summary>
    internal class HostNetworkInfoObject
    {
        internal class HostDvSwitch
        {
            internal DistributedVirtualSwitchBase DvSwitch;
            internal HostProxySwitch ProxySwitch;
        }

        internal readonly HostDvSwitch[] HostDvSwitches;

        internal HostNetworkInfoObject(HostNetworkInfo info, DistributedVirtualSwitchBase[] dvs, DistributedVirtualPortgroup[] dvp)
        {
            List<HostDvSwitch> list = new List<HostDvSwitch>();
            foreach (HostProxySwitch proxy in (info == null ? null : info.proxySwitch) ?? new HostProxySwitch[0])
            {
                DistributedVirtualSwitchBase sw = dvs.FirstOrDefault(d => d.Uuid == proxy.dvsUuid);
                if (sw != null)
                {
                    list.Add(new HostDvSwitch { DvSwitch = sw, ProxySwitch = proxy });
                }
            }
            this.HostDvSwitches = list.ToArray();
        }
    }

    /// <summary>
    /// The condition that the templates a removed host held are registered again (by the vCenter,
    /// on another host of their shared datastore): each template's configuration file is in the
    /// inventory again.
    /// </summary>
    internal class ReregisterTemplateWatcher : IWatcherHelper
    {
        private readonly HostSystem host;
        private readonly string[] files;

        internal ReregisterTemplateWatcher(HostSystem host, VirtualMachine[] templates)
        {
            this.host = host;
            this.files = templates.Select(t => t.ConfigFile).ToArray();
        }

        public bool Check(VMwareOperation op)
        {
            string[] registered = this.host.Conn.RetrieveVirtualMachine(new string[] { VirtualMachine.PROP_ConfigFile })
                .Select(oc => this.host.Conn.CreateVirtualMachine(oc).ConfigFile).ToArray();
            return this.files.All(f => registered.Contains(f));
        }
    }
}
