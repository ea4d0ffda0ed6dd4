using System;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Base of the operations on one inventory entity (a VM, a host): finds it and checks that it
    /// can be operated on.
    /// </summary>
    public abstract partial class EntityOperation : VMwareOperation
    {
        /// <summary>
        /// The account a VM server (ESX) is tried with when its manager holds none (as EsxOsAuth
        /// names them): the user, and the environment setting of the password and its value.
        /// </summary>
        protected readonly string DEFAULT_USER = "root";
        protected const string PASSWORD_ENV_KEY = "VMSRootPassword";
        protected string DEFAULT_PASSWD;

        protected EntityOperation(Manager manager, int timeout)
            : base(manager, timeout)
        {
        }

        /// <summary>
        /// The VM of the manager whose UUID is the machine's; a machine the manager does not hold
        /// is an invalid VM.
        /// </summary>
        protected VirtualMachine FindVirtualMachine(Connection con, Machine machine)
        {
            foreach (ObjectContent oc in con.RetrieveVirtualMachine(new string[] { VirtualMachine.PROP_Name, VirtualMachine.PROP_Uuid }))
            {
                VirtualMachine vm = con.CreateVirtualMachine(oc);
                Guid uuid;
                if (vm.Uuid != null && Guid.TryParse(vm.Uuid, out uuid) && uuid == machine.Uuid)
                {
                    return vm;
                }
            }
            throw new InvalidVMException(string.Format(Resource.VMNotFound, machine.Name));
        }

        /// <summary>
        /// The template's VM on the manager (by the template's UUID); a template the manager does
        /// not hold is an invalid template.
        /// </summary>
        protected VirtualMachine FindTemplate(Connection con, Scenario template)
        {
            foreach (ObjectContent oc in con.RetrieveVirtualMachine(new string[] { VirtualMachine.PROP_Name, VirtualMachine.PROP_Uuid }))
            {
                VirtualMachine vm = con.CreateVirtualMachine(oc);
                Guid uuid;
                if (vm.Uuid != null && Guid.TryParse(vm.Uuid, out uuid) && uuid == template.Uuid)
                {
                    return vm;
                }
            }
            throw new InvalidTemplateException(string.Format(Resource.TemplateNotFound, template.ManagedName));
        }

        protected static bool IsVMwareVMServer(Machine machine)
        {
            return (machine.Type & MachineType.VmServer) == MachineType.VmServer;
        }

        protected static bool IsVMwareVirtualMachine(Machine machine)
        {
            return (machine.Type & MachineType.VM) == MachineType.VM;
        }

        /// <summary>
        /// The host of the manager that has the machine's name; a host the manager does not hold is
        /// an invalid VM server.
        /// </summary>
        protected HostSystem FindHostSystem(Connection con, Machine machine)
        {
            foreach (ObjectContent oc in con.RetrieveHostSystem(new string[] { HostSystem.PROP_Name }))
            {
                HostSystem host = con.CreateHostSystem(oc);
                if (string.Equals(host.Name, machine.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return host;
                }
            }
            throw new InvalidVMServerException(string.Format(Resource.VMServerNotFound, machine.Name));
        }

        /// <summary>
        /// The host of a VM server manager: the host named by the manager's host name or address.
        /// </summary>
        protected HostSystem FindHostSystem(Connection con, Manager vmServerManager)
        {
            string address = vmServerManager.IpAddress == null ? null : vmServerManager.IpAddress.ToString();
            foreach (ObjectContent oc in con.RetrieveHostSystem(new string[] { HostSystem.PROP_Name }))
            {
                HostSystem host = con.CreateHostSystem(oc);
                if (string.Equals(host.Name, vmServerManager.HostName, StringComparison.OrdinalIgnoreCase) || host.Name == address)
                {
                    return host;
                }
            }
            throw new InvalidVMServerException(string.Format(Resource.VMServerNotFound, vmServerManager.HostName ?? address));
        }

        /// <summary>
        /// The VM's host must be connected. Answers the host's VM server manager in the
        /// configuration DB (null when it holds none).
        /// </summary>
        protected Manager CheckAssociatedEsxState(VirtualMachine vm)
        {
            if (vm.Host == null)
            {
                return null;
            }
            HostSystem host = vm.Conn.CreateHostSystem(vm.Host);
            host.Refresh(new string[] { HostSystem.PROP_Name, HostSystem.PROP_ConnectionState });
            if (host.ConnectionState != HostSystemConnectionState.connected)
            {
                throw new InvalidVMServerException(string.Format(Resource.VMServerNotConnected, host.Name));
            }
            return DbUtil.GetVMServerManager(host.Name);
        }

        /// <summary>
        /// Waits while time is left for the VM's snapshot tree to show the snapshot's name and
        /// description.
        /// </summary>
        protected void WaitForVmHasSnapshot(VirtualMachine vm, Snapshot snapshot)
        {
            this.WaitCondition(new StateWatcher(() =>
            {
                vm.RefreshSnapshot();
                return System.Array.Exists(VirtualMachineSnapshotObject.CreateSnapshotObject(vm.Conn, vm.Snapshot) ?? new VirtualMachineSnapshotObject[0],
                    s => s.Tree.name == snapshot.Name && (s.Tree.description ?? "") == (snapshot.Description ?? ""));
            }));
        }

        /// <summary>
        /// A connection of its own to a VM server (ESX): with its manager's account, else the
        /// default user and the (encoded) default password.
        /// </summary>
        protected Connection TryGetConnection(Manager vmServerManager, Machine vmServerMachine, string defaultUser, string defaultPassword)
        {
            string address = vmServerManager.IpAddress != null ? vmServerManager.IpAddress.ToString()
                : (vmServerManager.HostName ?? (vmServerMachine == null ? null : vmServerMachine.Name));
            Uri url = vmServerManager.Url ?? new Uri("https://" + address + "/sdk");
            string user = !string.IsNullOrEmpty(vmServerManager.UserId) ? vmServerManager.UserId : defaultUser;
            string cipher = !string.IsNullOrEmpty(vmServerManager.Password) ? vmServerManager.Password : defaultPassword;
            return Connection.GetUnmanagedConnection(url, user, string.IsNullOrEmpty(cipher) ? "" : Encoding.Decode(cipher));
        }

        /// <summary>
        /// A template the removed host held, registered again (by its configuration file) on
        /// another host of the manager: its record is related to that host's manager.
        /// </summary>
        protected void ReregisterTemplate(VirtualMachine template, HostSystem removed, Manager removedManager)
        {
            Connection conn = removed.Conn;
            foreach (ObjectContent oc in conn.RetrieveVirtualMachine(new string[] { VirtualMachine.PROP_ConfigFile, VirtualMachine.PROP_Host, VirtualMachine.PROP_Uuid }))
            {
                VirtualMachine vm = conn.CreateVirtualMachine(oc);
                if (vm.ConfigFile != template.ConfigFile || vm.Host == null)
                {
                    continue;
                }
                HostSystem host = conn.CreateHostSystem(vm.Host);
                host.Refresh(HostSystem.PROP_Name);
                Manager manager = DbUtil.GetVMServerManager(host.Name);
                Scenario scenario = DbUtil.FindTemplate(vm.Uuid);
                if (manager != null && scenario != null)
                {
                    DbUtil.ExchangeScenarioRelatedManager(scenario, manager);
                }
            }
        }

        protected static bool IsHostConnected(HostSystem host)
        {
            return host.RefreshConnectionState() == HostSystemConnectionState.connected;
        }

        /// <summary>
        /// Waits on the watcher (on this thread) until it ends.
        /// </summary>
        internal void OperationWait(IWatcher watcher)
        {
            this.OperationSuspend(watcher, (canceled, exception) => { });
        }

        /// <summary>
        /// Waits for the condition within the milliseconds given; TimeoutException when they run
        /// out first.
        /// </summary>
        protected void WaitFor(IWatcherHelper watcher, int timeout)
        {
            if (!this.WaitCondition(watcher, timeout))
            {
                throw new TimeoutException(string.Format(Resource.OperationTimeout, this.OperationName));
            }
        }

        /// <summary>
        /// Waits for the VM (as WaitFor(watcher, time left)).
        /// </summary>
        protected void WaitFor(VirtualMachine vm, IWatcherHelper watcher)
        {
            this.WaitFor(watcher, this.TimeLeft);
        }

        /// <summary>
        /// Waits for a rebooted host's own service (a standalone ESX) to answer again: first, while
        /// waitDown, for it to stop answering, then for a new connection with the manager's
        /// account, tried every sleepTimeSpan seconds while time is left.
        /// </summary>
        protected void WaitForVMwareAgentService(ref Connection conn, int sleepTimeSpan, bool waitDown)
        {
            Uri url = conn.Url;
            string user = conn.User;
            string pass = conn.Pass;
            if (waitDown)
            {
                this.WaitCondition(new StateWatcher(() => !HostSystem.IsAlive(url.ToString())), this.TimeLeft);
            }
            conn.Disconnect();
            while (true)
            {
                try
                {
                    conn = Connection.Get(url, user, pass, RegistryUtility.TryGetDword("VimServiceTimeout", 0));
                    return;
                }
                catch (Exception ex)
                {
                    VMwareOperation.Trace.Log(ex.Message);
                    if (this.TimeLeft <= 0)
                    {
                        throw new TimeoutException(string.Format(Resource.OperationTimeout, this.OperationName), ex);
                    }
                }
                System.Threading.Thread.Sleep(sleepTimeSpan * 1000);
            }
        }

        /// <summary>
        /// A VM with a task still queued or running is not operated on.
        /// </summary>
        protected void CheckNoActiveTask(VirtualMachine vm)
        {
            foreach (Task task in vm.RecentTasks)
            {
                TaskInfo info = task.Info;
                if (info != null && (info.state == TaskInfoState.queued || info.state == TaskInfoState.running))
                {
                    throw new InvalidVMException(string.Format(Resource.VMHasActiveTask, vm.Name, info.descriptionId));
                }
            }
        }
    }
}
