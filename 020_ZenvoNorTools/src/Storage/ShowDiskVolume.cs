/*
 * Implements the "show diskvolume" command, which prints the profiles of a disk array's volumes or
 * of one volume chosen by number or name. ParseParams checks the single array name and the options
 * and turns them into fields: the volume selector, the serial number, showMode, and the IOPS
 * option dictionary with its extra header columns. Invoke depends on those fields. It resolves the
 * array, picks the volume identifier, and fetches profiles from the proxy, using the extended call
 * when -iops was given. It then hands each profile to ShowUtility.ShowData, in CSV form or in
 * vertical form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Tools.Util;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;

namespace ZenvoNor.Tools.Storage
{
    [CommandAttribute("show diskvolume", Help = "COMMANDShowDiskVolumeProfile", Description = "TargetShowDiskVolumeProfile")]
    [CommandAttribute("showdiskvolume", Alias = "show diskvolume")]
    [CommandConstants(MinParamNumber = 1, Options = new string[] {"-num","-name","-serialno","-vertical","-iops"  })]
    class ShowDiskVolume : CommandBase
    {
        string diskArrayName = "";

        private System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;

        string serialNum = "";
        // -1 means no number selector. -num accepts only values from 0 upward, so -1 never
        // collides with a requested number.
        int diskvolumeNum = -1;
        string diskvolumeName;
        // CSV by default. -vertical sets it to an empty string, which selects the vertical layout.
        string showMode = ShowUtility.showMode_CSV;

        // Stays null unless -iops is given. Null makes Invoke call GetDiskVolumeProfile; otherwise
        // GetDiskVolumeProfileEx receives this dictionary.
        private Dictionary<string, object> option;

        // Extra IOPS columns appended to every header, empty without -iops.
        private List<string> iopsHeaderList = new List<string>();

        /// <summary>
        /// Parse given array
        /// </summary>
        /// <param name="args">Array of strings to parse</param>
        /// <returns>
        /// True when processing succceed
        /// When an empty array or null is given, invalid arguments are treated as default
        /// then return true.
        /// </returns>
        protected override bool ParseParams(string[] args)
        {
            // Mandatory item: Target.  
            if (CommandParams.Length != 1)
            {
                // Exactly one positional argument, the disk array name, is required.
                ParameterCheckErrorString = string.Format(culture, Resource.ParameterNumberError);
                return false;
            }
            diskArrayName = CommandParams[0];
            if (String.IsNullOrEmpty(diskArrayName))
            {
                ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "DiskArrayName");
                return false;
            }

            // -num and -name exclude each other. -num must be exactly one value that int.TryParse
            // accepts and that is not negative; for example "3" passes and "abc" fails.
            if (this.OptionParamTable.ContainsKey("-num"))
            {
                if (this.OptionParamTable.ContainsKey("-name"))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.NotSpecifyWith, "-num", "-name");
                    return false;
                }
                if (OptionParamTable["-num"].Length == 0 || String.IsNullOrEmpty(OptionParamTable["-num"][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-num");
                    return false;
                }
                if (OptionParamTable["-num"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, "-num", OptionParamTable["-num"][1]);
                    return false;
                }
                if (!int.TryParse(OptionParamTable["-num"][0], out diskvolumeNum))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, "-num", OptionParamTable["-num"][0]);
                    return false;
                }
                if (diskvolumeNum < 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, "-num", diskvolumeNum);
                    return false;
                }
            }
            if (this.OptionParamTable.ContainsKey("-name"))
            {
                // -name must carry exactly one non-empty value. How it is matched depends on the
                // array type checked in Invoke.
                if (OptionParamTable["-name"].Length == 0 || String.IsNullOrEmpty(OptionParamTable["-name"][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-name");
                    return false;
                }
                if (OptionParamTable["-name"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, "-name", OptionParamTable["-name"][1]);
                    return false;
                }
                diskvolumeName = OptionParamTable["-name"][0];
            }
            if (this.OptionParamTable.ContainsKey("-vertical"))
            {
                // -vertical takes no value.
                if (OptionParamTable["-vertical"].Length != 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.ParameterNumberError);
                    return false;
                }
                showMode = "";
            }
            if (this.OptionParamTable.ContainsKey("-serialno"))
            {
                // -serialno must carry exactly one non-empty value, which narrows the array lookup
                // by name.
                if (OptionParamTable["-serialno"].Length == 0 || String.IsNullOrEmpty(OptionParamTable["-serialno"][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-serialno");
                    return false;
                }
                if (OptionParamTable["-serialno"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, "-serialno", OptionParamTable["-serialno"][1]);
                    return false;
                }
                serialNum = OptionParamTable["-serialno"][0];
            }

            if (this.OptionParamTable.ContainsKey("-iops"))
            {
                // -iops is a switch. It requests IOPS data through the "IOPS" key and adds the
                // three ShowUtility IOPS columns to the header.
                if (OptionParamTable["-iops"].Length > 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, "-iops", OptionParamTable["-iops"][0]);
                    return false;
                }

                option = new Dictionary<string, object>();
                option.Add("IOPS", null);
                iopsHeaderList.AddRange(new string[] {
                    ShowUtility.csvType_VolumeIOPSLimit, ShowUtility.csvType_VolumeIOPSReservation, ShowUtility.csvType_VolumeIOPSLimitControlReport });
            }
            return true;
        }

        /// <summary>
        /// Invoke command processing
        /// </summary>
        /// <returns>
        /// Message for output.
        /// When null is returned, nothing to output.
        /// </returns>
        protected override string Invoke()
        {
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;
            int count = 0;
            // count receives the number of arrays matching the name and serial number. No match or
            // more than one match is rejected.
            DiskArray diskArray = Util.StorageUtility.GetDiskArrayByName(diskArrayName, serialNum, ref count);
            if (diskArray == null)
            {
                throw new ArgumentException(string.Format(culture, Resource.NotFound, "DiskArrayName", diskArrayName));
            }
            if (count > 1)
            {
                throw new ArgumentException(string.Format(culture, Resource.DuplicateHit2, "DiskArrayName", diskArrayName));
            }

            ManagerType type = Util.Utility.GetStorageTypeByDiskArry(diskArray);
            StringComparison ignoreCase = StringComparison.CurrentCultureIgnoreCase;
            // For NetAppStorage and SmisService arrays, the -num selector is discarded and -name
            // matching becomes case-sensitive. Other types compare names ignoring case in the
            // current culture. On those two types, -num alone leaves no selector and the volume id
            // stays Guid.Empty.
            if (type == ManagerType.NetAppStorage || type == ManagerType.SmisService)
            {
                diskvolumeNum = -1;
                ignoreCase = StringComparison.CurrentCulture;
            }

            Guid diskvolumeId = Guid.Empty;
            if (diskvolumeNum != -1 || !String.IsNullOrEmpty(diskvolumeName))
            {
                // The loop does not stop at a match, so when several volumes match, the last one
                // wins.
                foreach (DiskVolume selectVolume in Util.StorageUtility.EnumerateDiskVolumeByDiskArrayId(diskArray.Identifier))
                {
                    if (diskvolumeNum != -1 && diskvolumeNum != selectVolume.Number)
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(diskvolumeName) && !diskvolumeName.Equals(selectVolume.Name, ignoreCase))
                    {
                        continue;
                    }
                    diskvolumeId = selectVolume.Identifier;
                }

                // Nothing matched. The error shows the requested name, or the number when no name
                // was given.
                if (diskvolumeId == Guid.Empty)
                {
                    throw new ArgumentException(string.Format(culture, Resource.NotFound, "DiskVolume", String.IsNullOrEmpty(diskvolumeName) ? diskvolumeNum.ToString() : diskvolumeName));
                }
            }

            // diskvolumeId is Guid.Empty when no selector applies and is passed to the proxy
            // unchanged. An empty result is reported as an error.
            List<StorageProfile> volumeProfiles = new List<StorageProfile>(
                (option == null) ? proxy.GetDiskVolumeProfile(diskArray.Identifier, diskvolumeId) : proxy.GetDiskVolumeProfileEx(diskArray.Identifier, diskvolumeId, option));
            if (volumeProfiles.Count <= 0)
            {
                throw new ArgumentException(string.Format(culture, Resource.NoMoreData));
            }

            int num = 1;
            string noun = "DiskVolume";
            List<string> header = null;
            List<string> headerWithProfile = new List<string>() { ShowUtility.csvMode_DiskVolume };

            // CSV prints one header before the rows. It always includes the thin-disk, tag and
            // extended-unique-id sections plus any IOPS columns, and is reused for every row.
            if (showMode == ShowUtility.showMode_CSV)
            {
                headerWithProfile.Add(ShowUtility.csvMode_ThinDisk);
                headerWithProfile.Add(ShowUtility.csvMode_Tag);
                headerWithProfile.Add(ShowUtility.csvMode_ExtendedUniqueId);
                header = ShowUtility.GetFormatHeader(null, ElementType.DiskVolume, headerWithProfile);
                header.AddRange(iopsHeaderList);
                ShowUtility.ShowFormatHeader(header);
            }

            // Row labels are "DiskVolume-" followed by num, formatted with the format
            // GetShowLengthFormat returns for the profile count.
            string format = ShowUtility.GetShowLengthFormat(volumeProfiles.Count);
            foreach (StorageProfile info in volumeProfiles)
            {
                string name = noun + "-" + String.Format(format, num);

                Dictionary<string, string> profileValue = ShowUtility.GetDiskVolumeProfileInfo(info, option);
                // The vertical layout rebuilds the header for each volume, so the thin-disk
                // section appears only for volumes that IsThinDiskVolume accepts.
                if (showMode != ShowUtility.showMode_CSV)
                {
                    List<string> data = new List<string>() { ShowUtility.csvMode_DiskVolume };
                    if (ShowUtility.IsThinDiskVolume(info))
                    {
                        data.Add(ShowUtility.csvMode_ThinDisk);
                    }
                    data.Add(ShowUtility.csvMode_Tag);
                    data.Add(ShowUtility.csvMode_ExtendedUniqueId);

                    header = ShowUtility.GetFormatHeader(null, ElementType.DiskVolume, data);
                    header.AddRange(iopsHeaderList);
                }
                ShowUtility.ShowData(showMode, profileValue, header, name);
                num++;
            }

            return null;
        }
    }
}
