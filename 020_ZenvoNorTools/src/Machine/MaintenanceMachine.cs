/*
 * Runs one maintenance operation, such as power on, reset, dump or LED control, on exactly one
 * managed machine. ParseParams takes a single operation word from the positional parameters and a
 * single selector option (-name, -fullpath, -uuid or -mac). It stores them with the option's
 * values in operation, optionName and optionData. Invoke looks up the selector's lookup method in
 * a dictionary and requires that it return exactly one machine identifier. It then calls the proxy
 * method mapped to the operation word. A lookup that finds nothing leads to one NotFound error in
 * Invoke, and several matches lead to a DuplicateHit error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Model;
using System.Text.RegularExpressions;
using ZenvoNor.Tools.Util;
using ZenvoNor.DataAccess;
namespace ZenvoNor.Tools.Machine
{
    /// <summary>
    /// The MaintenanceMachine command.
    /// </summary>
    [Command("maintenance machine", Help = "COMMANDMaintenanceMachine", Description = "TargetMaintenanceMachine")]
    [Command("maintenancemachine", Alias = "maintenance machine")] // For compatibility
    [CommandConstants(MinParamNumber = 3, MaxParamNumber = 3,
        Options = new string[] { "-name", "-fullpath", "-uuid", "-mac" })]
    internal class MaintenanceMachine : CommandBase
    {
        #region Constant

        /// <summary>
        /// Operation name.
        /// </summary>
        private const string PowerOnOperation = "poweron";

        /// <summary>
        /// Operation name.
        /// </summary>
        private const string PowerOffOperation = "poweroff";

        /// <summary>
        /// Operation name.
        /// </summary>
        private const string ResetOperation = "reset";

        /// <summary>
        /// Operation name.
        /// </summary>
        private const string PowerCycleOperation = "powercycle";

        /// <summary>
        /// Operation name.
        /// </summary>
        private const string DumpOperation = "dump";

        /// <summary>
        /// Operation name.
        /// </summary>
        private const string LedOnOperation = "ledon";

        /// <summary>
        /// Operation name.
        /// </summary>
        private const string LedOffOperation = "ledoff";

        /// <summary>
        /// Operation name.
        /// </summary>
        private const string AcpiShutDownOperation = "acpishutdown";

        /// <summary>
        /// Operation method delegate.
        /// </summary>
        /// <param name="machineIds">Array of target machine ids.</param>
        /// <returns>Machine data base update date time.</returns>
        private delegate string operationMethod(Guid[] machineIds);

        /// <summary>
        /// Option method delegate.
        /// </summary>
        /// <returns>List machine id.</returns>
        private delegate List<Guid> optionMethod();

        #endregion
        #region Private field
        /// <summary>
        /// Operation name.
        /// </summary>
        private string operation = null;

        /// <summary>
        /// Option name.
        /// </summary>
        private string optionName = null;

        /// <summary>
        /// Option data.
        /// </summary>
        private string[] optionData = null;

        #endregion

        #region Protected method
        /// <summary>
        /// Parses the command parameters.
        /// </summary>
        /// <param name="args">Parameters of the command.</param>
        /// <returns>True if the prameter is valid; false otherwise.</returns>
        protected override bool ParseParams(string[] args)
        {
            // operation
            foreach (string data in CommandParams)
            {
                // Lowercased so operation words match the constants regardless of case; for
                // example PowerOff matches poweroff.
                string operationData = data.ToLower();

                // check value
                switch (operationData)
                {
                    case PowerOnOperation:
                    case PowerOffOperation:
                    case ResetOperation:
                    case PowerCycleOperation:
                    case DumpOperation:
                    case LedOnOperation:
                    case LedOffOperation:
                    case AcpiShutDownOperation:
                        // A second recognised operation word fails the parse even when it repeats
                        // the first; for example poweron reset reports reset together with
                        // poweron.
                        if (this.operation != null)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                                Resource.NotSpecifyWith,
                                operationData,
                                this.operation);
                            return false;
                        }
                        break;

                    default:
                        // An unrecognised word throws instead of returning false.
                        throw new SscCliArgumentException(
                            string.Format(Resource.IllegalValueError, "Operation", operationData));
                }
                // Reached only for recognised words because the default case throws, so operation
                // ends up holding the single valid word.
                this.operation = operationData;
            }

            // operation is not specified
            if (this.operation == null)
            {
                // Without an operation word there is nothing for Invoke to dispatch.
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture,
                    Resource.NotOmissible,
                    "Operation");
                return false;
            }

            // option
            foreach (string key in OptionParamTable.Keys)
            {
                // Selectors follow the same single-choice rule: a second selector fails the parse,
                // and any other option key throws.
                switch (key)
                {
                    case "-name":
                    case "-fullpath":
                    case "-uuid":
                    case "-mac":
                        if (this.optionName != null)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                                Resource.NotSpecifyWith,
                                key,
                                this.optionName);
                            return false;
                        }
                        this.optionName = key;
                        break;

                    default:
                        throw new SscCliArgumentException(
                            string.Format(Resource.IllegalValueError, "Option", key));
                }
            }

            // Values of the one selector found; the name, full path and MAC lookups use only the
            // first value, while the UUID lookup validates and uses all of them.
            this.optionData = OptionParamTable[this.optionName];
            return true;
        }

        /// <summary>
        /// Invokes the execution of the command.
        /// </summary>
        /// <returns>Response of the command.</returns>
        protected override string Invoke()
        {
            operationMethod operationExecuter = null;
            optionMethod optionExecuter = null;
            // Maps each selector to the label shown in the NotFound message.
            Dictionary<string, string> optionNameAssociativeArray = new Dictionary<string, string>() {
                { "-name", "MachineName" },
                { "-fullpath", "FullPath" },
                { "-uuid", "UUID" } ,
                { "-mac", "MAC" }
            };
            // Maps each selector to its lookup method; after a successful parse optionName is
            // always one of these keys, because it is set only inside the four selector cases.
            Dictionary<string, optionMethod> optionAssociativeArray = new Dictionary<string, optionMethod>() {
                { "-name", this.GetMachineIdListByName },
                { "-fullpath", this.GetMachineIdListByFullPath },
                { "-uuid", this.GetMachineIdListByUuid } ,
                { "-mac", this.GetMachineIdListByMac }
            };
            // Maps each operation word to a proxy method with the same Guid-array-to-string shape
            // as operationMethod; the keys are the same eight words that ParseParams accepts.
            Dictionary<string, operationMethod> operationAssociativeArray = new Dictionary<string, operationMethod>() {
                { PowerOnOperation, Context.Instance.Proxy.PowerOnMachine },
                { PowerOffOperation, Context.Instance.Proxy.PowerOffMachine },
                { ResetOperation, Context.Instance.Proxy.ResetMachine },
                { PowerCycleOperation, Context.Instance.Proxy.PowerCycleMachine } ,
                { DumpOperation, Context.Instance.Proxy.DumpMachine } ,
                { LedOnOperation, Context.Instance.Proxy.LedTurnOnMachine } ,
                { LedOffOperation, Context.Instance.Proxy.LedTurnOffMachine } ,
                { AcpiShutDownOperation, Context.Instance.Proxy.AcpiShutdownMachine }
            };

            List<Guid> machineIdList = null;
            optionExecuter = optionAssociativeArray[this.optionName];
            // Each lookup method reads optionData itself, so no argument is passed.
            machineIdList = optionExecuter();

            // No match is reported with the selector's label and its first value, for example MAC
            // followed by the text given with -mac.
            if (machineIdList.Count == 0)
            {
                throw new SscCliArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound,
                    optionNameAssociativeArray[this.optionName], this.optionData[0]));
            }

            // More than one match is refused, such as two UUIDs that each resolve or a name shared
            // by several managed machines, so the operation is only ever sent for a single
            // machine.
            if (machineIdList.Count > 1)
            {
                throw new SscCliArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateHit));
            }

            operationExecuter = operationAssociativeArray[this.operation];

            // The single identifier goes out as a one-element array, and the proxy's string result
            // becomes the command's response.
            return operationExecuter(machineIdList.ToArray());
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Get machineId list by name.
        /// </summary>
        /// <returns>The list of machine id.</returns>
        private List<Guid> GetMachineIdListByName()
        {
            // The outer condition joins its children with And; it holds just one child, so the
            // search is a single test.
            SmartGroupCondition baseCondition = new SmartGroupCondition();
            baseCondition.JoinType = ConditionJoinType.And;

            SmartGroupCondition condition = new SmartGroupCondition();
            // Exact machine-name equality against the first -name value.
            condition.TargetType = ConditionTargetType.MachineName;
            condition.FormulaType = ConditionFormulaType.Equal;
            condition.FormulaValue = optionData[0];

            List<SmartGroupCondition> conditionList = new List<SmartGroupCondition>();
            conditionList.Add(condition);

            baseCondition.ConditionList = conditionList.ToArray();

            MachineDetail[] machineDetailList = Context.Instance.Proxy.EnumerateMachineDetailBySmartSearchAndManagedStatus(
                Guid.Empty,
                baseCondition,
                ManagedStatus.Managed
            );

            List<Guid> machineIdList = new List<Guid>();

            // Each returned detail contributes its machine identifier, so an empty search result
            // gives an empty list.
            for (int i = 0; i < machineDetailList.Length; i++)
            {
                machineIdList.Add(machineDetailList[i].Machine.Identifier);
            }

            return machineIdList;
        }

        /// <summary>
        /// Get machineId list by fullpath.
        /// </summary>
        /// <returns>The list of machine id.</returns>
        private List<Guid> GetMachineIdListByFullPath()
        {
            int cntRow = 0;
            List<Guid> machineIdList = new List<Guid>();
            // Resolves the first -fullpath value as a node of the resource view.
            TreeNodeItem treeNode = Utility.GetTargetTreeNodeItem(ViewType.ResourceView, optionData[0], out cntRow, true);

            // An unresolved path yields an empty list, which Invoke reports as not found.
            if (treeNode == null)
            {
                return machineIdList;
            }

            // A node with a machine type is a machine node, and its Guid is used directly as the
            // machine identifier.
            if (treeNode.MachineType != MachineType.None)
            {
                machineIdList.Add(treeNode.Guid);
            }
            else if (treeNode.MachineType == MachineType.None
                    && treeNode.GroupType == ServerGroupType.None
                    && treeNode.PhysicalGroupType == PhysicalGroupType.None
                    && treeNode.ManagerType == ManagerType.None
                    && treeNode.Guid != Guid.Empty)
            {
                // A node with no machine, group, physical group or manager type and a non-empty
                // Guid is treated as a server definition, and the machine behind it is looked up.
                ZenvoNor.Model.Machine machine = Context.Instance.Proxy.GetMachineByServerDefinitionId(treeNode.Guid);
                // A server definition with no machine gives an empty list.
                if (machine == null)
                {
                    return machineIdList;
                }
                machineIdList.Add(machine.Identifier);
                return machineIdList;
            }
            // Group nodes and other typed nodes fall through to an empty list.
            return machineIdList;
        }

        /// <summary>
        /// Get machineId list by uuid.
        /// </summary>
        /// <returns>The list of machine id.</returns>
        private List<Guid> GetMachineIdListByUuid()
        {
            List<string> uuidCollection = new List<string>();    // uuid parameter

            uuidCollection.AddRange(optionData);

            // Requires groups of 8, 4, 4, 4 and 12 hexadecimal digits separated by hyphens, in
            // either letter case; braces or a missing group fail the match.
            Regex uuidRegex = new Regex("^[0-9a-fA-F]{8}(-[0-9a-fA-F]{4}){3}-[0-9a-fA-F]{12}$");
            foreach (string uuid in uuidCollection)
            {
                // Any one malformed value throws before any lookup runs.
                if (!uuidRegex.IsMatch(uuid))
                {
                    // parameter of wrong format were specified.
                    throw new SscCliArgumentException(
                        string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "UUID", uuid));
                }
            }
                        
            List<string> uuidListError;
            List<string> uuidListNotFound;
            // Only the identifier list is returned; Invoke then applies its zero-match and
            // duplicate checks.
            List<Guid> machineIdList = Utility.GetMachineListFromUuid(uuidCollection, out uuidListError, out uuidListNotFound);

            return machineIdList;
        }
        /// <summary>
        /// Get machineId list by mac.
        /// </summary>
        /// <returns>The list of machine id.</returns>
        private List<Guid> GetMachineIdListByMac()
        {
            // Hyphen-separated input is normalised to colons; for example 00-11-22-33-44-55
            // becomes 00:11:22:33:44:55.
            string macParameter = optionData[0].Replace('-',':');
            List<string> macCollection = new List<string>() { macParameter };

            List<string> macListError;
            List<string> macListNotFound;
            List<Guid> machineIdList = Utility.GetMachineListFromMac(macCollection, out macListError, out macListNotFound);

            // mac format error
            if (macListError.Count > 0)
            {
                // The format error quotes the value as the user typed it, before hyphens were
                // replaced.
                throw new SscCliArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "MAC", optionData[0]));
            }
            return machineIdList;
        }
        #endregion

    }
}
