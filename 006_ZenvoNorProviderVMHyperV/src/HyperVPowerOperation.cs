/*
 * Runs the power-state parts of Hyper-V machine operations. It waits for a VM heartbeat or
 * power-off by suspending the operation on a watcher whose callback is ResumeProcess, and it waits
 * on host power changes. After a startup resumes, StartupResumeImpl records CMDB power and OS
 * status and waits for the guest's configured services to run. NoOsMode and NoOsTimeout pass state
 * between these steps: CheckOperationSystemStatus and StartupResumeExceptionProcess set them, and
 * StartupResumeImpl reads them. The file also stops VMs directly or through cluster offline, sorts
 * machines by role, and runs a background thread that brings CMDB statuses in line with the host.
 */
using System.Management;
using System.Text;
using System.Threading;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using System;
using System.Linq;
using System.Collections.Generic;

namespace ZenvoNor.Provider.VM.HyperV
{
    public abstract class HyperVPowerOperation : HyperVMachineOperation
    {
        #region private members

        /// <summary>
        /// Registry value names, each paired with a default in seconds, read through GetRegistryInt
        /// or GetTimeout when a setting is absent.
        /// </summary>
        internal static readonly string KEY_SHUTDOWN_TIMEOUT = "ShutdownTimeout";
        internal static readonly int defaultShutdownTimeout = 1200; // 20min
        internal static readonly string KEY_STARTUP_TIMEOUT = "StartupTimeout";
        internal static readonly int defaultStartupTimeout = 1800; // 30min
        internal static readonly string KEY_INITIALSTARTUP_TIMEOUT = "InitialStartupTimeout";
        private static readonly string KEY_ADJUST_VM_STATUS_TIME = "AdjustVMStatusTime";
        private static readonly int defaultAdjustVMStatusTime = 180;  // 3min
        internal static readonly int defaultInitialStartupTimeout = 3600; // 60min
        internal static readonly string KEY_CLUSTER_SERVICE_STARTUP_TIMEOUT = "ClusterServiceStartupTimeout";
        internal static readonly int defaultClusterServiceStartupTimeout = 90; // 1.5min

        private static readonly string REGISTRY_KEY_NUM_RESERVE_MACHINES = "NumReserveMachines";
        private static readonly int defaultNumReserveMachines = 3;

        private static readonly string KEY_OS_STATUS_CONFIRM_TIMEOUT = "OsStatusConfirmTimeout";
        private static readonly int defaultOsStatusConfirmTimeout = 60; // 1min

        /// <summary>
        /// TakeOfflineStopVM assigns this before TakeVMOffline uses it, so TakeVMOffline needs an
        /// earlier assignment when called on its own.
        /// </summary>
        internal HyperVCluster cluster;
        /// <summary>
        /// Set when the CMDB has no OS name for the machine; it shortens the heartbeat wait and
        /// makes the resume path poll the guest for OS info.
        /// </summary>
        protected bool NoOsMode = false;
        /// <summary>
        /// Set only when the heartbeat wait times out while NoOsMode is on; StartupResumeImpl then
        /// reports that no OS ran and skips the service checks.
        /// </summary>
        protected bool NoOsTimeout = false;

        // For Windows Firewall
        private static readonly string KEY_WAIT_FIREWALL_TIMEOUT = "WaitFirewallTimeout";
        private static readonly int defaultWaitFirewallTimeout = 120; // 2min
        /// <summary>
        /// Seconds to sleep between attempts to read the guest service list while its firewall may
        /// still be closed.
        /// </summary>
        private static readonly int waitForFirewallInterval = 10;

        private static readonly string KEY_WAIT_IP_TIMEOUT = "WaitIPTimeout";
        private static readonly int defaultWaitIPTimeout = 60; // 1min

        private static readonly string KEY_WAIT_SERVICES_TIMEOUT = "WaitServicesTimeout";
        private static readonly int defaultWaitServicesTimeout = 300; // 5min

        /// <summary>
        /// Seconds between polls of one service's state while waiting for it to reach Running.
        /// </summary>
        private static readonly int refreshServiceInterval = 3;

        #endregion

