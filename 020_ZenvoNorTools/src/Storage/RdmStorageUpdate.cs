/*
 * Validates the arguments of the "rdmstorage update" command and sends one RDM storage update for
 * a single virtual machine server. ParseParams accepts either one operation word (rdm, none or
 * clean) or the -tag option, never both. It turns that choice into the diskType and lunStatus
 * fields plus a storageInfo dictionary of string settings. It also requires exactly one -vms value
 * and allows at most one of -size, -id and -name. Invoke relies on those fields: it resolves the
 * -vms value to a tree node, rejects nodes that are not VM servers, and passes the node's Guid
 * with the three fields to the proxy's UpdateRdmStorage.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.DataAccess;
using ZenvoNor.Tools;
using System.Globalization;

namespace ZenvoNor.Tools.Storage
{
    /// <summary>
    /// Update RDM Storage Temporary Information
    /// </summary>
    [CommandConstants(
        MinParamNumber = 3,
        Options = new string[] { "-vms", "-size", "-id", "-name", "-tag", "-overwrite" })]
    [Command("rdmstorage update", Help = "COMMANDRdmStorageUpdate", Description = "TargetRdmStorageUpdate")]
    [CommandParameter(
        OptionName = "-vms",
        ParamType = "Path",
           SubInformation = new string[] { "virtual" })]
    internal class RdmStorageUpdate : CommandBase
    {
        /// <summary>
        /// "rdm" command defined
        /// </summary>
        private const string rdm = "rdm";
        /// <summary>
        /// "None" command defined
        /// </summary>
        private const string none = "none";
        /// <summary>
        /// "Clean" command defined
        /// </summary>
        private const string clean = "clean";
        /// <summary>
        /// "-vms" option defined
        /// </summary>
        private const string vms = "-vms";
        /// <summary>
        /// "-size" option defined
        /// </summary>
        private const string size = "-size";
        /// <summary>
        /// "-id" option defined
        /// </summary>
        private const string id = "-id";
        /// <summary>
        /// "-name" option defined
        /// </summary>
        private const string name = "-name";
        /// <summary>
        /// "-tag" option defined
        /// </summary>
        private const string tag = "-tag";
        /// <summary>
        /// "-overwrite" options defined
        /// </summary>
        private const string overwrite = "-overwrite";

        /// <summary>
        /// Lun Status
        /// </summary>
        private LunStatus lunStatus;
        /// <summary>
        /// Disk Type
        /// </summary>
        private DiskType diskType;
        /// <summary>
        /// Virtual Machine server TreeNode
        /// </summary>
        private TreeNodeItem node;
        /// <summary>
        /// Storage information dictionary
        /// </summary>
        private Dictionary<string, string> storageInfo;

        /// <summary>
        /// Option parameter checking
        /// </summary>
        /// <param name="args">Parameters</param>
        /// <returns>Check result</returns>
        protected override bool ParseParams(string[] args)
        {
            // Without -tag an operation word is mandatory; with -tag it may be omitted, and the
            // check below forbids it.
            if (this.CommandParams.Length == 0 && !this.OptionParamTable.ContainsKey(tag))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "Operation");
                return false;
            }

            // Only one operation word is accepted, so "rdm clean" fails here.
            if (this.CommandParams.Length > 1)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, "Operation");
                return false;
            }
            if (this.OptionParamTable.ContainsKey(tag))
            {
                // Tag mode and operation mode are exclusive, so "-tag x rdm" is rejected. In tag
                // mode diskType and lunStatus are never assigned here and keep their default
                // values.
                if (this.CommandParams.Length != 0)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, tag, "Operation");
                    return false;
                }
            }
            else
            {
                // -overwrite has meaning only alongside -tag, so it is rejected in operation mode.
                if (this.OptionParamTable.ContainsKey(overwrite))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", overwrite);
                    return false;
                }
                // Matching is case-insensitive after ToLower, so "RDM" or "Clean" are accepted.
                // "rdm" and "none" differ only in diskType, while "clean" keeps diskType None and
                // sets lunStatus Clean.
                switch (this.CommandParams[0].ToLower())
                {
                    case rdm:
                        this.diskType = DiskType.Rdm;
                        this.lunStatus = LunStatus.None;
                        break;
                    case none:
                        this.diskType = DiskType.None;
                        this.lunStatus = LunStatus.None;
                        break;
                    case clean:
                        this.diskType = DiskType.None;
                        this.lunStatus = LunStatus.Clean;
                        break;
                    default:
                        this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Operation", this.CommandParams[0]);
                        return false;
                }
            }

            if (!OptionParamTable.ContainsKey(vms)) {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, vms);
                return false;
            }
            // Exactly one -vms value is required because Invoke reads only the first converted
            // entry.
            if (this.OptionParamTable[vms].Length != 1) {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", vms);
                return false;
            }

            string optName = null;
            // -size, -id and -name are mutually exclusive. For example "-size 10 -id a" reports
            // -id as not combinable with -size, and "-id a -name b" is caught by the next check.
            if (OptionParamTable.ContainsKey(size)) {
                optName = OptionParamTable.ContainsKey(id) ? id : (OptionParamTable.ContainsKey(name) ? name : null);
                if (optName != null) {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, optName, size);
                    return false;
                }
            }

            if (OptionParamTable.ContainsKey(id)) {
                optName = OptionParamTable.ContainsKey(name) ? name : null;
                if (optName != null) {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, optName, id);
                    return false;
                }
            }

            // After the exclusivity checks at most one of the three options is present, so optName
            // holds that one (or null) and it must carry exactly one value. optName is reused
            // later for the debug log.
            optName = OptionParamTable.ContainsKey(size) ? size : (OptionParamTable.ContainsKey(id) ? id : (OptionParamTable.ContainsKey(name) ? name : null));
            if (optName != null && this.OptionParamTable[optName].Length != 1) {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", optName);
                return false;
            }

            // -overwrite is a bare switch and must carry no values.
            if (OptionParamTable.ContainsKey(overwrite) && this.OptionParamTable[overwrite].Length != 0) {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", overwrite);
                return false;
            }

            // 文字列を整理
            this.storageInfo = new Dictionary<string, string>();
            if (OptionParamTable.ContainsKey(tag))
            {
                // Tag values are joined with single spaces, so "-tag a b" is stored as "a b".
                storageInfo["tag"] = String.Join(" ", OptionParamTable[tag]);
                // Supplying -id, -name or -overwrite together with -tag sets the overwrite entry
                // to "true", so -id and -name imply overwrite in tag mode.
                if (OptionParamTable.ContainsKey(id) || OptionParamTable.ContainsKey(name) || OptionParamTable.ContainsKey(overwrite))
                {
                    storageInfo["overwrite"] = "true";
                }
            }

            if (OptionParamTable.ContainsKey(size))
            {
                int num;

                // The size must parse as an Int32, so "1.5" or "abc" fails. The original text is
                // stored rather than the parsed number, so "20" is sent as "20".
                if (!Int32.TryParse(this.OptionParamTable[size][0], out num))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", size);
                    return false;
                }
                storageInfo["size"] = this.OptionParamTable[size][0];
            }

            if (OptionParamTable.ContainsKey(id))
            {
                storageInfo["id"] = this.OptionParamTable[id][0];
            }
            if (OptionParamTable.ContainsKey(name))
            {
                storageInfo["name"] = this.OptionParamTable[name][0];
            }

            // Debug output only; the mode line is skipped in tag mode because there is no
            // operation word.
            if (CommandParams.Length > 0)Logger.DebugLogging(string.Format("mode = {0}", CommandParams[0]));
            Logger.DebugLogging(string.Format("vms = {0}", OptionParamTable[vms][0]));
            Logger.DebugLogging(string.Format("LunStatus = {0}", lunStatus));
            Logger.DebugLogging(string.Format("DiskType = {0}", diskType));
            if (OptionParamTable.ContainsKey(tag)) Logger.DebugLogging(string.Format("Tag = {0}", storageInfo["tag"]));
            if (optName != null) Logger.DebugLogging(string.Format("option = {0} {1}", optName, OptionParamTable[optName][0]));
            Logger.DebugLogging(string.Format("overwrite = {0}", storageInfo.ContainsKey("overwrite").ToString()));
            return true;
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        protected override string Invoke()
        {
            // Relies on the -vms value having been converted to a TreeNodeItem in
            // OptionConversionParamTable. Only the first entry is used, matching the single-value
            // check in ParseParams.
            this.node = (TreeNodeItem)this.OptionConversionParamTable[vms][0];
            // Bitwise test: the node's MachineType must include every VMServer bit. Otherwise the
            // -vms value is reported as invalid and no update is sent.
            if ((node.MachineType & MachineType.VMServer) != MachineType.VMServer)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, vms, this.OptionParamTable[vms][0]));
            }
            // Sends the fields prepared by ParseParams; the method returns null on success.
            Context.Instance.Proxy.UpdateRdmStorage(node.Guid, this.diskType, this.lunStatus, this.storageInfo);
            return null;
        }
    }
}
