using System;
using System.IO;

namespace PatchSetup
{
    /// <summary>
    /// Reads and sets a Windows service's start type (the Start value of its key under
    /// HKLM\SYSTEM\CurrentControlSet\Services: 2 automatic, 3 manual, 4 disabled).
    /// </summary>
    internal class ServiceConfigurator
    {
        private const string regServicesPath = @"SYSTEM\CurrentControlSet\Services";

        /// <summary>
        /// The start type, or -1 when the service is not installed.
        /// </summary>
        internal int GetServiceInfo(string serviceName)
        {
            object start = Common.ReadValue(Path.Combine(regServicesPath, serviceName), "Start", true);
            return (start == null) ? -1 : Convert.ToInt32(start);
        }

        /// <summary>
        /// Sets the start type read by GetServiceInfo; -1 (not installed then) changes nothing.
        /// </summary>
        internal void ChangeStartType(string serviceName, int startType)
        {
            if (startType < 0)
            {
                return;
            }
            Common.WriteValue(Path.Combine(regServicesPath, serviceName), "Start", startType, true);
        }
    }
}