        #region Protected Implements
        /// <summary>
        /// Records the VM name as ResumeInfo and suspends the operation on a heartbeat sub-watcher
        /// limited to the remaining time, with ResumeProcess as the continuation; the suspended
        /// flag marks that the work continues in that callback.
        /// </summary>
        internal void SuspendForHeartbeatOK(HyperVVM vm)
        {
            SubWatcherHelper helper = new HeartbeatWatcherHelper(vm);
            this.ResumeInfo = vm.ElementName;
            this.OperationSuspend(
                new HyperVSubWatcher(vm.Scope, helper, this.Manager, this.TimeLeft),
                new OperationResumeCallback(this.ResumeProcess)
            );
            this.suspended = true;
        }

        /// <summary>
        /// Same suspension pattern as SuspendForHeartbeatOK, but the watcher waits for the VM to
        /// reach PoweredOff.
        /// </summary>
        internal void SuspendForVMOff(HyperVVM vm)
        {
            SubWatcherHelper helper = new VMPowerStateWatcherHelper(vm, DeployPowerState.PoweredOff);
            this.ResumeInfo = vm.ElementName;
            OperationSuspend(
                new HyperVSubWatcher(vm.Scope, helper, this.Manager, this.TimeLeft),
                new OperationResumeCallback(this.ResumeProcess)
            );
            this.suspended = true;
        }

        /// <summary>
        /// Unlike the VM suspend methods, the host waits go through OperationWaitByWatcher with no
        /// resume callback, still bounded by TimeLeft.
        /// </summary>
        internal void WaitForHostOff(HyperVScope scope)
        {
            IWatcherHelper helper = new HostPowerStateWatcherHelper(scope, PowerStatus.Off);
            OperationWaitByWatcher(new HyperVWatcher(helper, this.Manager, this.TimeLeft));
        }

        internal void WaitForHostOn(HyperVScope scope)
        {
            IWatcherHelper helper = new HostPowerStateWatcherHelper(scope, PowerStatus.On);
            OperationWaitByWatcher(new HyperVWatcher(helper, this.Manager, this.TimeLeft));
        }

        #endregion

        #region Default Constructores

        protected HyperVPowerOperation(Manager manager, Machine machine, int timeout)
            : base(manager, machine, timeout)
        {
        }

        protected HyperVPowerOperation(Manager manager, Machine machine)
            : base(manager, machine)
        {
        }

        #endregion

        #region Internal Implements

        /// <summary>
        /// Looks up the VM without requesting any extra VM information.
        /// </summary>
        internal HyperVVM SearchVM()
        {
            return base.SearchVM(RequiredVMInfo.None);
        }

        internal HyperVVM SearchVM(bool force)
        {
            return SearchVM(RequiredVMInfo.None, force);
        }

        /// <summary>
        /// Throws with both the current and the expected state in the message when the live state
        /// differs.
        /// </summary>
        internal void CheckPowerState(HyperVVM vm, PowerStatus expected)
        {
            PowerStatus currentStatus = vm.GetPowerStatus();
            if (currentStatus != expected)
                throw new OperationException(
                    string.Format(Resources.MSG_BAD_POWER_STATE, currentStatus, expected)
                );
        }

        /// <summary>
        /// Runs before a startup wait and always ends by suspending for the heartbeat.
        /// </summary>
        internal void CheckOperationSystemStatus(HyperVVM vm)
        {
            if (string.IsNullOrEmpty(DaoUtility.GetOperationSystemName(this.Machine)))
            {
                Debug.Log("OS info not found.");

                this.NoOsMode = true;
                int osStatusConfirmTimeout = GetRegistryInt(KEY_OS_STATUS_CONFIRM_TIMEOUT, defaultOsStatusConfirmTimeout);
                // Timeout is in milliseconds and counted from operation start, so with 5000 ms
                // elapsed and the default 60 s it becomes 65000, cutting the heartbeat wait for a
                // machine with no known OS.
                this.Timeout = this.ElapsedTime + osStatusConfirmTimeout * 1000;
            }

            this.SuspendForHeartbeatOK(vm);
        }

