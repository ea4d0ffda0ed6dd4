using System;
using Microsoft.Win32;

namespace ZenvoNor.Provider.Storage
{
    /// <summary>Helpers the storage providers share: their registry settings.</summary>
    public static class StorageUtility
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
    }
}
