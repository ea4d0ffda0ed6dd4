using System;
using System.Diagnostics;
using System.Xml.Serialization;

using ZenvoNor.UniversalConnector;
using MireZa.Reflection;

namespace MireZa.Performance
{
    // It has the reference to target.Method, thre.NoticeDivision, thre.RecoverDivision because it accesses NotifyToPvm.

    public class ThresholdNoticeFactory
    {
        public ThresholdNoticeFactory() {
        }

        public ThresholdNotice Create(ThresholdTarget target, RmTargetNodeLevel level, int nodeID, Threshold thre) {
            if (level == RmTargetNodeLevel.SERVER_GROUP) {
                return new ThresholdServerGroupNotice(target, level, nodeID, thre);
            }
            return new ThresholdServerNotice(target, level, nodeID, thre);
        }
    }

    public class ThresholdNotice : TaskExecuter {

        protected bool RenoticeFlag;
        protected bool MessageShowFlag;
        protected NoticeDivision NoticeDivision;
        protected NoticeDivision RecoverDivision;
        protected int NoticeMsgID, RecoverMsgID;
        protected string NoticeMessage, RecoverMessage;

        protected float Value;
        protected string OutputExceededDataStr;
        protected ErrorLevel ErrLevel;
        protected int NodeID;
        protected RmTargetNodeLevel NodeLevel;

        // Reference
        protected string PfmInfoTitle;
        protected string StatMethodTitle;

        // Created by setting
        protected string EventCategory;
        protected string ReportID;

        public ThresholdNotice(ThresholdTarget target, RmTargetNodeLevel level, int nodeID, Threshold thre) {
            RenoticeFlag = target.Method.RenotifyFlag;
            MessageShowFlag = thre.MessageShowFlag;
            NoticeDivision = thre.NoticeDivision;
            RecoverDivision = thre.RecoverDivision;
            ErrLevel = thre.ErrorLevel;
            Value = thre.Value;
            NodeID = nodeID;
            NodeLevel = level;
            PfmInfoTitle = target.Method.PerformanceInformation.Title;
            StatMethodTitle = StatMethodString(target.Method.StatMethod);
            EventCategory = string.Empty;
            ReportID = string.Empty;
            OutputExceededDataStr = string.Empty;
            Init();
        }

        public virtual void Init() { }


        public virtual void RecoverNotify() { }
        public virtual void Notify(string outputExceededDataStr) { }

        public void Renotify(string outputExceededDataStr) {
            ServiceRegistry.Service.WriteTrace("ThresholdNotice.Renotify", true);
            try {
                if (RenoticeFlag) {
                    OutputExceededDataStr = outputExceededDataStr;
                    RunNotice();
                }
            }
            finally {
                ServiceRegistry.Service.WriteTrace("ThresholdNotice.Renotify", false);
            }
        }

        public virtual void RunNotice() { }
        

        string ConvertIDToString(NoticeDivision div, PerformanceInformation perfInfo) {
            uint id = NoticeDivision.ConvertToPVMID(div, perfInfo);
            return Convert.ToString(id, 16).ToUpper(); // Input the ID with the hexadecimal.
        }