        /// <summary>
        /// Continuation after the heartbeat wait; the order is OS-info polling, then the CMDB
        /// update, then the service startup wait.
        /// </summary>
        internal void StartupResumeImpl(HyperVVM vm)
        {
            if (this.NoOsTimeout)
            {
                Debug.Log("No OS and Timed out.");
                // In this branch the CMDB power status is left untouched; only the OS status
                // becomes Unknown, or the VM record is refreshed when it has unassigned NICs.
                NotifyMessage(EventHistoryLevel.User, Resources.MSG_VM_OS_NO_RUN);

                // Unassigned NIC
                if (vm.IsUnassignedEmulatedNIC || vm.IsUnassignedSyntheticNIC)
                {
                    this.UpdateUnassignedNic(vm);
                }
                else
                {
                    this.UpdateCmdbMachineStatus(OperatingSystemStatus.Unknown);
                }
                return;
            }

            int waitTime;
            // The heartbeat arrived, but the OS name may lag behind, so the guest is polled once
            // per second for up to 10 seconds; waitTime counts the seconds taken.
            if (this.NoOsMode)
            {
                // wait 10 seconds and confirm OS info again.
                for (waitTime = 1; waitTime <= 10; waitTime++)
                {
                    Thread.Sleep(1000);
                    vm.UpdateOSInfo();
                    if (!string.IsNullOrEmpty(vm.OSName))
                    {
                        Debug.Log("OS info: {0}, confirmed in {1}s", vm.OSName, waitTime);
                        break;
                    }
                }
            }

            // With unassigned NICs the whole VM record is rewritten instead, which skips the OS
            // info write and the On/Startup status update.
            if (vm.IsUnassignedEmulatedNIC || vm.IsUnassignedSyntheticNIC)
            {
                this.UpdateUnassignedNic(vm);
            }
            else
            {
                if (this.NoOsMode)
                {
                    if (!string.IsNullOrEmpty(vm.OSName))
                    {
                        // Locking on Scope keeps this DB write from overlapping other writes that
                        // share the scope.
                        lock (this.Scope)
                        {
                            DaoUtility.UpdateOperationSystemInfo(this.Machine, vm.OSName, vm.OSVersion);
                        }
                    }
                    else
                    {
                        Debug.Log("OS can not be confirmed.");
                    }
                }
                this.UpdateCmdbMachineStatus(PowerStatus.On, OperatingSystemStatus.Startup);
            }

            // Checking Services Startup
            try
            {
                // Failures while waiting for services are rethrown as InvalidStateException
                // carrying the VM name and the original message.
                WaitForServiceStartup(vm);
            }
            catch (OperationException ex)
            {
                throw new InvalidStateException(
                    string.Format(Resources.MSG_VM_WAIT_SERVICE_START_FAILED, vm.ElementName, ex.Message)
                );
            }
        }

        /// <summary>
        /// Translates an exception raised while suspended: null means handled (no-OS timeout),
        /// other timeouts become a heartbeat error after cancelling, and any other exception is
        /// returned unchanged.
        /// </summary>
        internal Exception StartupResumeExceptionProcess(Exception e)
        {
            if (e is TimeoutException)
            {
                // No OS
                if (this.NoOsMode)
                {
                    // Returning null lets the resume continue into StartupResumeImpl, which sees
                    // NoOsTimeout and reports that no OS ran.
                    this.NoOsTimeout = true;
                    return null;
                }
                Error.Log("Heartbeat timed out.");

                // Extend timeout time on dead-end processing of Resource Event.
                this.ExtendTimeout(120);

                // The 120-second extension comes first so the cancel processing has time left to
                // run.
                this.CancelProcessImpl();

                return new TimeoutException(Resources.MSG_NO_HEARTBEAT, e);
            }
            else
            {
                Trace.Log("Exception : " + e);
                return e;
            }

        }

        /// <summary>
        /// These overloads fill any omitted value with the machine's current CMDB value, then
        /// delegate to the four-argument version.
        /// </summary>
        protected void UpdateCmdbMachineStatus(PowerStatus power)
        {
            this.UpdateCmdbMachineStatus(this.Machine, power, this.Machine.OperatingSystemStatus);
        }

        protected void UpdateCmdbMachineStatus(PowerStatus power, OperatingSystemStatus os)
        {
            this.UpdateCmdbMachineStatus(this.Machine, power, os);
        }

        protected void UpdateCmdbMachineStatus(OperatingSystemStatus os)
        {
            this.UpdateCmdbMachineStatus(this.Machine, this.Machine.PowerStatus, os);
        }

