/*
 * Prints the server's license summary to the console. ShowLicenseInfo fetches the summary through
 * the proxy and throws when none is registered. It then builds three tables: base edition fields
 * (only when the Base flag is set), hardware license counts grouped by hardware type, and OS
 * license counts grouped by OS type. Entries that share a type have their Managed and Used values
 * summed into "Available" and "Used". ShowBaseLicenseInfo and ShowOptionLicenseInfo then print an
 * edition section followed by a target section, and the target section is skipped when both
 * groupings are empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Model;
using System.Management;

namespace ZenvoNor.Tools.Control
{
    [Command("show license",
        Help = "COMMANDShowLicense",
        Description = "TargetShowLicense")]
    [CommandConstants(MaxParamNumber = 0)]
    [Command("ls license", Alias = "show license")]
    [Command("lslicense", Alias = "show license")]
    [Command("showlicense", Alias = "show license")]
    internal class ShowLicense : CommandBase
    {
        protected override string Invoke()
        {
            #region DEBUG
            Logger.StartMessage();
            #endregion
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;

            // == Show License Summary.
            ShowLicenseInfo(proxy);

            #region DEBUG
            Logger.CompleteMessage();
            #endregion
            return null;
        }

        /// <summary>
        /// Show license summary.
        /// </summary>
        /// <param name="proxy">of UniversalConnectorServerClient</param>
        private void ShowLicenseInfo(UniversalConnectorServerClient proxy)
        {
            #region DEBUG
            Logger.StartMessage();
            #endregion

            License license = proxy.GetLicenseSummary();
            // With no summary returned, the command fails with NotRegistered instead of printing
            // empty sections.
            if (license == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotRegistered));
            }

            Dictionary<string, string> baseLicenseInfo = new Dictionary<string, string>();
            Dictionary<OperatingSystemType, Dictionary<string, int>> optionLicenseInfo = new Dictionary<OperatingSystemType, Dictionary<string, int>>();
            Dictionary<HardwareLicense, Dictionary<string, int>> hardwareLicenseInfo = new Dictionary<HardwareLicense, Dictionary<string, int>>();

            // == Integrity of base product license.
            if (((license.Option) & OptionLicenses.Base) == OptionLicenses.Base)
            {
                // Filled only when the Option flags include Base. Otherwise the edition header
                // still prints but with no rows.
                baseLicenseInfo.Add("Edition", license.EditionName);
                baseLicenseInfo.Add("Version", license.Version);
                baseLicenseInfo.Add("Option", license.OptionName);
                // DateTime.MaxValue marks an unlimited license and prints as an empty value. Any
                // other date uses the current culture's short date pattern.
                baseLicenseInfo.Add("Expiration Date", string.Format((license.Limit == DateTime.MaxValue) ? "" : license.Limit.ToString("d")));

            }

            // == Set Hardware License
            if (license.HWInfo != null && license.HWInfo.Count > 0)
            {
                foreach (LicenseHW os in license.HWInfo.Values)
                {
                    // Counts for repeated hardware types are added together, e.g. two VmsSocket
                    // entries with Managed 4 and 2 and Used 1 and 1 give Available 6 and Used 2.
                    if (hardwareLicenseInfo.ContainsKey(os.HWType))
                    {
                        hardwareLicenseInfo[os.HWType]["Available"] += os.Managed;
                        hardwareLicenseInfo[os.HWType]["Used"] += os.Used;
                    }
                    else
                    {
                        Dictionary<string, int> temp = new Dictionary<string, int>();
                        temp.Add("Available", os.Managed);
                        temp.Add("Used", os.Used);
                        hardwareLicenseInfo.Add(os.HWType, temp);
                    }
                }
            }

            // == Set Option License
            if (license.OSInfo != null && license.OSInfo.Count > 0)
            {
                foreach (LicenseOS os in license.OSInfo.Values)
                {
                    // Entries whose OSType is 0 are left out of the output entirely.
                    if (os.OSType != 0)
                    {
                        if (optionLicenseInfo.ContainsKey(os.OSType))
                        {
                            optionLicenseInfo[os.OSType]["Available"] += os.Managed;
                            optionLicenseInfo[os.OSType]["Used"] += os.Used;
                        }
                        else
                        {
                            Dictionary<string, int> temp = new Dictionary<string, int>();
                            temp.Add("Available", os.Managed);
                            temp.Add("Used", os.Used);
                            optionLicenseInfo.Add(os.OSType, temp);
                        }
                    }
                }
            }

            // The base section always prints first, and the target section follows it.
            ShowBaseLicenseInfo(baseLicenseInfo);
            ShowOptionLicenseInfo(hardwareLicenseInfo, optionLicenseInfo);

            #region DEBUG
            Logger.CompleteMessage();
            #endregion
        }

        private void ShowBaseLicenseInfo(Dictionary<string, string> baseLicenseInfo)
        {
            Console.WriteLine("[Edition Information]");
            
            foreach (string key in baseLicenseInfo.Keys)
            {
                // Each row is two spaces (width 2), a space, the key left-aligned to 25
                // characters, then " : " and the value, which lines the colons up in one column.
                Console.WriteLine(string.Format("{0, 2} {1, -25} {2} {3}",
                    " ",
                    key,
                    ":",
                    baseLicenseInfo[key]));
            }
        }
        /// <summary>
        /// Show Option license information.
        /// </summary>
        /// <param name="hardwareLicenseInfo">Dictionary object of hardware license.</param>
        /// <param name="optionLicenseInfo">Dictionary object of os license.</param>
        private void ShowOptionLicenseInfo(Dictionary<HardwareLicense, Dictionary<string, int>> hardwareLicenseInfo, Dictionary<OperatingSystemType, Dictionary<string, int>> optionLicenseInfo)
        {   
            // The target header is omitted only when both groupings are empty; if either has
            // entries, the header and all entries print.
            if ((hardwareLicenseInfo == null || hardwareLicenseInfo.Count == 0 || hardwareLicenseInfo.Keys.Count == 0) &&
                (optionLicenseInfo == null || optionLicenseInfo.Count == 0 || optionLicenseInfo.Keys.Count == 0))
            {
                return;
            }

            Console.WriteLine();
            Console.WriteLine("[Target OS License]");

            foreach (HardwareLicense hwLicese in hardwareLicenseInfo.Keys)
            {
                // Hardware entries print before OS entries. A hardware type not mapped by
                // GetHWLicenseType prints an empty Type.
                Console.WriteLine("     Type                    : " + GetHWLicenseType(hwLicese));
                Console.WriteLine("     Available               : " + hardwareLicenseInfo[hwLicese]["Available"].ToString());
                Console.WriteLine("     Used                    : " + hardwareLicenseInfo[hwLicese]["Used"].ToString());
                Console.WriteLine();
            }

            foreach (OperatingSystemType osType in optionLicenseInfo.Keys)
            {
                Console.WriteLine("     Type                    : " + GetOSType(osType));
                Console.WriteLine("     Available               : " + optionLicenseInfo[osType]["Available"].ToString());
                Console.WriteLine("     Used                    : " + optionLicenseInfo[osType]["Used"].ToString());
                Console.WriteLine();
            }
        }

        /// <summary>
        /// Maps three hardware license types to display labels and returns an empty string for any
        /// other value.
        /// </summary>
        private string GetHWLicenseType(HardwareLicense hwLicense)
        {
            switch (hwLicense)
            {
                case HardwareLicense.VmsSocket:
                    return "VM Host Socket";
                case HardwareLicense.SoftwareLoadBalancer:
                    return "Network Appliance Control";
                case HardwareLicense.DiffClone:
                    return "Diff Clone";
                default:
                    return string.Empty;
            }
        }
            
        private string GetOSType(OperatingSystemType osType)
        {
            // Any value that includes WindowsServer, Linux or WindowsClient prints as "Target",
            // even when combined with other bits. Any other value prints its enum name.
            if ((osType & (OperatingSystemType.WindowsServer | OperatingSystemType.Linux | OperatingSystemType.WindowsClient)) != 0)
            {
                return "Target";
            }
            return osType.ToString();
        }
    }
}
