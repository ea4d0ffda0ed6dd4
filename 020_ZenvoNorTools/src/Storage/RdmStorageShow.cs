/*
 * Lists the RDM LUN settings available to one virtual machine server, chosen through -vms.
 * ParseParams checks the options and records whether vertical output was asked for. Invoke takes
 * the converted -vms node, checks that it is a VM server, fetches its LUN settings from the proxy
 * and hands them to ShowUtility for printing. Both methods wrap their work in Logger start and
 * complete messages.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ZenvoNor.DataAccess;
using System.Globalization;
using ZenvoNor;
using ZenvoNor.Tools.Util;
using ZenvoNor.Model;
using ZenvoNor.Tools;

namespace ZenvoNor.Tools.Storage
{
    [Command("show rdmstorage", Alias = "rdmstorage show")]
    [Command("rdmstorage show", Help = "COMMANDRdmStorageShow", Description = "TargetRdmStorageShow")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 3, Options = new string[] {
        "-vms",
        "-vertical"
    })]
    [CommandParameter(OptionName = "-vms", ParamType = "Path", SubInformation = new string[] { "virtual" })]
    internal class RdmStorageShow : CommandBase
    {
        #region Constants
        private const string lunNameString = "LUN Name";
        private const string diskarrayNameString = "DiskArray Name";
        private const string uniqueIdString = "UniqueId";
        private const string sizeString = "Size(GB)";
        private const string diskTypeString = "Disk Type";
        private const string lunStatusString = "LUN Status";
        private const string vms = "-vms";
        private const string vertical = "-vertical";

        private string[] itemList = new string[] { RdmStorageShow.lunNameString,
            RdmStorageShow.diskarrayNameString,
            RdmStorageShow.uniqueIdString,
            RdmStorageShow.sizeString,
            RdmStorageShow.diskTypeString,
            RdmStorageShow.lunStatusString};

        #endregion Constants

        #region Flags
        private bool verticalFlag = false;

        #endregion Flags

        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            // -vms is mandatory and must carry exactly one value.
            if (!OptionParamTable.ContainsKey(vms))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                                            Resource.NotOmissible, vms);

                return false;
            }
            if (OptionParamTable[vms].Length != 1)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                                            Resource.FormatError, "Option", vms);

                return false;
            }

            // Check Option Vertical
            if (OptionParamTable.ContainsKey(vertical) && OptionParamTable[vertical].Length > 0)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                                            Resource.FormatError, "Option", vertical);
                return false;
            }
            this.verticalFlag = OptionParamTable.ContainsKey(vertical);

            Logger.CompleteMessage();
            return true;
        }

        protected override string Invoke()
        {
            Logger.StartMessage();

            // Get Target Node Guid
            TreeNodeItem Cluster_Node = null;
            // The -vms value is read from the converted table, which the CommandParameter
            // attribute declares as a Path option, and cast to a TreeNodeItem.
            Cluster_Node = (TreeNodeItem)(OptionConversionParamTable["-vms"][0]);
            // The node must have the VMServer machine-type flag. Otherwise the original -vms text
            // is reported as invalid.
            if ((Cluster_Node.MachineType & MachineType.VMServer) != MachineType.VMServer)
            {
                throw new System.ArgumentException
                    (string.Format(CultureInfo.CurrentCulture,
                        Resource.InvalidValueError, vms, OptionParamTable[vms][0]));
            }

            // The CSV mode string is passed unless -vertical was given, in which case an empty
            // mode is passed.
            string output = !this.verticalFlag ? ShowUtility.showMode_CSV : "";

            // Do Main Processing
            List<LunSetting> list = new List<LunSetting>(Context.Instance.Proxy.EnumerateAvailableRdmLunSetting(Cluster_Node.Guid));

            ShowUtility.ShowRdmStorageList(output, list);

            Logger.CompleteMessage();
            // Returns null because the listing is printed by ShowUtility rather than returned.
            return null;
        }
    }
}
