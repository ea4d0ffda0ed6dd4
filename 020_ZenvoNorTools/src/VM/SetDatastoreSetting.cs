/*
 * Updates or removes per-datastore settings (priority and candidate flag) at a general group, VM
 * server model or host level. ParseParams reads a path and an optional datastore name, validates
 * -priority, -candidate and -delete, and records which of them were given in flags. Invoke
 * resolves the path to a group, or with -host to a host under it, and picks the element type and
 * profile source for that level. It then gathers the datastore names and queries each current
 * setting. Finally it either writes the changed settings back or deletes the named one.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using ZenvoNor.Tools.Util;
using ManagementConnectionType = ZenvoNor.ManagerType;
using PhysicalManagerType = ZenvoNor.PhysicalGroupType;

namespace ZenvoNor.Tools.VM
{
    /// <summary>
    /// Tool to set datastore settings
    /// </summary>
    [CommandConstants( MinParamNumber = 3, Options = new string[] { "-priority", "-candidate", "-delete", "-host" })]
    [Command("set datastore-setting", Help = "COMMANDSetDatastoreSetting", Description = "TargetSetDatastoreSetting")]
    internal class SetDatastoreSetting : CommandBase
    {
        #region variant

        private string path;
        private string datastoreName;
        // The accepted range is 1 to 10. It is applied only when priorityFlag is set, so without
        // the option each setting keeps its current priority.
        private int priority;
        private bool candidate;
        // These three flags record which options were parsed. At least one must be set, and
        // -delete cannot be combined with the other two.
        private bool priorityFlag;
        private bool candidateFlag;
        private bool deleteFlag;

        #endregion

        #region ParseParams

        /// <summary>
        /// To judge the contents of the input that its valid/invalid
        /// </summary>
        /// <param name="args">input parameters</param>
        /// <returns>structure with the results of the request</returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();
            // Only the path and an optional datastore name are positional, so one or two
            // parameters pass here.
            if (CommandParams.Length < 1 || CommandParams.Length > 2)
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Resource.ParameterNumberError); 
                return false;
            }

            path = CommandParams[0];
            if (CommandParams.Length == 2) {
                datastoreName = CommandParams[1];
            }

            // Keys other than the three handled below, such as -host, fall through the default
            // case and are acted on in Invoke.
            foreach (string key in OptionParamTable.Keys)
            {
                switch (key)
                { 
                    case "-priority":
                        int temp; 
                        if (OptionParamTable[key].Length != 1){
                            ParameterCheckErrorString = Utility.EditErrorMessage(Resource.FormatError, "Parameter", key); 
                            return false;
                        } 
                        if(!int.TryParse(OptionParamTable[key][0], out temp))
                        {
                            ParameterCheckErrorString = Utility.EditErrorMessage(Resource.InvalidValueError, "Parameter", key);  
                            return false;
                        }
                        // Parsed values outside 1..10 fail with IllegalValueError. For example, 0
                        // and 11 are rejected while 1 and 10 are accepted. Non-numbers have
                        // already failed with InvalidValueError.
                        if (temp < 1 || temp > 10)
                        {
                            ParameterCheckErrorString = Utility.EditErrorMessage(Resource.IllegalValueError, "Parameter", key);   
                             return false;
                        }
                        priority = temp;
                        this.priorityFlag = true; 
                        break;

                    case "-candidate":
                        if (OptionParamTable[key].Length != 1)
                        {
                            ParameterCheckErrorString = Utility.EditErrorMessage(Resource.FormatError, "Parameter", key); 
                            return false;
                        }
                        // Only true or false in any letter case is accepted. For example, TRUE
                        // sets candidate, while yes is rejected.
                        if(OptionParamTable[key][0].Equals("true", StringComparison.OrdinalIgnoreCase))
                        {
                            candidate = true;
                        }  
                        else if(OptionParamTable[key][0].Equals("false", StringComparison.OrdinalIgnoreCase))
                        {
                            candidate = false;
                        }
                        else 
                        {
                            ParameterCheckErrorString = Utility.EditErrorMessage(Resource.InvalidValueError, "Parameter", key); 
                            return false;
                        }
                        this.candidateFlag = true;
                        break;

                    case "-delete":
                        // -delete is a bare switch, so any value after it is a format error.
                        if (OptionParamTable[key].Length > 0)
                        {
                            ParameterCheckErrorString = Utility.EditErrorMessage(Resource.FormatError, "Parameter", key);
                            return false;
                        }
                        deleteFlag = true;
                        break;
                    default:
                        break;
                }
            }

            // With none of the three options there is nothing to change, and this is reported as a
            // parameter count error.
            if (!this.priorityFlag && !this.candidateFlag && !deleteFlag)
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Resource.ParameterNumberError);
                return false;
            }

            if (this.priorityFlag || this.candidateFlag)
            {
                if (this.deleteFlag)
                {
                    ParameterCheckErrorString = Utility.EditErrorMessage(Resource.InvalidValueError, "Parameter", "-delete");
                    return false;
                }
            }

            // && binds tighter than ||, so the name is required unless -candidate false is given
            // and there are not more than two options without -host. For example, only -candidate
            // false leaves datastoreName null, and Invoke then applies the change to every
            // datastore at the target. -priority 3 without a name fails here. Because -delete
            // excludes -candidate, a delete always reaches Invoke with a name.
            if (!this.candidateFlag || this.candidateFlag && candidate || (OptionParamTable.Count > 2 && !OptionParamTable.ContainsKey("-host")))
            {
                if (datastoreName == null) {
                    ParameterCheckErrorString = Utility.EditErrorMessage(Resource.NotOmissible, "DatastoreName");
                    return false;
                }
            }

            Logger.CompleteMessage();
            return true;
        }

        #endregion

        #region Invoke method

        /// <summary>
        /// make a request to the server
        /// </summary>
        /// <returns>structure with the results of the request</returns> 
        protected override string Invoke()
        {
            Logger.StartMessage();
            List<Guid> vmsIdList = new List<Guid>();
            ViewType resultView;

            // Both / and \ are accepted as separators. The path must resolve in the group view to
            // a non-empty full path, or it is rejected as an invalid value.
            string fullPath = Utility.GetFullPath(this.path.Replace('/', '\\'), ViewType.GroupView, out resultView);
            if (resultView != ViewType.GroupView || string.IsNullOrEmpty(fullPath))
            {
               throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, 
                    Resource.InvalidValueError, "Path", path));                    
            }

            int count = 0;
            var groupItem = Utility.GetTargetTreeNodeItem(ViewType.GroupView, fullPath, out count, true);
            if (groupItem == null || groupItem.Guid == Guid.Empty)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Path", path));
            }
            
            // Category, Physical and VM groups are rejected here. The next check also rejects
            // nodes that carry a machine, manager or physical group type, so only plain group
            // nodes get through.
            if (groupItem.GroupType == ServerGroupType.Category || groupItem.GroupType == ServerGroupType.Physical
                || groupItem.GroupType == ServerGroupType.VM)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", groupItem.GroupType));
            }

            if (groupItem.MachineType != MachineType.None || groupItem.ManagerType != ManagementConnectionType.None
                || groupItem.PhysicalGroupType != PhysicalManagerType.Unknown)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Path", path));
            }

            // For a General group the parent's subgroups are listed, and for a VMServer-less other
            // type the node's own subgroups. The first subgroup must be a VMServer group; a null
            // list, an empty list or one led by another type is invalid.
            if (groupItem.GroupType != ServerGroupType.VMServer)
            {
                Guid parentId = groupItem.GroupType == ServerGroupType.General ? groupItem.ParentId : groupItem.Guid;
                var groups = Context.Instance.Proxy.EnumerateSubgroup(parentId);
                if (groups == null || groups.Count < 1 || groups[0].Type != ServerGroupType.VMServer)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Path", path));
                }
            }

            if (OptionParamTable.ContainsKey("-host"))
            {
                // GetHost replaces the group node with a host node. On null, the text already held
                // in ParameterCheckErrorString becomes the exception message.
                groupItem = GetHost(groupItem);

                if (groupItem == null)
                    throw new ArgumentException(ParameterCheckErrorString);
            } 

            // in ServerDefinition level
            Guid targetId = Guid.Empty;
            // Groups use the ServerGroup element type, and only the -host case switches to
            // ServerDefinition. Each source below matches the level whose node id becomes
            // targetId.
            ElementType elementType = ElementType.ServerGroup;
            ProfileSource source = ProfileSource.Unknown;
            // A node chosen with -host is handled as a host-level server definition; groups use the
            // model or group source.
            if(OptionParamTable.ContainsKey("-host"))
            {
                elementType = ElementType.ServerDefinition;
                source = ProfileSource.Host;
            }
            else if (groupItem.GroupType == ServerGroupType.VMServer)
            {
                source = ProfileSource.Model;
            }
            else if (groupItem.GroupType == ServerGroupType.General)
            {
                source = ProfileSource.Group;
            }
            else
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Path", path)); 
            }
            
            targetId = groupItem.Guid;

            var datastoreSettings = new List<DatastoreSetting>();
            List<string> names = new List<string>();

            if (datastoreName != null)
            {
                names.Add(datastoreName);
            }
            else {
                // With no name given, every datastore reported for the target is used. An empty
                // result throws NotFound3 below.
                foreach (var detail in Context.Instance.Proxy.EnumerateDatastoreDetail(elementType, targetId))
                {
                    Logger.DebugLogging("Datastore Name : " + detail.Datastore.Name);
                    names.Add(detail.Datastore.Name);
                }
            }
            
            if (names.Count == 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, "Datastore"));
            }

            DatastoreSetting dsSetting;
            foreach (string name in names) {
                // Each current setting is fetched first, so only the fields chosen by the flags
                // are overwritten. A name with no setting stops the command before any update is
                // sent.
                dsSetting = Context.Instance.Proxy.QueryDatastoreSetting(elementType, targetId, name);
                if (dsSetting == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "DatastoreName", name));
                }
                datastoreSettings.Add(dsSetting); 
            }

            if (!deleteFlag)
            {
                Logger.DebugLogging("DatastoreSetting number : " + datastoreSettings.Count);
                foreach (var setting in datastoreSettings)
                {
                    // TargetId and Source are set on every setting to the level resolved above,
                    // whatever they held when queried.
                    setting.TargetId = targetId;
                    setting.Source = source;
                    if (priorityFlag)
                    {
                        setting.Priority = priority;
                    }
                    if (candidateFlag)
                    {
                        setting.CandidateFlag = candidate;
                    }
                }
                // All settings are sent to the proxy in a single call.
                Context.Instance.Proxy.UpdateDatastoreSetting(elementType, targetId, datastoreSettings.ToArray());
            }
            else
            {
                // ParseParams always leaves a name when -delete is set. Only that one setting is
                // deleted, after the query above has confirmed that it exists.
                if (datastoreName != null)
                {
                    Context.Instance.Proxy.DeleteDatastoreSetting(elementType, targetId, new string[] { datastoreName });
                }
            }

            Logger.CompleteMessage();
            return null;
        }
        #endregion
    }
}
