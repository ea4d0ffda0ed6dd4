using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.Win32;
using SystemProvisioning;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// Helpers the storage providers share: their registry settings, the clean-up of HBAs left
    /// behind by a collection and the warning about access control the management server does not hold.
    /// </summary>
    public static partial class StorageUtility
    {
        /// <summary>The storage providers' settings: HKLM\SOFTWARE\CALTETIX\PVM\Provider\Storage.</summary>
        private const string REGISTRY_PATH = @"SOFTWARE\CALTETIX\PVM\Provider\Storage";

        /// <summary>
        /// Reads a number from the key; a missing value or one that is no number gives the default,
        /// and false.
        /// </summary>
        public static bool TryGetValue(RegistryKey key, string name, int defaultValue, out int value)
        {
            value = defaultValue;
            try
            {
                object raw = key.GetValue(name);
                if (raw == null)
                {
                    return false;
                }
                value = Convert.ToInt32(raw);
                return true;
            }
            catch (Exception)
            {
                value = defaultValue;
                return false;
            }
        }

        /// <summary>A number from the storage providers' settings, or the default when it is not set.</summary>
        public static int GetNumberFromRegistry(string name, int defaultValue)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(REGISTRY_PATH))
                {
                    int value = defaultValue;
                    if (key != null)
                    {
                        TryGetValue(key, name, defaultValue, out value);
                    }
                    return value;
                }
            }
            catch (System.Security.SecurityException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Deletes, in a unit of work of its own, the HBAs marked for deletion that no controller or
        /// machine holds any more, logging each one.
        /// </summary>
        public static void DeleteHBAWithDBCommit(Action<DLevel, string> log)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                DeleteHBA(transaction, log);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Deletes, in the caller's unit of work, the HBAs marked for deletion that no controller or
        /// machine holds any more, logging each one.
        /// </summary>
        public static void DeleteHBA(Transaction transaction, Action<DLevel, string> log)
        {
            Dao.Parts partsDao = transaction.GetDao<Dao.Parts>();
            foreach (Parts hba in partsDao.Enumerate(PartsType.Hba).ToList())
            {
                if ((hba.ManagedSubStatus & ManagedSubStatus.DeletePending) == ManagedSubStatus.DeletePending && partsDao.TryDeleteHBA(hba))
                {
                    log(DLevel.INFO, string.Format("HBA {0} deleted.", hba.Address));
                }
            }
        }

        /// <summary>
        /// Gives the LUNs that VM servers see of a new disk volume (its partitions) the keywords of
        /// the volume's pool, as the volume itself got them.
        /// </summary>
        public static void SpreadTagToVmsLun(Transaction transaction, string keywords, DiskVolume diskVolume)
        {
            Dao.Tag tagDao = transaction.GetDao<Dao.Tag>();
            foreach (DiskPartition partition in transaction.GetDao<Dao.DiskPartition>().Enumerate(diskVolume).ToList())
            {
                foreach (Tag tag in Tag.CreateFromKeywords(keywords, partition.ElementId, ElementType.DiskVolume))
                {
                    tagDao.Create(tag);
                }
            }
        }

        /// <summary>The access control warning for the disk arrays of every manager of the type.</summary>
        public static string CreateWarningSettingMessage(ManagerType type)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                Dao.DiskArray diskArrayDao = transaction.GetDao<Dao.DiskArray>();
                return CreateWarningSettingMessage(transaction, transaction.GetDao<Dao.Manager>().Enumerate(type).SelectMany(m => diskArrayDao.Enumerate(m)).ToList());
            }
        }

        /// <summary>The access control warning for the disk arrays of the manager.</summary>
        public static string CreateWarningSettingMessage(Manager manager)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return CreateWarningSettingMessage(transaction, transaction.GetDao<Dao.DiskArray>().Enumerate(manager).ToList());
            }
        }

        /// <summary>The access control warning for the disk array.</summary>
        public static string CreateWarningSettingMessage(DiskArray diskArray)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return CreateWarningSettingMessage(transaction, new List<DiskArray> { diskArray });
            }
        }

        /// <summary>
        /// Lists ("array/controller: WWN", comma separated) the HBAs that the disk arrays' controllers
        /// give access to and that no managed machine holds (no parts group of a machine has them);
        /// empty when there are none.
        /// </summary>
        private static string CreateWarningSettingMessage(Transaction transaction, List<DiskArray> diskArrays)
        {
            Dao.DiskController controllerDao = transaction.GetDao<Dao.DiskController>();
            Dao.Parts partsDao = transaction.GetDao<Dao.Parts>();
            List<string> settings = new List<string>();
            foreach (DiskArray diskArray in diskArrays)
            {
                foreach (DiskController controller in controllerDao.Enumerate(diskArray))
                {
                    foreach (Parts hba in partsDao.Enumerate(controller, PartsType.Hba))
                    {
                        using (SqlCommand held = new SqlCommand("SELECT COUNT(*) FROM TBL_PartsGroupRelation WHERE TargetId = @parts", transaction.Connection, transaction.DbTransaction))
                        {
                            held.Parameters.AddWithValue("@parts", hba.Identifier);
                            if (Convert.ToInt32(held.ExecuteScalar()) == 0)
                            {
                                settings.Add(string.Format("{0}/{1}: {2}", diskArray.Name, controller.Name, hba.Address));
                            }
                        }
                    }
                }
            }
            return string.Join(", ", settings.ToArray());
        }
    }
}
