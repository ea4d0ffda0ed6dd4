/*
 * Runs diagnostics for a VM host through its management server. The steps are a connection test of
 * the manager, a connection-state check of the host, collection of datastores to check, and
 * conversion of triggered host alarms into hardware part statuses. vcConn and HostFromVc are
 * shared between these overrides. They are filled lazily, so whichever runs first creates them and
 * later calls reuse them. CheckOsDiag is the exception and looks the host up again each time.
 * Problems are recorded in result with an error message and are not thrown.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware;
using ZenvoNor.Provider;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// VmMserver‚Ì‘¶İ‚ğŠm”F‚É‹N“®‚³‚ê‚éƒNƒ‰ƒX‚Å‚·B
    /// </summary>
    public class InvestigateVMServer : InvestigateVMServerOperation
    {
        // VirtualCenter SDK ‚Ö‚Ì ŒİŠ·‚ğŒü‚Ì‘€ìƒIƒuƒWƒFƒNƒgB
        Connection vcConn;
        /// <summary>
        /// Stays null until CheckOsDiag or GetCheckingDatastore sets it. GetHostMount reads it with
        /// no null check, so one of those calls must run before it.
        /// UpdateHardwarePartsStatusByAlarm returns early when it is null.
        /// </summary>
        HostSystem HostFromVc;
        
        /// <summary>
        /// ƒRƒ“ƒXƒgƒ‰ƒNƒ^‚Å‚·B
        /// </summary>
        /// <param name="Manager">
        /// ˆ—‘ÎÛ‚É‚Ä—LŒø‚ÈŠÇ—ƒT[ƒo‚Ìî•ñ‚ğÔ‚µ‚Ü‚·B
        /// </param>
        /// <param name="VMServerManager">
        /// Šm”F‘ÎÛ‚Ì'VMƒz[ƒXŠÇ—ƒT[ƒo'‚ª“Ç‚İZ‚ñ‚¾ŠÇ—ƒT[ƒo¨î•ñB
        /// </param>
        /// <param name="VMServerMachine">
        /// Šm”F‘ÎÛ‚Ì'VMƒz[ƒXŠÇ—ƒT[ƒo'‚ª“Ç‚İZ‚ñ‚¾‹@õî•ñB
        /// </param>
        /// <param name="TargetType">
        /// Šm”F‚µ‚½‚¢‚à‚Ì‚ğñ‹“‚µ‚Ü‚·B
        /// </param>
        public InvestigateVMServer(Manager manager, Manager VMServerManager,
                                         Machine VMServerMachine, InvestigateTargetType TargetType)
            : base(manager, VMServerManager, VMServerMachine, TargetType, 3600)
        {
        }

        protected override DatastoreHostMount GetHostMount(Datastore datastore)
        {
            return HostFromVc.GetHostMount(datastore);
        }

        /// <summary>
        /// The order in the list is shared, then NFS, then non-shared datastores, and read-only
        /// ones are dropped at the end. Example: 2 shared (one read-only), 1 NFS and 3 local, with
        /// onlySharedStorageDiag set to 1, gives 2 + 1 = 3 entries, minus 1 read-only, for 2
        /// returned.
        /// </summary>
        protected override Datastore[] GetCheckingDatastore()
        {
            List<Datastore> stores = new List<Datastore>();
            if (vcConn == null)
            {
                vcConn = GetConnection(this.Manager);
            }
            if (HostFromVc == null)
            {
                HostFromVc = FindHostSystem(vcConn, this.VMServerMachine);
            }
            SelectDataStoreSpec ds = null;
            // A registry value of 0 selects SelectMultipathInfoDataStoreSpec, and so does a
            // missing value, since 0 is the fallback. Any other value selects
            // SelectVcManagedDataStoreSpec.
            if (RegistryUtility.TryGetDword("u2Compatible", 0) == 0)
            {
                ds = new SelectMultipathInfoDataStoreSpec(HostFromVc, false);
            }
            else
            {
                ds = new SelectVcManagedDataStoreSpec(HostFromVc, false);
            }
            stores.AddRange(ds.SharedDatastores);
            stores.AddRange(ds.NfsDatastores);
            // Non-shared datastores are left out only when onlySharedStorageDiag equals exactly 1.
            if (onlySharedStorageDiag != 1)
	        {
                stores.AddRange(ds.NotSharedDatastores);
	        }
            stores.RemoveAll(IsReadOnly);
            return stores.ToArray();
        }

        /// <summary>
        /// A connection failure is reported through result and not thrown. The error message names
        /// the first of HostName (when non-empty), IpAddress or Url that is set. When none is set,
        /// the resource text is used unformatted.
        /// </summary>
        protected override void CheckManagerDiag()
        {
            try
            {
                this.vcConn = GetConnection(Manager);
                result = new InvestigateResult(true, this.Manager.ProductName);
            }
            catch (Exception ex)
            {
                VMwareOperation.Trace.Log(ex.Message);
                result = new InvestigateResult(false, this.Manager.ProductName);
                if (!string.IsNullOrEmpty(this.Manager.HostName))
                {
                    result.ErrorMessage = string.Format(Resource.DiagNotConnectedSubsystem, this.Manager.HostName);
                }
                else if (this.Manager.IpAddress != null) {
                    result.ErrorMessage = string.Format(Resource.DiagNotConnectedSubsystem, this.Manager.IpAddress.ToString());
                }
                else if (this.Manager.Url != null)
                {
                    result.ErrorMessage = string.Format(Resource.DiagNotConnectedSubsystem, this.Manager.Url.ToString());
                }
                else
                {
                    result.ErrorMessage = Resource.DiagNotConnectedSubsystem;
                }
                return;
            }
        }

        protected override void CheckOsDiag()
        {
            if (vcConn == null)
            {
                this.vcConn = GetConnection(Manager);
            }
            // The host is looked up again here even when already cached, so the state check works
            // on a fresh object.
            HostFromVc = FindHostSystem(vcConn, this.VMServerMachine);
            // Only a connected host goes on to base.CheckOsDiag. Every other state sets
            // OSStatusResult and an error message, then returns.
            if (HostFromVc.RefreshConnectionState() != HostSystemConnectionState.connected)
            {
                ConnectionStatus vcConnect = VMwareHostMachine.ConvertConnectionState(HostFromVc.ConnectionState);                
                result.OSStatusResult = vcConnect;
                if (vcConnect == ConnectionStatus.InterfaceDisconnected)
                {
                    result.OSStatusResult = ConnectionStatus.InterfaceDisconnected;
                    result.ErrorMessage = string.Format(Resource.DiagDisconnectedHost, this.VMServerMachine.Name);

                }
                else if (vcConnect == ConnectionStatus.Disconnected)
                {
                    result.OSStatusResult = ConnectionStatus.Disconnected;
                    result.ErrorMessage = string.Format(Resource.DiagNotConnectedHost, this.VMServerMachine.Name);
                }
                else
                {
                    result.OSStatusResult = ConnectionStatus.Unknown;
                    result.ErrorMessage = "internal Error : " + this.VMServerMachine.Name;
                }
                return;
            }
            base.CheckOsDiag();
        }

        /// <summary>
        /// ƒn[ƒhƒEƒFƒAó‘ÔƒXƒe[ƒ^ƒX‚ÌXV
        /// </summary>
        protected override void UpdateHardwarePartsStatusByAlarm()
        {
            if (HostFromVc == null)
            {
                return;
            }
            HostFromVc.RefreshTriggeredAlarmState();
            // With no triggered alarms, all three host parts are set to Enabled and the alarm
            // table is not consulted.
            if (HostFromVc.TriggeredAlarmState == null || HostFromVc.TriggeredAlarmState.Length == 0)
            {
                DataAccessUtility.UpdateHardwarePartsStatus(
                      this.Machine,
                      HardwarePartsStatusName.HostStatus,
                      HardwarePartsState.Enabled
                    );
                DataAccessUtility.UpdateHardwarePartsStatus(
                       this.Machine,
                       HardwarePartsStatusName.HostCPUStatus,
                       HardwarePartsState.Enabled
                     );
                DataAccessUtility.UpdateHardwarePartsStatus(
                       this.Machine,
                       HardwarePartsStatusName.HostMemoryStatus,
                       HardwarePartsState.Enabled
                     );

                return;
            }
            // A missing monitor or an empty alarm table returns without writing anything, so the
            // part statuses keep their earlier values.
            EventMonitor monitor = EventManage.Instance.GetEventMonitor(this.Manager.Identifier);
            if (monitor == null)
            {
                return;
            }
            if (monitor.AlarmTable == null || monitor.AlarmTable.Count == 0)
            {
                return;
            }
            // All three tracked identifiers start as Enabled. A triggered alarm turns one of them
            // Disabled only when its key is in AlarmTable and maps to that identifier. Alarms
            // mapping to other identifiers are ignored.
            Dictionary<string, HardwarePartsState> dicAlarmState = new Dictionary<string, HardwarePartsState>();
            dicAlarmState.Add("HostConnectionStateAlarm", HardwarePartsState.Enabled);
            dicAlarmState.Add("HostCpuUsageAlarm", HardwarePartsState.Enabled);
            dicAlarmState.Add("HostMemoryUsageAlarm", HardwarePartsState.Enabled);

            foreach (AlarmState alarmState in HostFromVc.TriggeredAlarmState)
            {
                if (alarmState.alarm != null && !string.IsNullOrEmpty(alarmState.alarm.Value) && monitor.AlarmTable.ContainsKey(alarmState.alarm.Value))
                {
                    AlarmMappingDefinition hardware = monitor.AlarmTable[alarmState.alarm.Value];
                    if (dicAlarmState.ContainsKey(hardware.Identifier))
                    {
                        dicAlarmState[hardware.Identifier] = HardwarePartsState.Disabled;
                    }
                }
            }
            // Only Enabled entries are written. Disabled ones are traced and skipped. Example: if
            // HostCpuUsageAlarm is triggered, the host and memory statuses are set to Enabled,
            // while the CPU status keeps its stored value. Identifiers that DbUtil.Convert maps to
            // None are skipped too.
            foreach (KeyValuePair<string, HardwarePartsState> kvp in dicAlarmState)
            {
                if (kvp.Value != HardwarePartsState.Enabled)
                {
                    VMwareOperation.Trace.Log(kvp.Key + " : " + kvp.Value);
                    continue;
                }
                HardwarePartsStatusName key = DbUtil.Convert(kvp.Key);
                if (key == HardwarePartsStatusName.None)
                {
                    continue;
                }
                DataAccessUtility.UpdateHardwarePartsStatus(
                        this.Machine,
                        key,
                        kvp.Value
                      );
            }
        }
    }
}
