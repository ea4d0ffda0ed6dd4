/*
 * Describes management actions as ActionOrder values and can launch them one at a time. Each order
 * holds a resource id, an execution index, the action name, a policy action type, an optional
 * condition and positional parameters. Each action has three static helpers: one builds an order
 * with a caller-chosen index for a sequence, one reads the same named parameters back out of an
 * ActionFrame, and one builds an order at index 0 and runs it at once as a one-order Job.
 * Descriptions are looked up by action name, then chosen by culture. Names in PartsList go to
 * ActionSequenceExecution, five report, reset and wait names use fixed arrays, and any other name
 * is found by reflection over the DescriptionAttribute instances on the public method of that
 * name.
 */
namespace ZenvoNor.Core
{
    public partial class ActionOrder
    {
        /// <summary>
        /// These five names get their attribute arrays from GetMethodAttribute's switch rather than
        /// from reflection. None of them appears in MethodList, so Actions never yields them; only
        /// a direct GetMethodAttribute call reaches them.
        /// </summary>
        internal const string PVMREPORT = "PvmReport";
        internal const string PVMREPORTMAIL = "PvmReportMail";
        internal const string PVMREPORTEVENTLOG = "PvmReportEventlog";
        internal const string RESETRESULT = "ResetResult";
        internal const string WAITFORACTIONEXECUTE = "WaitForActionExecute";

        /// <summary>
        /// リソースID
        /// </summary>
        private System.Guid resourceId;
        public System.Guid ResourceId { get { return resourceId; } }

        /// <summary>
        /// メソッド名
        /// </summary>
        private string action;
        /// <summary>
        /// The action name is also the key GetMethodAttribute resolves. It needs to match a
        /// PartsList entry, a switch constant or a public method name for a localized description
        /// to be found; otherwise the first constructor stores the name itself as the description.
        /// </summary>
        public string Action { get { return action; } }

        /// <summary>
        /// アクションタイプ
        /// </summary>
        private ZenvoNor.PolicyActionType type;
        public ZenvoNor.PolicyActionType Type { get { return type; } }

        /// <summary>
        /// パラメータ群
        /// </summary>
        private ActionParameter[] parameters;
        /// <summary>
        /// The constructors store the caller's array reference as is, so later changes to that
        /// array show through this property. The Order helpers number the entries from 0 and name
        /// each one with the key that their Result counterpart later reads from
        /// ActionFrame.Parameters.
        /// </summary>
        public ActionParameter[] Parameters { get { return parameters; } }

        private string description;
        /// <summary>
        /// The first constructor fills this from the attribute lookup. The setter lets callers
        /// replace that text afterwards.
        /// </summary>
        public string Description { get { return description; } set { description = value; } }

        /// <summary>
        /// アクションの実行順序
        /// </summary>
        private int index;
        /// <summary>
        /// The Job-returning helpers always pass 0 here, because their order runs alone. The Order
        /// helpers pass the caller's position within an action sequence.
        /// </summary>
        public int Index { get { return index; } }

        private string condition;
        /// <summary>
        /// Every helper in this class passes null. Only callers that use the constructors directly,
        /// or the setter, supply a condition.
        /// </summary>
        public string Condition{ get { return condition; } set { condition = value; } }

        private string conditionLabel;
        /// <summary>
        /// Only the second constructor or this setter assigns the label. Orders built by the first
        /// constructor keep it null.
        /// </summary>
        public string ConditionLabel { get { return conditionLabel; } set { conditionLabel = value; } }

        /// <summary>
        /// The description is derived from the action name through GetMethodAttribute, which tries
        /// the current culture and then en. Any exception from that lookup is swallowed, so
        /// building an order with an unrecognised name still succeeds. Because parameters is a
        /// params array, callers may pass ActionParameter values one by one or as an array.
        /// </summary>
        public ActionOrder(System.Guid resource, int index, string action, ZenvoNor.PolicyActionType type, string condition, params ActionParameter[] parameters)
        {
            this.resourceId = resource;
            this.index = index;
            this.action = action;
            this.type = type;
            this.condition = condition;
            this.parameters = parameters;

            try
            {
                // Example: for the action "AcpiShutdownMachine" under ja-JP, reflection finds the
                // Job-returning method, whose "ja" attribute matches the two-letter name, so the
                // Japanese sentence becomes the description.
                description = GetMethodAttribute(action).ActionSequenceDescription;
            }
            catch
            {
                // Reached, for example, when neither the current culture nor en has a matching
                // attribute. GetMethodAttribute then returns null, and reading
                // ActionSequenceDescription from null throws.
                description = action;
            }
        }