        /// <summary>
        /// Sets the values on the passed Machine object before saving it, so the caller's object
        /// reflects the new status even if the save fails.
        /// </summary>
        protected void UpdateCmdbMachineStatus(Machine machine, PowerStatus power, OperatingSystemStatus os)
        {
            Debug.Log("{0}({1}) PW: {2}, OS: {3}", machine.Uuid, machine.Name, power, os);

            machine.PowerStatus = power;
            machine.OperatingSystemStatus = os;

            // With no scope there is nothing to lock on, so the save runs unsynchronised.
            if (Scope == null)
            {
                CmdbUtility.UpdateMachine(machine);
            }
            else
            {
                lock (Scope)
                {
                    CmdbUtility.UpdateMachine(machine);
                }
            }
        }

        /// <summary>
        /// Rejects one specific forbidden state, in contrast to CheckPowerState, which demands one
        /// exact state.
        /// </summary>
        protected void CheckInvalidPowerStatus(PowerStatus actual, PowerStatus invalid)
        {
            if (actual == invalid)
                throw new InvalidStateException(string.Format(Resources.MSG_VM_BAD_POWER_STATE, actual));
        }

        /// <summary>
        /// Re-reads the VM from the host, converts it to a VM structure and rewrites its CMDB
        /// record under the scope lock, then clears both unassigned-NIC flags so later steps take
        /// the normal status path.
        /// </summary>
        internal void UpdateUnassignedNic(HyperVVM vm)
        {
            MachineStructureBase vmStructure;
            Manager manager;

            lock (this.Scope)
            {
                vm.Update();
                vmStructure = HyperVVMMachine.Convert(vm);
                manager = DaoUtility.GetHostManagerByVM(this.Machine);
                CmdbUtility.UpdateVM(this.Machine, (VMStructure)vmStructure, manager,
                                     manager.Type, new NotifyMessageDelegate(this.NotifyMessage));
                vm.IsUnassignedEmulatedNIC = false;
                vm.IsUnassignedSyntheticNIC = false;
            }
        }

        /// <summary>
        /// Asks the guest for a clean shutdown and suspends until the VM is off; if starting that
        /// fails, the VM is powered off by force and the operation resumes at once.
        /// </summary>
        internal void StopVM(HyperVVM vm)
        {
            // "Turn off" is not suitable because displayed result is confusing.

            try
            {
                // Moving the mouse comes right before the shutdown request.
                vm.MoveMouse();

                // 0 and 0x1000 both count as accepted, since the wait for PoweredOff covers the
                // rest; any other code throws and drops into the forced power-off below.
                switch (vm.Shutdown())
                {
                    case 0: // Completed
                    case 0x1000: // Job Started
                        SuspendForVMOff(vm);
                        break;
                    default:
                        throw new OperationException(Resources.MSG_VM_SHUTDOWN_ERROR);
                }
            }
            catch (ThreadAbortException)
            {
                // Don't append Debug message in here.
                throw;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // Don't append Debug message in here.
                throw;
            }
            catch (Exception ex)
            {
                // Every exception except thread abort and COM errors ends in the forced power-off;
                // on a timeout the Timeout is doubled first, for example 1200000 ms becomes
                // 2400000 ms.
                if (ex is TimeoutException)
                {
                    Error.Log("VM Shutdown operation timed out.");

                    // Doubling Timeout.
                    // Because "MSG_VM_SHUTDOWN_TIMEOUT_ERROR" notifies short message.
                    this.Timeout += this.Timeout;
                }

                Debug.Log("Failed to shutdown(Reason: {0}). Try to forced power off.", ex.Message);
                // PowerOff returns its job through the inherited job field; after waiting on that
                // job, ResumeImpl is called directly because no suspension is active.
                uint ret = vm.PowerOff(out job);
                WaitForJobCompleted(ret);
                ResumeImpl();
            }
        }

