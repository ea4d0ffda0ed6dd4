using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using System;
using System.Collections.Generic;
using System.Reflection;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.Symmetrix
{
    /// <summary>
    ///     Remove storage management program operation.
    /// </summary>
    internal class RemoveManager : SymmetrixProviderBase, IRemoveManager
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="manager">Target manager.</param>
        public RemoveManager(Manager manager)
            : base(manager, false)
        {
        }

        /// <summary>
        ///     Worker.
        /// </summary>
        protected override void Worker()
        {
            // Every check and delete happens in one transaction, so a refusal leaves the manager
            // and its arrays unchanged.
            try
            {
                // Trace RemoveManager Start.
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                    string.Format(Resources.TraceRemoveManager, Resources.Start));

                // Begin Transaction.
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    // Create manager dao class.
                    Dao.Manager managerDao = transaction.GetDao<Dao.Manager>();

                    // Create diskArray dao class.
                    Dao.DiskArray diskArrayDao = transaction.GetDao<Dao.DiskArray>();

                    // Create diskVolume dao class.
                    Dao.DiskVolumeDetail diskVolumeDao = transaction.GetDao<Dao.DiskVolumeDetail>();

                    // Create machine dao class.
                    Dao.Machine machineDao = transaction.GetDao<Dao.Machine>();

                    // Create serverDefinition dao class.
                    Dao.ServerDefinition serverDefinitionDao = transaction.GetDao<Dao.ServerDefinition>();

                    // Acquire all diskArray.
                    IEnumerable<DiskArray> diskArrayLists = diskArrayDao.Enumerate(base.Manager);

                    // Acquire running machines.
                    IEnumerable<Machine> machines = machineDao.EnumerateRunning();

                    // Acquire diskVolume.
                    foreach (Machine machine in machines)
                    {
                        // Acquire serverDefinition.
                        ServerDefinition serverDef = serverDefinitionDao.Read(machine);
                        // Acquire all volumes belonged to diskArray.
                        IEnumerable<DiskVolumeDetail> diskVolumeLists = diskVolumeDao.EnumerateAll(serverDef);

                        // Check whether diskArray to delete is under serverDefinition or not.
                        foreach (DiskVolume diskVolumeList in diskVolumeLists)
                        {
                            // If the diskArray is being used by already created servers, an error is displayed and the provider shuts down.
                            DiskArray diskArrayInfo = diskArrayDao.Read(diskVolumeList.DiskArrayId);
                            // Any Symmetrix-type array that backs a volume of a running machine
                            // blocks removal, even when that array belongs to a different manager.
                            if (diskArrayInfo.Type.Equals(Resources.Symmetrix))
                            {
                                // The error is thrown before any delete, so nothing is removed
                                // when a running machine still uses a Symmetrix array.
                                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, Resources.ErrorCooperating);
                                throw new OperationException(Resources.ErrorCooperating);
                            }
                        }
                    }
                    // Delete diskArray.
                    foreach (DiskArray diskArrayList in diskArrayLists)
                    {                        
                        // The arrays are deleted before the manager, so no array is left pointing
                        // to a deleted manager.
                        diskArrayDao.Delete(diskArrayList);
                    }

                    // Delete Manager
                    managerDao.Delete(base.Manager);

                    // Commit
                    transaction.Commit();
                }

                // Trace RemoveManager End.
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                    string.Format(Resources.TraceRemoveManager, Resources.End));
            }
            catch (Exception e)
            {
                // Parse exception. Raise ModuleException.
                throw ParseException(this.Name, e);
            }
        }
    }
}
