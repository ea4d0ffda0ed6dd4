/*
 * Implements an "update diskvolume" command that changes one volume on a named disk array: its
 * name, type, capacity, I/O limit, reservation and limit reporting, its managed and shared state,
 * and its tag. ParseParams runs first and only validates the raw arguments, storing the results in
 * the instance fields. Invoke then reads those fields, resolves the array and the volume through
 * StorageUtility and sends the changes through the context proxy. The profile update goes first
 * and, when it returns a job, is waited on; managed status, shared flag and tag follow as separate
 * proxy calls, each only when requested. ParseParams reports a failure by returning false with
 * ParameterCheckErrorString set, while Invoke reports one by throwing ArgumentException.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Storage
{
    /// <summary>
    /// Lists every option ParseParams may read. -serialno only narrows the disk array lookup and is
    /// not a change by itself, so at least one of the change options must accompany -num or -name.
    /// </summary>
    [CommandConstantsAttribute(MinParamNumber = 4, Options = new string[] { "-num", "-name"
                                                    , "-type", "-serialno", "-newname"
                                                    , "-tag"
                                                    , "-shared","-unshared"
                                                    , "-managed","-unmanaged"
                                                    , "-capacity"
                                                    , "-lmt", "-rsv", "-lmtrpt" })]
    [CommandAttribute("updatediskvolume", Alias = "update diskvolume")]
    [CommandAttribute("update diskvolume", Help = "COMMANDUpdateDiskVolume", Description = "TargetUpdateDiskVolume")]

    class UpdateDiskVolume : CommandBase
    {
        // The default value refers to an empty character.
        string diskArrayName = "";

        // Volume number from -num; -1 means no number was given, and Invoke then matches any
        // number. ParseParams rejects negative input, so -1 can only be the default.
        int diskvolumeNum = -1;

        // Volume name from -name; null when absent, which Invoke treats as matching any name.
        string diskvolumeName;

        // New name from -newname; null keeps the current name in the profile sent to the proxy.
        string diskvolumeNewName;

        // Set only by -type, to WN, WG or LX; otherwise it keeps its default, and Invoke compares
        // it with DiskType.None to decide whether a type change counts as an update.
        DiskType ldType;

        // Serial number from -serialno, passed with the array name to narrow the array lookup;
        // empty when the option is absent.
        string serialNum = "";

        // Holds the raw -tag values; stays null when -tag is absent, so Invoke skips the tag call.
        List<string> tagList = null;

        // Every message and log line in this command is formatted with the culture captured here.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Null means neither -shared nor -unshared was given; otherwise true or false is the
        // requested flag.
        bool? isShared = null;
        // Null means neither -managed nor -unmanaged was given; true asks for Managed and false
        // for Discovered in Invoke.
        bool? isManaged = null;

        // The parameters are stored, if capacity increasing is done.
        int mbCapacity = 1;

        // Set whenever -lmt appears, even without a value, so a bare -lmt still triggers the
        // update with lmt at 0.
        bool isUpdateLmt = false;

        // Requested limit; -1 until -lmt is parsed, 0 for a bare -lmt, and used in the profile
        // only when isUpdateLmt is set.
        int lmt = -1;

        // Set whenever -rsv appears, with or without a value.
        bool isUpdateRsv = false;

        // Requested reservation; -1 by default and 0 for a bare -rsv, applied only when
        // isUpdateRsv is set.
        int rsv = -1;

        // Set only when -lmtrpt carries a valid on or off value.
        bool isUpdateLmtRpt = false;

        // Parsed from -lmtrpt: "on" gives true and "off" gives false, compared without regard to
        // case.
        bool lmtRpt = false;

        // Name of the first I/O option found, checked in the order -lmt, -rsv, -lmtrpt; Invoke
        // puts it in the error message when the array cannot take I/O settings.
        string specifiedIOPSOption = "";

        // Checks the arguments in a fixed order and stops at the first error, returning false with
        // ParameterCheckErrorString holding the message. Fields are written as each check passes,
        // so a false result can leave some of them set. Nothing is sent to storage here; that
        // happens in Invoke.
        protected override bool ParseParams(string[] args)
        {

            // Exactly one positional argument, the disk array name, is accepted.
            if (CommandParams.Length != 1)
            {
                //The parameter number is illegal. 
                ParameterCheckErrorString = string.Format(culture, Resource.ParameterNumberError);
                return false;
            }

            diskArrayName = CommandParams[0];
            // An empty first argument is reported as an omitted array name.
            if (string.IsNullOrEmpty(diskArrayName))
            {
                //The "DiskArrayName" parameter must not be omitted.
                ParameterCheckErrorString
                    = string.Format(culture, Resource.NotOmissible, "DiskArrayName");
                return false;
            }

            //Obligatory option check
            if (this.OptionParamTable.Count <= 0
                || (!this.OptionParamTable.ContainsKey("-num") && !this.OptionParamTable.ContainsKey("-name")))
            {
                //One of the following options is necessary: -num and -name. 
                ParameterCheckErrorString
                    = string.Format(culture, Resource.SpecifiedError, "-num", "-name");
                return false;
            }

            // At least one change option must be present. -num, -name and -serialno only select
            // the volume, so a command that names a volume but changes nothing is rejected here.
            if (!this.OptionParamTable.ContainsKey("-newname")
                && !this.OptionParamTable.ContainsKey("-type")
                && !this.OptionParamTable.ContainsKey("-tag")
                && !this.OptionParamTable.ContainsKey("-shared")
                && !this.OptionParamTable.ContainsKey("-unshared")
                && !this.OptionParamTable.ContainsKey("-managed")
                && !this.OptionParamTable.ContainsKey("-unmanaged")
                && !this.OptionParamTable.ContainsKey("-capacity")
                && !this.OptionParamTable.ContainsKey("-lmt")
                && !this.OptionParamTable.ContainsKey("-rsv")
                && !this.OptionParamTable.ContainsKey("-lmtrpt"))
            {
                // The target update setup is necessary by one in nothing.
                ParameterCheckErrorString = string.Format(culture, Resource.ParameterNumberError);
                return false;
            }
        
            if (this.OptionParamTable.ContainsKey("-num"))
            {
                // Checked only when -num is present; -name alone goes on to its own checks below.
                if (this.OptionParamTable.ContainsKey("-name"))
                {
                    // You can not specify -num with -name at the same time.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.NotSpecifyWith, "-num", "-name");
                    return false;
                }
                // Options that take one value reject both a missing value and a second one; for
                // example "-num 3 4" fails and reports "4".
                if (this.OptionParamTable["-num"].Length == 0 || string.IsNullOrEmpty(this.OptionParamTable["-num"][0]))
                {
                    // -num is not specified value.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.OptionError, "-num");
                    return false;
                }
                else if (this.OptionParamTable["-num"].Length > 1)
                {
                    // -num specified value is over the maximum number.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError
                        , "-num", this.OptionParamTable["-num"][1]);
                    return false;
                }
                // TryParse accepts only values in int range, so an overlong number fails here
                // rather than overflowing.
                if (!int.TryParse(this.OptionParamTable["-num"][0], out diskvolumeNum))
                {
                    // -num specified is not numeric.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError
                        , "-num", this.OptionParamTable["-num"][0]);
                    return false;
                }
                if (diskvolumeNum < 0) 
                {
                    // -num specified is negative
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError
                        , "-num", diskvolumeNum);
                    return false;
                }
            }

            if (this.OptionParamTable.ContainsKey("-name"))
            {
                if (this.OptionParamTable["-name"].Length == 0 || string.IsNullOrEmpty(this.OptionParamTable["-name"][0]))
                {
                    // -name is not specified value.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.OptionError, "-name");
                    return false;
                }
                else if (this.OptionParamTable["-name"].Length > 1)
                {
                    // -name specified value is over the maximum number.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError
                        , "-name", this.OptionParamTable["-name"][1]);
                    return false;
                }
                this.diskvolumeName = this.OptionParamTable["-name"][0];
            }

            if (this.OptionParamTable.ContainsKey("-serialno"))
            {
                if (this.OptionParamTable["-serialno"].Length == 0 || string.IsNullOrEmpty(this.OptionParamTable["-serialno"][0]))
                {
                    // -serialno is not specified value.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.OptionError, "-serialno");
                    return false;
                }
                else if (this.OptionParamTable["-serialno"].Length > 1)
                {
                    // -serialno specified value is over the maximum number.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError
                        , "-serialno", this.OptionParamTable["-serialno"][1]);
                    return false;
                }

                // Stored without further checks; Invoke passes it to the array lookup.
                serialNum = OptionParamTable["-serialno"][0];
            }

            if (this.OptionParamTable.ContainsKey("-newname"))
            {
                if (this.OptionParamTable["-newname"].Length == 0 || string.IsNullOrEmpty(this.OptionParamTable["-newname"][0]))
                {
                    // -newname is not specified value.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.OptionError, "-newname");
                    return false;
                }
                else if (this.OptionParamTable["-newname"].Length > 1)
                {
                    // -newname specified value is over the maximum number.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError
                        , "-newname", this.OptionParamTable["-newname"][1]);
                    return false;
                }
                this.diskvolumeNewName = this.OptionParamTable["-newname"][0];
            }

            if (this.OptionParamTable.ContainsKey("-type"))
            {
                if (this.OptionParamTable["-type"].Length == 0 || string.IsNullOrEmpty(OptionParamTable["-type"][0]))
                {
                    // -type is not specified value
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.OptionError, "-type");
                    return false;
                }
                else if (this.OptionParamTable["-type"].Length > 1)
                {
                    // -type specified value is over the maximum number.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError
                        , "-type", this.OptionParamTable["-type"][1]);
                    return false;
                }

                // The value is compared after ToUpper, so "wn" and "Wn" both select DiskType.WN;
                // any other value is rejected.
                if (this.OptionParamTable["-type"][0].ToUpper() == "WN")
                {
                    ldType = DiskType.WN;
                }
                else if (this.OptionParamTable["-type"][0].ToUpper() == "WG")
                {
                    ldType = DiskType.WG;
                }
                else if (this.OptionParamTable["-type"][0].ToUpper() == "LX")
                {
                    ldType = DiskType.LX;
                }
                else
                {
                    // -type specified value is illegal value.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.IllegalValueError
                        , "-type", this.OptionParamTable["-type"][0]);
                    return false;
                }
            }

            if (this.OptionParamTable.ContainsKey("-tag"))
            {
                // Unlike the other options, -tag takes any number of values, which are joined with
                // single spaces.
                if (this.OptionParamTable["-tag"].Length <= 0)
                {
                    // -tag is not specified value.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.OptionError, "-tag");
                    return false;
                }

                //Join parameter.
                //When the separator is a blank mark, the blank mark check has become unnecessary.
                string tagStr = string.Join(" ", OptionParamTable["-tag"]);
                // The control character check and the 1200 character limit both apply to the
                // joined text, so the spaces between values count toward the limit.
                if (Util.Utility.CheckControlChar(tagStr))
                {
                    //Control character exists in -tag Parameter.
                    ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError, "-tag", tagStr);
                    return false;
                }

                if (tagStr.Length > 1200)
                {
                    //Tag length is longer than the maximum size.
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, "-tag", tagStr);
                    return false;
                }

                // The separate values are kept here; Invoke joins them again with spaces before
                // sending.
                tagList = new List<string>(this.OptionParamTable["-tag"]);
            }

            if (this.OptionParamTable.ContainsKey("-shared") || this.OptionParamTable.ContainsKey("-unshared"))
            {
                if (this.OptionParamTable.ContainsKey("-shared") && this.OptionParamTable.ContainsKey("-unshared"))
                {
                    // You are not able to specify -shared with -unshared at the same time.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.CombinationError, "-shared", "-unshared");
                    return false;
                }

                // -shared and -unshared are switches; any value after them is reported as invalid.
                if (this.OptionParamTable.ContainsKey("-shared") && this.OptionParamTable["-shared"].Length > 0)
                {
                    // -shared does not take a value.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError, "-shared", this.OptionParamTable["-shared"][0]);
                    return false;
                }

                if (this.OptionParamTable.ContainsKey("-unshared") && this.OptionParamTable["-unshared"].Length > 0)
                {
                    // -unshared does not take a value.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError, "-unshared", this.OptionParamTable["-unshared"][0]);
                    return false;
                }

                // Only one of the pair can be present at this point, so its presence alone decides
                // the flag.
                if (this.OptionParamTable.ContainsKey("-shared"))
                {
                    isShared = true;
                }
                else
                {
                    isShared = false;
                }

            }

            if (this.OptionParamTable.ContainsKey("-managed") || this.OptionParamTable.ContainsKey("-unmanaged"))
            {

                if (this.OptionParamTable.ContainsKey("-managed") && this.OptionParamTable.ContainsKey("-unmanaged"))
                {
                    // You are not able to specify -managed with -unmanaged at the same time.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.CombinationError, "-managed", "-unmanaged");
                    return false;
                }

                if (this.OptionParamTable.ContainsKey("-managed") && this.OptionParamTable["-managed"].Length > 0)
                {
                    // -managed does not take a value.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError, "-managed", this.OptionParamTable["-managed"][0]);
                    return false;
                }

                if (this.OptionParamTable.ContainsKey("-unmanaged") && this.OptionParamTable["-unmanaged"].Length > 0)
                {
                    // -unmanaged does not take a value.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError, "-unmanaged", this.OptionParamTable["-unmanaged"][0]);
                    return false;
                }

                if (this.OptionParamTable.ContainsKey("-managed"))
                {
                    isManaged = true;
                }
                else
                {
                    isManaged = false;
                }
            }

            // -unmanaged cannot be combined with either shared switch, so the shared flag can only
            // change together with -managed or with no managed switch at all.
            if (this.OptionParamTable.ContainsKey("-unmanaged") && this.OptionParamTable.ContainsKey("-shared"))
            {
                // You are not able to specify -unmanaged with -shared at the same time.
                ParameterCheckErrorString
                    = string.Format(culture, Resource.CombinationError, "-unmanaged", "-shared");
                return false;
            }

            if (this.OptionParamTable.ContainsKey("-unmanaged") && this.OptionParamTable.ContainsKey("-unshared"))
            {
                // You are not able to specify -unmanaged with -unshared at the same time.
                ParameterCheckErrorString
                    = string.Format(culture, Resource.CombinationError, "-unmanaged", "-unshared");
                return false;
            }


            if (this.OptionParamTable.ContainsKey("-capacity"))
            {
                if (this.OptionParamTable["-capacity"].Length == 0 || string.IsNullOrEmpty(this.OptionParamTable["-capacity"][0]))
                {
                    // -capacity is not specified value
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.OptionError, "-capacity");
                    return false;
                }
                else if (this.OptionParamTable["-capacity"].Length > 1)
                {
                    // -capacity specifiedvalue is more than the maximum number.
                    ParameterCheckErrorString
                                        = string.Format(culture, Resource.InvalidValueError
                                        , "-capacity", this.OptionParamTable["-capacity"][1]);
                    return false;
                }

                int capacity = 0;
                if (!int.TryParse(this.OptionParamTable["-capacity"][0], out capacity))
                {
                    // -capacity specified is not numeric.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError
                        , "-capacity", this.OptionParamTable["-capacity"][0]);
                    return false;
                }


                // Capacity is given in whole units of 1024 megabytes and must be at least 1.
                if (capacity < 1)
                {
                    // -capacity specified is less than 1
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError
                        , "-capacity", capacity);
                    return false;
                }

                try
                {
                    // checked makes an overflow throw: 5 becomes 5120, while 2097152 * 1024 =
                    // 2147483648 exceeds int.MaxValue and is reported as invalid. Every valid
                    // result is at least 1024, so Invoke uses mbCapacity > 1 to tell that a
                    // capacity was given.
                    mbCapacity = checked(capacity * 1024);
                }
                catch(System.OverflowException)
                {
                    //Overflow -capacity.
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError
                        , "-capacity", capacity);
                    return false;
                }
                
            }

            if (this.OptionParamTable.ContainsKey("-lmt"))
            {
                // Only the first I/O option seen is recorded; a later one leaves the value as it
                // is.
                if (this.specifiedIOPSOption == "")
                {
                    this.specifiedIOPSOption = "-lmt";
                }

                // Unlike -num, -lmt may be given without a value. The count check comes first, and
                // a missing or empty value then sets the limit to 0.
                if (this.OptionParamTable["-lmt"].Length > 1)
                {
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError
                        , "-lmt", this.OptionParamTable["-lmt"][1]);
                    return false;
                }
                isUpdateLmt = true;

                if (this.OptionParamTable["-lmt"].Length == 0 || string.IsNullOrEmpty(this.OptionParamTable["-lmt"][0]))
                {
                    lmt = 0;
                }
                else
                {
                    if (!int.TryParse(this.OptionParamTable["-lmt"][0], out lmt))
                    {
                        ParameterCheckErrorString
                            = string.Format(culture, Resource.InvalidValueError
                            , "-lmt", this.OptionParamTable["-lmt"][0]);
                        return false;
                    }
                }
            }

            if (this.OptionParamTable.ContainsKey("-rsv"))
            {
                if (this.specifiedIOPSOption == "")
                {
                    this.specifiedIOPSOption = "-rsv";
                }

                if (this.OptionParamTable["-rsv"].Length > 1)
                {
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError
                        , "-rsv", this.OptionParamTable["-rsv"][1]);
                    return false;
                }
                isUpdateRsv = true;

                // Same rule as -lmt: a bare -rsv sets the reservation to 0.
                if (this.OptionParamTable["-rsv"].Length == 0 || string.IsNullOrEmpty(this.OptionParamTable["-rsv"][0]))
                {
                    rsv = 0;
                }
                else
                {
                    if (!int.TryParse(this.OptionParamTable["-rsv"][0], out rsv))
                    {
                        ParameterCheckErrorString
                            = string.Format(culture, Resource.InvalidValueError
                            , "-rsv", this.OptionParamTable["-rsv"][0]);
                        return false;
                    }
                }
            }

            if (this.OptionParamTable.ContainsKey("-lmtrpt"))
            {
                if (this.specifiedIOPSOption == "")
                {
                    this.specifiedIOPSOption = "-lmtrpt";
                }

                // Unlike -lmt and -rsv, -lmtrpt requires exactly one value.
                if (this.OptionParamTable["-lmtrpt"].Length == 0 || string.IsNullOrEmpty(this.OptionParamTable["-lmtrpt"][0]))
                {
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.OptionError, "-lmtrpt");
                    return false;
                }
                else if (this.OptionParamTable["-lmtrpt"].Length > 1)
                {
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError
                        , "-lmtrpt", this.OptionParamTable["-lmtrpt"][1]);
                    return false;
                }

                isUpdateLmtRpt = true;

                // ToLower makes "ON" and "Off" valid; anything other than on or off is rejected.
                if (this.OptionParamTable["-lmtrpt"][0].ToLower().Equals("on"))
                {
                    lmtRpt = true;
                }
                else if (this.OptionParamTable["-lmtrpt"][0].ToLower().Equals("off"))
                {
                    lmtRpt = false;
                }
                else
                {
                    ParameterCheckErrorString
                        = string.Format(culture, Resource.InvalidValueError
                        , "-lmtrpt", this.OptionParamTable["-lmtrpt"][0]);
                    return false;
                }
            }


            return true;
        }

        // Resolves the array and the volume from the parsed fields and checks that the array
        // supports the requested changes. It then issues up to four proxy calls in a fixed order:
        // profile update, managed status, shared flag and tag. Every check that can throw runs
        // before the first call, so a rejected request sends nothing. The volume is read once
        // before any change, so later comparisons use its state from before the profile update.
        protected override string Invoke()
        {
            //Connector proxy
            var proxy = Context.Instance.Proxy;

            // Filled by the lookup with the number of arrays that matched; more than one means the
            // name and serial number did not identify a single array.
            int num = 0;

            //Get DiskArray
            DiskArray da = StorageUtility.GetDiskArrayByName(this.diskArrayName,this.serialNum, ref num);
            if (da == null)
            {
                // A missing array and a duplicate match raise different errors; the duplicate
                // check runs only once an array has been found.
                throw new System.ArgumentException(string.Format(culture, Resource.NotFound, "DiskArrayName", diskArrayName));
            }
            if (num > 1)
            {
                throw new System.ArgumentException(string.Format(culture, Resource.DuplicateHit2, "DiskArrayName", diskArrayName));
            }

            // The storage manager type decides three rules: whether -num is allowed, whether name
            // matching is case-sensitive, and whether -capacity is allowed.
            ManagerType type = Util.Utility.GetStorageTypeByDiskArry(da);
            // On NetAppStorage and SmisService arrays a volume must be chosen by -name; -num is
            // rejected.
            if ((type == ManagerType.NetAppStorage) || (type == ManagerType.SmisService))
            {
                if (diskvolumeNum != -1)
                {
                    throw new System.ArgumentException(string.Format(culture, Resource.NotSpecify, "-num"));
                }
            }

            //Case distinction identification.
            StringComparison strComparison = StringComparison.CurrentCultureIgnoreCase;
            // Those two types match volume names case-sensitively; all others ignore case, so on
            // them "Vol1" and "vol1" both match.
            if ((type == ManagerType.NetAppStorage) || (type == ManagerType.SmisService))
            {
                strComparison = StringComparison.CurrentCulture;
            }

            // Only SmisService arrays accept a capacity change; on any other type a given
            // -capacity throws before anything is sent.
            if (type != ManagerType.SmisService)
            {
                //SMISの場合をのぞき、容量指定の拡張は非対応
                if (mbCapacity > 1)
                {
                    throw new System.ArgumentException(string.Format(culture, Resource.NotSpecify, "-capacity"));
                }
            }


            //Get DiskVolume
            DiskVolume dv = null;
            // Takes the first volume whose number and name both match. An unset number (-1) or an
            // empty name matches anything, so with -name alone the first volume of that name in
            // enumeration order is chosen.
            foreach (DiskVolume d in StorageUtility.EnumerateDiskVolumeByDiskArrayId(da.Identifier))
            {
                //Judge Number
                if (diskvolumeNum == -1 || diskvolumeNum == d.Number)
                {
                    //Judge Name
                    if (string.IsNullOrEmpty(diskvolumeName) || diskvolumeName.Equals(d.Name, strComparison))
                    {
                        dv = d;
                        break;
                    }
                }
            }
            // The error names the volume by its -name value when given, otherwise by its -num
            // value.
            if (dv == null)
            {
                throw new System.ArgumentException(string.Format(culture, Resource.NotFound
                , "DiskVolume", string.IsNullOrEmpty(diskvolumeName) ? diskvolumeNum.ToString() : diskvolumeName));
            }

            ManufacturerId id = ManufacturerId.Unknown;
            // The manufacturer string is parsed into the enum; a value that does not parse counts
            // as Unknown, which fails the I/O check below.
            if (!System.Enum.TryParse<ManufacturerId>(da.Manufacturer, out id))
            {
                id = ManufacturerId.Unknown;
            }

            if (isUpdateLmt || isUpdateRsv || isUpdateLmtRpt)
            {
                // I/O options need an array that reports the IOPS capability and whose
                // manufacturer parses as CALTETIX. The check runs before any update is sent, so a
                // rejected I/O option leaves the volume unchanged.
                if ((da.UsesCapability & StorageCapability.IOPS) != StorageCapability.IOPS
                    || id != ManufacturerId.CALTETIX)
                {
                    throw new System.ArgumentException(string.Format(culture, Resource.NotSpecify2, da.Name, specifiedIOPSOption));
                }
            }

            // The profile update is sent only for the changes it carries: a new name, type,
            // capacity or any I/O setting. Managed, shared and tag changes alone skip it.
            if ((!string.IsNullOrEmpty(diskvolumeNewName)) || ldType != DiskType.None || mbCapacity > 1 ||
                 isUpdateLmt || isUpdateRsv || isUpdateLmtRpt)
            {
                //Invoke UpdateDiskVolume
                StorageProfile target = new StorageProfile();

                // Add the volume name and volume size for old
                target.ExtendedParameters = new Dictionary<string, string>();
                // The current name and size are sent alongside the new values, read from the
                // volume as it was found before the update.
                target.ExtendedParameters.Add("OldVolumeName", dv.Name);
                target.ExtendedParameters.Add("OldVolumeSize", dv.Size.ToString());

                // Set the value to which you want to change
                if (diskvolumeNewName != null)
                {
                    target.Name = diskvolumeNewName;
                }
                else
                {
                    target.Name = dv.Name;
                }
                // mbCapacity above 1 means a capacity was parsed; otherwise the current size is
                // sent again unchanged.
                if (mbCapacity > 1)
                {
                    target.Size = mbCapacity;
                }
                else
                {
                    target.Size = dv.Size;
                }
                target.Number = dv.Number;
                // The type is sent even when -type was not given, in which case it holds its
                // default.
                target.DiskType = ldType;
                target.TargetGuid = da.Identifier;

                // For IOPS setting
                if (isUpdateLmt || isUpdateRsv || isUpdateLmtRpt)
                {
                    // The current limit and reservation are filled in first so that changing one
                    // keeps the other; for example, -rsv 100 on a volume with limit 500 sends
                    // limit 500 and reservation 100.
                    target.ExtendedParameters.Add("IOPS","UPDATE");
                    target.Limit = Convert.ToInt32(dv.Limit);
                    target.Reservation = Convert.ToInt32(dv.Reservation);

                    if (isUpdateLmt)
                    {
                        target.Limit = lmt;
                    }
                    if (isUpdateRsv)
                    {
                        target.Reservation = rsv;
                    }
                    if (isUpdateLmtRpt)
                    {
                        // The flag is sent as bool.ToString text, "True" or "False".
                        target.ExtendedParameters.Add("LimitReport", lmtRpt.ToString());
                    }
                }

                string daInfo = string.Format(culture, "DiskArray Id: {0}, DiskArray Name : {1}", da.Identifier, da.Name);
                string ldName = string.Format(culture, "DiskVolume Name : {0}", string.IsNullOrEmpty(target.Name) ? "" : target.Name);
                // A number of -1 is logged as empty text.
                string ldNumber = string.Format(culture, "DiskVolume Number : {0}", (target.Number != -1)? target.Number.ToString() : "");
                string ldTypeInfo = string.Format(culture, "DiskVolume Type : {0}", target.DiskType.ToString());
                string ldSize = string.Format(culture, "DiskVolume Size : {0}", target.Size);
                // Each I/O pair logs whether the option was given and its value, for example
                // "Limit : [False/-1]" when -lmt was absent.
                string ldLimit = string.Format(culture, "Limit : [{0}/{1}]", isUpdateLmt, lmt);
                string ldReservation = string.Format(culture, "Reservation : [{0}/{1}]", isUpdateRsv, rsv);
                string ldLimitReport = string.Format(culture, "LimitReport : [{0}/{1}]", isUpdateLmtRpt, lmtRpt);
                string outputDebugLog = string.Format(culture, "{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}",
                    daInfo, ldName, ldNumber, ldTypeInfo, ldSize, ldLimit, ldReservation, ldLimitReport);

                Logger.DebugLogging(outputDebugLog, "Update DiskVolume");

                // A non-null result is passed to WaitJob before the managed, shared and tag calls
                // run.
                var dvi = proxy.UpdateDiskVolume(target);
                
                if (dvi != null)
                {
                    WaitJob(dvi);
                }
            }

            //Invoke ChangeDiskVolumeManagedStatus
            if (isManaged.HasValue )
            {
                // The call is made only when the current status differs from the request; asking
                // for managed when already Managed, or unmanaged when not Managed, sends nothing.
                if ((isManaged.Value == true && dv.ManagedStatus != ManagedStatus.Managed) 
                    || (isManaged.Value == false && dv.ManagedStatus == ManagedStatus.Managed) )
                {
                    if (isManaged.Value == true)
                    {
                        proxy.ChangeDiskVolumeManagedStatus(ManagedStatus.Managed, new Guid[] { dv.Identifier });
                    }
                    else
                    {
                        // The unmanaged request is sent as ManagedStatus.Discovered.
                        proxy.ChangeDiskVolumeManagedStatus(ManagedStatus.Discovered, new Guid[] { dv.Identifier });
                    }
                }
            }

            //Invoke ChangeDiskVolumeSharedFlag
            if (isShared.HasValue)
            {
                // Compared with the flag read before any change in this run, so a request that
                // matches that flag sends nothing.
                if( isShared.Value != dv.SharedFlag)
                {
                    proxy.ChangeDiskVolumeSharedFlag(isShared.Value, new Guid[] { dv.Identifier });
                }
            }
            

            //Edit tag
            if (tagList != null && tagList.Count > 0)
            {
                // Multiple -tag values reach the proxy as one space-separated string; "-tag a b"
                // sends "a b".
                string tag = string.Join(" ", tagList.ToArray());

                string daInfo = string.Format(culture, "DiskArray Id: {0}, DiskArray Name : {1}", da.Identifier, da.Name);
                string ldName = string.Format(culture, "DiskVolume Name : {0}", dv.Name);
                string ldNumber = string.Format(culture, "DiskVolume Number : {0}", dv.Number.ToString());
                string ldTag = string.Format(culture, "DiskVolume Tag : {0}", tag);
                string outputDebugLog = string.Format(culture, "{0}, {1}, {2}, {3}"
                    , daInfo, ldName, ldNumber, ldTag);
                Logger.DebugLogging(outputDebugLog, "Update DiskVolume");

                // The tag is set after all other changes, using the identifier of the volume found
                // at the start.
                proxy.SetTagByDiskVolumeId(dv.Identifier, tag);
            }
            // Results show only through the proxy calls and the debug logs; the command itself
            // returns nothing.
            return null;
        }
    }
}
