/*
 * Runs a masking change across every SMI-S array that a machine profile touches. Worker takes
 * SmisProvider.OpeLockObj and reads the database once through Gather inside a short transaction.
 * For each gathered array it then opens a client on the array's namespace, finds the controller
 * configuration service, lets the subclass's Mask change the paths, and runs CollectStorage on
 * that array so the database shows the new masking. Arrays are handled in turn and the first
 * failure stops the rest, leaving arrays already masked as they are. WaitJob and StorageID are
 * helpers for subclasses to use inside Mask.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SystemProvisioning;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WBEM;
using ZenvoNor.WBEM.Storage;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Provider.Smis
{
    /// <summary>
    /// What AddStorage and RemoveStorage share: a machine's storage profiles (array by TargetGuid,
    /// disk volume by Name, HBA by Address) gathered per array into masking data, a connection
    /// to the array's namespace, and the array collected again once its masking changed.
    /// </summary>
    public abstract class MaskingOperationBase : SmisOperationBase
    {
        public MachineProfile MachineProfile { get; private set; }

        protected MaskingOperationBase(Manager manager, MachineProfile machineProfile)
            : base(manager, false)
        {
            MachineProfile = machineProfile;
        }

        protected abstract string TraceFormat { get; }

        /// <summary>Changes the masking of one array.</summary>
        protected abstract void Mask(WbemStorageClient client, ComputerSystemObj array, ControllerConfigurationServiceObj service, MaskingData masking);

        protected override void Worker()
        {
            try
            {
                SmisProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(TraceFormat, Resources.Start));
                List<MaskingData> maskings;
                // The lock is held across all arrays, including the calls to them and the
                // re-collection, not just during the database read.
                lock (SmisProvider.OpeLockObj)
                {
                    using (Transaction transaction = Cmdb.Default.GetTransaction())
                    {
                        // The transaction ends before any array is contacted; only the MaskingData
                        // built from it is used afterwards.
                        maskings = Gather(transaction);
                    }
                    foreach (MaskingData masking in maskings)
                    {
                        // ConnectionCheck gets the manager's own Namespace; the client is then
                        // pointed at the array's namespace and initialised from the SMI-S client
                        // configuration folder before the array is read by its RawInstanceName.
                        WbemStorageClient client = ConnectionCheck(Manager, Manager.ExtendedParameters["Namespace"]);
                        client.CIMNameSpace = client.DefaultNameSpace = masking.Array.ExtendedParameters["Namespace"];
                        client.Initialize(Path.Combine(Utility.GetConfDirectoryPath(), EnvironmentData.SmisClientConfFld));
                        ComputerSystemObj array = ComputerSystemObj.GetInstance(client, masking.Array.ExtendedParameters["RawInstanceName"]);
                        // Only the first controller configuration service is used; an array
                        // without one fails the whole operation.
                        ControllerConfigurationServiceObj service = array.EnumerateControllerConfigurationService().FirstOrDefault();
                        if (service == null)
                        {
                            throw new OperationException(string.Format(Resources.ErrorNotExistService, "Controller Configuration Service", array.Name));
                        }
                        Mask(client, array, service, masking);

                        // Collecting after each array, instead of once at the end, means arrays
                        // already changed have been collected again if a later array fails.
                        CollectStorage collect = new CollectStorage(masking.Array);
                        collect.CopyNotifiedEvents(this);
                        collect.Invoke();
                        // A failed collection stops the remaining arrays.
                        if (collect.Exception != null)
                        {
                            throw collect.Exception;
                        }
                    }
                }
                SmisProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(TraceFormat, Resources.End));
            }
            catch (System.Threading.ThreadAbortException)
            {
                // An aborted thread is reported as a canceled completion and never reaches
                // ParseException.
                SmisProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceOperationCanceled, Name));
                OperationCompleted(true, null);
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }

        private List<MaskingData> Gather(Transaction transaction)
        {
            // Keyed by array Guid, so profiles for the same array share one MaskingData and a
            // single read of its volumes.
            var arrays = new Dictionary<Guid, MaskingData>();
            // All registered port WWNs are read once and matched against each profile below.
            List<Parts> hbas = transaction.GetDao<Dao.Parts>().Enumerate(PartsType.PortWwn).ToList();
            // A null StorageProfiles list is treated as empty.
            foreach (StorageProfile profile in MachineProfile.StorageProfiles ?? new StorageProfile[0])
            {
                // Profiles without an HBA address or a volume name are skipped silently.
                if (profile.Address == null || profile.Name == null)
                {
                    continue;
                }
                MaskingData masking;
                if (!arrays.TryGetValue(profile.TargetGuid, out masking))
                {
                    DiskArray array = transaction.GetDao<Dao.DiskArray>().Read(profile.TargetGuid);
                    // A missing array, or one whose Type is not SmisStorage, skips the profile;
                    // nothing is cached, so later profiles with the same TargetGuid read the array
                    // again.
                    if (array == null || array.Type != Resources.SmisStorage)
                    {
                        continue;
                    }
                    masking = new MaskingData { Manager = Manager, Array = array };
                    foreach (DiskVolume volume in transaction.GetDao<Dao.DiskVolume>().Enumerate(array))
                    {
                        // Volumes are indexed by Name; when two share a name, the one enumerated
                        // later wins.
                        masking.RelationVolumeList[volume.Name] = volume;
                    }
                    arrays.Add(profile.TargetGuid, masking);
                }
                DiskVolume target;
                if (!masking.RelationVolumeList.TryGetValue(profile.Name, out target))
                {
                    // A name not found on the profile's array fails the whole gathering, before
                    // any array has been changed.
                    throw new OperationException(string.Format(Resources.ErrorNotExistDiskVolume, profile.Name));
                }
                // The LU key is the volume's LUNName extended parameter, which Mask matches
                // against the names of the array's own volumes.
                masking.LUs[target.ExtendedParameters["LUNName"]] = target;
                // The HBA is matched case-insensitively; an unregistered address still becomes an
                // initiator, in the form the profile gave it, with a null Parts value.
                Parts hba = hbas.FirstOrDefault(p => string.Equals(p.Address, profile.Address, StringComparison.OrdinalIgnoreCase));
                string address = (hba != null ? hba.Address : profile.Address);
                masking.Initiators[StorageID(address)] = hba;
            }
            // Only arrays with at least one LU are returned.
            return arrays.Values.Where(m => m.LUs.Count > 0).ToList();
        }

        /// <summary>A port WWN as the array names it: its hex digits without separators.</summary>
        protected static string StorageID(string address)
        {
            // For example, "aa:bb-cc" becomes "AABBCC"; both colons and dashes are removed, so
            // either spelling of the same WWN gives one key.
            return address.Replace("-", "").Replace(":", "").ToUpperInvariant();
        }

        /// <summary>Waits for an array's job, as the expose and hide calls hand it on.</summary>
        protected void WaitJob(WbemStorageClient client, CIM result)
        {
            // The watcher gets the operation's remaining TimeLeft and runs synchronously here; its
            // exception, a job failure or a timeout, is thrown to the caller of Mask.
            var watcher = new InvokeStatusWatcher(Manager, client, result, JobState.Completed, TimeLeft);
            watcher.Start();
            watcher.Watch();
            if (watcher.Exception != null)
            {
                throw watcher.Exception;
            }
        }
    }
}