        /// <summary>
        /// The cluster call takes seconds, so TimeLeft in milliseconds is divided by 1000; for
        /// example 90000 ms left becomes 90.
        /// </summary>
        internal void TakeVMOffline(HyperVVM vm, OfflineAction action, ManagementObject resource)
        {
            Trace.Log("Taking VM offline.");

            bool result = false;
            result = this.cluster.TakeOffline(vm, action, resource, this.TimeLeft / 1000);
            // Only a failed Shutdown gets a TurnOff retry; failed TurnOff or Save requests go
            // straight to the error.
            if (!result && action == OfflineAction.Shutdown)
            {
                if (this.TimeLeft == 0)
                {
                    Debug.Log("Timeout occurred. Extending timeout.");
                    // With no time left the retry would get 0 seconds, so doubling Timeout gives
                    // the turn-off a budget.
                    base.Timeout = this.Timeout * 2;
                }
                Debug.Log("Failed to shut down. Trying to power off.");
                result = this.cluster.TakeOffline(vm, OfflineAction.TurnOff, resource, this.TimeLeft / 1000);
            }
            if (!result)
            {
                string msg;
                // The message follows the action first requested, so a shutdown that also fails
                // its turn-off retry reports the shutdown error.
                switch (action)
                {
                    case OfflineAction.Shutdown:
                        msg = Resources.MSG_VM_SHUTDOWN_ERROR;
                        break;
                    case OfflineAction.TurnOff:
                        msg = Resources.MSG_VM_POWEROFF_ERROR;
                        break;
                    case OfflineAction.Save:
                        msg = Resources.MSG_VM_SUSPEND_ERROR;
                        break;
                    default:
                        throw new OperationException();
                }
                throw new OperationException(msg);
            }
        }

        /// <summary>
        /// Non-clustered VMs go through StopVM; clustered ones are shut down by taking their
        /// cluster resource offline, then resume directly.
        /// </summary>
        internal void TakeOfflineStopVM(HyperVVM vm)
        {
            if (!vm.IsClustered)
            {
                Debug.Log("not clustered.");
                StopVM(vm);
            }
            else
            {
                // Taking offline and stopping VM at the same time.

                cluster = GetCluster(this.Manager);
                // The selected resource object is disposed once the offline attempt finishes.
                using (ManagementObject r = cluster.GetVMResourceSelected(vm, null))
                {
                    TakeVMOffline(vm, OfflineAction.Shutdown, r);
                }
                ResumeImpl();
            }
        }

        /// <summary>
        /// If the host has been up for less than the adjust time, starts a background thread that
        /// sleeps for the rest of it and then reconciles VM statuses; for example 100 s up with the
        /// default 180 gives an 80 s sleep, and 200 s up starts nothing.
        /// </summary>
        internal void AdjustVMStatusStart()
        {
            // get manager's status from elapsed time
            Scope.UpdateOSInfo();
            TimeSpan ts = Scope.GetElapsedTime();
            Debug.Log("Elapsed Time: {0}", ts.TotalSeconds);

            int waitTime = GetRegistryInt(KEY_ADJUST_VM_STATUS_TIME, defaultAdjustVMStatusTime);
            Debug.Log("Adjusting Wait Time: {0}", waitTime);

            if (ts.TotalSeconds < waitTime)
            {
                int sleepTime = waitTime - (int)ts.TotalSeconds;
                Thread _thread = new Thread(new ParameterizedThreadStart(AdjustVMStatus));
                // As a background thread it does not keep the process alive during its sleep.
                _thread.IsBackground = true;
                _thread.Start(sleepTime);
            }
        }

        /// <summary>
        /// Compares each DB machine of this host with the live VM list and saves only those whose
        /// power or OS status differs; DB machines missing from the host are logged and skipped,
        /// and live VMs unknown to the DB are ignored.
        /// </summary>
        private void AdjustVMStatus(Object obj)
        {
            try
            {
                int sleepTime = (int)obj;
                TraceAll.Log("Adjusting Wait Time: {0}", sleepTime);
                System.Threading.Thread.Sleep(sleepTime * 1000);

                Dictionary<Guid, HyperVVM> vmList = Scope.GetVMList(RequiredVMInfo.StatusCheck);
                Manager manager = DaoUtility.GetHostManagerByHost(Machine);
                List<Machine> machines = DaoUtility.GetMachines(manager);

                foreach (Machine dbMc in machines)
                {
                    HyperVVM vm = null;

                    if (!vmList.TryGetValue(dbMc.Uuid, out vm))
                    {
                        Warning.Log("VM exists on DB, not on VM Server. {0}", dbMc.Name);
                        continue;
                    }
                    TraceAll.Log("{0}: {1}, {2}", vm.ElementName, vm.PowerStatus, vm.OperatingSystemStatus);
                    if (dbMc.PowerStatus != vm.PowerStatus || dbMc.OperatingSystemStatus != vm.OperatingSystemStatus)
                    {
                        UpdateCmdbMachineStatus(dbMc, vm.PowerStatus, vm.OperatingSystemStatus);
                    }
                }
                TraceAll.Log("Adjust Thread Ended.");
            }
            catch (Exception ex)
            {
                Warning.Log("Exception: {0}", ex);
                // Every exception is only logged, and a thread abort is reset so the background
                // thread ends quietly.
                if (ex is ThreadAbortException)
                {
                    System.Threading.Thread.ResetAbort();
                }
            }
        }

