using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Model;

namespace ZenvoNor
{
    /// <summary>
    /// Volume numbers handed to disk volumes that are being created and are not on the array yet,
    /// per array, so that two creations at once do not pick the same number; a creation releases
    /// its number when it ends.
    /// </summary>
    public static class ReserveStoragePool
    {
        private static readonly Dictionary<StorageProfile, KeyValuePair<Guid, int>> reserved = new Dictionary<StorageProfile, KeyValuePair<Guid, int>>();

        /// <summary>The numbers in use on the array together with those reserved on it.</summary>
        public static List<int> GetReservedVolumeNumbers(Guid diskArrayId, List<int> volumeNumbers)
        {
            lock (reserved)
            {
                return volumeNumbers.Union(reserved.Values.Where(r => r.Key == diskArrayId).Select(r => r.Value)).ToList();
            }
        }

        public static void SetReservedVolumeNumber(StorageProfile storageProfile, int volumeNumber)
        {
            lock (reserved)
            {
                reserved[storageProfile] = new KeyValuePair<Guid, int>(storageProfile.TargetGuid, volumeNumber);
            }
        }

        public static void Release(StorageProfile storageProfile)
        {
            lock (reserved)
            {
                reserved.Remove(storageProfile);
            }
        }
    }
}