        /// <summary>
        /// Rebuilds an order with every field given explicitly, including the description and
        /// condition label. No description lookup happens here, so an unknown action name costs
        /// nothing.
        /// </summary>
        public ActionOrder(System.Guid resource, int index, string action, ZenvoNor.PolicyActionType type, string description, string condition, string conditionLabel, ActionParameter[] parameters)
        {
            this.resourceId = resource;
            this.index = index;
            this.action = action;
            this.type = type;
            this.description = description;
            this.condition = condition;
            this.conditionLabel = conditionLabel;
            this.parameters = parameters;
        }

        /// <summary>
        /// Runs this order alone: it wraps the order in a one-element array, gives that array and
        /// the triggering events to a new Job, and starts the job. The Job is returned whether or
        /// not isSync made DoJob wait, so callers can still track an asynchronous run.
        /// </summary>
        private Job Invoke(EventBase[] eventBase, bool isSync)
        {
            ActionOrder[] actionOrders = {this};
            Job job = new Job(eventBase, actionOrders);
            job.DoJob(isSync);
            return job;
        }

        /// <summary>
        /// Uses CurrentCulture with no fallback to en, unlike the one-argument GetMethodAttribute.
        /// A name without an attribute for the current culture is therefore left out of the result
        /// rather than shown in English.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, DescriptionAttribute>> Actions(DescriptionAttribute.Constraint type)
        {
            return Actions(type, System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Walks MethodList lazily in its listed order and yields each name whose attribute for the
        /// culture Contains the constraint. Because this is an iterator, no lookup runs until
        /// enumeration starts. Each step may create an ActionSequenceExecution or use reflection,
        /// and an exception from GetMethodAttribute surfaces while the caller enumerates, not when
        /// Actions is called.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, DescriptionAttribute>> Actions(DescriptionAttribute.Constraint type, System.Globalization.CultureInfo cultureInfo)
        {
            foreach (string method in MethodList)
            {
                DescriptionAttribute descriptionAttribute = GetMethodAttribute(method, cultureInfo);

                // A null attribute means that no description exists for this culture, or that
                // ActionSequenceExecution returned none for a parts name. Such names are skipped
                // instead of causing an error.
                if (descriptionAttribute != null &&
                    descriptionAttribute.Contains(type))
                {
                    yield return new System.Collections.Generic.KeyValuePair<string, DescriptionAttribute>(method, descriptionAttribute);
                }
            }
        }

        /// <summary>
        /// Names are resolved in a fixed order: PartsList first, then the five constants, then
        /// reflection on ActionOrder. A parts name never reaches the switch or the culture loop
        /// below, because both of its branches return.
        /// </summary>
        public static DescriptionAttribute GetMethodAttribute(string name, System.Globalization.CultureInfo cultureInfo)
        {
            if (PartsList.Contains(name))
            {
                // A new ActionSequenceExecution is created for every lookup. The culture is passed
                // through, so culture matching for parts names happens inside that call, not in
                // the loop further down.
                ZenvoNor.ActionSequence.Description description = new ZenvoNor.ActionSequence.ActionSequenceExecution().GetPartsDescription(name, cultureInfo);

                if (description == null)
                {
                    return null;
                }
                else
                {
                    // Copies the parts description into a DescriptionAttribute in this argument
                    // order: culture name, action text, parameter names, parameter descriptions,
                    // usage list and constraint list. This gives callers the same shape as an
                    // attribute obtained by reflection.
                    return new DescriptionAttribute(description.CultureName, description.ActionSequenceDescription,description.ParameterNameList,description.ParameterDescriptionList,description.ParameterUsageList,description.ParameterConstraintList);
                }
            }

            DescriptionAttribute[] attributes = null;

            switch (name)
            {
                case PVMREPORT:
                    attributes = pvmReportDescription;
                    break;
                case PVMREPORTMAIL:
                    attributes = pvmReportMailDescription;
                    break;
                case PVMREPORTEVENTLOG:
                    attributes = pvmReportEventlogDescription;
                    break;
                case RESETRESULT:
                    attributes = resetResultDescription;
                    break;
                case WAITFORACTIONEXECUTE:
                    attributes = waitForActionExecuteDescription;
                    break;
                default:
                    // Finds the public method named exactly like the action and reads only the
                    // attributes declared on it, because inherit is false. For example,
                    // "AcpiShutdownMachine" resolves to the Job-returning method rather than to
                    // AcpiShutdownMachineOrder, since the names differ.
                    System.Reflection.MethodInfo method = typeof(ActionOrder).GetMethod(name);
                    attributes = method.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
                    break;
            }

            // Attributes are tried in the order the array holds them. Each one is checked against
            // the full culture name, then the two-letter name, then the three-letter name before
            // the loop moves to the next attribute, so the first attribute matching any of the
            // three wins. For ja-JP, Name is "ja-JP" and the two-letter name is "ja", so an
            // attribute tagged "ja" is returned even if a later one is tagged "ja-JP".
            foreach (DescriptionAttribute DescriptionAttribute in attributes)
            {
                if (DescriptionAttribute.CultureName == cultureInfo.Name)
                {
                    return DescriptionAttribute;
                }

                if (DescriptionAttribute.CultureName == cultureInfo.TwoLetterISOLanguageName)
                {
                    return DescriptionAttribute;
                }

                // Allows tags such as "jpn", the three-letter ISO language name for Japanese
                // cultures.
                if (DescriptionAttribute.CultureName == cultureInfo.ThreeLetterISOLanguageName)
                {
                    return DescriptionAttribute;
                }
            }

            // No attribute matched this culture. The one-argument overload reacts to this null by
            // retrying with en; Actions skips the name.
            return null;
        }

        /// <summary>
        /// Looks up the current culture first, then the neutral en culture. Example: under fr-FR
        /// with only ja and en attributes, the first call matches nothing and the second returns
        /// the en attribute. The result is still null if no en entry exists, and exceptions from
        /// the inner lookup propagate to the caller.
        /// </summary>
        public static DescriptionAttribute GetMethodAttribute(string name)
        {
            DescriptionAttribute DescriptionAttribute = GetMethodAttribute(name, System.Globalization.CultureInfo.CurrentCulture);

            if (DescriptionAttribute == null)
            {
                return GetMethodAttribute(name, new System.Globalization.CultureInfo("en"));
            }
            else
            {
                return DescriptionAttribute;
            }
        }

        /// <summary>
        /// Lists every action name that Actions enumerates, in display order. A new array is built
        /// on each get, so a caller may change the returned array without affecting later reads.
        /// The first 57 names are not in PartsList and none is a switch constant, so
        /// GetMethodAttribute resolves them by reflection. The remaining 123 names repeat PartsList
        /// entry for entry and are described through ActionSequenceExecution.
        /// </summary>
        public static string[] MethodList
        {
            get
            {
                return new string[180]
                {
                    "AcpiShutdownMachine",
                    "ApplyOptimizedPlacementRule",
                    "ApplyVMPosition",
                    "ChangeServerGroup",
                    "CreateEmptyMachineToGroup",
                    "CreateImage",
                    "CreateMachineToGroup",
                    "CreateSnapshot",
                    "CreateTemplate",
                    "DeleteManagedVirtualMachine",
                    "DeleteSnapshot",
                    "DeleteVirtualMachine",
                    "DistributeSoftwareToMachine",
                    "DistributeSoftwareToMachinesInGroup",
                    "DistributeSoftwareToMachinesInGroupWithScenario",
                    "DistributeSoftwareToMachineWithScenario",
                    "DumpMachine",
                    "ExportMachine",
                    "ExportTemplate",
                    "FailoverVMServer",
                    "ImportAndMoveMasterMachineToGroup",
                    "ImportMachine",
                    "ImportMachineToGroup",
                    "ImportTemplate",
                    "InvestigateAndPowerOff",
                    "InvestigateMachineAndSetFaulted",
                    "InvestigateMachineAndSetReady",
                    "LedTurnOffMachineAsPolicyAction",
                    "LedTurnOnMachineAsPolicyAction",
                    "LoadBalanceVMServer",
                    "ModifyRunningMachine",
                    "MoveFromGroupToPool",
                    "MoveFromManagedToPool",
                    "MoveFromPoolToGroup",
                    "MoveFromPoolToManaged",
                    "MoveMachine",
                    "MoveMasterMachineToGroup",
                    "PowerCycleMachine",
                    "PowerOffMachine",
                    "PowerOnMachine",
                    "PowerSaveVMserver",
                    "PredictiveShutdownVMServer",
                    "PredictiveStartupVMServer",
                    "RebootMachine",
                    "ReconstructVirtualMachine",
                    "ResetMachine",
                    "RevertSnapshot",
                    "ScaleIn",
                    "ScaleOut",
                    "SetVirtualMachine",
                    "ShutdownAtScaleIn",
                    "ShutdownMachine",
                    "StartupAtScaleOut",
                    "StartupMachine",
                    "SuspendAtScaleIn",
                    "SuspendMachine",
                    "TakeOverMachine",
                    "AcquireTransferFile",
                    "AddDataCenter",
                    "AddDiskArray",
                    "AddManager",
                    "AddVirtualMachineServer",
                    "ConfigureOverlayVlanSetting",
                    "UpdateMachine",
                    "UpdateServerManager",
                    "IndicationUnregisterFilter",
                    "IndicationRegisterFilter",
                    "ModifyStoragePool",
                    "MountDatastore",
                    "UnmountDatastore",
                    "BindDiskVolume",
                    "CheckCustomProfile",
                    "CheckMachineProfile",
                    "CleanupTransferFile",
                    "ConnectDiskVolumeToMachine",
                    "CopyVirtualMachine",
                    "CreateDatastore",
                    "CreateVirtualSwitchVLAN",
                    "DeleteDatastore",
                    "DeleteDatastoreFile",
                    "DeleteInformation",
                    "DeleteVirtualSwitchVLAN",
                    "DeleteVSRSBind",
                    "DisonnectDiskVolumeToMachine",
                    "DownloadFile",
                    "ExportVirtualMachine",
                    "GetCustomProfile",
                    "GetMachineProfile",
                    "ImportVirtualMachine",
                    "NotifyGroupEdit",
                    "ClearSELRecord",
                    "CloneVirtualMachine",
                    "CollectAll",
                    "CollectGroup",
                    "CollectLoadBalancer",
                    "CollectManager",
                    "CollectScenario",
                    "CollectStorage",
                    "CollectSwitch",
                    "ConnectVirtualMachineServer",
                    "CreateEmptyVirtualMachine",
                    "CreateLoadBalancerGroup",
                    "CreateMachineAccount",
                    "CreateVLAN",
                    "DeleteDataCenter",
                    "DeleteDiskArray",
                    "DeleteImage",
                    "DeleteLoadBalancerGroup",
                    "DeleteMachineAccount",
                    "DeleteManager",
                    "DeleteTemplate",
                    "DeleteVirtualMachineServer",
                    "DeleteVLAN",
                    "DeleteVLANBind",
                    "DisconnectVirtualMachineServer",
                    "ExecuteLocalScript",
                    "InvestigateMachine",
                    "LedTurnOffMachine",
                    "LedTurnOnMachine",
                    "ModifyDiskArray",
                    "ModifyDiskVolume",
                    "ModifyLoadBalancerGroup",
                    "ModifyManager",
                    "ModifySnapshot",
                    "ModifyVirtualSwitchVLAN",
                    "NotifyGroupMove",
                    "NotifyMachineMove",
                    "MoveVirtualMachineServer",
                    "NotifyMachineLocation",
                    "NotifyMachineLocationAll",
                    "RecoverFailover",
                    "RefreshAll",
                    "RefreshDiskArray",
                    "RefreshMachine",
                    "RefreshNetworkDevice",
                    "RegisterPortToVLAN",
                    "ReleaseDeviceVlan",
                    "ReleaseHba",
                    "RequestDownloadFile",
                    "ScanDatastore",
                    "SetDataCenter",
                    "SetDegradedStatus",
                    "SetDeviceVlan",
                    "SetFaultedStatus",
                    "SetHba",
                    "SetMaintenanceStatus",
                    "SetReadyStatus",
                    "SyncLDAPUser",
                    "UpdateTransferFile",
                    "UploadFile",
                    "TotalInvestigation",
                    "UnbindDiskVolume",
                    "UnregisterPortToVLAN",
                    "UpdateMachineAccount",
                    "InvestigateTaget",
                    "RegisterMachineByType",
                    "UnregisterMachineByType",
                    "DeleteLogicalMachine",
                    "ConfigureFirewallRule",
                    "CollectFirewall",
                    "ApplyVirtualTenantNetwork",
                    "ApplyHomePosition",
                    "ApplyPlacementRestriction",
                    "MigrateVM",
                    "OptimizedBindDiskVolume",
                    "OptimizedCreateEmptyVM",
                    "OptimizedCreateVM",
                    "OptimizedCustomizeVM",
                    "OptimizedImportVM",
                    "OptimizedReboot",
                    "OptimizedReconstructVM",
                    "OptimizedShutdown",
                    "OptimizedStartup",
                    "OptimizedSuspend",
                    "PredictiveShutdown",
                    "PredictiveStartup",
                    "AcceptRecommendation",
                    "RecommendFailover",
                    "RecommendLoadBalance",
                    "RecommendPowerSave"
                };
            }
        }
        /// <summary>
        /// Selects the names whose descriptions come from ActionSequenceExecution rather than from
        /// attributes on this class. Each get copies the 123 names into a fresh List, so every
        /// GetMethodAttribute call builds a new list and searches it linearly.
        /// </summary>
        private static System.Collections.Generic.List<string> PartsList
        {
            get
            {
                System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
                string[] partsList = new string[123]
                {
                    "AcquireTransferFile",
                    "AddDataCenter",
                    "AddDiskArray",
                    "AddManager",
                    "AddVirtualMachineServer",
                    "ConfigureOverlayVlanSetting",
                    "UpdateMachine",
                    "UpdateServerManager",
                    "IndicationUnregisterFilter",
                    "IndicationRegisterFilter",
                    "ModifyStoragePool",
                    "MountDatastore",
                    "UnmountDatastore",
                    "BindDiskVolume",
                    "CheckCustomProfile",
                    "CheckMachineProfile",
                    "CleanupTransferFile",
                    "ConnectDiskVolumeToMachine",
                    "CopyVirtualMachine",
                    "CreateDatastore",
                    "CreateVirtualSwitchVLAN",
                    "DeleteDatastore",
                    "DeleteDatastoreFile",
                    "DeleteInformation",
                    "DeleteVirtualSwitchVLAN",
                    "DeleteVSRSBind",
                    "DisonnectDiskVolumeToMachine",
                    "DownloadFile",
                    "ExportVirtualMachine",
                    "GetCustomProfile",
                    "GetMachineProfile",
                    "ImportVirtualMachine",
                    "NotifyGroupEdit",
                    "ClearSELRecord",
                    "CloneVirtualMachine",
                    "CollectAll",
                    "CollectGroup",
                    "CollectLoadBalancer",
                    "CollectManager",
                    "CollectScenario",
                    "CollectStorage",
                    "CollectSwitch",
                    "ConnectVirtualMachineServer",
                    "CreateEmptyVirtualMachine",
                    "CreateLoadBalancerGroup",
                    "CreateMachineAccount",
                    "CreateVLAN",
                    "DeleteDataCenter",
                    "DeleteDiskArray",
                    "DeleteImage",
                    "DeleteLoadBalancerGroup",
                    "DeleteMachineAccount",
                    "DeleteManager",
                    "DeleteTemplate",
                    "DeleteVirtualMachineServer",
                    "DeleteVLAN",
                    "DeleteVLANBind",
                    "DisconnectVirtualMachineServer",
                    "ExecuteLocalScript",
                    "InvestigateMachine",
                    "LedTurnOffMachine",
                    "LedTurnOnMachine",
                    "ModifyDiskArray",
                    "ModifyDiskVolume",
                    "ModifyLoadBalancerGroup",
                    "ModifyManager",
                    "ModifySnapshot",
                    "ModifyVirtualSwitchVLAN",
                    "NotifyGroupMove",
                    "NotifyMachineMove",
                    "MoveVirtualMachineServer",
                    "NotifyMachineLocation",
                    "NotifyMachineLocationAll",
                    "RecoverFailover",
                    "RefreshAll",
                    "RefreshDiskArray",
                    "RefreshMachine",
                    "RefreshNetworkDevice",
                    "RegisterPortToVLAN",
                    "ReleaseDeviceVlan",
                    "ReleaseHba",
                    "RequestDownloadFile",
                    "ScanDatastore",
                    "SetDataCenter",
                    "SetDegradedStatus",
                    "SetDeviceVlan",
                    "SetFaultedStatus",
                    "SetHba",
                    "SetMaintenanceStatus",
                    "SetReadyStatus",
                    "SyncLDAPUser",
                    "UpdateTransferFile",
                    "UploadFile",
                    "TotalInvestigation",
                    "UnbindDiskVolume",
                    "UnregisterPortToVLAN",
                    "UpdateMachineAccount",
                    "InvestigateTaget",
                    "RegisterMachineByType",
                    "UnregisterMachineByType",
                    "DeleteLogicalMachine",
                    "ConfigureFirewallRule",
                    "CollectFirewall",
                    "ApplyVirtualTenantNetwork",
                    "ApplyHomePosition",
                    "ApplyPlacementRestriction",
                    "MigrateVM",
                    "OptimizedBindDiskVolume",
                    "OptimizedCreateEmptyVM",
                    "OptimizedCreateVM",
                    "OptimizedCustomizeVM",
                    "OptimizedImportVM",
                    "OptimizedReboot",
                    "OptimizedReconstructVM",
                    "OptimizedShutdown",
                    "OptimizedStartup",
                    "OptimizedSuspend",
                    "PredictiveShutdown",
                    "PredictiveStartup",
                    "AcceptRecommendation",
                    "RecommendFailover",
                    "RecommendLoadBalance",
                    "RecommendPowerSave"
                };
                list.AddRange(partsList);
                return list;
            }
        }

        #region アクションの操作

        /// <summary>
        /// AcpiShutdown the machine
        /// </summary>
        /// <param name="resource">リソースIDを指定します。</param>
        /// <param name="index">アクション列におけるアクションの順序を指します。</param>
        /// <param name="targetMachines">Machine to be acpishutdown.
        /// </param>
        /// <param name="targetGroup">The group which has machines that acpishutdown.
        /// </param>
    [DescriptionAttribute("en", "AcpiShutdown the machine", new string[] { "targetMachines", "targetGroup" }, new string[] { "Machine to be acpishutdown.", "The group which has machines that acpishutdown." }, new string[] { "TARGET", "" }, new string[] { }, "AcpiShutdown")]
    [DescriptionAttribute("ja", "マシンをACPIシャットダウンする", new string[] { "targetMachines", "targetGroup" }, new string[] { "ACPIシャットダウンするマシン", "ACPIシャットダウンするマシンのグループ" }, new string[] { "TARGET", "" }, new string[] { }, "AcpiShutdown")]
        public static ActionOrder AcpiShutdownMachineOrder(System.Guid guid, int index, ZenvoNor.Model.Machine[] targetMachines, ZenvoNor.Model.ServerGroup targetGroup)
        {
            // Builds an order for use inside a sequence: the caller's index places it, the type is
            // Execution and the condition is null. The parameter positions 0 and 1 and their names
            // stay aligned with the keys AcpiShutdownMachineResult reads and with the parameter
            // names in the attributes.
            return new ActionOrder(guid, index, "AcpiShutdownMachine", ZenvoNor.PolicyActionType.Execution, null, new ActionParameter[]
            {
                new ActionParameter(0, "targetMachines", ActionParameterType.Object, targetMachines),
                new ActionParameter(1, "targetGroup", ActionParameterType.Object, targetGroup)
            });
        }
    
        /// <summary>
        /// AcpiShutdown the machine
        /// </summary>
        /// <param name="order">アクションに渡すパラメータ</param>
        /// <param name="targetMachines">Machine to be acpishutdown.
        /// </param>
        /// <param name="targetGroup">The group which has machines that acpishutdown.
        /// </param>
        public static void AcpiShutdownMachineResult(ActionFrame order, ref ZenvoNor.Model.Machine[] targetMachines, ref ZenvoNor.Model.ServerGroup targetGroup)
        {
            // Reads the values back by name from the frame's dictionary. A missing key throws
            // KeyNotFoundException and a value of another type throws InvalidCastException, while
            // a stored null passes through the cast as null.
            System.Collections.Generic.Dictionary<string, object> result = order.Parameters;
            targetMachines = (ZenvoNor.Model.Machine[]) result["targetMachines"];
            targetGroup = (ZenvoNor.Model.ServerGroup) result["targetGroup"];
        }

        /// <summary>
        /// AcpiShutdown the machine
        /// </summary>
        /// <param name="resource">リソースIDを指定します。</param>
        /// <param name="eventBase">ジョブに登録されたイベントを渡します。</param>
        /// <param name="isSync"><c>true</c> の場合、ジョブの終了を待つ。
        /// <c>false</c> の場合、ジョブの終了を待たない。
        /// </param>
        /// <param name="targetMachines">Machine to be acpishutdown.
        /// </param>
        /// <param name="targetGroup">The group which has machines that acpishutdown.
        /// </param>
    [DescriptionAttribute("ja", "マシンをACPIシャットダウンする", new string[] { "targetMachines", "targetGroup" }, new string[] { "ACPIシャットダウンするマシン", "ACPIシャットダウンするマシンのグループ" }, new string[] { "TARGET", "" }, new string[] { }, "AcpiShutdown")]
    [DescriptionAttribute("en", "AcpiShutdown the machine", new string[] { "targetMachines", "targetGroup" }, new string[] { "Machine to be acpishutdown.", "The group which has machines that acpishutdown." }, new string[] { "TARGET", "" }, new string[] { }, "AcpiShutdown")]
        public static Job AcpiShutdownMachine(System.Guid guid, EventBase[] eventBase, bool isSync, ZenvoNor.Model.Machine[] targetMachines, ZenvoNor.Model.ServerGroup targetGroup)
        {
            // Uses the same parameters as AcpiShutdownMachineOrder but fixes the index at 0,
            // because this order is the only one in its Job.
            var order = new ActionOrder(guid, 0, "AcpiShutdownMachine", ZenvoNor.PolicyActionType.Execution, null, new ActionParameter[]
            {
                new ActionParameter(0, "targetMachines", ActionParameterType.Object, targetMachines),
                new ActionParameter(1, "targetGroup", ActionParameterType.Object, targetGroup)
            });
            // The caller's isSync decides whether this call waits for the job to end. The Job is
            // returned either way.
            return order.Invoke(eventBase, isSync);
        }
    
        /// <summary>
        /// Apply VM Optimized Placement Rule
        /// </summary>
        /// <param name="resource">リソースIDを指定します。</param>
        /// <param name="index">アクション列におけるアクションの順序を指します。</param>
        /// <param name="TargetVMServerGroup">Target Group.
        /// </param>
        /// <param name="TargetVMServer">Target VM Server.
        /// </param>
    [DescriptionAttribute("en", "Apply VM Optimized Placement Rule", new string[] { "TargetVMServerGroup", "TargetVMServer" }, new string[] { "Target Group.", "Target VM Server." }, new string[] { "TARGET", "TARGET" }, new string[] { "VMS" }, "OptimizedPlacement")]
    [DescriptionAttribute("ja", "VM配置制約を適用する", new string[] { "TargetVMServerGroup", "TargetVMServer" }, new string[] { "対象グループ", "対象VMサーバ" }, new string[] { "TARGET", "TARGET" }, new string[] { "VMS" }, "OptimizedPlacement")]
        public static ActionOrder ApplyOptimizedPlacementRuleOrder(System.Guid guid, int index, ZenvoNor.Model.ServerGroup TargetVMServerGroup, ZenvoNor.Model.ServerDefinition TargetVMServer)
        {
            // Both parameters are passed as Object type. Their names match the ones
            // ApplyOptimizedPlacementRuleResult reads back and the ones listed in the attributes.
            return new ActionOrder(guid, index, "ApplyOptimizedPlacementRule", ZenvoNor.PolicyActionType.Execution, null, new ActionParameter[]
            {
                new ActionParameter(0, "TargetVMServerGroup", ActionParameterType.Object, TargetVMServerGroup),
                new ActionParameter(1, "TargetVMServer", ActionParameterType.Object, TargetVMServer)
            });
        }
    
        /// <summary>
        /// Apply VM Optimized Placement Rule
        /// </summary>
        /// <param name="order">アクションに渡すパラメータ</param>
        /// <param name="TargetVMServerGroup">Target Group.
        /// </param>
        /// <param name="TargetVMServer">Target VM Server.
        /// </param>
        public static void ApplyOptimizedPlacementRuleResult(ActionFrame order, ref ZenvoNor.Model.ServerGroup TargetVMServerGroup, ref ZenvoNor.Model.ServerDefinition TargetVMServer)
        {
            // Casts by key as in the other Result helpers, so the names used here have to stay
            // identical to those used when the order was built.
            System.Collections.Generic.Dictionary<string, object> result = order.Parameters;
            TargetVMServerGroup = (ZenvoNor.Model.ServerGroup) result["TargetVMServerGroup"];
            TargetVMServer = (ZenvoNor.Model.ServerDefinition) result["TargetVMServer"];
        }

        /// <summary>
        /// Apply VM Optimized Placement Rule
        /// </summary>
        /// <param name="resource">リソースIDを指定します。</param>
        /// <param name="eventBase">ジョブに登録されたイベントを渡します。</param>
        /// <param name="isSync"><c>true</c> の場合、ジョブの終了を待つ。
        /// <c>false</c> の場合、ジョブの終了を待たない。
        /// </param>
        /// <param name="TargetVMServerGroup">Target Group.
        /// </param>
        /// <param name="TargetVMServer">Target VM Server.
        /// </param>
    [DescriptionAttribute("en", "Apply VM Optimized Placement Rule", new string[] { "TargetVMServerGroup", "TargetVMServer" }, new string[] { "Target Group.", "Target VM Server." }, new string[] { "TARGET", "TARGET" }, new string[] { "VMS" }, "OptimizedPlacement")]
    [DescriptionAttribute("ja", "VM配置制約を適用する", new string[] { "TargetVMServerGroup", "TargetVMServer" }, new string[] { "対象グループ", "対象VMサーバ" }, new string[] { "TARGET", "TARGET" }, new string[] { "VMS" }, "OptimizedPlacement")]
        public static Job ApplyOptimizedPlacementRule(System.Guid guid, EventBase[] eventBase, bool isSync, ZenvoNor.Model.ServerGroup TargetVMServerGroup, ZenvoNor.Model.ServerDefinition TargetVMServer)
        {
            // Uses index 0 and runs at once through Invoke. For ordering within a sequence, use
            // ApplyOptimizedPlacementRuleOrder instead.
            var order = new ActionOrder(guid, 0, "ApplyOptimizedPlacementRule", ZenvoNor.PolicyActionType.Execution, null, new ActionParameter[]
            {
                new ActionParameter(0, "TargetVMServerGroup", ActionParameterType.Object, TargetVMServerGroup),
                new ActionParameter(1, "TargetVMServer", ActionParameterType.Object, TargetVMServer)
            });
            // The triggering events are handed to the new Job together with this single order.
            return order.Invoke(eventBase, isSync);
        }
    
        /// <summary>
        /// Apply VM Position
        /// </summary>
        /// <param name="resource">リソースIDを指定します。</param>
        /// <param name="index">アクション列におけるアクションの順序を指します。</param>
        /// <param name="TargetGroup">Target Group.
        /// </param>
        /// <param name="TargetHost">Target Host.
        /// </param>
        /// <param name="Keyword">Keyword.
        /// </param>
    [DescriptionAttribute("en", "Apply VM Position", new string[] { "TargetGroup", "TargetHost", "Keyword" }, new string[] { "Target Group.", "Target Host.", "Keyword." }, new string[] { "TARGET", "TARGET", "TARGET" }, new string[] { }, "OptimizedPlacement")]
    [DescriptionAttribute("ja", "VM配置情報を適用する", new string[] { "TargetGroup", "TargetHost", "Keyword" }, new string[] { "対象グループ", "対象サーバ", "キーワード" }, new string[] { "TARGET", "TARGET", "TARGET" }, new string[] { }, "OptimizedPlacement")]
        public static ActionOrder ApplyVMPositionOrder(System.Guid guid, int index, ZenvoNor.Model.ServerGroup TargetGroup, ZenvoNor.Model.ServerDefinition TargetHost, string Keyword)
        {
            // Keyword is the only String-typed parameter here; the group and host are passed as
            // Object. Position 2 and the name "Keyword" must agree with ApplyVMPositionResult and
            // with the third entry in the attributes.
            return new ActionOrder(guid, index, "ApplyVMPosition", ZenvoNor.PolicyActionType.Execution, null, new ActionParameter[]
            {
                new ActionParameter(0, "TargetGroup", ActionParameterType.Object, TargetGroup),
                new ActionParameter(1, "TargetHost", ActionParameterType.Object, TargetHost),
                new ActionParameter(2, "Keyword", ActionParameterType.String, Keyword)
            });
        }
    
        /// <summary>
        /// Apply VM Position
        /// </summary>
        /// <param name="order">アクションに渡すパラメータ</param>
        /// <param name="TargetGroup">Target Group.
        /// </param>
        /// <param name="TargetHost">Target Host.
        /// </param>
        /// <param name="Keyword">Keyword.
        /// </param>
        public static void ApplyVMPositionResult(ActionFrame order, ref ZenvoNor.Model.ServerGroup TargetGroup, ref ZenvoNor.Model.ServerDefinition TargetHost, ref string Keyword)
        {
            // All three out values come from the same dictionary, and each cast fails on its own
            // if the stored value has another type.
            System.Collections.Generic.Dictionary<string, object> result = order.Parameters;
            TargetGroup = (ZenvoNor.Model.ServerGroup) result["TargetGroup"];
            TargetHost = (ZenvoNor.Model.ServerDefinition) result["TargetHost"];
            // A null keyword stored in the frame comes back as null, since casting null to string
            // does not throw.
            Keyword = (string) result["Keyword"];
        }

        /// <summary>
        /// Apply VM Position
        /// </summary>
        /// <param name="resource">リソースIDを指定します。</param>
        /// <param name="eventBase">ジョブに登録されたイベントを渡します。</param>
        /// <param name="isSync"><c>true</c> の場合、ジョブの終了を待つ。
        /// <c>false</c> の場合、ジョブの終了を待たない。
        /// </param>
        /// <param name="TargetGroup">Target Group.
        /// </param>
        /// <param name="TargetHost">Target Host.
        /// </param>
        /// <param name="Keyword">Keyword.
        /// </param>
    [DescriptionAttribute("ja", "VM配置情報を適用する", new string[] { "TargetGroup", "TargetHost", "Keyword" }, new string[] { "対象グループ", "対象サーバ", "キーワード" }, new string[] { "TARGET", "TARGET", "TARGET" }, new string[] { }, "OptimizedPlacement")]
    [DescriptionAttribute("en", "Apply VM Position", new string[] { "TargetGroup", "TargetHost", "Keyword" }, new string[] { "Target Group.", "Target Host.", "Keyword." }, new string[] { "TARGET", "TARGET", "TARGET" }, new string[] { }, "OptimizedPlacement")]
        public static Job ApplyVMPosition(System.Guid guid, EventBase[] eventBase, bool isSync, ZenvoNor.Model.ServerGroup TargetGroup, ZenvoNor.Model.ServerDefinition TargetHost, string Keyword)
        {
            // Builds the same three parameters as ApplyVMPositionOrder, but at index 0, so the
            // order can run alone.
            var order = new ActionOrder(guid, 0, "ApplyVMPosition", ZenvoNor.PolicyActionType.Execution, null, new ActionParameter[]
            {
                new ActionParameter(0, "TargetGroup", ActionParameterType.Object, TargetGroup),
                new ActionParameter(1, "TargetHost", ActionParameterType.Object, TargetHost),
                new ActionParameter(2, "Keyword", ActionParameterType.String, Keyword)
            });
            // Starts the single-order Job and returns it; isSync controls whether the call waits
            // for the job to finish.
            return order.Invoke(eventBase, isSync);
        }
    
        #endregion
    }
}