        /// <summary>
        /// Sorts machines into VMs grouped by their host manager, hosts, and unknowns; null entries
        /// are skipped and any lookup failure sends the machine to the unknown list.
        /// </summary>
        internal void ClassifyMachines(
            ICollection<Machine> machines,
            out Dictionary<Manager, List<Machine>> vmlist,
            out List<Machine> hostlist,
            out List<Machine> unknownlist
        )
        {
            // Maps every machine UUID of an already-seen host to that host's manager, so later VMs
            // on the same host skip the DB lookups.
            Dictionary<Guid, Manager> voteList = new Dictionary<Guid, Manager>();
            vmlist = new Dictionary<Manager, List<Machine>>();
            hostlist = new List<Machine>();
            unknownlist = new List<Machine>();

            foreach (Machine m in machines)
            {
                try
                {
                    if (m == null)
                    {
                        // DCMが処理する
                    }
                    else if ((m.Type & MachineTypes.VMServer) != MachineTypes.VMServer)
                    {
                        unknownlist.Add(m);
                    }
                    else if (IsVM(m))
                    {
                        Manager l = null;
                        if (!voteList.TryGetValue(m.Uuid, out l))
                        {
                            Manager hostManager = DaoUtility.GetHostManagerByVM(m);
                            if (hostManager == null)
                            {
                                Debug.Log("Unknown VM: {0}", m.Name);
                                unknownlist.Add(m);
                                continue; // Skip other processes in this loop.
                            }
                            List<Machine> hostmachines = DaoUtility.GetMachines(hostManager);
                            List<Machine> vms = new List<Machine>();

                            vms.Add(m);
                            vmlist.Add(hostManager, vms);

                            foreach (Machine logicalVM in hostmachines)
                            {
                                // All machines of the host are recorded, not only the current VM,
                                // so later VMs from this host are found by UUID.
                                voteList.Add(logicalVM.Uuid, hostManager);
                            }
                        }
                        else
                        {
                            vmlist[l].Add(m);
                        }
                    }
                    else
                    {
                        hostlist.Add(m);
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Debug.Log("Failed to retrieve CMDB data for {0} ({1}).", m.Name, ex.Message);
                    unknownlist.Add(m);
                }
            }
        }

        /// <summary>
        /// Returns the nodes currently up minus the number to keep running; the reserve must be 1
        /// to 16, otherwise 3 is used, and the result can be negative, e.g. 2 up with 3 reserved
        /// gives -1.
        /// </summary>
        internal int GetShutdownableNodeCount()
        {
            int reserved = GetRegistryInt(REGISTRY_KEY_NUM_RESERVE_MACHINES, defaultNumReserveMachines);
            if (reserved < 1 || 16 < reserved)
            {
                Debug.Log("Invalid Number: {0}. Use default setting.", reserved);
                reserved = defaultNumReserveMachines;
            }

            int current = Scope.Cluster.GetUpNodeCount();
            Trace.Log("Current: {0}, Reserved: {1}", current, reserved);
            return current - reserved;
        }

        /// <summary>
        /// Only services flagged WaitForStartup matter; with none flagged, or with no IP or
        /// username for the guest, it returns without waiting.
        /// </summary>
        internal void WaitForServiceStartup(HyperVVM vm)
        {
            List<OsServiceSetting> ServicesStartup =
                DaoUtility.GetOsServiceSetting(Machine).Where(s => s.WaitForStartup).ToList();

            if (ServicesStartup != null && ServicesStartup.Count > 0)
            {
                // wait for IP adapter setup
                vm.WaitForIPReady(GetTimeout(KEY_WAIT_IP_TIMEOUT, defaultWaitIPTimeout));

                // update vm ip, username
                vm.GetVMAccountInfo(Machine);
                Debug.Log("IP:{0} Username:{1}", vm.PriorityIP, vm.Username);

                if ((vm.PriorityIP != null) && (!string.IsNullOrEmpty(vm.Username)))
                {
                    string errorMsg = "";

                    // Get VM Services List
                    //   VMService data as FireWall service opening check. 
                    DateTime waitFirewallTime = DateTime.Now;
                    // Keeps trying to read the guest service list until it is non-empty or the
                    // firewall timeout passes; the timeout is read again on each pass.
                    while (DateTime.Now.Subtract(waitFirewallTime).TotalSeconds <=
                           GetTimeout(KEY_WAIT_FIREWALL_TIMEOUT, defaultWaitFirewallTimeout))
                    {
                        // Cleared on each attempt so that only an RPC error from the last attempt
                        // counts as a failure.
                        errorMsg = "";
                        try
                        {
                            vm.GetVMService(null);
                            if (vm.ServicesList.Count > 0)
                            {
                                break;
                            }
                        }
                        catch (OperationException ex)
                        {
                            // Only RPC errors are treated as the firewall still being closed and
                            // retried; any other error stops the wait at once.
                            if (!ex.Message.Contains("RPC"))
                            {
                                throw ex;
                            }
                            errorMsg = ex.Message;
                        }
                        finally
                        {
                            if (vm.ServicesList.Count == 0)
                            {
                                Thread.Sleep(waitForFirewallInterval * 1000); // Firewall will open around the time of OS startup completed.
                            }
                        }
                    }

                    // A timeout with an empty list but no RPC error on the last try does not
                    // throw; the services are then reported as not found below.
                    if (!string.IsNullOrEmpty(errorMsg))
                    {
                        Debug.Log("wait firewall timeout.");
                        throw new OperationException(errorMsg);
                    }

                    int startedService = 0;
                    // One start time serves all services, so they share one budget: with the
                    // default 300 s, if the first takes 200 s the rest have 100 s.
                    DateTime waitStartTime = DateTime.Now;
                    foreach (OsServiceSetting service in ServicesStartup)
                    {
                        VMService vmService = null;
                        // Service names are matched without regard to case.
                        vmService = vm.ServicesList.Find(s => s.Name.Equals(service.Name, StringComparison.OrdinalIgnoreCase));

                        if (vmService != null)
                        {
                            // Only automatic or delayed-automatic services are waited for; any
                            // other start mode fails the operation, since the service would not
                            // start by itself.
                            if (vmService.StartMode.Equals(ServiceStartupType.Auto.ToString()) ||
                                vmService.StartMode.Equals(ServiceStartupType.AutoDelayed.ToString()))
                            {
                                while (vmService != null && !vmService.State.Equals("Running", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (DateTime.Now.Subtract(waitStartTime).TotalSeconds >
                                        GetTimeout(KEY_WAIT_SERVICES_TIMEOUT, defaultWaitServicesTimeout))
                                    {
                                        throw new OperationException(Resources.MSG_CONFIRM_VM_SERVICE_STARTED_TIMEOUT);
                                    }
                                    else
                                    {
                                        Thread.Sleep(refreshServiceInterval * 1000);
                                        try
                                        {
                                            vmService = vm.GetVMService(service);
                                        }
                                        catch (OperationException ex)
                                        {
                                            // An RPC error or one with an empty message gets one
                                            // immediate retry; if that retry fails, the error
                                            // propagates.
                                            if (string.IsNullOrEmpty(ex.Message) || ex.Message.Contains("RPC"))
                                            {
                                                vmService = vm.GetVMService(service);
                                            }
                                            else
                                            {
                                                throw ex;
                                            }
                                        }
                                    }
                                }
                                // The loop exits with a non-null service only once it is Running,
                                // so this counts the services confirmed running.
                                if (vmService != null) startedService++;
                            }
                            else
                            {
                                throw new OperationException(
                                    string.Format(Resources.MSG_NOT_AUTO_START_SERVICE, service.DisplayName));
                            }

                        }
                        else
                        {
                            // A missing service is reported to the user but does not fail the
                            // startup.
                            NotifyMessage(EventHistoryLevel.User,
                                          string.Format(Resources.MSG_NOT_FOUND_SERVICE, service.DisplayName));
                        }
                    }
                    Debug.Log("started service count:{0}.", startedService);
                }
            }
        }

        #endregion
    }
}
