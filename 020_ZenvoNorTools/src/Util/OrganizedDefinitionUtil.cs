/*
 * Turns the OS options of a template command into the custom profile's OS setting and organized
 * definition. SetOrganizedDefinition requires -ostype before any other of these options, checks
 * each given value (OS name and time zone against the management server, product key and license
 * by form), and builds both objects. They are assigned to the profile only after every check
 * passes, so a refused value leaves the profile untouched.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Util
{
    /// <summary>
    /// The OS customisation of a template (create template): -ostype, -osname, -ownername,
    /// -orgname, -timezone, -productkey and -license make the custom profile's OS setting and
    /// organized definition. A name of several words may be given unquoted: the values of an
    /// option are joined with spaces.
    /// </summary>
    internal static class OrganizedDefinitionUtil
    {
        /// <summary>
        /// These options depend on -ostype; giving any of them without it is an error.
        /// </summary>
        private static readonly string[] customOptions = { "-osname", "-ownername", "-orgname", "-timezone", "-productkey", "-license" };

        /// <summary>
        /// Fills profile from the options; without -ostype it is left as it is (no other of
        /// these options may then be given). False, with the message in error, when a value is
        /// refused.
        /// </summary>
        public static bool SetOrganizedDefinition(Dictionary<string, string[]> options, CustomProfile profile, out string error)
        {
            error = null;
            if (!options.ContainsKey("-ostype"))
            {
                // The first of these options present, in array order, is enough to refuse the
                // call.
                string given = customOptions.FirstOrDefault(options.ContainsKey);
                if (given != null)
                {
                    error = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-ostype");
                    return false;
                }
                return true;
            }

            OperatingSystemType osType;
            string typeName = Value(options, "-ostype");
            // The None member and any number or combination that is not a named member are
            // refused.
            if (!Enum.TryParse(typeName, true, out osType) || osType == OperatingSystemType.None || !Enum.IsDefined(typeof(OperatingSystemType), osType))
            {
                error = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-ostype", typeName);
                return false;
            }
            var setting = new OsCustomSetting { OperatingSystemType = osType };
            var definition = new OrganizedDefinition();

            if (options.ContainsKey("-osname"))
            {
                string osName = Value(options, "-osname");
                // The OS name is looked up among the names the server lists for this OS type,
                // ignoring case, and its code is stored rather than the text.
                OsNameInformation info = (Context.Instance.Proxy.EnumerateOsNameInformation(osType) ?? new OsNameInformation[0])
                    .FirstOrDefault(each => string.Equals(each.OsName, osName, StringComparison.OrdinalIgnoreCase));
                if (info == null)
                {
                    error = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-osname", osName);
                    return false;
                }
                setting.OperatingSystemNameCode = info.OsNameCode;
            }
            if (options.ContainsKey("-ownername"))
            {
                definition.Owner = Value(options, "-ownername");
            }
            if (options.ContainsKey("-orgname"))
            {
                definition.Organization = Value(options, "-orgname");
            }
            if (options.ContainsKey("-timezone"))
            {
                string display = Value(options, "-timezone");
                // The time zone is matched by its display text; its numeric code is then stored as
                // an invariant-culture string.
                TimeZoneInformation zone = Context.Instance.Proxy.GetTimeZoneByDisplay(display);
                if (zone == null)
                {
                    error = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-timezone", display);
                    return false;
                }
                definition.TimezoneCustomCode = zone.TimeZoneCode.ToString(CultureInfo.InvariantCulture);
            }
            if (options.ContainsKey("-productkey"))
            {
                string key = Value(options, "-productkey");
                // Five groups of five word characters joined by hyphens, such as
                // "AAAAA-BBBBB-CCCCC-DDDDD-EEEEE"; \w also takes digits and underscores.
                if (!Regex.IsMatch(key, "^\\w{5}(-\\w{5}){4}$"))
                {
                    error = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "-productkey", key);
                    return false;
                }
                definition.ProductId = key;
            }
            if (options.ContainsKey("-license"))
            {
                // "-license <mode> [<connections>]": the connections count of a per-server license.
                string[] values = options["-license"];
                LicenseMode mode;
                int connections = 0;
                // A mode alone leaves connections at 0; a second value must be a plain positive
                // integer, so "perserver 5" yields 5 connections and "perserver 0" is refused.
                if (values.Length < 1 || values.Length > 2 || !Enum.TryParse(values[0], true, out mode) || !Enum.IsDefined(typeof(LicenseMode), mode)
                    || (values.Length == 2 && (!int.TryParse(values[1], NumberStyles.None, CultureInfo.InvariantCulture, out connections) || connections < 1)))
                {
                    error = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-license", string.Join(" ", values));
                    return false;
                }
                definition.LicenseMode = mode;
                definition.MaxConnection = connections;
            }
            // Reached only when every given option passed, so a failure earlier never changes the
            // profile.
            profile.OsCustomSetting = setting;
            profile.OrganizedDefinition = definition;
            return true;
        }

        private static string Value(Dictionary<string, string[]> options, string option)
        {
            // An option's words are joined with single spaces, so an unquoted name given as "My"
            // and "Company" becomes "My Company".
            return string.Join(" ", options[option]);
        }
    }
}
