/*
 * Splits a machine profile's storage requests into an add set and a delete set and runs them as
 * nested AddStorage and RemoveStorage operations, in that order. Both sets share the original
 * computer system profile. Requests that are neither ADD nor DELETE are logged and sent to the
 * event history, but do not stop the operation. An exception from the add step is rethrown before
 * the removal can run.
 */
using ZenvoNor;
using ZenvoNor.Model;
using System;
using System.Linq;
using System.Reflection;
using SystemProvisioning;

namespace ZenvoNor.Provider.Symmetrix {
    /// <summary>
    /// Configures the storage.
    /// </summary>
    internal class ConfigureStorage : SymmetrixProviderBase, IConfigureStorage {
        /// <summary>
        /// Gets the machine profile.
        /// </summary>
        /// <value>The machine profile.</value>
        private MachineProfile machineProfile;
        /// <summary>
        /// Returns the profile given to the constructor, unchanged.
        /// </summary>
        public MachineProfile MachineProfile {
            get { return machineProfile; }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigureStorage"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="machineProfile">The machine profile.</param>
        public ConfigureStorage(Manager manager, MachineProfile machineProfile) : base(manager, false) {
            this.machineProfile = machineProfile;
        }
        protected override void Worker() {
            try {
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceConfigureStorage, Resources.Start));
                // Each set starts as an empty array so that Concat can append to it. If no request
                // matches, the Length check below keeps the nested operation from running.
                MachineProfile addStorageMachineProfile = new MachineProfile { StorageProfiles = new StorageProfile[0] };
                addStorageMachineProfile.ComputerSystemProfile = new ComputerSystemProfile();
                addStorageMachineProfile.ComputerSystemProfile = machineProfile.ComputerSystemProfile;
                MachineProfile removeStorageMachineProfile = new MachineProfile { StorageProfiles = new StorageProfile[0] };
                removeStorageMachineProfile.ComputerSystemProfile = new ComputerSystemProfile();
                removeStorageMachineProfile.ComputerSystemProfile = machineProfile.ComputerSystemProfile;
                foreach (StorageProfile storageProfile in machineProfile.StorageProfiles) {
                    if (storageProfile.Request.Equals(ProfileRequest.ADD)) {
                        // Each match creates a new, longer array; for example, three ADD requests
                        // produce arrays of length 1, 2 and 3, with the last one kept.
                        addStorageMachineProfile.StorageProfiles = addStorageMachineProfile.StorageProfiles.Concat(new[] { storageProfile }).ToArray();
                        continue;
                    } else if (storageProfile.Request.Equals(ProfileRequest.DELETE)) {
                        removeStorageMachineProfile.StorageProfiles = removeStorageMachineProfile.StorageProfiles.Concat(new[] { storageProfile }).ToArray();
                        continue;
                    } else {
                        // An unknown request is logged and recorded in the event history, and the
                        // loop continues with the next profile.
                        SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.FATAL,
                        string.Format(Resources.ErrorInvalidSettingDiskVolume, storageProfile.Name));
                        NotifyMessage(EventHistoryLevel.None, string.Format(Resources.ErrorInvalidSettingDiskVolume, storageProfile.Name));
                    }
                }
                if (0 < addStorageMachineProfile.StorageProfiles.Length) {
                    AddStorage add = new AddStorage(Manager, addStorageMachineProfile);
                    add.CopyNotifiedEvents(this);
                    add.Invoke();
                    // The nested operation's stored exception is rethrown here, so a failed add
                    // ends the operation before any deletion is tried.
                    if (null != add.Exception) { throw add.Exception; }
                }
                if (0 < removeStorageMachineProfile.StorageProfiles.Length) {
                    RemoveStorage remove = new RemoveStorage(Manager, removeStorageMachineProfile);
                    remove.CopyNotifiedEvents(this);
                    remove.Invoke();
                    // The removal's stored exception is rethrown the same way and then passes
                    // through ParseException below.
                    if (null != remove.Exception) { throw remove.Exception; }
                }
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceConfigureStorage, Resources.End));
            } catch (System.Exception e) { throw ParseException(Name, e); }
        }
    }
}
