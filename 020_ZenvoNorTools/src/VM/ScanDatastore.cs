/*
 * Starts a datastore scan for VM servers and then lists their storage. ParseParams accepts either
 * one VmsName positional parameter or a -model option with a single path, but not both. Invoke
 * turns whichever was given into a list of server ids, submits the scan and returns the job id
 * with SilentWait set. PostProcess then shows the storage profiles for the same ids. vmsIdList
 * carries the ids from Invoke to PostProcess, and the logger message opened in Invoke is completed
 * in PostProcess.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
    /// <summary>
    /// Tool to scan datastores
    /// </summary>
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 2, Options = new string[] { "-model" })]
    [Command("scan datastore", Help = "COMMANDScanDatastore", Description = "TargetScanDatastore")]
    internal class ScanDatastore : CommandBase
    {
        #region Private variants

        // Set only when a positional parameter is given. Invoke reads null here as the cue to use
        // the -model path instead.
        private String vmsName; 
        private string modelName;
        private string[] formatList;
        private string showMode = string.Empty;
        private List<Guid> vmsIdList = new List<Guid>();

        /// <summary>
        /// To judge the contents of the input that its valid/invalid
        /// </summary>
        /// <param name="args">input parameters</param>
        /// <returns>structure with the results of the request</returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();
            if (CommandParams.Length > 1)
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Resource.ParameterNumberError);
                return false;
            }
            // -model and a VmsName exclude each other, and -model must carry exactly one value. A
            // bare -model, or one with two values, fails with FormatError.
            if (OptionParamTable.ContainsKey("-model"))
            {
                
                if (CommandParams.Length > 0)
                {
                    ParameterCheckErrorString = Utility.EditErrorMessage(Resource.NotSpecifyWith, "-model", "VmsName");
                    return false;
                }
                if(OptionParamTable["-model"].Length != 1)
                {
                    ParameterCheckErrorString = Utility.EditErrorMessage(Resource.FormatError, "Parameter", "-model");
                    return false;
                }
            }
            if (CommandParams.Length > 0)
                vmsName = CommandParams[0];
            if (OptionParamTable.ContainsKey("-model"))
                modelName = OptionParamTable["-model"][0];
            
            Logger.CompleteMessage();
            return true;
        }

        /// <summary>
        /// make a request to the server
        /// </summary>
        /// <returns>structure with the results of the request</returns> 
        protected override string Invoke()
        {
            Logger.StartMessage();
            int count;
            string jobId;

            if (vmsName != null)
            {
                // The lookup also reports how many servers share the name. The id is added before
                // the count is checked, but the duplicate case throws, so the list is never sent.
                vmsIdList.Add(Utility.GetVMServerIdByVmsName(vmsName, out count));
                if (count > 1)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "VmsName", vmsName));
                }
            }
            else
            {
                TreeNodeItem parentItem = null;
                parentItem = Utility.GetTargetTreeNodeItem(ViewType.GroupView, modelName, out count);
                if (parentItem == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "ModelName", modelName));
                }

                var proxy = Context.Instance.Proxy;
                // The tree lookup only proves that the path exists. This second query checks that
                // it names a VMServer group, so a category or ordinary group path is rejected with
                // TypeError.
                ServerGroup serverGroup = proxy.GetCategoryOrModelByPath(modelName);
                if (serverGroup == null || serverGroup.Type != ServerGroupType.VMServer)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "ModelName", modelName));
                }

                List<string> tempList = new List<string>();
                tempList.Add(modelName);
                List<String> noserachList;
                // Any path the helper could not resolve comes back in noserachList, which is
                // reported as not found even though the checks above passed.
                vmsIdList = Utility.GetMachineListFromPath(ViewType.GroupView, tempList, out noserachList);

                if (noserachList.Count > 0)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "ModelName", modelName));
                }
            }

            jobId = Context.Instance.Proxy.ScanDatastore(vmsIdList.ToArray(), false);
            SilentWait = true;
            return jobId;
        }

        protected override void PostProcess()
        {
            // Reads the vmsIdList filled by Invoke, so this step relies on Invoke having run
            // first.
            ShowUtility.ShowStorageList(formatList, showMode, Utility.EnumerateStorageProfile(vmsIdList));
            Logger.CompleteMessage();
        }
        #endregion
    }
} 