        public void Execute(TaskInformation ti) {
            ServiceRegistry.Service.WriteTrace("ThresholdNotice.Execute", true);
            UCConnector connector = null;

            try {
                TINotifyToPVM tiNotifyToPVM = (TINotifyToPVM)ti;

                // Make the resource of PVM.
                Node node = null;
                bool sysPvFlag = true;
                bool isLinux = false;
                try {
                    node = ServiceRegistry.Resources.Find(NodeLevel, NodeID);
                }
                catch {
                    return; // The target node may not exist.
                }

                ResourceEventInformation[] events = new ResourceEventInformation[1];
                events[0] = new ResourceEventInformation();
                events[0].ProviderId = Constant.SYSTEM_MONITOR_PERF;
                
                events[0].Detail = new ResourceEventDetailInformation();
                events[0].Detail.Id = ReportID;
                string msg = "";
                
                if (tiNotifyToPVM.GetType() == typeof(TIThresholdMonitoringNotifyToPVM)) {
                    msg = String.Format(
                        RmServer.EvtThresholdNotifyPVM,
                        EventCategory,
                        Constant.SYSTEM_MONITOR_PERF, ReportID,
                        NoticeMessage);
                    if (!String.IsNullOrEmpty(OutputExceededDataStr)) {
                        msg += OutputExceededDataStr;
                        OutputExceededDataStr = string.Empty;   // When the notification finished, the string is cleared.
                    }
                    events[0].Detail.Messages = new string[] { msg };
                }
                else if (tiNotifyToPVM.GetType() == typeof(TIThresholdMonitoringRecoverNotifyToPVM)) {
                    msg = String.Format(
                        RmServer.EvtThresholdNotifyPVM,
                        EventCategory,
                        Constant.SYSTEM_MONITOR_PERF, ReportID,
                        RecoverMessage);
                    events[0].Detail.Messages = new string[] { msg };
                }

                ServiceRegistry.Service.WriteLine("PVM notice message:{0}", msg);

                switch (NodeLevel) {
                    case RmTargetNodeLevel.SERVER:
                        if (node.Type == MonitorResourceType.SERVER) {
                            // Set the target of notice to PVM.
                            ServerGroupNode parentsg = (ServerGroupNode)node.Parent;
                            sysPvFlag = parentsg.SysPvFlag;
                            events[0].HostName = node.Name;
                            events[0].ServerGroupName = PvmResources.ConvertSysPvGroupName(parentsg.SysPvGroupName);

                            MireZa.Performance.OSType ost = ((ServerNode)node).OSType;

                            if (ost == MireZa.Performance.OSType.LINUX) {
                                isLinux = true;
                            }
                            else {
                                isLinux = false;
                            }
                        }
                        else if (node.Type == MonitorResourceType.VM_HOST) {
                            // Set the target of notice to Vmware or Xen Host.
                            ServerGroupNode parentsg = (ServerGroupNode)node.Parent;
                            sysPvFlag = parentsg.SysPvFlag;
                            isLinux = false;

                            ServerNode sv = (ServerNode)node;
                            events[0].MangerGuidOfPvm = sv.PvmHostIdentifier;
                            events[0].ManagerType = Constant.SYSTEM_MONITOR_PERF;
                        }
                        else {
                            sysPvFlag = true;
                            isLinux = false;
                            
                            // Set the target of notice to Vmware or Xen Host.
                            ServerNode sv = (ServerNode)node;
                            events[0].MangerGuidOfPvm = sv.PvmHostIdentifier;
                            events[0].ManagerType = Constant.SYSTEM_MONITOR_PERF;
                        }
                        break;
                    case RmTargetNodeLevel.SERVER_GROUP:
                        if (node.Type == MonitorResourceType.SERVER_GROUP) {
                            ServerGroupNode sv = (ServerGroupNode)node;
                            sysPvFlag = sv.SysPvFlag;
                            if (!sysPvFlag) {
                                ServiceRegistry.Service.Notify(42,
                                    RmServer.ErrCanotNotifyAboutNoPVMGroup);
                                return; // This doesn't notify it because the server group is not exist in PVM.
                            }
                            events[0].ServerGroupName = PvmResources.ConvertSysPvGroupName(sv.SysPvGroupName);
                            events[0].MangerGuidOfPvm = sv.PvmGroupIdentifier;
                            events[0].ManagerType = Constant.SYSTEM_MONITOR_PERF;
                        }
                        else if (node.Type == MonitorResourceType.VM_GROUP) {
                            // Set the target of notice to Vmware or Xen.
                            ServerGroupNode sv = (ServerGroupNode)node;
                            events[0].MangerGuidOfPvm = sv.PvmGroupIdentifier;
                            events[0].ManagerType = Constant.SYSTEM_MONITOR_PERF;
                        }
                        break;
                }
                events[0].Detail.Time = DateTime.Now;

                try {
                    connector = new UCConnector();
                    connector.UCClient.SendEvent(events);
                    String buffer = String.Format("ThresholdNotice.Execute : [PVMServer:{0}] [Happend:{1}] [ReportID:{2}] [Description:{3}]",
                            NoticeServerName, events[0].Detail.Time, events[0].Detail.Id, events[0].Detail.Messages);
                    ServiceRegistry.Service.WriteLine(RmServer.LoggingInfoMessageFormatString, buffer);

                    if (!sysPvFlag && !isLinux) {
                        ServiceRegistry.Service.Notify(65, null, node.Name);
                    }

                    ServiceRegistry.ThresholdManager.PVMIsAlive = true;
                }
                catch (Exception ex) {
                    if (ServiceRegistry.ThresholdManager.PVMIsAlive) {
                        ServiceRegistry.ThresholdManager.PVMIsAlive = false;
                        ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString,
                            "ThresholdNotice.Execute", ex.Message);
                        ServiceRegistry.Service.Notify(42, ex.Message);
                    }
                    ServiceRegistry.TaskManager.PVMNoticeTaskChannel.Clear(); // Delete tasks because the communication isn't established.
                }
            }
            finally {
                if (connector != null) {
                    connector.End();
                }
                ServiceRegistry.Service.WriteTrace("ThresholdNotice.Execute", false);
            }
        }

