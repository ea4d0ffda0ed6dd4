using System;
using System.Collections.Generic;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Synchronous operation class to investigate VMware ESX Server machine.
    /// </summary>
    public abstract class InvestigateVMServerOperation : EntityOperation, IInvestigateMachine
    {
        /// <summary>
        /// Registry value name read once in the constructor; a missing value counts as 1, so only
        /// shared and NFS datastores are diagnosed unless it is set to something else.
        /// </summary>
        private const string OnlySharedStorageDiag = "OnlySharedStorageDiag";
        /// <summary>
        /// Target machine. Only VMwareESX can handles.
        /// </summary>
        protected Machine VMServerMachine = null;

        /// <summary>
        /// Investigation result.
        /// </summary>
        protected InvestigateResult result = null;

        /// <summary>
        /// VMServer model object.
        /// </summary>
        protected Manager VMServerManager = null;

        /// <summary>
        /// HostSystem managed object.
        /// </summary>
        protected HostSystem Host = null;
        /// <summary>
        /// Investigate target type
        /// </summary>
        protected InvestigateTargetType targetType;

        /// <summary>
        /// Conntion  of ESX server.
        /// </summary>
        protected Connection esxConn;

        /// <summary>
        /// Investigated result.
        /// </summary>
        public InvestigateResult Result
        {
            get
            {
                return result;
            }
        }

        /// <summary>
        /// Machine instance what were investigating.
        /// </summary>
        public Machine Machine
        {
            get
            {
                return this.VMServerMachine;
            }
        }

        private bool executedOs;
        private bool executedDisk;
        private string defaultPassword;

        /// <summary>
        /// 1: only shared storage is diagnosed, otherwise local storage too.
        /// </summary>
        protected int onlySharedStorageDiag;
        /// <summary>
        /// true iif check Manager needed.
        /// </summary>
        protected bool CheckManager
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// true iif check OS needed.
        /// </summary>
        protected bool CheckOS
        {
            get
            {
                // True when every bit of All is set, or when the Remote4 bit is set on its own.
                return (targetType & InvestigateTargetType.All) == InvestigateTargetType.All ||
                        (targetType & InvestigateTargetType.Remote4) == InvestigateTargetType.Remote4;
            }
        }

        /// <summary>
        /// true iif check Disk needed.
        /// </summary>
        protected bool CheckDisk
        {
            get
            {
                // Same rule as CheckOS but keyed on the Remote8 bit.
                return (targetType & InvestigateTargetType.All) == InvestigateTargetType.All ||
                        (targetType & InvestigateTargetType.Remote8) == InvestigateTargetType.Remote8;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="manager">VMware Manager model instance.</param>
        /// <param name="VMServerManager">VirtualServerコンテキストを取得するため</param>
        /// <param name="VMServerMachine">investigate対象Machine</param>
        /// <param name="timeout">num of milliseconds to wait till operation end, or WaitTimeout means infinite.</param>
        public InvestigateVMServerOperation(Manager manager, Manager VMServerManager, Machine VMServerMachine,
                InvestigateTargetType targetType, int timeout)
            : base(manager, timeout)
        {
            this.VMServerManager = VMServerManager;
            this.VMServerMachine = VMServerMachine;
            this.targetType = targetType;

            // The password comes from the environment setting with an empty fallback; it is used
            // for both the OS and the disk connection attempts.
            this.defaultPassword = DbUtil.GetEnvironmentValiable(PASSWORD_ENV_KEY, "");
            this.onlySharedStorageDiag = RegistryUtility.TryGetDword(OnlySharedStorageDiag, 1);
            this.Logger = Logger.Out;
        }

        /// <summary>
        /// Create HostSystem managed object instance.
        /// </summary>
        /// <returns>HostSystem instance.</returns>
        private HostSystem GetHostSystem()
        {
            // A standalone host lists exactly one HostSystem, so it is taken directly; with zero
            // or several, the lookup falls back to matching this machine.
            var hosts = HostSystem.FindAll(esxConn);
            if (hosts != null && hosts.Length == 1)
            {
                return hosts[0];
            }

            return FindHostSystem(esxConn, this.VMServerMachine);
        }

        /// <summary>
        /// Search hostMound in Host.
        /// </summary>
        /// <returns>VimApi.DatastoreHostMount</returns>
        protected virtual DatastoreHostMount GetHostMount(Datastore datastore)
        {
            return Host.GetHostMount(datastore);
        }

        /// <summary>
        /// Check whether datastore would be readonly by host or not.
        /// </summary>
        /// <param name="datastore">VMware datastore instance.</param>
        /// <returns>true if datastore would be readonly, otherwise false.</returns>
        protected bool IsReadOnly(Datastore datastore)
        {
            // The host list is refreshed first so mount information reflects the current state
            // rather than a cached one.
            datastore.RefreshHost();

            // A datastore with no host list, or no mount for this host, counts as writable and
            // stays in the checked set.
            if (datastore.Host == null)
            {
                return false;
            }

            DatastoreHostMount mount = this.GetHostMount(datastore);
            if (mount == null)
            {
                return false;
            }

            if (mount.mountInfo.accessMode.ConvertToHostMountMode() == HostMountMode.readOnly)
            {
                this.Logger.Trace1("{1} is read-only on {0}", this.VMServerMachine.Name, datastore.DatastoreInfo.name);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check Datastore and. onlySharedStorageDiagの値によって切替わるInvestigate対象DataStore
        /// </summary>
        /// <returns></returns>
        protected virtual Datastore[] GetCheckingDatastore()
        {
            var datastores = new List<Datastore>();

            SelectDataStoreSpec spec = null;
            // A missing "u2Compatible" value counts as 0 and selects datastores by multipath info;
            // any nonzero value selects by ESXi-managed datastores instead.
            if (RegistryUtility.TryGetDword("u2Compatible", 0) == 0)
            {
                spec = new SelectMultipathInfoDataStoreSpec(this.Host, false);
            }
            else
            {
                spec = new SelectEsxiManagedDataStoreSpec(this.VMServerMachine, this.Host, false);
            }
            datastores.AddRange(spec.SharedDatastores);
            datastores.AddRange(spec.NfsDatastores);
            // Local datastores are added only when onlySharedStorageDiag is not 1, for example 0
            // or 2.
            if (onlySharedStorageDiag != 1)
            {
                datastores.AddRange(spec.NotSharedDatastores);
            }

            // Read-only datastores are dropped, so a host whose datastores are all read-only ends
            // up with DiskResult Unchecked instead of Abnormal.
            datastores.RemoveAll(new Predicate<Datastore>(this.IsReadOnly));

            return datastores.ToArray();
        }

        /// <summary>
        /// The diagnosis method of manager availability.
        /// </summary>
        /// <exception cref="System.Exception">If some events were occurred in CMDB operation, it will be thrown.</exception>
        /// <exception cref="VMwareException">If some events were occurred in VMware, it will be thrown.</exception>
        protected virtual void CheckManagerDiag()
        {
            // Always reports the manager as available, so WorkerImpl never stops at the manager
            // step.
            result = new InvestigateResult(true, Manager.ProductName);
        }

        /// <summary>
        /// The diagnosis method of manager availability.
        /// </summary>
        /// <exception cref="VMwareUnrecognizedHostException">If can't resolve remote host, it will be thrown.</exception>
        /// <exception cref="VMwareWebException">If some events were occurred in Web Service, it will be thrown.</exception>
        /// <exception cref="VMwareInvalidLoginException">If host credential is not authenticated, it will be thrown.</exception>
        protected virtual void CheckOsDiag()
        {
            try
            {
                // Any exception other than a failed login, for example a name that cannot be
                // resolved, is reported as NotConnect instead of being thrown.
                this.esxConn = TryGetConnection(this.VMServerManager, this.VMServerMachine, DEFAULT_USER,
                        this.defaultPassword);
                result.OSStatusResult = ConnectionStatus.Normal;
            }
            catch (VMwareInvalidLoginException ex)
            {
                Trace.Log(ex.Message);
                result.OSStatusResult = ConnectionStatus.NotAuthenticate;
                result.ErrorMessage = string.Format(Resource.DiagNotAuthenticateHost, this.VMServerMachine.Name);
            }
            catch (Exception ex)
            {
                Trace.Log(ex.Message);
                result.OSStatusResult = ConnectionStatus.NotConnect;
                result.ErrorMessage = string.Format(Resource.DiagNotConnectedHost, this.VMServerMachine.Name);
            }
        }

        /// <summary>
        /// The diagnosis method of manager availability.
        /// </summary>
        /// <exception cref="VMwareUnrecognizedHostException">If can't resolve remote host, it will be thrown.</exception>
        /// <exception cref="VMwareWebException">If some events were occurred in Web Service, it will be thrown.</exception>
        protected virtual void CheckDiskDiag()
        {
            // If the OS check ran first, its connection is reused; otherwise a connection is made
            // here, and failures propagate because this call is not wrapped in a try.
            if (this.esxConn == null)
            {
                this.esxConn = TryGetConnection(this.VMServerManager, this.VMServerMachine, DEFAULT_USER,
                        this.defaultPassword);
            }
            this.Host = this.GetHostSystem();
            this.Host.RefreshName();

            var datastores = this.GetCheckingDatastore();
            // An empty list is reported as Unchecked, not as a failure.
            if (datastores == null || datastores.Length == 0)
            {
                result.DiskResult = DiskAccessStatus.Unchecked;
                result.ErrorMessage = string.Format(Resource.DiagNotCheckDatastore, this.VMServerMachine.Name);
                return;
            }

            // A missing "CheckDiskWebException" value counts as 1, and that flag is passed to
            // CheckWritableDisk.
            bool check = RegistryUtility.TryGetDword("CheckDiskWebException", 1) == 1;
            foreach (Datastore datastore in datastores)
            {
                // Check the write permission.
                try
                {
                    // Stops at the first datastore that is not Normal, so ErrorMessage names only
                    // that one datastore.
                    if (this.Host.CheckWritableDisk(datastore, check) == GeneralStatus.Normal)
                    {
                        continue;
                    }
                }
                catch (VMwareWebException)
                {
                }

                result.DiskResult = DiskAccessStatus.Abnormal;
                result.ErrorMessage = string.Format(Resource.DiagFailedWriteDatastore, this.VMServerMachine.Name,
                        datastore.DatastoreInfo.name);
                return;
            }

            result.DiskResult = DiskAccessStatus.Normal;
        }

        /// <summary>
        /// update hardwarepartsstatus in cmdb.
        /// </summary>        
        private void UpdateHardwarePartsStatus()
        {
            // Only the parts that actually ran are written, gated by executedOs and executedDisk.
            this.UpdateHardwarePartsStatusByResult(this.Result);
            UpdateHardwarePartsStatusByAlarm();
        }

        /// <summary>
        /// update hardware parts status with InvestigateResult.
        /// </summary>
        /// <param name="iResult"></param>        
        private void UpdateHardwarePartsStatusByResult(InvestigateResult iResult)
        {
            // OSの状態を更新
            if (this.executedOs)
            {
                DataAccessUtility.UpdateHardwarePartsStatus(this.Machine, HardwarePartsStatusName.OsStatus,
                        iResult.OSStatusResult.Convert());
            }

            // ディスクの状態を更新
            if (this.executedDisk)
            {
                DataAccessUtility.UpdateHardwarePartsStatus(this.Machine, HardwarePartsStatusName.DiskStatus,
                        iResult.DiskResult.Convert());
            }
        }

        /// <summary>
        /// update hardware parts status with VMware alarm.
        /// </summary>        
        protected virtual void UpdateHardwarePartsStatusByAlarm()
        {
        }

        /// <summary>
        /// Synchronous worker method for VMs investigation.
        /// </summary>
        protected override void WorkerImpl()
        {
            Trace.Log("called");
            if (this.CheckManager)
            {
                this.CheckManagerDiag();

                // When the manager is unavailable, nothing is written to the CMDB except alarm
                // status, because neither executed flag has been set yet.
                if (!this.result.IsManagerAvailable)
                {
                    this.UpdateHardwarePartsStatus();

                    this.ProgressPercentage = 100;

                    Trace.Log("Manager : " + this.result.IsManagerAvailable);
                    Trace.Log("OS      : " + this.result.OSStatusResult);
                    Trace.Log("Disk    : " + this.result.DiskResult);
                    Trace.Log("Messege : " + this.result.ErrorMessage);
                    Trace.Log("ok");

                    return;
                }
            }

            // OS
            if (this.CheckOS)
            {
                // The flag is set before the check so the OS status is recorded even when the
                // check fails.
                this.executedOs = true;
                this.CheckOsDiag();

                // A failed OS check skips the disk check entirely, so the disk status in the CMDB
                // is left untouched.
                if (this.result.OSStatusResult != ConnectionStatus.Normal)
                {
                    this.UpdateHardwarePartsStatus();

                    this.ProgressPercentage = 100;

                    Trace.Log("Manager : " + this.result.IsManagerAvailable);
                    Trace.Log("OS      : " + this.result.OSStatusResult);
                    Trace.Log("Disk    : " + this.result.DiskResult);
                    Trace.Log("Messege : " + this.result.ErrorMessage);
                    Trace.Log("ok");

                    return;
                }
            }

            // Disk
            if (this.CheckDisk)
            {
                this.executedDisk = true;
                this.CheckDiskDiag();
            }

            this.UpdateHardwarePartsStatus();

            this.ProgressPercentage = 100;

            Trace.Log("Manager : " + this.result.IsManagerAvailable);
            Trace.Log("OS      : " + this.result.OSStatusResult);
            Trace.Log("Disk    : " + this.result.DiskResult);
            Trace.Log("Messege : " + this.result.ErrorMessage);
            Trace.Log("ok");
        }
    }
}
