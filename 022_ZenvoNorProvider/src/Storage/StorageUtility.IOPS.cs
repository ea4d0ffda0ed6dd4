using System;
using System.Collections.Generic;
using System.Linq;
using SystemProvisioning;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.Storage;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// The disk volume's shared flag, the manufacturer code of an array, and the I/O load manager's
    /// settings (IOPS) the array holds per pool and logical disk, read over the iSM CLI into the
    /// configuration database and handed to callers in their storage profiles.
    /// </summary>
    public static partial class StorageUtility
    {
        /// <summary>A storage profile's extended parameter: whether the new disk volume is shared.</summary>
        public const string DISK_VOLUME_SHARED_FLAG = "SharedFlag";
        /// <summary>The registry value that gives the shared flag of a disk volume that names none.</summary>
        public const string KEY_DEFAULT_DISKVOLUME_SHARED_FLAG = "DefaultDiskVolumeSharedFlag";

        /// <summary>The maker code an array's Manufacturer holds; Unknown when it holds none.</summary>
        public static ManufacturerId GetManufacturer(string manufacturer)
        {
            int id;
            return int.TryParse(manufacturer, out id) && Enum.IsDefined(typeof(ManufacturerId), id) ? (ManufacturerId)id : ManufacturerId.Unknown;
        }

        /// <summary>Reads the IOPS settings of every pool of the array and of their logical disks into the database.</summary>
        public static void CollectIOPS(Transaction transaction, DiskArray diskArray, Action<DLevel, string, Exception> log, Action<EventHistoryLevel, string> notify)
        {
            try
            {
                using (var connection = new iSMCLISshConnection(diskArray.IpAddress.ToString()))
                {
                    foreach (StoragePool pool in transaction.GetDao<Dao.StoragePool>().Enumerate(diskArray).ToList())
                    {
                        ReadIOPS(transaction, connection, diskArray, pool, log);
                    }
                }
            }
            catch (Exception e)
            {
                log(DLevel.WARN, e.Message, e);
                notify(EventHistoryLevel.Warning, string.Format(Resources.WarningIOPSNotCollected, diskArray.Name, e.Message));
            }
        }

        /// <summary>Reads again the IOPS settings of one pool (and its logical disks) after a disk volume of it changed.</summary>
        public static void UpdateIOPS(Transaction transaction, DiskArray diskArray, Guid storagePoolId, Guid diskVolumeId, Action<DLevel, string, Exception> log)
        {
            StoragePool pool = transaction.GetDao<Dao.StoragePool>().Read(storagePoolId);
            if (pool == null)
            {
                return;
            }
            try
            {
                using (var connection = new iSMCLISshConnection(diskArray.IpAddress.ToString()))
                {
                    ReadIOPS(transaction, connection, diskArray, pool, log);
                }
            }
            catch (Exception e)
            {
                log(DLevel.WARN, string.Format(Resources.WarningIOPSNotCollected, diskArray.Name, e.Message), e);
            }
        }

        /// <summary>One pool's IOPS settings and its logical disks' limits, from iSMioc show into the database.</summary>
        internal static void ReadIOPS(Transaction transaction, iSMCLISshConnection connection, DiskArray diskArray, StoragePool pool, Action<DLevel, string, Exception> log)
        {
            var show = new iSMiocShow(connection, pool.Name);
            show.InvokeCommand();
            iSMiocShow.IOPSStoragePool iops = show.IOPSPool;
            if (iops != null)
            {
                pool.LimitEnable = iops.LimitControl;
                pool.ReservationEnable = iops.ReservationControl;
                pool.TotalLimit = iops.TotalLimit;
                pool.TotalReservation = iops.TotalReservation;
                pool.ReservationControlThreshold = iops.Threshold;
                pool.LimitDefault = iops.LimitDefault;
                pool.ReservationDefault = iops.ReservationDefault;
                transaction.GetDao<Dao.StoragePool>().Update(pool);
            }
            var volumeDao = transaction.GetDao<Dao.DiskVolume>();
            List<DiskVolume> volumes = volumeDao.Enumerate(diskArray).ToList();
            foreach (iSMiocShow.IOPSDiskVolume ld in show.IOPSVolumes)
            {
                DiskVolume volume = volumes.FirstOrDefault(v => v.Number == ld.LDNumber);
                if (volume != null)
                {
                    volume.Limit = ld.Limit;
                    volume.Reservation = ld.Reservation;
                    volume.LimitReport = ld.LimitReport;
                    volumeDao.Update(volume);
                }
            }
            log(DLevel.DEBUG, string.Format("IOPS of pool {0} read.", pool.Name), null);
        }

        /// <summary>Puts each pool's IOPS settings into its profile's extended parameters, and the logical disks' limits into their volumes.</summary>
        public static void SetIOPSPoolData(Transaction transaction, DiskArray diskArray, ref Dictionary<StorageProfile, List<DiskVolume>> pools, Action<DLevel, string, Exception> log)
        {
            List<StoragePool> stored = transaction.GetDao<Dao.StoragePool>().Enumerate(diskArray).ToList();
            List<DiskVolume> storedVolumes = transaction.GetDao<Dao.DiskVolume>().Enumerate(diskArray).ToList();
            foreach (KeyValuePair<StorageProfile, List<DiskVolume>> entry in pools)
            {
                StoragePool pool = stored.FirstOrDefault(p => p.PoolId == entry.Key.PoolId);
                if (pool == null)
                {
                    log(DLevel.DEBUG, string.Format("Pool {0} is not in the database.", entry.Key.PoolId), null);
                    continue;
                }
                entry.Key.ExtendedParameters["IOPSGuide"] = pool.IOPSGuide.ToString();
                entry.Key.ExtendedParameters["LimitEnable"] = pool.LimitEnable.ToString();
                entry.Key.ExtendedParameters["ReservationEnable"] = pool.ReservationEnable.ToString();
                entry.Key.ExtendedParameters["TotalLimit"] = pool.TotalLimit.ToString();
                entry.Key.ExtendedParameters["TotalReservation"] = pool.TotalReservation.ToString();
                entry.Key.ExtendedParameters["ReservationControlThreshold"] = pool.ReservationControlThreshold.ToString();
                entry.Key.ExtendedParameters["LimitDefault"] = pool.LimitDefault.ToString();
                entry.Key.ExtendedParameters["ReservationDefault"] = pool.ReservationDefault.ToString();
                foreach (DiskVolume volume in entry.Value)
                {
                    DiskVolume source = storedVolumes.FirstOrDefault(v => v.Number == volume.Number);
                    if (source != null)
                    {
                        volume.Limit = source.Limit;
                        volume.Reservation = source.Reservation;
                        volume.LimitReport = source.LimitReport;
                    }
                }
            }
        }

        /// <summary>Puts each logical disk's IOPS limits into its profile.</summary>
        public static void SetIOPSVolumeData(Transaction transaction, DiskArray diskArray, ref List<StorageProfile> volumes, Action<DLevel, string, Exception> log)
        {
            List<DiskVolume> stored = transaction.GetDao<Dao.DiskVolume>().Enumerate(diskArray).ToList();
            foreach (StorageProfile profile in volumes)
            {
                DiskVolume volume = stored.FirstOrDefault(v => v.Number == profile.Number);
                if (volume == null)
                {
                    log(DLevel.DEBUG, string.Format("Disk volume {0} is not in the database.", profile.Number), null);
                    continue;
                }
                profile.Limit = (int)volume.Limit;
                profile.Reservation = (int)volume.Reservation;
                profile.ExtendedParameters["LimitReport"] = volume.LimitReport.ToString();
            }
        }
    }
}
