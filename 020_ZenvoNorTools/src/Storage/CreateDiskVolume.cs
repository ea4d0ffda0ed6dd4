/*
 * Checks the arguments of the create diskvolume command, then builds a StorageProfile from them
 * and sends it through the connector proxy. ParseParams runs first and fills the fields in the
 * flag region. Invoke reads only those fields, so it depends on a successful parse. The positional
 * arguments choose the mode. A disk array name plus a pool id targets that pool. A disk array name
 * alone, or no argument at all, selects pools by -pooltag instead. When an array is named, Invoke
 * looks it up and applies per-storage-type rules before it sends the request. Without one, the
 * profile carries no target identifier.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor;
using ZenvoNor.Model;
using Proxy = global::UniversalConnectorServerClient;

namespace ZenvoNor.Tools.Storage
{
    /// <summary>
    /// Two command spellings map to this class, and the second is declared as an alias of the
    /// first. The Options list names every option that ParseParams reads.
    /// </summary>
    [Command("create diskvolume", Help = "COMMANDCreateDiskVolume", Description = "TargetCreateDiskVolume")]
    [Command("creatediskvolume", Alias = "create diskvolume")]
    [CommandConstants(MinParamNumber = 2, Options = new string[] {
        "-num",
        "-name", 
        "-capacity", 
        "-type",
        "-serialno",
        "-snapshot",
        "-thin",
        "-thick",
        "-shared",
        "-unshared",
        "-pooltag",
        "-iops"
    })]
    internal class CreateDiskVolume : CommandBase
    {
        #region flag
        // An empty string means no disk array was given. Several options compare against "" to
        // reject themselves in that case.
        private string diskArrayName = "";
        private string poolId = "";
        // Holds the -capacity value after ParseParams multiplies it by 1024. It is passed
        // unchanged as profile.Size.
        private Int32 mbCapacity = 1;
        // -1 means -num was not given. Invoke and the log message treat -1 as "not set".
        private int diskvolumeNum = -1;
        private string diskvolumeName;
        private string serialNum = "";
        // True when fewer than two positional arguments are given. The pool is then chosen by
        // -pooltag values rather than by a pool id.
        private bool createByTag = false;
        // True whenever -iops was present and parsed. isIOPSSpecDetail is set only when all three
        // -iops values were supplied.
        private bool isSetIOPS = false;
        private bool isIOPSSpecDetail = false;
        // A limit or reservation of 0 stands for "none" and later turns the matching Enable flag
        // to False.
        private int limit;
        private int reservation;
        private bool limitReport;

        private System.Globalization.CultureInfo culture =
            System.Globalization.CultureInfo.CurrentCulture;

        // Used when -type is omitted.
        private DiskType ldType = DiskType.LX;

        // -1 means no -snapshot. Otherwise the value is in the range 0 to 100.
        private int snapshot = -1;

        // Null means neither -thin nor -thick was given, so DiskType keeps only its base type.
        private bool? isThin;

        // Null means neither -shared nor -unshared was given, so no shared flag is sent.
        private bool? isShared;

        // The distinct, non-empty pool tags joined by single spaces.
        private string tagString = "";

        #endregion flag

        // Returns false at the first broken rule and sets ParameterCheckErrorString. Fields
        // assigned before that point keep their values.
        protected override bool ParseParams(string[] args)
        {
            if (this.CommandParams.Length > 2)
            {
                ParameterCheckErrorString = string.Format(culture, Resource.ParameterNumberError);
                return false;
            }

            // With no positional argument the command is in tag mode. -serialno is rejected
            // because it only narrows the lookup of a named array.
            if (this.CommandParams.Length == 0)
            {
                this.createByTag = true;
                if (OptionParamTable.ContainsKey("-serialno"))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.NotSpecify, "-serialno");
                    return false;
                }
            }
            else
            {
                // One argument (an array only) means tag mode, and two arguments (an array and a
                // pool id) mean pool-id mode.
                this.createByTag = (CommandParams.Length == 1);
                diskArrayName = CommandParams[0];

                if (String.IsNullOrEmpty(diskArrayName))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "DiskArrayName");
                    return false;
                }

                // -serialno must carry exactly one non-empty value. It is used only to tell apart
                // arrays that share a name.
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

                if (CommandParams.Length == 2)
                {
                    poolId = CommandParams[1];

                    if (String.IsNullOrEmpty(poolId))
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "PoolId");
                        return false;
                    }

                    // A pool id and -pooltag both select the pool, so they cannot be combined.
                    if (OptionParamTable.ContainsKey("-pooltag"))
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.NotSpecify, "-pooltag");
                        return false;
                    }
                }
            }

            if (this.createByTag)
            {
                if (!OptionParamTable.ContainsKey("-pooltag"))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "-pooltag");
                    return false;
                }

                // Empty tags are skipped and repeats are dropped, keeping first-seen order. For
                // example, "-pooltag a b a" yields the tag string "a b".
                List<String> tmpPoolTags = new List<string>();
                foreach (string pooltag in OptionParamTable["-pooltag"])
                {
                    if (!String.IsNullOrEmpty(pooltag) && !tmpPoolTags.Contains(pooltag))
                    {
                        tmpPoolTags.Add(pooltag);
                    }
                }

                if (tmpPoolTags.Count == 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-pooltag");
                    return false;
                }

                this.tagString = String.Join(" ", tmpPoolTags);
            }

            // -capacity <Size>
            if (OptionParamTable == null || OptionParamTable.Count <= 0 ||
                !OptionParamTable.ContainsKey("-capacity"))
            {
                ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "-capacity");
                return false;
            }

            // Every single-valued option here follows the same pattern: no value or an empty first
            // value gives OptionError, and a second value is reported as invalid.
            if (OptionParamTable["-capacity"].Length == 0 ||
                String.IsNullOrEmpty(OptionParamTable["-capacity"][0]))
            {
                ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-capacity");
                return false;
            }

            if (OptionParamTable["-capacity"].Length > 1)
            {
                ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                    "-capacity", OptionParamTable["-capacity"][1]);
                return false;
            }

            {
                int size = 0;
                if (!Int32.TryParse(OptionParamTable["-capacity"][0], out size))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-capacity", OptionParamTable["-capacity"][0]);
                    return false;
                }

                // Zero and negative sizes are rejected before scaling.
                if (size < 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-capacity", size);
                    return false;
                }

                try
                {
                    // The checked multiply turns an overflow into an error. For example, 10
                    // becomes 10240 and 2097151 becomes 2147482624, but 2097152 exceeds
                    // Int32.MaxValue and is rejected.
                    this.mbCapacity = checked(size * 1024);
                }
                catch (OverflowException)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-capacity", size);
                    return false;
                }
            }

            //  -num <DISKVOLUME_NUM>
            if (OptionParamTable.ContainsKey("-num"))
            {
                // -num, -type and -snapshot each require a disk array name. Without an array they
                // produce NotSpecify.
                if (this.diskArrayName == "")
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.NotSpecify, "-num");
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

                if (this.diskvolumeNum < 0 || this.diskvolumeNum > int.MaxValue)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-num", this.diskvolumeNum);
                    return false;
                }
            }

            // -name <DISKVOLUME_NAME>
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
            else if (this.diskArrayName == "")
            {
                // -name is mandatory only when no disk array is given. With an array it may be
                // omitted here, although Invoke still demands it for NetApp storage.
                ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "-name");
                return false;
            }

            // -type <DISKVOLUME_TYPE>
            if (OptionParamTable.ContainsKey("-type"))
            {
                if (this.diskArrayName == "")
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.NotSpecify, "-type");
                    return false;
                }

                if (OptionParamTable["-type"].Length == 0 ||
                    String.IsNullOrEmpty(OptionParamTable["-type"][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-type");
                    return false;
                }

                if (OptionParamTable["-type"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-type", OptionParamTable["-type"][1]);
                    return false;
                }

                // The type is compared case-insensitively through ToUpper, so "wg" selects WG. Any
                // value other than WN, WG or LX is an IllegalValueError.
                if (OptionParamTable["-type"][0].ToUpper() == "WN")
                {
                    this.ldType = DiskType.WN;
                }
                else if (OptionParamTable["-type"][0].ToUpper() == "WG")
                {
                    this.ldType = DiskType.WG;
                }
                else if (OptionParamTable["-type"][0].ToUpper() == "LX")
                {
                    this.ldType = DiskType.LX;
                }
                else
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError,
                        "-type", OptionParamTable["-type"][0]);
                    return false;
                }
            }

            if (OptionParamTable.ContainsKey("-snapshot"))
            {
                if (this.diskArrayName == "")
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.NotSpecify, "-snapshot");
                    return false;
                }

                if (OptionParamTable["-snapshot"].Length == 0 ||
                    String.IsNullOrEmpty(OptionParamTable["-snapshot"][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-snapshot");
                    return false;
                }

                if (OptionParamTable["-snapshot"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-snapshot", OptionParamTable["-snapshot"][1]);
                    return false;
                }

                bool parseResult = Int32.TryParse(OptionParamTable["-snapshot"][0], out this.snapshot);
                if (!parseResult)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError,
                        "-snapshot", OptionParamTable["-snapshot"][0]);
                    return false;
                }

                // The bounds are inclusive, so 0 and 100 are both accepted.
                if (this.snapshot < 0 || this.snapshot > 100)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError,
                        "-snapshot", OptionParamTable["-snapshot"][0]);
                    return false;
                }
            }

            // -thin and -thick are refused in tag mode, which includes the single-argument form
            // with an array. They exclude each other and take no values.
            if (OptionParamTable.ContainsKey("-thin") ||
                OptionParamTable.ContainsKey("-thick"))
            {
                if (createByTag)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.NotSpecify, "-thin/-thick");
                    return false;
                }

                if (OptionParamTable.ContainsKey("-thin") && OptionParamTable.ContainsKey("-thick"))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.CombinationError,
                        "-thin", "-thick");
                    return false;
                }

                if (OptionParamTable.ContainsKey("-thin") && OptionParamTable["-thin"].Length > 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-thin", OptionParamTable["-thin"][0]);
                    return false;
                }

                if (OptionParamTable.ContainsKey("-thick") && OptionParamTable["-thick"].Length > 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-thick", OptionParamTable["-thick"][0]);
                    return false;
                }

                if (OptionParamTable.ContainsKey("-thin"))
                {
                    this.isThin = true;
                }
                else
                {
                    this.isThin = false;
                }
            }

            // -shared and -unshared are allowed in every mode. They exclude each other and take no
            // values.
            if (OptionParamTable.ContainsKey("-shared") || OptionParamTable.ContainsKey("-unshared"))
            {
                if (OptionParamTable.ContainsKey("-shared") && OptionParamTable.ContainsKey("-unshared"))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.CombinationError,
                        "-shared", "-unshared");
                    return false;
                }

                if (OptionParamTable.ContainsKey("-shared") && OptionParamTable["-shared"].Length > 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-shared", OptionParamTable["-shared"][0]);
                    return false;
                }

                if (OptionParamTable.ContainsKey("-unshared") && OptionParamTable["-unshared"].Length > 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-unshared", OptionParamTable["-unshared"][0]);
                    return false;
                }

                if (OptionParamTable.ContainsKey("-shared"))
                {
                    this.isShared = true;
                }
                else
                {
                    this.isShared = false;
                }
            }

            if (OptionParamTable.ContainsKey("-iops"))
            {
                // A bare -iops only asks for IOPS handling without limits. It is also accepted in
                // tag mode.
                if (OptionParamTable["-iops"].Length == 0)
                {
                    this.isIOPSSpecDetail = false;
                }
                else if (OptionParamTable["-iops"].Length == 3)
                {
                    // Explicit IOPS values are refused in tag mode.
                    if (this.createByTag)
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.NotSpecify, "-iops");
                        return false;
                    }

                    this.isIOPSSpecDetail = true;

                    // "none" is matched case-insensitively and maps to 0. Otherwise the value must
                    // parse as an Int32. For example, "-iops none 500 on" gives limit 0,
                    // reservation 500 and limitReport true.
                    if (OptionParamTable["-iops"][0].ToLower().Equals("none"))
                    {
                        this.limit = 0;
                    }
                    else if (!Int32.TryParse(OptionParamTable["-iops"][0], out this.limit))
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                            "-iops", OptionParamTable["-iops"][0]);
                        return false;
                    }

                    if (OptionParamTable["-iops"][1].ToLower().Equals("none"))
                    {
                        this.reservation = 0;
                    }
                    else if (!Int32.TryParse(OptionParamTable["-iops"][1], out this.reservation))
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                            "-iops", OptionParamTable["-iops"][1]);
                        return false;
                    }

                    // The third value must be on or off, in any letter case.
                    if (OptionParamTable["-iops"][2].ToLower().Equals("on"))
                    {
                        this.limitReport = true;
                    }
                    else if (OptionParamTable["-iops"][2].ToLower().Equals("off"))
                    {
                        this.limitReport = false;
                    }
                    else
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                            "-iops", OptionParamTable["-iops"][2]);
                        return false;
                    }
                }
                else
                {
                    // One or two values give OptionError. Four or more are reported through the
                    // fourth value.
                    if (OptionParamTable["-iops"].Length < 3)
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-iops");
                        return false;
                    }

                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError,
                        "-iops", OptionParamTable["-iops"][3]);
                    return false;
                }

                this.isSetIOPS = true;
            }

            return true;
        }

        // Validates the named array against the parsed options, fills a StorageProfile, logs a
        // summary and returns the string from proxy.CreateDiskVolume. Failures are thrown as
        // ArgumentException rather than returned.
        protected override string Invoke()
        {
            Proxy proxy = Context.Instance.Proxy;
            DiskArray diskarray = null;

            if (diskArrayName != "")
            {
                int count = 0;
                // count receives how many arrays matched the name and serial number. More than one
                // match is treated as ambiguous below.
                diskarray = Util.StorageUtility.GetDiskArrayByName(diskArrayName, this.serialNum, ref count);
                if (diskarray == null)
                {
                    throw new ArgumentException(string.Format(culture, Resource.NotFound, "DiskArrayName", diskArrayName));
                }

                if (count > 1)
                {
                    throw new ArgumentException(string.Format(culture, Resource.DuplicateHit2, "DiskArrayName", diskArrayName));
                }

                if (diskarray.ManagedStatus != ManagedStatus.Managed)
                {
                    throw new ArgumentException(string.Format(culture, Resource.NotManaged, "DiskArray", diskArrayName));
                }

                ManagerType storageType =
                    ZenvoNor.Tools.Util.Utility.GetStorageTypeByDiskArry(diskarray);

                // NetApp storage requires a volume name.
                if (storageType == ManagerType.NetAppStorage &&
                    string.IsNullOrEmpty(diskvolumeName))
                {
                    throw new ArgumentException(string.Format(culture, Resource.NotOmissible, "-name"));
                }

                // SMI-S managed storage does not accept -num.
                if (storageType == ManagerType.SmisService &&
                    diskvolumeNum != -1)
                {
                    throw new ArgumentException(string.Format(culture, Resource.NotSpecify, "-num"));
                }

                ManufacturerId maker = ManufacturerId.Unknown;
                // Resets the maker to Unknown when the array's Manufacturer string does not parse
                // as a ManufacturerId.
                if (!Enum.TryParse(diskarray.Manufacturer, out maker))
                {
                    maker = ManufacturerId.Unknown;
                }

                if (this.isSetIOPS)
                {
                    // IOPS settings are accepted only when the array uses the IOPS capability and
                    // its maker is CALTETIX. If either condition fails, the command is rejected.
                    if (((diskarray.UsesCapability & StorageCapability.IOPS) != StorageCapability.IOPS)
                        || (maker != ManufacturerId.CALTETIX))
                    {
                        throw new ArgumentException(string.Format(culture, Resource.NotSpecify2,
                            diskarray.Name, "-iops"));
                    }
                }
            }

            StorageProfile profile = new StorageProfile();

            profile.Name = diskvolumeName;
            profile.Number = diskvolumeNum;
            profile.DiskType = ldType;
            profile.Size = mbCapacity;

            profile.PoolId = poolId;
            if (diskarray != null)
            {
                profile.TargetGuid = diskarray.Identifier;
            }

            // The dictionary is created only for the options that write into it. -thin and -thick
            // change DiskType instead, so they do not need it.
            if (snapshot != -1 || isShared.HasValue || createByTag || this.isSetIOPS)
            {
                profile.ExtendedParameters = new Dictionary<String, String>();
            }
            if (snapshot != -1)
            {
                profile.ExtendedParameters.Add("SnapshotReserved", this.snapshot.ToString());
            }

            if (this.isShared.HasValue)
            {
                if (this.isShared.Value)
                {
                    profile.ExtendedParameters.Add("DiskVolumeSharedFlag", "True");
                }
                else
                {
                    profile.ExtendedParameters.Add("DiskVolumeSharedFlag", "False");
                }
            }

            // Thin or Thick is OR-ed onto the base type as a flag. For example, -type WG -thin
            // sends WG|Thin, while the log still shows only ldType.
            if (this.isThin.HasValue)
            {
                if (this.isThin.Value)
                {
                    profile.DiskType |= DiskType.Thin;
                }
                else
                {
                    profile.DiskType |= DiskType.Thick;
                }
            }

            if (createByTag)
            {
                profile.ExtendedParameters.Add("StoragePoolTag", this.tagString);
            }

            if (this.isSetIOPS)
            {
                profile.ExtendedParameters.Add("IOPS", "CREATE");

                if (this.isIOPSSpecDetail)
                {
                    // A zero limit or reservation sends Enable "False" alongside the numeric 0.
                    // limitReport is sent as bool.ToString, that is "True" or "False".
                    profile.ExtendedParameters.Add("LimitEnable", this.limit == 0 ? "False" : "True");
                    profile.Limit = this.limit;

                    profile.ExtendedParameters.Add("ReservationEnable", this.reservation == 0 ? "False" : "True");
                    profile.Reservation = this.reservation;

                    profile.ExtendedParameters.Add("LimitReport", this.limitReport.ToString());
                }
            }

            // This summary is only written to the debug log. Unset values print as blanks.
            string disContents = "DiskArray : No specified";
            if (diskarray != null)
            {
                disContents = string.Format(culture, "DiskArray Id: {0}, DiskArray Name : {1}",
                    diskarray.Identifier, diskarray.Name);
            }

            var poolIdDisc = string.Format(culture, "PoolId : {0}", profile.PoolId);
            var dvName = string.Format(culture, "DiskVolume Name : {0}",
                string.IsNullOrEmpty(profile.Name) ? "" : profile.Name);
            var dvNum = string.Format(culture, "DiskVolume Number : {0}",
                profile.Number != -1 ? profile.Number.ToString() : "");
            var disDvType = string.Format(culture, "DiskVolume Type : {0}", this.ldType.ToString());
            var dvSize = string.Format(culture, "DiskVolume Size : {0}", this.mbCapacity.ToString());
            var disSnapshot = string.Format(culture, "Snapshot Reserve : {0}",
                this.snapshot == -1 ? "" : this.snapshot.ToString());
            var disTag = string.Format(culture, "PoolTag : {0}", this.tagString);

            string message = string.Format(culture, "{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}",
                disContents, poolIdDisc, dvSize, dvName, dvNum, disDvType, disSnapshot, disTag);

            Logger.DebugLogging(message, "Create DiskVolume");

            // The proxy's string result becomes the command's output unchanged.
            string result = proxy.CreateDiskVolume(profile);
            return result;
        }
    }
}
