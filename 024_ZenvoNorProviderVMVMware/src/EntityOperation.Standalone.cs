using System;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// What the operations on VMs of standalone ESX hosts (each reached through its own service)
    /// check and wait for.
    /// </summary>
    public abstract partial class EntityOperation
    {
        /// <summary>
        /// The VM server manager must answer, with its account (else the default one): the
        /// configuration DB records whether it does, and one that does not is not operated on.
        /// </summary>
        protected void CheckManagerConnectionStatus(Manager manager)
        {
            try
            {
                this.TryGetConnection(manager, null, DEFAULT_USER, DbUtil.GetEnvironmentValiable(PASSWORD_ENV_KEY, "")).Disconnect();
            }
            catch (Exception ex)
            {
                DbUtil.UpdateManagerConnection(manager, ConnectionStatus.Disconnected);
                throw new ConnectionException(string.Format(Resource.ManagerNotConnected, BuildUrl(manager)), ex);
            }
            if (manager.ConnectionStatus != ConnectionStatus.Connected)
            {
                DbUtil.UpdateManagerConnection(manager, ConnectionStatus.Connected);
            }
        }

        /// <summary>As FindVirtualMachine: the VM of the machine's UUID, once its host shows it.</summary>
        protected VirtualMachine TryFindVirtualMachine(Connection con, Machine machine)
        {
            return this.FindVirtualMachine(con, machine);
        }

        /// <summary>Waits until the task has ended, and answers it (failed or not).</summary>
        protected Task WaitForTask(Task task)
        {
            this.WaitFor(task, fault => true);
            return task;
        }

        /// <summary>The ended task must have succeeded.</summary>
        protected void CheckTaskResult(Task task)
        {
            if (task.State != TaskInfoState.success)
            {
                LocalizedMethodFault fault = task.Fault;
                throw new VmwareSdkException(string.Format(Resource.VimApiExecutionError, fault == null ? task.Info.descriptionId : fault.localizedMessage));
            }
        }

        /// <summary>Gives the operation the seconds more.</summary>
        protected void ExtendTimeout(int seconds)
        {
            if (this.Timeout != System.Threading.Timeout.Infinite)
            {
                this.Timeout += seconds * 1000;
            }
        }

        /// <summary>Waits while time is left for the VM's guest to reach the state.</summary>
        protected void WaitFor(VirtualMachine vm, GuestState state)
        {
            this.WaitFor(new StateWatcher(() => vm.RefreshGuestState() == state), this.TimeLeft);
        }

        /// <summary>The two VM servers must be in one datacenter.</summary>
        protected void CheckSameDatacenter(Machine from, Machine to)
        {
            PhysicalGroup source = DbUtil.GetDatacenterByMachine(from);
            PhysicalGroup destination = DbUtil.GetDatacenterByMachine(to);
            if (source == null || destination == null || source.Identifier != destination.Identifier)
            {
                throw new OperationException(string.Format(Resource.VMServerNotInSameDatacenter, from.Name, to.Name));
            }
        }
    }
}
