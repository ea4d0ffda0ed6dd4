/*
 * Holds provider-wide settings read from the local machine registry, with built-in fallbacks. The
 * static constructor reads the per-operation timeouts and the LUN reverse value once from the
 * SMI-S key, converting the timeouts from seconds to milliseconds, and then calls Reload. Reload
 * reads the failover mode and initiator type from a second key, and the default shared flag from
 * the SMI-S key. Those three values can therefore be refreshed later, while the timeouts stay
 * fixed for the process lifetime. Registry errors are swallowed, so defaults or earlier values
 * remain.
 */
using Microsoft.Win32;


namespace ZenvoNor.Provider.Smis
{
    static class EnvironmentData
    {
        #region
        const string REGISTRY_PATH = @"Software\CALTETIX\PVM\Provider\Storage\SMI-S";
        const string REGISTRY_PATH_EMC = @"SOFTWARE\CALTETIX\PVM\Provider\Storage\Clarix";

        const string KEY_CREATE_VOLUME_TIMEOUT = "CreateStorageVolumeTimeout";
        const string KEY_MODIFY_VOLUME_TIMEOUT = "ModifyStorageVolumeTimeout";
        const string KEY_DELETE_VOLUME_TIMEOUT = "DeleteStorageVolumeTimeout";
        const string KEY_EXPOSE_TIMEOUT = "ExposePathsTimeout";
        const string KEY_HIDE_TIMEOUT = "HidePathsTimeout";
        const string KEY_LUN_REVERSE = "LUNReverse";

        const string KEY_FAILOVER_MODE = "failovermode";
        const string KEY_INITIATOR_TYPE = "InitiatorType";

        /// <summary>
        /// Defaults are in milliseconds: 3,600,000 is one hour, 1,800,000 is 30 minutes and 900,000
        /// is 15 minutes. They apply when the SMI-S key is absent.
        /// </summary>
        public static readonly int CreateStorageVolumeTimeout = 3600000;
        public static readonly int ModifyStorageVolumeTimeout = 900000;
        public static readonly int DeleteStorageVolumeTimeout = 1800000;
        public static readonly int ExposePathsTimeout = 900000;
        public static readonly int HidePathsTimeout = 900000;

        /// <summary>
        /// These defaults are repeated as the fallbacks passed in Reload; these fields change only
        /// through Reload.
        /// </summary>
        static int failoverMode = 4;
        static int initiatorType = 3;

        /// <summary>
        /// Although readonly, this and the timeouts can still be assigned in the static
        /// constructor.
        /// </summary>
        public static readonly int LUNReverse = 1;

        public static readonly string SmisConfFld = "smis";
        public static readonly string SmisClientConfFld = @"smis\client";

        /// <summary>
        /// Only Reload changes this field; it stays true unless the registry holds 0.
        /// </summary>
        static bool defaultDiskVolumeSharedFlag = true;
        #endregion


        #region
        public static int FailoverMode
        {
            get { return failoverMode; }
        }
        public static int InitiatorType
        {
            get { return initiatorType; }
        }
        public static bool DefaultDiskVolumeSharedFlag
        {
            get { return defaultDiskVolumeSharedFlag; }
        }

        #endregion


        #region
        static EnvironmentData()
        {
            try
            {
                // A missing key leaves every timeout and LUNReverse at its initializer value.
                using (var key = Registry.LocalMachine.OpenSubKey(REGISTRY_PATH))
                {
                    if (key != null)
                    {
                        // The registry value is in seconds, with 3600 passed as the default. Zero
                        // is treated as unset and becomes 3,600,000 ms; otherwise, for example,
                        // 120 becomes 120,000 ms. The same pattern applies to each timeout below.
                        StorageUtility.TryGetValue(key, KEY_CREATE_VOLUME_TIMEOUT, 60 * 60 * 1, out CreateStorageVolumeTimeout);
                        CreateStorageVolumeTimeout = (CreateStorageVolumeTimeout == 0) ? (60 * 60 * 1 * 1000) : (CreateStorageVolumeTimeout * 1000);

                        StorageUtility.TryGetValue(key, KEY_MODIFY_VOLUME_TIMEOUT, 60 * 15 * 1, out ModifyStorageVolumeTimeout);
                        ModifyStorageVolumeTimeout = (ModifyStorageVolumeTimeout == 0) ? (60 * 15 * 1 * 1000) : (ModifyStorageVolumeTimeout * 1000);

                        StorageUtility.TryGetValue(key, KEY_DELETE_VOLUME_TIMEOUT, 60 * 30 * 1, out DeleteStorageVolumeTimeout);
                        DeleteStorageVolumeTimeout = (DeleteStorageVolumeTimeout == 0) ? (60 * 30 * 1 * 1000) : (DeleteStorageVolumeTimeout * 1000);

                        StorageUtility.TryGetValue(key, KEY_EXPOSE_TIMEOUT, 60 * 15 * 1, out ExposePathsTimeout);
                        ExposePathsTimeout = (ExposePathsTimeout == 0) ? (60 * 15 * 1 * 1000) : (ExposePathsTimeout * 1000);

                        StorageUtility.TryGetValue(key, KEY_HIDE_TIMEOUT, 60 * 15 * 1, out HidePathsTimeout);
                        HidePathsTimeout = (HidePathsTimeout == 0) ? (60 * 15 * 1 * 1000) : (HidePathsTimeout * 1000);

                        // LUNReverse is kept exactly as read, with no zero check and no scaling.
                        StorageUtility.TryGetValue(key, KEY_LUN_REVERSE, 1, out LUNReverse);
                    }
                }
            }
            catch 
            {
            }

            // Reload runs even when the SMI-S key is missing or reading it threw.
            Reload();
        }

        public static void Reload()
        {
            // Each key is read in its own try block, so a failure on the second key does not block
            // the shared-flag read.
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(REGISTRY_PATH_EMC))
                {
                    if (key != null)
                    {
                        StorageUtility.TryGetValue(key, KEY_FAILOVER_MODE, 4, out failoverMode);
                        StorageUtility.TryGetValue(key, KEY_INITIATOR_TYPE, 3, out initiatorType);
                    }
                }
            }
            catch { }

            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(REGISTRY_PATH))
                {
                    if (key != null)
                    {
                        // Only 0 turns sharing off; any other value, such as 2, keeps it on. A
                        // missing key leaves the previous value unchanged rather than resetting
                        // it.
                        int flag = 1;
                        StorageUtility.TryGetValue(key, StorageUtility.KEY_DEFAULT_DISKVOLUME_SHARED_FLAG, 1, out flag);
                        if (flag == 0)
                        {
                            defaultDiskVolumeSharedFlag = false;
                        }
                        else
                        {
                            defaultDiskVolumeSharedFlag = true;
                        }
                    }
                }
            }
            catch { }
        }
        #endregion
    }
}
