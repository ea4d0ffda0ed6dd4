/*
 * Checks and converts the values of the update vmproperty command for disks, device slots and NIC
 * band control. SetDiskAllocation and GetDeviceSlotInformation each handle one value or pair.
 * BuildBandControl parses band control entries into policies grouped by NIC number, and
 * MergeNeworkProfile then lays those policies over the virtual machine's NIC profiles. On a
 * refused value the building and merging methods set the command's ParameterError and return false
 * or null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Util
{
    /// <summary>The checks of update vmproperty: disk allocations, device slots, NIC band control.</summary>
    internal partial class Utility
    {
        /// <summary>The most NICs a virtual machine holds (the web connector's MaxNICNumber, by default).</summary>
        public const int MaxNICNumber = 10;

        /// <summary>
        /// The upper bound of a numeric disk share.
        /// </summary>
        private const int maxDiskShare = 99999;

        /// <summary>
        /// The upper bound of a disk limit or reservation.
        /// </summary>
        private const int maxDiskAllocation = 99999;

        /// <summary>
        /// Sets a disk's share (h, n, l or 1 to 99999), limit or reservation (0 to 99999) from
        /// key=value; false, with the command's error, for a value out of range.
        /// </summary>
        public static bool SetDiskAllocation(CommandBase command, StorageProfile profile, string key, string value)
        {
            int number;
            bool valid;
            // The key is compared lower-cased, so "Share" and "SHARE" take the share branch.
            string name = key.ToLower(CultureInfo.InvariantCulture);
            if (name == "share")
            {
                // The letters h, n and l stand for 2000, 1000 and 500, matched ignoring case; a
                // number is taken instead only when it is 1 to 99999.
                var shares = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase) { { "h", 2000 }, { "n", 1000 }, { "l", 500 } };
                valid = shares.TryGetValue(value, out number) || (int.TryParse(value, out number) && number >= 1 && number <= maxDiskShare);
            }
            else
            {
                // Limit and reservation may be 0, unlike a numeric share.
                valid = int.TryParse(value, out number) && number >= 0 && number <= maxDiskAllocation;
            }
            if (!valid)
            {
                command.ParameterError = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, key, value);
                return false;
            }
            // Keys other than share and limit set the reservation.
            if (name == "share")
            {
                profile.Weight = number;
            }
            else if (name == "limit")
            {
                profile.Limit = number;
            }
            else
            {
                profile.Reservation = number;
            }
            return true;
        }

        /// <summary>
        /// The slot of a disk from ctrl ("type:bus", as SCSI:0; AutoDetect or none leaves it to
        /// the server) and position (0 or more); false when either is not of that form.
        /// </summary>
        public static bool GetDeviceSlotInformation(string ctrlValue, string positionValue, Guid vmId, out ControllerType controller, out int busNumber, out int position)
        {
            // These defaults are what the caller gets whenever the method returns false or leaves
            // the slot to the server.
            controller = ControllerType.Unknown;
            busNumber = 0;
            position = 0;
            // With no controller or AutoDetect, a position cannot stand alone, so the result is
            // true only when none was given.
            if (ctrlValue == null || string.Equals(ctrlValue, "AutoDetect", StringComparison.OrdinalIgnoreCase))
            {
                return positionValue == null;
            }
            // The colon is optional, so "SCSI:0" and "SCSI0" both give the name "SCSI" and bus 0.
            Match slot = Regex.Match(ctrlValue, @"^([A-Za-z]+):?(\d+)$");
            // The controller name must be a defined member other than Unknown, and a position of 0
            // or more is required whenever a controller is named.
            return slot.Success
                && Enum.TryParse(slot.Groups[1].Value, true, out controller) && controller != ControllerType.Unknown && Enum.IsDefined(typeof(ControllerType), controller)
                && int.TryParse(slot.Groups[2].Value, out busNumber)
                && positionValue != null && int.TryParse(positionValue, out position) && position >= 0;
        }

        /// <summary>
        /// The band control of NICs, by NIC number, from entries
        /// "nic=n,on|off,type=in|out,ave=a,peak=p,burstsize=b": on takes all three values (1 or
        /// more, peak not under ave), off none; null, with the command's error, otherwise.
        /// </summary>
        public static Dictionary<string, List<TrafficShapingPolicy>> BuildBandControl(string key, CommandBase command, string[] values, char separator)
        {
            var policies = new Dictionary<string, List<TrafficShapingPolicy>>();
            foreach (string entry in GetJoinedStringArrayByComma(values, separator))
            {
                string nic = null;
                bool? on = null;
                var policy = new TrafficShapingPolicy();
                // Holds ave, peak and burstsize for this entry; a repeated name falls to the
                // illegal value branch.
                var bandwidths = new Dictionary<string, long>();
                foreach (string item in entry.Split(separator))
                {
                    string[] pair = item.Split('=');
                    string name = pair[0].ToLower(CultureInfo.InvariantCulture);
                    long number;
                    // A bare on or off is accepted once; a second one has no "=" and fails as a
                    // format error.
                    if (pair.Length == 1 && (name == "on" || name == "off") && on == null)
                    {
                        on = name == "on";
                    }
                    else if (pair.Length != 2 || pair[1].Length == 0)
                    {
                        command.ParameterError = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, key, item);
                        return null;
                    }
                    else if (name == "nic" && nic == null)
                    {
                        nic = pair[1];
                    }
                    else if (name == "type" && (pair[1].ToLower(CultureInfo.InvariantCulture) == "in" || pair[1].ToLower(CultureInfo.InvariantCulture) == "out"))
                    {
                        policy.Type = pair[1].ToLower(CultureInfo.InvariantCulture) == "in" ? TrafficShapingType.In : TrafficShapingType.Out;
                    }
                    else if ((name == "ave" || name == "peak" || name == "burstsize") && !bandwidths.ContainsKey(name) && long.TryParse(pair[1], out number) && number >= 1)
                    {
                        bandwidths[name] = number;
                    }
                    else
                    {
                        command.ParameterError = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, key, item);
                        return null;
                    }
                }
                // Every entry needs a NIC number and on or off; the error names which of the two
                // is missing.
                if (nic == null || on == null)
                {
                    command.ParameterError = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, key + (nic == null ? " nic" : " on/off"));
                    return null;
                }
                // For example "nic=1,on,type=in,ave=100,peak=200" lacks burstsize, so the error
                // lists " burstsize".
                if (on.Value && bandwidths.Count != 3)
                {
                    command.ParameterError = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible,
                        string.Concat(new[] { "ave", "peak", "burstsize" }.Where(name => !bandwidths.ContainsKey(name)).Select(name => " " + name).ToArray()));
                    return null;
                }
                if (!on.Value && bandwidths.Count != 0)
                {
                    command.ParameterError = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, string.Concat(bandwidths.Keys.Select(name => " " + name).ToArray()));
                    return null;
                }
                // peak must not be under ave; ave=200 with peak=100 is refused.
                if (on.Value && bandwidths["peak"] < bandwidths["ave"])
                {
                    command.ParameterError = string.Format(CultureInfo.CurrentCulture, Resource.ComparisonError, "ave", "peak");
                    return null;
                }
                policy.BandControl = on.Value ? BandControlType.ENABLED : BandControlType.DISABLED;
                if (on.Value)
                {
                    policy.AverageBandwidth = bandwidths["ave"];
                    policy.PeakBandwidth = bandwidths["peak"];
                    policy.BurstSize = bandwidths["burstsize"];
                }
                if (!policies.ContainsKey(nic))
                {
                    policies[nic] = new List<TrafficShapingPolicy>();
                }
                // A NIC may take one policy per direction; two in-policies for NIC 1 fail as
                // duplicates, while one in and one out are both kept.
                if (policies[nic].Exists(each => each.Type == policy.Type))
                {
                    command.ParameterError = string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, key, entry);
                    return null;
                }
                policies[nic].Add(policy);
            }
            return policies;
        }

        /// <summary>
        /// The NICs with the band control of each NIC number given in place of their policies of
        /// the same direction (a NIC not otherwise changed is modified); null, with the command's
        /// error, when a number names no NIC.
        /// </summary>
        public static NetworkProfile[] MergeNeworkProfile(string key, CommandBase command, NetworkProfile[] networkProfiles, Dictionary<string, List<TrafficShapingPolicy>> policies)
        {
            networkProfiles = networkProfiles ?? new NetworkProfile[0];
            foreach (KeyValuePair<string, List<TrafficShapingPolicy>> nic in policies)
            {
                // The NIC number is compared as text with the invariant form of IndexId, so "1"
                // matches IndexId 1 but "01" matches nothing.
                NetworkProfile target = networkProfiles.FirstOrDefault(profile => profile.IndexId.ToString(CultureInfo.InvariantCulture) == nic.Key);
                if (target == null)
                {
                    command.ParameterError = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, key + " nic", nic.Key);
                    return null;
                }
                var merged = new TrafficShapingPolicyCollection();
                // The NIC's existing policies keep only the directions not given anew, and the new
                // policies are appended after them.
                foreach (TrafficShapingPolicy policy in target.TrafficShapingPolicies.Where(existing => !nic.Value.Exists(each => each.Type == existing.Type)).Concat(nic.Value))
                {
                    merged.Add(policy);
                }
                target.TrafficShapingPolicies = merged;
                // A NIC already marked for another request keeps it; only an unchanged NIC is
                // marked Modify so the new policies are sent.
                if (target.Request == ProfileRequest.None)
                {
                    target.Request = ProfileRequest.Modify;
                }
            }
            return networkProfiles;
        }
    }
}
