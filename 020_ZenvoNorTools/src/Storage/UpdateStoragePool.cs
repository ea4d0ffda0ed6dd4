/*
 * Implements the "update storagepool" command, which changes a pool's IOPS settings, its tags, or
 * both. ParseParams reads the disk array name and pool id from the positional parameters and turns
 * each option into a value plus an "is set" flag in the instance fields. Invoke then uses those
 * fields to resolve exactly one disk array and one pool, and refuses any IOPS change unless the
 * array has the IOPS capability and a CALTETIX manufacturer. It sends the chosen IOPS values as
 * one profile update and waits for the task if one is returned. Tags are applied afterwards in a
 * separate call, so a failure in the IOPS step leaves the tags unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using ZenvoNor.Tools.VM;

namespace ZenvoNor.Tools.Storage
{
    /// <summary>
    /// Update Storage Pool
    /// </summary>
    [CommandAttribute("update storagepool", Help = "COMMANDUpdateStoragePool", Description = "TargetUpdateStoragePool")]
    [CommandAttribute("updatestoragepool", Alias = "update storagepool")]
    [CommandConstantsAttribute(MinParamNumber = 3, Options = new[] { "-tag", "-pooltype", "-serialno", "-guide", "-lmtmode", "-rsvmode", "-thre", "-lmtdef", "-rsvdef" })]
    class UpdateStoragePool : CommandBase

    {
        // Taken from the first positional parameter; Invoke resolves it to a single disk array,
        // narrowed by serialNum when -serialno is given.
        private string diskArrayName = "";
        // Compared exactly against each pool's PoolId; in Invoke more than one match is an error.
        private string poolId = "";
        // Null means "any type". When set by -pooltype it becomes a second filter on the pool
        // search and is added to the not-found message.
        private StoragePoolType? poolType = null;
        // Empty unless -serialno is given; passed to the disk array lookup so arrays with the same
        // name can be told apart.
        private string serialNum = "";
        // Null unless -tag was given; Invoke sets the tags only when this list is non-null and
        // non-empty.
        private List<string> tagList;
        private CultureInfo culture = CultureInfo.CurrentCulture;

        // Each isUpdate flag and the value field after it form a pair. The flag decides whether
        // Invoke adds that value to the profile, so a value of 0 or false is still sent when its
        // flag is set.
        private bool isUpdateGuide = false;
        private long guide = 0;
        private bool isUpdateLmtmode = false;
        private bool lmtMode = false;
        private bool isUpdateRsvmode = false;
        private bool rsvMode = false;
        private bool isUpdateThre = false;
        private int thre = 0;
        private bool isUpdateLmtDef = false;
        private int lmtDef = 0;
        private bool isUpdateRsvDef = false;
        private int rsvDef = 0;

        // Holds the first IOPS option found, checked in a fixed order (-guide, -lmtmode, -rsvmode,
        // -thre, -lmtdef, -rsvdef), not the order typed on the command line. Invoke names it in
        // the error raised when the array cannot take IOPS settings.
        private string specifiedIOPSOption = "";
        
        /// <summary>
        /// Parse Parameter
        /// </summary>
        /// <param name="args">Parameter List</param>
        /// <returns>Whether Parsing success</returns>
        protected override bool ParseParams(string[] args)
        {
            // Exactly two positional parameters are accepted: the disk array name and the pool id.
            if (CommandParams.Length != 2)
            {
                ParameterCheckErrorString = string.Format(culture, Properties.Resource.ParameterNumberError);
                return false;
            }

            diskArrayName = CommandParams[0];
            if (string.IsNullOrEmpty(diskArrayName))
            {
                ParameterCheckErrorString = string.Format(culture, Properties.Resource.NotOmissible, "DiskArrayName");
                return false;
            }

            poolId = CommandParams[1];
            if (string.IsNullOrEmpty(poolId))
            {
                ParameterCheckErrorString = string.Format(culture, Properties.Resource.NotOmissible, "PoolId");
                return false;
            }

            // At least one option that changes something is required. -pooltype and -serialno only
            // help find the pool, so a command with only those two is rejected.
            if (!OptionParamTable.ContainsKey("-tag") && !OptionParamTable.ContainsKey("-guide")
                && !OptionParamTable.ContainsKey("-lmtmode") && !OptionParamTable.ContainsKey("-rsvmode")
                && !OptionParamTable.ContainsKey("-thre") && !OptionParamTable.ContainsKey("-lmtdef")
                && !OptionParamTable.ContainsKey("-rsvdef"))
            {
                ParameterCheckErrorString = string.Format(culture, Properties.Resource.ParameterNumberError);
                return false;
            }

            if (OptionParamTable.ContainsKey("-pooltype"))
            {
                // -pooltype must carry exactly one non-empty value. A missing value gives
                // OptionError, and a second value is reported as the invalid one.
                if (OptionParamTable["-pooltype"].Length == 0 || string.IsNullOrEmpty(OptionParamTable["-pooltype"][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.OptionError, "-pooltype");
                    return false;
                }

                if (OptionParamTable["-pooltype"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError, "-pooltype", OptionParamTable["-pooltype"][1]);
                    return false;
                }

                StoragePoolType poolTypeTemp = StoragePoolType.None;
                // Parsing ignores case, so for example "thin" and "THIN" would both match an enum
                // member named Thin.
                if (!Enum.TryParse(OptionParamTable["-pooltype"][0], true, out poolTypeTemp))
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError, "-pooltype", OptionParamTable["-pooltype"][0]);
                    return false;
                }

                poolType = poolTypeTemp;
            }

            if (OptionParamTable.ContainsKey("-serialno"))
            {
                if (OptionParamTable["-serialno"].Length == 0 || string.IsNullOrEmpty(OptionParamTable["-serialno"][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.OptionError, "-serialno");
                    return false;
                }

                if (OptionParamTable["-serialno"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError, "-serialno", OptionParamTable["-serialno"][1]);
                    return false;
                }

                serialNum = OptionParamTable["-serialno"][0];
            }

            // Tag words are kept as separate list items here and joined with single spaces only
            // when they are sent in Invoke.
            if (OptionParamTable.ContainsKey("-tag"))
            {
                if (OptionParamTable["-tag"].Length <= 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.OptionError, "-tag");
                    return false;
                }

                // The checks run on the joined form, the same string that is sent later. For
                // example, the tags "a" and "bc" become "a bc" (4 characters). More than 1200
                // characters, or any control character, is rejected.
                var strTmp = string.Join(" ", OptionParamTable["-tag"]);
                if (Utility.CheckControlChar(strTmp))
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.IllegalValueError, "-tag", strTmp);
                    return false;
                }

                if (strTmp.Length > 1200)
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError, "-tag", strTmp);
                    return false;
                }

                tagList = new List<string>(OptionParamTable["-tag"]);
            }

            if (OptionParamTable.ContainsKey("-guide"))
            {
                // Each IOPS block records its option name only if no earlier block has done so,
                // which keeps the first one in check order.
                if (specifiedIOPSOption == "")
                {
                    specifiedIOPSOption = "-guide";
                }
                if (OptionParamTable["-guide"].Length == 0
                || string.IsNullOrEmpty(OptionParamTable["-guide"][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.OptionError, "-guide");
                    return false;
                }

                if (OptionParamTable["-guide"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError, "-guide"
                        , OptionParamTable["-guide"][1]);
                    return false;
                }

                // The flag is set before the number is parsed. A failed parse returns false, so
                // the command never runs with the flag set and a bad value.
                isUpdateGuide = true;
                // The value is parsed as a long with no range check here, so negative numbers are
                // accepted as typed.
                if (!long.TryParse(OptionParamTable["-guide"][0], out guide))
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError
                        , "-guide", OptionParamTable["-guide"][0]);
                    return false;
                }
            }

            if (OptionParamTable.ContainsKey("-lmtmode"))
            {
                if (specifiedIOPSOption == "")
                {
                    specifiedIOPSOption = "-lmtmode";
                }
                if (OptionParamTable["-lmtmode"].Length == 0
                || string.IsNullOrEmpty(OptionParamTable["-lmtmode"][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.OptionError
                        , "-lmtmode");
                    return false;
                }

                if (OptionParamTable["-lmtmode"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError
                        , "-lmtmode", OptionParamTable["-lmtmode"][1]);
                    return false;
                }

                isUpdateLmtmode = true;
                // Only "on" and "off" are accepted, in any case; "ON" turns the mode on, while
                // values such as "true" or "1" are rejected.
                if (OptionParamTable["-lmtmode"][0].ToLower().Equals("on"))
                {
                    lmtMode = true;
                }
                else if (OptionParamTable["-lmtmode"][0].ToLower().Equals("off"))
                {
                    lmtMode = false;
                }
                else
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError
                        , "-lmtmode", OptionParamTable["-lmtmode"][0]);
                    return false;
                }
            }

            if (OptionParamTable.ContainsKey("-rsvmode"))
            {
                if (specifiedIOPSOption == "")
                {
                    specifiedIOPSOption = "-rsvmode";
                }
                if (OptionParamTable["-rsvmode"].Length == 0
                || string.IsNullOrEmpty(OptionParamTable["-rsvmode"][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.OptionError
                        , "-rsvmode");
                    return false;
                }

                if (OptionParamTable["-rsvmode"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError
                        , "-rsvmode", OptionParamTable["-rsvmode"][1]);
                    return false;
                }

                isUpdateRsvmode = true;
                if (OptionParamTable["-rsvmode"][0].ToLower().Equals("on"))
                {
                    rsvMode = true;
                }
                else if (OptionParamTable["-rsvmode"][0].ToLower().Equals("off"))
                {
                    rsvMode = false;
                }
                else
                {
                   ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError
                        , "-rsvmode", OptionParamTable["-rsvmode"][0]);
                    return false;
                }
            }

            if (OptionParamTable.ContainsKey("-thre"))
            {
                if (specifiedIOPSOption == "")
                {
                    specifiedIOPSOption = "-thre";
                }
                if (OptionParamTable["-thre"].Length == 0
                || string.IsNullOrEmpty(OptionParamTable["-thre"][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.OptionError
                        , "-thre");
                    return false;
                }

                if (OptionParamTable["-thre"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError
                        , "-thre", OptionParamTable["-thre"][1]);
                    return false;
                }

                isUpdateThre = true;
                // Parsed as an int with no range check; values outside the int range fail TryParse
                // and give InvalidValueError.
                if (!int.TryParse(OptionParamTable["-thre"][0], out thre))
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError
                        , "-thre", OptionParamTable["-thre"][0]);
                    return false;
                }
            }

            if (OptionParamTable.ContainsKey("-lmtdef"))
            {
                if (specifiedIOPSOption == "")
                {
                    specifiedIOPSOption = "-lmtdef";
                }
                // Unlike -thre, -lmtdef may be given with no value or an empty value, which sets
                // it to 0. More than one value is rejected before that check.
                if (OptionParamTable["-lmtdef"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError
                        , "-lmtdef", OptionParamTable["-lmtdef"][1]);
                    return false;
                }

                isUpdateLmtDef = true;
                // For example, "-lmtdef" with no argument sends LimitDefault "0", while "-lmtdef
                // 500" sends "500".
                if (OptionParamTable["-lmtdef"].Length == 0
                    || string.IsNullOrEmpty(OptionParamTable["-lmtdef"][0]))
                {
                    lmtDef = 0;
                }
                else if (!int.TryParse(OptionParamTable["-lmtdef"][0], out lmtDef))
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError
                        , "-lmtdef", OptionParamTable["-lmtdef"][0]);
                    return false;
                }
            }

            if (OptionParamTable.ContainsKey("-rsvdef"))
            {
                if (specifiedIOPSOption == "")
                {
                    specifiedIOPSOption = "-rsvdef";
                }
                // Same rules as -lmtdef: an omitted or empty value becomes 0 and is still sent,
                // because isUpdateRsvDef is set.
                if (OptionParamTable["-rsvdef"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError
                        , "-rsvdef", OptionParamTable["-rsvdef"][1]);
                    return false;
                }

                isUpdateRsvDef = true;
                if (OptionParamTable["-rsvdef"].Length == 0
                    || string.IsNullOrEmpty(OptionParamTable["-rsvdef"][0]))
                {
                    rsvDef = 0;
                }
                else if (!int.TryParse(OptionParamTable["-rsvdef"][0], out rsvDef))
                {
                    ParameterCheckErrorString = string.Format(culture, Properties.Resource.InvalidValueError
                        , "-rsvdef", OptionParamTable["-rsvdef"][0]);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Invoke Command
        /// </summary>
        /// <returns>Command Execution Result</returns>
        protected override string Invoke()
        {
            // The same proxy is used for the pool listing, the IOPS update and the tag update
            // below.
            var proxy = Context.Instance.Proxy;
            int hit = 0;
            // hit is set by the lookup to the number of matching arrays. A null result means none
            // matched, and a count above 1 means the name, with the optional serial number, is
            // ambiguous.
            var diskArray = StorageUtility.GetDiskArrayByName(diskArrayName, serialNum, ref hit);
            if (diskArray == null)
            {
                throw new ArgumentException(string.Format(culture, Properties.Resource.NotFound, "DiskArrayName", diskArrayName));
            }

            if (hit > 1)
            {
                throw new ArgumentException(string.Format(culture, Properties.Resource.DuplicateHit2, "DiskArrayName", diskArrayName));
            }

            ManufacturerId manufacturerType = ManufacturerId.Unknown;
            // Parsing is case-sensitive here. A manufacturer string that matches no member leaves
            // Unknown, which blocks any IOPS update below.
            if (!Enum.TryParse(diskArray.Manufacturer, out manufacturerType))
            {
                manufacturerType = ManufacturerId.Unknown;
            }

            if (isUpdateGuide || isUpdateLmtmode || isUpdateRsvmode || isUpdateThre || isUpdateLmtDef || isUpdateRsvDef)
            {
                // I/O settings can be changed only when the array reports the IOPS capability and
                // its manufacturer parses as CALTETIX; otherwise the whole command fails before any
                // change, including tag changes.
                if ((diskArray.UsesCapability & StorageCapability.IOPS) != StorageCapability.IOPS
                    || manufacturerType != ManufacturerId.CALTETIX)
                {
                    throw new ArgumentException(string.Format(culture, Properties.Resource.NotSpecify2, diskArrayName, specifiedIOPSOption));
                }
            }

            StoragePool resultStoragePool = null;
            // Only pools on the resolved disk array are listed. The loop keeps the single pool
            // whose PoolId matches and, if -pooltype was given, whose Type matches too.
            var poolList = proxy.EnumerateStoragePoolForResourceByDiskArrayId(diskArray.Identifier);
            foreach (var storagePoolItem in poolList)
            {
                if (poolId != storagePoolItem.PoolId)
                {
                    continue;
                }
                if (poolType != null && poolType != storagePoolItem.Type)
                {
                    continue;
                }

                // A second pool that passes both filters raises DuplicateHit2 instead of picking
                // one. Adding -pooltype can narrow the search when pool ids repeat across types.
                if (resultStoragePool != null)
                {
                    throw new ArgumentException(string.Format(culture, Properties.Resource.DuplicateHit2, "PoolId", poolId));
                }

                resultStoragePool = storagePoolItem;
            }

            if (resultStoragePool == null)
            {
                // The not-found message includes the type when one was given, for example
                // "P1/Thin".
                if (poolType != null)
                {
                    throw new ArgumentException(string.Format(culture, Properties.Resource.NotFound, "PoolId/PoolType", poolId + "/" + poolType));
                }
                else
                {
                    throw new ArgumentException(string.Format(culture, Properties.Resource.NotFound, "PoolId", poolId));
                }
            }

            // These two strings are built once and used in both debug log lines, for the IOPS
            // update and for the tag update.
            string diskArrayStr = string.Format(culture, "DiskArray Id: {0}, DiskArray Name : {1}", diskArray.Identifier, diskArray.Name);
            string poolStr = string.Format(culture, "StoragePool Name : {0}", resultStoragePool.Name);

            string debugMsg = "";
            if (isUpdateGuide || isUpdateLmtmode || isUpdateRsvmode || isUpdateThre || isUpdateLmtDef || isUpdateRsvDef)
            {
                // The profile names the array by TargetGuid and the pool by both PoolId and its
                // Identifier (in ExtendedParameters). "IOPS" = "UPDATE" marks the request as an
                // IOPS settings change.
                var profile = new StorageProfile();
                profile.ExtendedParameters = new Dictionary<string,string>();
                profile.TargetGuid = diskArray.Identifier;
                profile.PoolId = resultStoragePool.PoolId;
                profile.ExtendedParameters.Add("StoragePoolIdentifier", resultStoragePool.Identifier.ToString());
                profile.ExtendedParameters.Add("IOPS", "UPDATE");

                // Only keys whose flag is set are added. Options that were not given are left out
                // of the profile, not sent as defaults.
                if (isUpdateGuide)
                {
                    profile.ExtendedParameters.Add("IOPSGuide", guide.ToString());
                }
                if (isUpdateLmtmode)
                {
                    // bool.ToString gives "True" or "False", so LimitEnable and ReservationEnable
                    // are sent in that form.
                    profile.ExtendedParameters.Add("LimitEnable", lmtMode.ToString());
                }
                if (isUpdateRsvmode)
                {
                    profile.ExtendedParameters.Add("ReservationEnable", rsvMode.ToString());
                }
                if (isUpdateThre)
                {
                    profile.ExtendedParameters.Add("ReservationControlThreshold", thre.ToString());
                }
                if (isUpdateLmtDef)
                {
                    profile.ExtendedParameters.Add("LimitDefault", lmtDef.ToString());
                }
                if (isUpdateRsvDef)
                {
                    profile.ExtendedParameters.Add("ReservationDefault", rsvDef.ToString());
                }

                // Each pair is logged as [flag/value] for all six settings, whether set or not.
                // For example, "IOPSGuide : [False/0]" means the guide was not changed.
                string iopsGuideStr = string.Format(culture, "IOPSGuide : [{0}/{1}]", isUpdateGuide, guide);
                string limitEnableStr = string.Format(culture, "LimitEnable : [{0}/{1}]", isUpdateLmtmode, lmtMode);
                string rsvEnableStr = string.Format(culture, "ReservationEnable : [{0}/{1}]", isUpdateRsvmode, rsvMode);
                string thresholdStr = string.Format(culture, "ReservationControlThreshold : [{0}/{1}]", isUpdateThre, thre);
                string limitDefaultStr = string.Format(culture, "LimitDefault : [{0}/{1}]", isUpdateLmtDef, lmtDef);
                string rsvDefaultStr = string.Format(culture, "ReservationDefault : [{0}/{1}]", isUpdateRsvDef, rsvDef);
                debugMsg = string.Format(culture, "{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}", diskArrayStr, poolStr, iopsGuideStr, limitEnableStr, rsvEnableStr, thresholdStr, limitDefaultStr, rsvDefaultStr);
                Logger.DebugLogging(debugMsg, "Update StoragePool");
                var taskId = proxy.UpdateStoragePool(profile);

                // WaitJob blocks until the returned task ends. A null task id is not waited on,
                // and the tag step runs straight away.
                if (taskId != null)
                {
                    WaitJob(taskId);
                }
            }

            if (tagList != null && tagList.Count > 0)
            {
                // The tag words are sent as one space-joined string, the same string measured
                // against the 1200-character limit in ParseParams.
                string tags = String.Join(" ", tagList.ToArray());
                string poolIdStr = string.Format(culture, "StoragePool Id : {0}", resultStoragePool.PoolId);
                string tagStr = string.Format(culture, "StoragePool Tag : {0}", tags);
                debugMsg = string.Format(culture, "{0}, {1}, {2}, {3}", diskArrayStr, poolStr, poolIdStr,tagStr);
                Logger.DebugLogging(debugMsg, "Update StoragePool");
                // Tags are set by the pool's Identifier, not its PoolId, and only after any IOPS
                // update has finished or been skipped.
                proxy.SetTagByStoragePoolId(resultStoragePool.Identifier, tags);
            }

            // Null is returned on success; the failures above are all raised as ArgumentException.
            return null;
        }
    }
}