        public String NoticeServerName {
            get {
                if (ServiceRegistry.Service.Config.SystemMonitorServerName.Trim() != "") {
                    return ServiceRegistry.Service.Config.SystemMonitorServerName.Trim();
                }
                return ServiceRegistry.Service.Config.SystemProvisioningServerName.Trim();
            }
        }

        public string StatMethodString(StatisticalMethod method) {
            switch (method) {
                case StatisticalMethod.MAXIMUM:
                    return RmServer.Maximum;
                case StatisticalMethod.UPPER_RANGE:
                    return RmServer.UpperRange;
                case StatisticalMethod.AVERAGE:
                    return RmServer.Average;
                case StatisticalMethod.LOWER_RANGE:
                    return RmServer.LowerRange;
                case StatisticalMethod.MINMUM:
                    return RmServer.Minimum;
                case StatisticalMethod.WEIGHT_AVERAGE:
                    return RmServer.WeightAverage;
                case StatisticalMethod.SUMMATION:
                    return RmServer.Summation;
                default:
                    return "";
            }
        }

        public void GetEventInfos(NoticeDivision div) {
            PerformanceInformation perfInfo = ServiceRegistry.PerformanceSetting.Find(PfmInfoTitle);
            EventCategory = NoticeDivision.ConvertToEventCategoryMsg(div, perfInfo);
            ReportID = ConvertIDToString(div, perfInfo);
        }
    }

    public class ThresholdServerGroupNotice : ThresholdNotice {
        SvServerGroupNode node;

        public ThresholdServerGroupNotice(ThresholdTarget target, RmTargetNodeLevel level, int nodeID, Threshold thre)
            : base(target, level, nodeID, thre) {
        }

        public override void Init() {
            ServiceRegistry.Service.WriteTrace("ThresholdServerGroupNotice.Init", true);
            try {
                // Identify the notice division about being normal or abnormal state of threshold.
                node = (SvServerGroupNode)ServiceRegistry.Resources.Find(NodeLevel, NodeID);

                if (ErrLevel == ErrorLevel.WARN) {
                    if (node.Type == MonitorResourceType.SERVER_GROUP) {
                        if (NoticeDivision.NoticeType == NoticeType.NORMAL) {
                            NoticeMsgID = MessageOutputToEventDivision.ht_manager_threshold_serg_warn_notice;
                        }
                        else {
                            NoticeMsgID = MessageOutputToEventDivision.ht_platform_threshold_serg_warn_notice;
                        }
                        if (RecoverDivision.NoticeType == NoticeType.NORMAL) {
                            RecoverMsgID = MessageOutputToEventDivision.ht_manager_threshold_serg_warn_release;
                        }
                        else {
                            RecoverMsgID = MessageOutputToEventDivision.ht_platform_threshold_serg_warn_release;
                        }

                        NoticeMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_serg_warn_notice),
                            node.Name, node.SysPvGroupName, PfmInfoTitle, StatMethodTitle, Value, "");
                        RecoverMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_serg_warn_release),
                            node.Name, node.SysPvGroupName, PfmInfoTitle, StatMethodTitle, Value);
                    }
                    else if (node.Type == MonitorResourceType.VM_GROUP) {
                        if (NoticeDivision.NoticeType == NoticeType.NORMAL) {
                            NoticeMsgID = MessageOutputToEventDivision.ht_manager_threshold_vmsg_warn_notice;
                        }
                        else {
                            NoticeMsgID = MessageOutputToEventDivision.ht_platform_threshold_vmsg_warn_notice;
                        }
                        if (RecoverDivision.NoticeType == NoticeType.NORMAL) {
                            RecoverMsgID = MessageOutputToEventDivision.ht_manager_threshold_vmsg_warn_release;
                        }
                        else {
                            RecoverMsgID = MessageOutputToEventDivision.ht_platform_threshold_vmsg_warn_release;
                        }

                        NoticeMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_vmsg_warn_notice),
                            node.Name, node.SysPvGroupName, PfmInfoTitle, StatMethodTitle, Value, "");
                        RecoverMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_vmsg_warn_release),
                            node.Name, node.SysPvGroupName, PfmInfoTitle, StatMethodTitle, Value);
                    }
                }
                else {
                    if (node.Type == MonitorResourceType.SERVER_GROUP) {
                        if (NoticeDivision.NoticeType == NoticeType.NORMAL) {
                            NoticeMsgID = MessageOutputToEventDivision.ht_manager_threshold_serg_serious_notice;
                        }
                        else {
                            NoticeMsgID = MessageOutputToEventDivision.ht_platform_threshold_serg_serious_notice;
                        }
                        if (RecoverDivision.NoticeType == NoticeType.NORMAL) {
                            RecoverMsgID = MessageOutputToEventDivision.ht_manager_threshold_serg_serious_release;
                        }
                        else {
                            RecoverMsgID = MessageOutputToEventDivision.ht_platform_threshold_serg_serious_release;
                        }

                        NoticeMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_serg_serious_notice),
                            node.Name, node.SysPvGroupName, PfmInfoTitle, StatMethodTitle, Value, "");
                        RecoverMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_serg_serious_release),
                            node.Name, node.SysPvGroupName, PfmInfoTitle, StatMethodTitle, Value);
                    }
                    else if (node.Type == MonitorResourceType.VM_GROUP) {
                        if (NoticeDivision.NoticeType == NoticeType.NORMAL) {
                            NoticeMsgID = MessageOutputToEventDivision.ht_manager_threshold_vmsg_serious_notice;
                        }
                        else {
                            NoticeMsgID = MessageOutputToEventDivision.ht_platform_threshold_vmsg_serious_notice;
                        }
                        if (RecoverDivision.NoticeType == NoticeType.NORMAL) {
                            RecoverMsgID = MessageOutputToEventDivision.ht_manager_threshold_vmsg_serious_release;
                        }
                        else {
                            RecoverMsgID = MessageOutputToEventDivision.ht_platform_threshold_vmsg_serious_release;
                        }
                        NoticeMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_vmsg_serious_notice),
                           node.Name, node.SysPvGroupName, PfmInfoTitle, StatMethodTitle, Value, "");
                        RecoverMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_vmsg_serious_release),
                             node.Name, node.SysPvGroupName, PfmInfoTitle, StatMethodTitle, Value);
                    }
                }
            }
            finally {
                ServiceRegistry.Service.WriteTrace("ThresholdServerGroupNotice.Init", false);
            }
        }

        public override void RecoverNotify() {
            ServiceRegistry.Service.WriteTrace("ThresholdServerGroupNotice.RecoverNotify", true);
            try {
#if !LIMITEDVERSION
                ServiceRegistry.Resources.SetServerGroupThresholdStatus(node, ErrLevel, false);
                if (RecoverDivision.NoticeType != NoticeType.NORMAL) { //Notify to PVM.
                    GetEventInfos(RecoverDivision);
                    ServiceRegistry.Service.Notify(RecoverMsgID, null, MessageShowFlag,
                        node.Name, node.SysPvGroupName, PfmInfoTitle, StatMethodTitle, Value,
                        EventCategory, ReportID);
                    TaskFactory taskFactory = new TFThresholdMonitoringRecoverNotifyToPVM(this);
                    ServiceRegistry.TaskManager.Add(taskFactory);
                }
                else {
                    ServiceRegistry.Service.Notify(RecoverMsgID, null, MessageShowFlag,
                        node.Name, node.SysPvGroupName, PfmInfoTitle, StatMethodTitle, Value);
                }
#endif                
            }
            finally {
                ServiceRegistry.Service.WriteTrace("ThresholdServerGroupNotice.RecoverNotify", false);
            }
        }

        public override void Notify(string outputExceededDataStr) {
            ServiceRegistry.Service.WriteTrace("ThresholdServerGroupNotice.Notify", true);
            try {
#if !LIMITEDVERSION
                ServiceRegistry.Resources.SetServerGroupThresholdStatus(node, ErrLevel, true);
                OutputExceededDataStr = outputExceededDataStr;
                RunNotice();
#endif                
            }
            finally {
                ServiceRegistry.Service.WriteTrace("ThresholdServerGroupNotice.Notify", false);
            }
        }

        public override void RunNotice() {
            ServiceRegistry.Service.WriteTrace("ThresholdServerGroupNotice.RunNotice", true);
            try {
                if (NoticeDivision.NoticeType != NoticeType.NORMAL) { //Notify to PVM.
                    GetEventInfos(NoticeDivision);
                    ServiceRegistry.Service.Notify(NoticeMsgID, null, MessageShowFlag,
                        node.Name, node.SysPvGroupName, PfmInfoTitle, StatMethodTitle, Value,
                        EventCategory, ReportID, OutputExceededDataStr);
                    TaskFactory taskFactory = new TFThresholdMonitoringNotifyToPVM(this);
                    ServiceRegistry.TaskManager.Add(taskFactory);
                }
                else {
                    ServiceRegistry.Service.Notify(NoticeMsgID, null, MessageShowFlag,
                        node.Name, node.SysPvGroupName, PfmInfoTitle, StatMethodTitle, Value,
                        OutputExceededDataStr);
                }
            }
            finally {
                ServiceRegistry.Service.WriteTrace("ThresholdServerGroupNotice.RunNotice", false);
            }
        }
    }

    public class ThresholdServerNotice : ThresholdNotice {
        SvServerNode node;

        public ThresholdServerNotice(ThresholdTarget target, RmTargetNodeLevel level, int nodeID, Threshold thre)
            : base(target, level, nodeID, thre) {
        }

        public override void Init() {
            ServiceRegistry.Service.WriteTrace("ThresholdServerNotice.Init", true);
            try {
                // Identify the notice division about being normal or abnormal state of threshold.
                node = (SvServerNode)ServiceRegistry.Resources.Find(NodeLevel, NodeID);

                if (ErrLevel == ErrorLevel.WARN) {
                    if (node.Type == MonitorResourceType.SERVER) {
                        if (NoticeDivision.NoticeType == NoticeType.NORMAL) {
                            NoticeMsgID = MessageOutputToEventDivision.ht_manager_threshold_sv_warn_notice;
                        }
                        else {
                            NoticeMsgID = MessageOutputToEventDivision.ht_platform_threshold_sv_warn_notice;
                        }
                        if (RecoverDivision.NoticeType == NoticeType.NORMAL) {
                            RecoverMsgID = MessageOutputToEventDivision.ht_manager_threshold_sv_warn_release;
                        }
                        else {
                            RecoverMsgID = MessageOutputToEventDivision.ht_platform_threshold_sv_warn_release;
                        }

                        NoticeMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_sv_warn_notice),
                            node.Name, PfmInfoTitle, Value, node.PvmNodeName, "");
                        RecoverMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_sv_warn_release),
                            node.Name, PfmInfoTitle, Value, node.PvmNodeName);
                    }
                    else if (node.Type == MonitorResourceType.VM_HOST) {
                        if (NoticeDivision.NoticeType == NoticeType.NORMAL) {
                            NoticeMsgID = MessageOutputToEventDivision.ht_manager_threshold_vh_warn_notice;
                        }
                        else {
                            NoticeMsgID = MessageOutputToEventDivision.ht_platform_threshold_vh_warn_notice;
                        }
                        if (RecoverDivision.NoticeType == NoticeType.NORMAL) {
                            RecoverMsgID = MessageOutputToEventDivision.ht_manager_threshold_vh_warn_release;
                        }
                        else {
                            RecoverMsgID = MessageOutputToEventDivision.ht_platform_threshold_vh_warn_release;
                        }

                        NoticeMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_vh_warn_notice),
                            node.Name, PfmInfoTitle, Value, node.PvmNodeName, "");
                        RecoverMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_vh_warn_release),
                            node.Name, PfmInfoTitle, Value, node.PvmNodeName);
                    }
                    else {
                        InitCustomResourceNoticeRecoverMessage();
                    }
                }
                else {
                    if (node.Type == MonitorResourceType.SERVER) {
                        if (NoticeDivision.NoticeType == NoticeType.NORMAL) {
                            NoticeMsgID = MessageOutputToEventDivision.ht_manager_threshold_sv_serious_notice;
                        }
                        else {
                            NoticeMsgID = MessageOutputToEventDivision.ht_platform_threshold_sv_serious_notice;
                        }
                        if (RecoverDivision.NoticeType == NoticeType.NORMAL) {
                            RecoverMsgID = MessageOutputToEventDivision.ht_manager_threshold_sv_serious_release;
                        }
                        else {
                            RecoverMsgID = MessageOutputToEventDivision.ht_platform_threshold_sv_serious_release;
                        }

                        NoticeMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_sv_serious_notice),
                            node.Name, PfmInfoTitle, Value, node.PvmNodeName, "");
                        RecoverMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_sv_serious_release),
                            node.Name, PfmInfoTitle, Value, node.PvmNodeName);
                    }
                    else if (node.Type == MonitorResourceType.VM_HOST) {
                        if (NoticeDivision.NoticeType == NoticeType.NORMAL) {
                            NoticeMsgID = MessageOutputToEventDivision.ht_manager_threshold_vh_serious_notice;
                        }
                        else {
                            NoticeMsgID = MessageOutputToEventDivision.ht_platform_threshold_vh_serious_notice;
                        }
                        if (RecoverDivision.NoticeType == NoticeType.NORMAL) {
                            RecoverMsgID = MessageOutputToEventDivision.ht_manager_threshold_vh_serious_release;
                        }
                        else {
                            RecoverMsgID = MessageOutputToEventDivision.ht_platform_threshold_vh_serious_release;
                        }

                        NoticeMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_vh_serious_notice),
                            node.Name, PfmInfoTitle, Value, node.PvmNodeName, "");
                        RecoverMessage = String.Format(RmServer.Str(MessageOutputToEventDivision.ht_manager_threshold_vh_serious_release),
                            node.Name, PfmInfoTitle, Value, node.PvmNodeName);
                    }
                    else {
                        InitCustomResourceNoticeRecoverMessage();
                    }
                }
            }
            finally {
                ServiceRegistry.Service.WriteTrace("ThresholdServerNotice.Init", false);
            }
        }

        void InitCustomResourceNoticeRecoverMessage()
        {
            ReflectionSetting reflectionSetting =
                ServiceRegistry.ReflectionSettingData.GetReflectionSetting(node.Type.ToString());
            if (reflectionSetting != null)
            {
                int noticeMsgOtherId = reflectionSetting.GetNoticeMsgId(ErrLevel.ToString() + ".Notice.Other");
                if (noticeMsgOtherId == 0)
                {
                    ServiceRegistry.Service.WriteLine(TraceLevel.Error,
                        "The setting of {0} is incorrect in rm_reflectionsetting.xml.", ErrLevel.ToString() + ".Notice.Other");
                }

                if (NoticeDivision.NoticeType == NoticeType.NORMAL)
                {
                    NoticeMsgID = noticeMsgOtherId;
                }
                else
                {
                    int noticeMsgId = reflectionSetting.GetNoticeMsgId(ErrLevel.ToString() + ".Notice");
                    if (noticeMsgId == 0)
                    {
                        ServiceRegistry.Service.WriteLine(TraceLevel.Error,
                            "The setting of {0} is incorrect in rm_reflectionsetting.xml.", ErrLevel.ToString() + ".Notice");
                    }

                    NoticeMsgID = noticeMsgId;
                }

                int recoverMsgOtherId = reflectionSetting.GetNoticeMsgId(ErrLevel.ToString() + ".Recover.Other");
                if (recoverMsgOtherId == 0)
                {
                    ServiceRegistry.Service.WriteLine(TraceLevel.Error,
                        "The setting of {0} is incorrect in rm_reflectionsetting.xml.", ErrLevel.ToString() + ".Recover.Other");
                }

                if (RecoverDivision.NoticeType == NoticeType.NORMAL)
                {
                    RecoverMsgID = recoverMsgOtherId;
                }
                else
                {
                    int recoverMsgId = reflectionSetting.GetNoticeMsgId(ErrLevel.ToString() + ".Recover");
                    if (recoverMsgId == 0)
                    {
                        ServiceRegistry.Service.WriteLine(TraceLevel.Error,
                            "The setting of {0} is incorrect in rm_reflectionsetting.xml.", ErrLevel.ToString() + ".Recover");
                    }

                    RecoverMsgID = recoverMsgId;
                }

                NoticeMessage = String.Format(RmServer.Str(noticeMsgOtherId),
                    node.Name, PfmInfoTitle, Value, node.PvmNodeName, "");
                RecoverMessage = String.Format(RmServer.Str(recoverMsgOtherId),
                    node.Name, PfmInfoTitle, Value, node.PvmNodeName);
            }
            else
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error,
                    "The setting of {0} is incorrect in rm_reflectionsetting.xml.", node.Type.ToString());
            }
        }

        public override void RecoverNotify() {
            ServiceRegistry.Service.WriteTrace("ThresholdServerNotice.RecoverNotify", true);
            try {
#if !LIMITEDVERSION
                ServiceRegistry.Resources.SetServerThresholdStatus(node, ErrLevel, false);
                if (RecoverDivision.NoticeType != NoticeType.NORMAL) { //Notify to PVM.
                    GetEventInfos(RecoverDivision);
                    ServiceRegistry.Service.Notify(RecoverMsgID, null, MessageShowFlag,
                        node.Name, PfmInfoTitle, Value, node.PvmNodeName, EventCategory, ReportID);
                    TaskFactory taskFactory = new TFThresholdMonitoringRecoverNotifyToPVM(this);
                    ServiceRegistry.TaskManager.Add(taskFactory);
                }
                else {
                    ServiceRegistry.Service.Notify(RecoverMsgID, null, MessageShowFlag,
                        node.Name, PfmInfoTitle, Value, node.PvmNodeName);
                }
#endif                
            }
            finally {
                ServiceRegistry.Service.WriteTrace("ThresholdServerNotice.RecoverNotify", false);
            }
        }

        public override void Notify(string outputExceededDataStr) {
            ServiceRegistry.Service.WriteTrace("ThresholdServerNotice.Notify", true);
            try {
#if !LIMITEDVERSION
                ServiceRegistry.Resources.SetServerThresholdStatus(node, ErrLevel, true);
                OutputExceededDataStr = outputExceededDataStr;
                RunNotice();
#endif                
            }
            finally {
                ServiceRegistry.Service.WriteTrace("ThresholdServerNotice.Notify", false);
            }


        }

        public override void RunNotice() {
            ServiceRegistry.Service.WriteTrace("ThresholdServerNotice.RunNotice", true);
            try {
                if (NoticeDivision.NoticeType != NoticeType.NORMAL) { //Notify to PVM.
                    GetEventInfos(NoticeDivision);
                    ServiceRegistry.Service.Notify(NoticeMsgID, null, MessageShowFlag,
                        node.Name, PfmInfoTitle, Value, node.PvmNodeName, EventCategory, ReportID,
                        OutputExceededDataStr);
                    TaskFactory taskFactory = new TFThresholdMonitoringNotifyToPVM(this);
                    ServiceRegistry.TaskManager.Add(taskFactory);
                }
                else {
                    ServiceRegistry.Service.Notify(NoticeMsgID, null, MessageShowFlag,
                        node.Name, PfmInfoTitle, Value, node.PvmNodeName, OutputExceededDataStr);
                }
            }
            finally {
                ServiceRegistry.Service.WriteTrace("ThresholdServerNotice.RunNotice", false);
            }
        }
    }
}
