/*
 * Deletes one disk volume on a named disk array, chosen by either its number or its name.
 * ParseParams requires exactly one positional argument, the array name, and exactly one of -num or
 * -name, with an optional -serialno to disambiguate the array. Invoke resolves the array, scans
 * its volumes for the first match, logs what it found and asks the proxy to delete that single
 * volume by identifier.
 */
using System;
using System.Globalization;
using ZenvoNor;
using ZenvoNor.Model;
using Proxy = global::UniversalConnectorServerClient;

namespace ZenvoNor.Tools.Storage
{
    [Command("delete diskvolume", Help = "COMMANDDeleteDiskVolume", Description = "TargetDeleteDiskVolume")]
    [Command("deletediskvolume", Alias = "delete diskvolume")]
    [CommandConstants(MinParamNumber = 2, Options = new string[] {
        "-num",
        "-name",
        "-serialno"
    })]
    internal class DeleteDiskVolume : CommandBase
    {
        #region flag
        private string diskArrayName = "";
        private int diskvolumeNum = -1;
        private string diskvolumeName = "";
        private string serialNum = "";

        System.Globalization.CultureInfo culture =
            System.Globalization.CultureInfo.CurrentCulture;
        #endregion flag

        protected override bool ParseParams(string[] args)
        {
            // Only the disk array name is positional here.
            if (this.CommandParams.Length != 1)
            {
                ParameterCheckErrorString = string.Format(culture, Resource.ParameterNumberError);
                return false;
            }
            diskArrayName = CommandParams[0];

            if (String.IsNullOrEmpty(diskArrayName))
            {
                ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "DiskArrayName");
                return false;
            }
            // -num <DISKVOLUME_NUM> || -name <DISKVOLUME_NAME>
            if (OptionParamTable.Count <= 0 || (!OptionParamTable.ContainsKey("-num") &&
                !OptionParamTable.ContainsKey("-name")))
            {
                ParameterCheckErrorString = string.Format(culture, Resource.SpecifiedError, "-num", "-name");
                return false;
            }

            // -num and -name are mutually exclusive, so a volume is always matched by exactly one
            // of them.
            if (OptionParamTable.ContainsKey("-num"))
            {
                if (OptionParamTable.ContainsKey("-name"))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.NotSpecifyWith, "-num", "-name");
                    return false;
                }

                if (OptionParamTable["-num"].Length == 0 ||
                    String.IsNullOrEmpty(OptionParamTable["-num"][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-num");
                    return false;
                }

                if (OptionParamTable["-num"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-num", OptionParamTable["-num"][1]);
                    return false;
                }

                if (!Int32.TryParse(OptionParamTable["-num"][0], out this.diskvolumeNum))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-num", OptionParamTable["-num"][0]);
                    return false;
                }

                // Negative numbers are rejected, which keeps -1 free to mean "no number given".
                if (this.diskvolumeNum < 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-num", this.diskvolumeNum);
                    return false;
                }
            }

            if (OptionParamTable.ContainsKey("-name"))
            {
                if (OptionParamTable["-name"].Length == 0 ||
                    String.IsNullOrEmpty(OptionParamTable["-name"][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-name");
                    return false;
                }

                if (OptionParamTable["-name"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-name", OptionParamTable["-name"][1]);
                    return false;
                }

                this.diskvolumeName = OptionParamTable["-name"][0];
            }

            // -serialno narrows the array lookup when several arrays share a name.
            if (OptionParamTable.ContainsKey("-serialno"))
            {
                if (OptionParamTable["-serialno"].Length == 0 ||
                    String.IsNullOrEmpty(OptionParamTable["-serialno"][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-serialno");
                    return false;
                }

                if (OptionParamTable["-serialno"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-serialno", OptionParamTable["-serialno"][1]);
                    return false;
                }

                serialNum = OptionParamTable["-serialno"][0];
            }
            return true;
        }

        // Throws ArgumentException when the array is missing, ambiguous or does not allow -num, or
        // when no volume matches. Otherwise it returns the proxy's result.
        protected override string Invoke()
        {
            Proxy proxy = Context.Instance.Proxy;

            int count = 0;

            DiskArray diskarray =
                ZenvoNor.Tools.Util.StorageUtility.GetDiskArrayByName(diskArrayName, serialNum, ref count);

            if (diskarray == null)
            {
                throw new ArgumentException(
                    string.Format(culture, Resource.NotFound, "DiskArrayName", diskArrayName));
            }

            if (count > 1)
            {
                throw new ArgumentException(string.Format(culture, Resource.DuplicateHit2, "DiskArrayName", diskArrayName));
            }

            ManagerType storageType =
                ZenvoNor.Tools.Util.Utility.GetStorageTypeByDiskArry(diskarray);

            // NetApp and SMI-S storage do not accept -num, so volumes on those arrays can only be
            // deleted by name.
            if (storageType == ManagerType.NetAppStorage || storageType == ManagerType.SmisService)
            {
                if (diskvolumeNum != -1)
                {
                    throw new ArgumentException(string.Format(culture, Resource.NotSpecify, "-num"));
                }
            }

            // Names match case-insensitively by default but case-sensitively on NetApp and SMI-S
            // storage. For example, "Vol1" finds "vol1" only on other storage types.
            StringComparison strcmpResolver = StringComparison.CurrentCultureIgnoreCase;

            if (storageType == ManagerType.NetAppStorage || storageType == ManagerType.SmisService)
            {
                strcmpResolver = StringComparison.CurrentCulture;
            }

            DiskVolume diskvolume = null;

            // The number test passes for every volume when the number is -1, and the name test
            // passes for every volume when the name is empty. The first volume that passes both is
            // taken.
            foreach (DiskVolume dv in ZenvoNor.Tools.Util.StorageUtility.EnumerateDiskVolumeByDiskArrayId(diskarray.Identifier))
            {
                if (diskvolumeNum == -1 || diskvolumeNum == dv.Number)
                {
                    if (String.IsNullOrEmpty(this.diskvolumeName) || this.diskvolumeName.Equals(dv.Name, strcmpResolver))
                    {
                        diskvolume = dv;
                        break;
                    }
                }
            }
            // The error reports the name when one was given and the number otherwise.
            if (diskvolume == null)
            {
                throw new ArgumentException(string.Format(culture, Resource.NotFound, "DiskVolume",
                    string.IsNullOrEmpty(this.diskvolumeName) ? this.diskvolumeNum.ToString() : this.diskvolumeName));
            }

            string disContents = string.Format(culture, "DiskArray Id: {0}, DiskArray Name : {1}",
                diskarray.Identifier, string.IsNullOrEmpty(diskarray.Name) ? "":diskarray.Name);

            var disName = string.Format(culture, "DiskVolume Name : {0}, DiskVolumeNumber : {1}",
                string.IsNullOrEmpty(diskvolume.Name) ? "" : diskvolume.Name, diskvolume.Number.ToString());

            string message = string.Format(culture, "{0}, {1}", disContents, disName);

            Logger.DebugLogging(message, "Delete DiskVolume");
            // Only the one matched volume's identifier is sent, wrapped in a one-element array.
            string result = proxy.DeleteDiskVolume(diskarray.Identifier, new Guid[] { diskvolume.Identifier });
            return result;
        }
    }
}
