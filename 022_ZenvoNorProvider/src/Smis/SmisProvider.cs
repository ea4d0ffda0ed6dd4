using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Core;
using ZenvoNor.Provider.Storage;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis {
    /// <summary>
    /// Module to provide Smis<see href="http://www.snia.org/forums/smi/home">Storage Management Initiative Specification</see> functions.
    /// </summary>
    [ModuleAttribute("SmisProvider", RequiredLicenses = OptionLicenses.VAStorage)]
    public class SmisProvider : ProviderBase, IAddManagerFactory,
                                IRemoveManagerFactory, IModifyManagerFactory,
                                IConfigureStorageFactory, IAddStorageFactory, IRemoveStorageFactory,
                                ICollectAllFactory, IRefreshAllFactory, ICollectStorageFactory, IRefreshHardwareFactory, ICollectManagerFactory,
                                IBindDiskVolumeFactory, IUnbindDiskVolumeFactory, IModifyDiskVolumeFactory,
                                IGetStoragePoolFactory, IGetDiskVolumeFactory,
                                IModifyDiskArrayFactory,
                                ISetIOPSToStoragePoolFactory, ISetIOPSToDiskVolumeFactory,
                                IOperationFactory {
        #region Public properties

        /// <summary>
        /// Shared by all instances of the provider.
        /// </summary>
        internal static object LockObj = new object();
        /// <summary>
        /// Taken by every operation that changes the array, so those operations do not run at the
        /// same time.
        /// </summary>
        internal static object OpeLockObj = new object();

        #endregion

        #region Private variability

        /// <summary>
        /// Every factory except ModifyDiskArray and the IOPS ones returns null unless the
        /// definitions loaded and at least one file had a blank tag.
        /// </summary>
        private bool isInitialized, hasDefault;

        /// <summary>
        /// Keyed by "namespace:class:creationclass". If two files define the same key, the file
        /// read later wins.
        /// </summary>
        internal static Dictionary<string, CIMClassDefinition> DefineParameter = new Dictionary<string, CIMClassDefinition>();

        #endregion

        #region Override parent class ProviderBase

        /// <summary>
        /// Returns information about whether a Provider is supported Manager.
        /// </summary>
        /// <param name="manager">
        /// </param>
        /// <returns>
        /// If true, it is supported.
        /// </returns>
        public override bool IsResponsible(Manager manager) {
            if (manager.Type == ManagerType.SMIS) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Initialize the provider.
        /// </summary>
        /// <returns>
        /// If true, it succeds in initialization.Unless it false.
        /// </returns>
        public override bool Load() {
            // Runs before base.Load. A failure is not passed back as the result, but it turns off
            // the factories.
            isInitialized = initialize();

            return base.Load();
        }

        private bool initialize() {
            #region Fentures

            try {
                string dir = Path.Combine(Utility.GetConfDirectoryPath(), EnvironmentData.SmisConfFld);

                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(SMISDefineParameter));

                // The extra EndsWith check keeps only files whose name really ends in .xml,
                // ignoring case, since the search pattern alone can match more.
                string[] fentures = Directory.GetFiles(dir, "*.xml").Where(f => f.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase)).ToArray();
                foreach (string fenture in fentures) {
                    try {
                        // The reader ignores DTDs and has no resolver, so no outside entities are
                        // fetched while parsing.
                        using (FileStream f = new FileStream(fenture, FileMode.Open, FileAccess.Read))
                        using (XmlReader reader = XmlReader.Create(f, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null })) {

                            SMISDefineParameter smis = (SMISDefineParameter)serializer.Deserialize(reader);
                            foreach (CIMClassDefinition cimdef in smis.CIMClassDefinition) {
                                DefineParameter[string.Format("{0}:{1}:{2}", cimdef.Namespace, cimdef.ClassName, cimdef.CreationClassName)] = cimdef;
                            }
                            // A file with a blank tag counts as the default definition, and
                            // operations are only handed out when such a file exists.
                            if (string.IsNullOrEmpty(smis.tag)) {
                                // When tag is blank, it is a Provider used usually.
                                hasDefault = true;
                            }
                            SmisProviderLog.DebugLog(Name, DLevel.INFO, string.Format("Read success: [{0}]", fenture));
                        }
                    } catch {
                        SmisProviderLog.DebugLog(Name, DLevel.TRACE, string.Format("SMISDefineParameter data read failed[{0}].", fenture));
                        // One bad file stops the whole load and marks the provider as not
                        // initialized. Definitions read before it stay in the dictionary.
                        return false;
                    }
                }
            } catch {
                SmisProviderLog.DebugLog(Name, DLevel.ERROR, "SMISDefineParameter data read failed.");
                // Covers a missing folder or a serializer that cannot be built.
                return false;
            }

            return true;
            #endregion
        }

        /// <summary>
        /// True only when the array has the QosControl capability and its maker is EMC. This is the
        /// same test the unbind uses before updating I/O limits. If the array record is missing,
        /// the read returns null and the next line throws.
        /// </summary>
        private bool IsSupportedIOPS(StorageProfile profile) {
            using (Transaction transaction = Cmdb.Default.GetTransaction()) {
                ZenvoNor.ConfigurationManagement.Dao.DiskArray diskArrayDao =
                    transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskArray>();
                DiskArray diskArray = diskArrayDao.Read(profile.TargetGuid);
                // Get ManufacturerId.
                ManufacturerId manufacturerid = StorageUtility.GetManufacturer(diskArray.Manufacturer);
                // Perform the setting of IOPS Control information only when it is CX and the flag is on.
                return ((diskArray.UsesCapability & StorageCapability.QosControl) == StorageCapability.QosControl) && manufacturerid == ManufacturerId.EMC;
            }
        }

        /// <summary>
        /// The add manager.
        /// </summary>
        /// <param name="manager">
        /// manager object.
        /// </param>
        /// <returns>
        /// AddManager object.
        /// </returns>
        public IAddManager AddManager(Manager manager) {
            // Null tells the caller that this provider offers no operation.
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new AddManager(manager);
        }

        /// <summary>
        /// The remove manager.
        /// </summary>
        /// <param name="manager">
        /// manager object.
        /// </param>
        /// <returns>
        /// RemoveManager object.
        /// </returns>
        public IRemoveManager RemoveManager(Manager manager) {
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new RemoveManager(manager);
        }

        /// <summary>
        /// The modify manager.
        /// </summary>
        /// <param name="manager">
        /// manager object.
        /// </param>
        /// <param name="updatePassword">
        /// If true, certification information is updated use the newest value kept by CMDB.
        /// </param>
        /// <returns>
        /// ModifyManager object.
        /// </returns>
        public IModifyManager ModifyManager(Manager manager, bool updatePassword) {
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new ModifyManager(manager, updatePassword);
        }

        /// <summary>
        /// The add storage.
        /// </summary>
        /// <param name="manager">
        /// manager object.
        /// </param>
        /// <param name="machineProfile">
        /// Machine to perform configuration information.Provider may extend this field.
        /// </param>
        /// <returns>
        /// IAddStorage object.
        /// </returns>
        public IAddStorage AddStorage(Manager manager, MachineProfile machineProfile) {
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new AddStorage(manager, machineProfile);
        }

        /// <summary>
        /// The remove storage.
        /// </summary>
        /// <param name="manager">
        /// Remove target managers'object
        /// </param>
        /// <param name="machineProfile">
        /// Machiney to perform configuration information.Provider may extend this field.
        /// </param>
        /// <returns>
        /// IRemoveStorage object.
        /// </returns>
        public IRemoveStorage RemoveStorage(Manager manager, MachineProfile machineProfile) {
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new RemoveStorage(manager, machineProfile);
        }
        

        /// <summary>
        /// The collect all.
        /// </summary>
        /// <returns>
        /// ICollectAll object.
        /// </returns>
        public ICollectAll CollectAll() {
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new CollectAll();
        }

        /// <summary>
        /// The refresh all.
        /// </summary>
        /// <returns>
        /// IRefreshAll object.
        /// </returns>
        public IRefreshAll RefreshAll() {
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new RefreshAll();
        }

        /// <summary>
        /// The collect storag.
        /// </summary>
        /// <returns>
        /// ICollectStorage object. collect specific function.
        /// </returns>
        public ICollectStorage CollectStorage() {
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new CollectStorage();
        }

        /// <summary>
        /// The refresh hardware.
        /// </summary>
        /// <param name="hardware">
        /// The only one of a target hardware objec.
        /// </param>
        /// <returns>
        /// IRefreshHardware object.
        /// </returns>
        public IRefreshHardware RefreshHardware(ModelBase hardware) {
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new RefreshHardware(hardware);
        }

        /// <summary>
        /// The collect manager.
        /// </summary>
        /// <param name="manager">
        /// Information for an access.
        /// </param>
        /// <returns>
        /// ICollectManager object.
        /// </returns>
        public ICollectManager CollectManager(Manager manager) {
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new CollectManager(manager);
        }

        public IConfigureStorage ConfigureStorage(Manager manager, MachineProfile machineProfile) {
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new ConfigureStorage(manager, machineProfile);
        }

        public IBindDiskVolume BindDiskVolume(Manager manager, StorageProfile storageProfile) {
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new BindDiskVolume(manager, storageProfile);
        }

        public IUnbindDiskVolume UnbindDiskVolume(Manager manager, StorageProfile storageProfile) {
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new UnbindDiskVolume(manager, storageProfile);
        }

        public IModifyDiskVolume ModifyDiskVolume(Manager manager, StorageProfile storageProfile) {
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new ModifyDiskVolume(manager, storageProfile);
        }

        public IGetStoragePool GetStoragePool(Manager manager, DiskArray diskArray, Dictionary<string, object> options) {
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new GetStoragePool(manager, diskArray, options);
        }

        public IGetDiskVolume GetDiskVolume(Manager manager, DiskArray diskArray, Dictionary<string, object> options) {
            if (!isInitialized || !hasDefault) {
                return null;
            }
            return new GetDiskVolume(manager, diskArray, options);
        }

        /// <summary>
        /// This factory does not check that the provider loaded, so it still works when the
        /// definitions failed to load.
        /// </summary>
        public IModifyDiskArray ModifyDiskArray(DiskArray diskArray, bool updatePassword) {
            return new ZenvoNor.Provider.Storage.ModifyDiskArray(diskArray, updatePassword, OpeLockObj,
                                                                               (string name, DLevel lvl, string msg, Exception e) =>
                                                                               { SmisProviderLog.DebugLog(name, lvl, msg, e); });
        }

        public ISetIOPSToStoragePool SetIOPSToStoragePool(Manager manager, StorageProfile storageProfile) {
            // This checks IOPS support instead of the load state, and it opens its own transaction
            // to read the array.
            if (!IsSupportedIOPS(storageProfile)) {
                return null;
            }
            return new ZenvoNor.Provider.Storage.SetIOPSToStoragePool(manager, storageProfile, OpeLockObj,
                                                                                (string name, DLevel lvl, string msg, Exception e) =>
                                                                                { SmisProviderLog.DebugLog(name, lvl, msg, e); });
        }

        public ISetIOPSToDiskVolume SetIOPSToDiskVolume(Manager manager, StorageProfile storageProfile) {
            if (!IsSupportedIOPS(storageProfile)) {
                return null;
            }
            return new ZenvoNor.Provider.Storage.SetIOPSToDiskVolume(manager, storageProfile, OpeLockObj,
                                                                                (string name, DLevel lvl, string msg, Exception e) =>
                                                                                { SmisProviderLog.DebugLog(name, lvl, msg, e); });
        }
        #endregion
    }
}
