/*
 * Manager-level work of the NetApp provider against the configuration database: removing a manager
 * with its filers, resetting its stored description, re-collecting storage for all managers or for
 * one filer, and splitting a machine profile's storage requests into an add run and a remove run.
 * Each operation overrides Worker, logs a Start and an End trace line, and sends any failure
 * through ParseException tagged with its Name. The refresh and configure operations build a child
 * operation, hand it this operation's notified events with CopyNotifiedEvents and run it
 * synchronously with Invoke. Database work goes through a Cmdb transaction committed only at the
 * end of its block, and only removal holds NetAppProvider.OpeLockObj.
 */
using System;
using System.Linq;
using System.Threading;
using SystemProvisioning;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Provider.NetApp
{
    /// <summary>Deletes the NetApp manager with its filers from the configuration database.</summary>
    internal class RemoveManager : NetAppOperationBase, IRemoveManager
    {
        public RemoveManager(Manager manager)
            : base(manager, false)
        {
        }

        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceRemoveManager, Resources.Start));
                // Holding NetAppProvider.OpeLockObj keeps other operations that take the same lock
                // from running between the filer reads and the deletes.
                lock (NetAppProvider.OpeLockObj)
                {
                    using (Transaction tran = Cmdb.Default.GetTransaction())
                    {
                        Dao.DiskArray diskArrayDao = tran.GetDao<Dao.DiskArray>();
                        // ToList reads every filer of the manager before the first Delete, so the
                        // deletes never run while the enumeration is still open.
                        foreach (DiskArray diskArray in diskArrayDao.Enumerate(Manager).ToList())
                        {
                            diskArrayDao.Delete(diskArray);
                        }
                        // Filers go first and the manager last, all in one transaction; if any
                        // delete throws, Commit is never reached and the catch reports the
                        // failure.
                        tran.GetDao<Dao.Manager>().Delete(Manager);
                        tran.Commit();
                    }
                }
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceRemoveManager, Resources.End));
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }
    }

    /// <summary>Stores the NetApp manager's description; it keeps no address of its own (its filers have theirs).</summary>
    internal class ModifyManager : NetAppOperationBase, IModifyManager
    {
        public ModifyManager(Manager manager)
            : base(manager, false)
        {
        }

        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceModifyManager, Resources.Start));
                using (Transaction tran = Cmdb.Default.GetTransaction())
                {
                    // Host name, address and port are cleared and the product name is set to
                    // NetAppStorage on every call, whatever the caller put there, so the stored
                    // manager never carries connection data of its own.
                    Manager.HostName = "";
                    Manager.IpAddress = null;
                    Manager.ProductName = Resources.NetAppStorage;
                    Manager.PortNo = 0;
                    tran.GetDao<Dao.Manager>().Update(Manager, false);
                    tran.Commit();
                }
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceModifyManager, Resources.End));
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }
    }

    /// <summary>Collects every NetApp manager marked as a refresh target.</summary>
    internal class RefreshAll : NetAppOperationBase, IRefreshAll
    {
        public RefreshAll()
            : base(null, true)
        {
        }

        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceRefreshAll, Resources.Start));
                bool marked;
                // The transaction covers only the read of the flags and is closed before the long
                // collection starts.
                using (Transaction tran = Cmdb.Default.GetTransaction())
                {
                    // One NetApp manager with RefreshAllTarget set is enough; with none, nothing
                    // is collected and the operation still ends with its End trace line.
                    marked = tran.GetDao<Dao.Manager>().Enumerate(ManagerType.NetApp).Any(m => m.RefreshAllTarget);
                }
                if (marked)
                {
                    // The collection gets this operation's notified events, runs synchronously,
                    // and its Canceled flag and Exception become this operation's result through
                    // OperationCompleted.
                    CollectStorage operation = new CollectStorage();
                    operation.CopyNotifiedEvents(this);
                    operation.Invoke();
                    OperationCompleted(operation.Canceled, operation.Exception);
                }
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceRefreshAll, Resources.End));
            }
            catch (ThreadAbortException)
            {
                // An aborted thread is logged and reported as a canceled completion; it never
                // reaches ParseException.
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceOperationCanceled, Name));
                OperationCompleted(true, null);
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }
    }

    /// <summary>Collects the one filer (a disk array) again.</summary>
    internal class RefreshHardware : NetAppOperationBase, IRefreshHardware
    {
        private readonly ModelBase hardware;

        public RefreshHardware(ModelBase hardware)
            : base(null, true)
        {
            this.hardware = hardware;
        }

        public ModelBase HardwareDevice
        {
            get { return hardware; }
        }

        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceRefreshHardware, Resources.Start));
                DiskArray diskArray;
                using (Transaction tran = Cmdb.Default.GetTransaction())
                {
                    // Only hardware.ElementId is used; the filer record is read again in its own
                    // short transaction.
                    diskArray = tran.GetDao<Dao.DiskArray>().Read(hardware.ElementId);
                }
                // An id with no DiskArray record throws here, and the outer catch wraps it through
                // ParseException like any other failure.
                if (diskArray == null)
                {
                    throw new OperationException(Resources.ErrorNotExistDiskArray);
                }
                // Unlike RefreshAll, the collection always runs, limited to this one filer.
                CollectStorage operation = new CollectStorage(diskArray);
                operation.CopyNotifiedEvents(this);
                operation.Invoke();
                OperationCompleted(operation.Canceled, operation.Exception);
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceRefreshHardware, Resources.End));
            }
            catch (ThreadAbortException)
            {
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceOperationCanceled, Name));
                OperationCompleted(true, null);
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }
    }

    /// <summary>Exports the profile's added volumes (Request ADD) and takes the deleted ones (DELETE) away.</summary>
    internal class ConfigureStorage : NetAppOperationBase, IConfigureStorage
    {
        private readonly MachineProfile machineProfile;

        public ConfigureStorage(Manager manager, MachineProfile machineProfile)
            : base(manager, false)
        {
            this.machineProfile = machineProfile;
        }

        public MachineProfile MachineProfile
        {
            get { return machineProfile; }
        }

        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceConfigureStorage, Resources.Start));
                // Profiles with a request other than ADD or DELETE are only reported, in the debug
                // log and as an error event; they do not stop the operation and are left out of
                // both runs below.
                foreach (StorageProfile profile in machineProfile.StorageProfiles.Where(p => p.Request != ProfileRequest.ADD && p.Request != ProfileRequest.DELETE))
                {
                    NetAppProviderLog.DebugLog(Name, DLevel.ERROR, string.Format(Resources.ErrorInvalidSettingDiskVolume, profile.Name));
                    NotifyMessage(EventHistoryLevel.Error, Resources.ErrorInvalidSettingDiskVolume, profile.Name);
                }
                // ADD always runs before DELETE; for example, profiles a (ADD), b (DELETE) and c
                // (ADD) give a first run with a and c and a second run with b.
                foreach (ProfileRequest request in new[] { ProfileRequest.ADD, ProfileRequest.DELETE })
                {
                    // Each run gets a new MachineProfile that shares the original
                    // ComputerSystemProfile but holds only the profiles of that request.
                    var part = new MachineProfile { ComputerSystemProfile = machineProfile.ComputerSystemProfile, StorageProfiles = machineProfile.StorageProfiles.Where(p => p.Request == request).ToArray() };
                    // A request with no profiles starts no operation.
                    if (part.StorageProfiles.Length == 0)
                    {
                        continue;
                    }
                    // The AddStorage and RemoveStorage of this namespace are used, each given the
                    // same Manager.
                    NetAppOperationBase operation = request == ProfileRequest.ADD ? (NetAppOperationBase)new AddStorage(Manager, part) : new RemoveStorage(Manager, part);
                    operation.CopyNotifiedEvents(this);
                    operation.Invoke();
                    // A failed ADD run throws before the DELETE run starts; the child's exception
                    // also goes through ParseException below.
                    if (operation.Exception != null)
                    {
                        throw operation.Exception;
                    }
                }
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceConfigureStorage, Resources.End));
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }
    }
}
