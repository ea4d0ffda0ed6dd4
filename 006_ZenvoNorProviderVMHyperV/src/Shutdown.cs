/*
 * Shuts down either a VM or a Hyper-V host. A VM that is already halted only gets its CMDB status
 * set to Halted; any other VM is taken offline, and if that fails ResumeExceptionProcess falls
 * back to a forced power-off. A host is shut down through its WMI scope after optional checks that
 * no VM is running. The operation then waits for the host to go off, marks the host manager
 * CriticalError unless it is in Maintenance, and updates machine statuses in the CMDB.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using ZenvoNor.Provider.VM.HyperV;
using PublicModel = ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    public class Shutdown : HyperVPowerOperation, IShutdown
    {
        /// <summary>
        /// When true, or when the host belongs to a cluster, the host shutdown refuses to run while
        /// any VM is running, and per-VM status updates are skipped.
        /// </summary>
        private bool IsSafe;
        private static readonly string KEY_VMSERVER_SHUTDOWN_TIMEOUT = "VMServerShutdownTimeout";
        /// <summary>
        /// Given in seconds and multiplied by 1000 below, so the default of 1800 gives a 1,800,000
        /// ms host timeout.
        /// </summary>
        private static readonly int defaultVMServerShutdownTimeout = 1800;

        /// <summary>
        /// Set only by ShutdownVM; the forced power-off fallback uses it.
        /// </summary>
        private HyperVVM vm;

        public Shutdown(PublicModel::Manager manager, PublicModel::Machine machine)
            : this(manager, machine, false)
        { }

        public Shutdown(PublicModel::Manager manager, PublicModel::Machine machine, bool isSafe)
            : base(manager, machine)
        {
            IsSafe = isSafe;
        }

        protected override void WorkerImpl()
        {
            if (IsVM())
            {
                ShutdownVM();
            }
            else
            {
                ShutdownHost();
            }
        }

        private void ShutdownVM()
        {
            Timeout = HyperVOperation.GetTimeout(HyperVPowerOperation.KEY_SHUTDOWN_TIMEOUT, HyperVPowerOperation.defaultShutdownTimeout) * 1000; //convert to millisec

            vm = SearchVM(RequiredVMInfo.Migration);
            PowerStatus current = vm.PowerStatus;
            CheckInvalidPowerStatus(current, PowerStatus.Offline);
            ProgressPercentage = 20;
            // An already halted VM is left alone; ResumeImpl only writes its CMDB status.
            if (current == PowerStatus.Halted)
            {
                Trace.Log("already halted.");
                ResumeImpl();
                return;
            }

            TakeOfflineStopVM(vm);
        }

        /// <summary>
        /// Records the target machine as Halted, with OS status NA, in the CMDB.
        /// </summary>
        protected override void ResumeImpl()
        {
            UpdateCmdbMachineStatus(PowerStatus.Halted, OperatingSystemStatus.NA);
        }

        private void ShutdownHost()
        {
            Timeout = HyperVOperation.GetTimeout(KEY_VMSERVER_SHUTDOWN_TIMEOUT, defaultVMServerShutdownTimeout) * 1000; //convert to millisec
            PublicModel::Manager host = DaoUtility.GetHostManagerByHost(Machine);
            Debug.Log("Target: {0} (Safe: {1})", host.HostName, IsSafe);

            try
            {   //check VM
                Scope = GetScope(host, true);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (ConnectionException)
            {   //already shutdown ?
                Trace.Log("Cannot connect. Maybe already off. end.");
                throw new TargetNotRespondingException();
            }
            catch (ManagementException e)
            {
                ManagementErrorException("", e);
            }

            PowerStatus Status = Scope.GetPowerStatus();

            Trace.Log("scope:" + Scope.Hostname + " current power status:" + Status);

            if (Status == PowerStatus.Halted)
            {   //already shutdown ?
                Trace.Log("maybe already off. end.");
                throw new TargetNotRespondingException();
            }

            // The VM list taken before the shutdown drives both the running-VM check and the later
            // CMDB updates.
            Dictionary<Guid, HyperVVM> vms = Scope.GetVMList(RequiredVMInfo.ShutdownCheck);

            if (IsSafe || Scope.Cluster != null)
            {
                Trace.Log("Checking VMs to make sure no VMs are running.");
                foreach (HyperVVM item in vms.Values)
                {
                    if (item.PowerStatus == PowerStatus.Running)
                    {
                        throw new InvalidStateException(
                            String.Format(Resources.MSG_VM_NOT_OFF, item.ElementName));
                    }
                }
            }

            TraceAll.Log("GC Start");
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            TraceAll.Log("GC End");

            //Shutdown
            uint result = Scope.Shutdown();
            // A non-zero return code is reported in hex; for example, 5 becomes 0x00000005.
            if (result != 0)
            {
                throw new OperationException(String.Format(Resources.MSG_VMS_SHUTDOWN_ERROR, ("0x" + result.ToString("X8"))));
            }
            else
            {
                ProgressPercentage = 20;
                WaitForHostOff(Scope);
            }

			// A host manager in Maintenance keeps that state; any other state becomes
			// CriticalError once the host is off.
			if (host.ConnectionStatus != ConnectionStatus.Maintenance) 
            {
				UpdateManagerConnectionStatus(host, ConnectionStatus.CriticalError);
			}

            #region Update DB
            // Machines are read from the CMDB before the host's own status is written.
            List<PublicModel::Machine> oldmachines = DaoUtility.GetMachines(host);
            
            UpdateCmdbMachineStatus(PowerStatus.Halted, OperatingSystemStatus.NA);

            if (IsSafe || Scope.Cluster != null)
            {
                return;
            }

            // Only VMs that were Running before the shutdown are updated: a StayOff shutdown
            // action gives Offline, any other action gives Halted. VMs missing on the server are
            // logged and skipped.
            foreach (PublicModel::Machine m in oldmachines)
            {
                HyperVVM newVM = null;
                if (!vms.TryGetValue(m.Uuid, out newVM))
                {
                    Warning.Log("VM exists on DB, not on VM Server. {0}", m.Name);
                    continue;
                }

                if (newVM.PowerStatus == PowerStatus.Running)
                {
                    if (newVM.HyperVShutdownAction == (ushort)ShutdownAction.StayOff)
                    {
                        UpdateCmdbMachineStatus(m, PowerStatus.Offline, OperatingSystemStatus.NA);
                    }
                    else
                    {
                        UpdateCmdbMachineStatus(m, PowerStatus.Halted, OperatingSystemStatus.NA);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Returning null means the shutdown is treated as recovered after a forced power-off; a
        /// returned exception is the one to report. Thread aborts and COM errors are returned as
        /// they are, without a power-off attempt.
        /// </summary>
        protected override Exception ResumeExceptionProcess(Exception e)
        {
            if (e is ThreadAbortException)
            {
                return e;
            }
            if (e is COMException)
            {
                return e;
            }

            try
            {
                if (e is System.TimeoutException)
                {
                    Error.Log("VM Shutdown operation timed out.");
                    // On a timeout, the timeout is doubled before the forced power-off wait; for
                    // example, 120000 ms becomes 240000 ms.
                    Timeout = Timeout + Timeout;
                }

                Debug.Log(
                    string.Format("Failed to shutdown(Reason: {0}). Try to forced power off.",
                    e.Message));
                uint result = vm.PowerOff(out job);
                WaitForJobCompleted(result);
            }
            catch (Exception e1)
            {
                return e1;
            }

            return null;
        }
    }
}
