namespace Resources {
    
    
    public partial class Messages {

        public static string MenuItem_SnapshotManager {
            get {
                return ResourceManager.GetString("MenuItem_SnapshotManager", resourceCulture);
            }
        }

        public static string MenuItem_Suspend {
            get {
                return ResourceManager.GetString("MenuItem_Suspend", resourceCulture);
            }
        }

        public static string MenuItem_Suspend_Group {
            get {
                return ResourceManager.GetString("MenuItem_Suspend_Group", resourceCulture);
            }
        }

        public static string MenuItem_Suspend_Tooltip {
            get {
                return ResourceManager.GetString("MenuItem_Suspend.Tooltip", resourceCulture);
            }
        }

        public static string MenuItem_TakeSnapshot {
            get {
                return ResourceManager.GetString("MenuItem_TakeSnapshot", resourceCulture);
            }
        }

        public static string MenuItem_UpdateResource {
            get {
                return ResourceManager.GetString("MenuItem_UpdateResource", resourceCulture);
            }
        }

        public static string MenuItem_VlanAddSubmit {
            get {
                return ResourceManager.GetString("MenuItem_VlanAddSubmit", resourceCulture);
            }
        }

        public static string MenuItem_VlanEditSubmit {
            get {
                return ResourceManager.GetString("MenuItem_VlanEditSubmit", resourceCulture);
            }
        }

        public static string Message_ActiveXError {
            get {
                return ResourceManager.GetString("Message_ActiveXError", resourceCulture);
            }
        }

        public static string Message_CannotGetFileType_Export {
            get {
                return ResourceManager.GetString("Message_CannotGetFileType_Export", resourceCulture);
            }
        }

        public static string Message_CannotGetFileType_Import {
            get {
                return ResourceManager.GetString("Message_CannotGetFileType_Import", resourceCulture);
            }
        }

        public static string Message_FileExtension {
            get {
                return ResourceManager.GetString("Message_FileExtension", resourceCulture);
            }
        }

        public static string Message_FileFormatError {
            get {
                return ResourceManager.GetString("Message_FileFormatError", resourceCulture);
            }
        }

        public static string Message_FileSize {
            get {
                return ResourceManager.GetString("Message_FileSize", resourceCulture);
            }
        }

        public static string Message_ReadFileError {
            get {
                return ResourceManager.GetString("Message_ReadFileError", resourceCulture);
            }
        }

        public static string MiniMumLevel {
            get {
                return ResourceManager.GetString("MiniMumLevel", resourceCulture);
            }
        }

        public static string ModelType_Physical {
            get {
                return ResourceManager.GetString("ModelType_Physical", resourceCulture);
            }
        }

        public static string ModelType_Unknown {
            get {
                return ResourceManager.GetString("ModelType_Unknown", resourceCulture);
            }
        }

        public static string ModelType_VM {
            get {
                return ResourceManager.GetString("ModelType_VM", resourceCulture);
            }
        }

        public static string ModelType_VMServer {
            get {
                return ResourceManager.GetString("ModelType_VMServer", resourceCulture);
            }
        }

        public static string MonitorEvent_GroupNotifyInfo {
            get {
                return ResourceManager.GetString("MonitorEvent_GroupNotifyInfo", resourceCulture);
            }
        }

        public static string MonitorEvent_MachineNotifyInfo {
            get {
                return ResourceManager.GetString("MonitorEvent_MachineNotifyInfo", resourceCulture);
            }
        }

        public static string MonitorEvent_NotNotify {
            get {
                return ResourceManager.GetString("MonitorEvent_NotNotify", resourceCulture);
            }
        }

        public static string MonitorType_LowerError {
            get {
                return ResourceManager.GetString("MonitorType_LowerError", resourceCulture);
            }
        }

        public static string MonitorType_LowerWarning {
            get {
                return ResourceManager.GetString("MonitorType_LowerWarning", resourceCulture);
            }
        }

        public static string MonitorType_UpperError {
            get {
                return ResourceManager.GetString("MonitorType_UpperError", resourceCulture);
            }
        }

        public static string MonitorType_UpperWarning {
            get {
                return ResourceManager.GetString("MonitorType_UpperWarning", resourceCulture);
            }
        }

        public static string Msg_Action_Confirm {
            get {
                return ResourceManager.GetString("Msg_Action_Confirm", resourceCulture);
            }
        }

        public static string Msg_Action_ControlView_CollectAllResource {
            get {
                return ResourceManager.GetString("Msg_Action_ControlView_CollectAllResource", resourceCulture);
            }
        }

        public static string Msg_Action_DeleteVM_BaseConfirm {
            get {
                return ResourceManager.GetString("Msg_Action_DeleteVM_BaseConfirm", resourceCulture);
            }
        }

        public static string Msg_Action_DeleteVM_Confirm {
            get {
                return ResourceManager.GetString("Msg_Action_DeleteVM_Confirm", resourceCulture);
            }
        }

        public static string Msg_Action_Failure {
            get {
                return ResourceManager.GetString("Msg_Action_Failure", resourceCulture);
            }
        }

        public static string Msg_Action_Logout {
            get {
                return ResourceManager.GetString("Msg_Action_Logout", resourceCulture);
            }
        }

        public static string Msg_Action_MutiDeleteVM_Confirm {
            get {
                return ResourceManager.GetString("Msg_Action_MutiDeleteVM_Confirm", resourceCulture);
            }
        }

        public static string Msg_ClickOnce_BrowserNotSupported {
            get {
                return ResourceManager.GetString("Msg_ClickOnce_BrowserNotSupported", resourceCulture);
            }
        }

        public static string Msg_ClickOnce_StartingApplication {
            get {
                return ResourceManager.GetString("Msg_ClickOnce_StartingApplication", resourceCulture);
            }
        }

        public static string Msg_ClickOnce_StartingApplication_Chrome {
            get {
                return ResourceManager.GetString("Msg_ClickOnce_StartingApplication_Chrome", resourceCulture);
            }
        }

        public static string Msg_ClickOnce_StartingApplication_Firefox {
            get {
                return ResourceManager.GetString("Msg_ClickOnce_StartingApplication_Firefox", resourceCulture);
            }
        }

        public static string Msg_ClickOnce_StartingApplication_IE9 {
            get {
                return ResourceManager.GetString("Msg_ClickOnce_StartingApplication_IE9", resourceCulture);
            }
        }

        public static string Msg_Error_401 {
            get {
                return ResourceManager.GetString("Msg_Error_401", resourceCulture);
            }
        }

        public static string Msg_Error_403 {
            get {
                return ResourceManager.GetString("Msg_Error_403", resourceCulture);
            }
        }

        public static string Msg_Error_404 {
            get {
                return ResourceManager.GetString("Msg_Error_404", resourceCulture);
            }
        }

        public static string Msg_Error_AddManagerWithNoneLicense {
            get {
                return ResourceManager.GetString("Msg_Error_AddManagerWithNoneLicense", resourceCulture);
            }
        }

        public static string Msg_Error_ArgumentError {
            get {
                return ResourceManager.GetString("Msg_Error_ArgumentError", resourceCulture);
            }
        }

        public static string Msg_Error_Command_BeyondRange {
            get {
                return ResourceManager.GetString("Msg_Error_Command_BeyondRange", resourceCulture);
            }
        }

        public static string Msg_Error_ConnFailure {
            get {
                return ResourceManager.GetString("Msg_Error_ConnFailure", resourceCulture);
            }
        }

        public static string Msg_Error_ConsectivePeriod {
            get {
                return ResourceManager.GetString("Msg_Error_ConsectivePeriod", resourceCulture);
            }
        }

        public static string Msg_Error_Date {
            get {
                return ResourceManager.GetString("Msg_Error_Date", resourceCulture);
            }
        }

        public static string Msg_Error_DateFormat {
            get {
                return ResourceManager.GetString("Msg_Error_DateFormat", resourceCulture);
            }
        }

        public static string Msg_Error_Download {
            get {
                return ResourceManager.GetString("Msg_Error_Download", resourceCulture);
            }
        }

        public static string Msg_Error_Fail {
            get {
                return ResourceManager.GetString("Msg_Error_Fail", resourceCulture);
            }
        }

        public static string Msg_Error_InvalidateSelect {
            get {
                return ResourceManager.GetString("Msg_Error_InvalidateSelect", resourceCulture);
            }
        }

        public static string Msg_Error_InvalidateSelect_DiskVolumeShareStatus {
            get {
                return ResourceManager.GetString("Msg_Error_InvalidateSelect_DiskVolumeShareStatus", resourceCulture);
            }
        }

        public static string Msg_Error_InvalidateSelect_HasMachine {
            get {
                return ResourceManager.GetString("Msg_Error_InvalidateSelect_HasMachine", resourceCulture);
            }
        }

        public static string Msg_Error_InvalidateSelect_Mode {
            get {
                return ResourceManager.GetString("Msg_Error_InvalidateSelect_Mode", resourceCulture);
            }
        }

        public static string Msg_Error_InvalidateSelect_NoAssignedHost {
            get {
                return ResourceManager.GetString("Msg_Error_InvalidateSelect_NoAssignedHost", resourceCulture);
            }
        }

        public static string Msg_Error_InvalidateSelect_NoHost {
            get {
                return ResourceManager.GetString("Msg_Error_InvalidateSelect_NoHost", resourceCulture);
            }
        }

        public static string Msg_Error_InvalidateSelect_NoMachine {
            get {
                return ResourceManager.GetString("Msg_Error_InvalidateSelect_NoMachine", resourceCulture);
            }
        }

        public static string Msg_Error_InvalidateSelect_NoVMModel {
            get {
                return ResourceManager.GetString("Msg_Error_InvalidateSelect_NoVMModel", resourceCulture);
            }
        }

        public static string Msg_Error_InvalidateSelect_SameMode {
            get {
                return ResourceManager.GetString("Msg_Error_InvalidateSelect_SameMode", resourceCulture);
            }
        }

        public static string Msg_Error_InvalidateSelectForMove {
            get {
                return ResourceManager.GetString("Msg_Error_InvalidateSelectForMove", resourceCulture);
            }
        }

        public static string Msg_Error_InvalidateSelectRole {
            get {
                return ResourceManager.GetString("Msg_Error_InvalidateSelectRole", resourceCulture);
            }
        }

        public static string Msg_Error_InvaliIPAddress {
            get {
                return ResourceManager.GetString("Msg_Error_InvaliIPAddress", resourceCulture);
            }
        }

        public static string Msg_Error_IPRange {
            get {
                return ResourceManager.GetString("Msg_Error_IPRange", resourceCulture);
            }
        }

        public static string Msg_Error_Login {
            get {
                return ResourceManager.GetString("Msg_Error_Login", resourceCulture);
            }
        }

        public static string Msg_Error_NICNumber_BeyondRange {
            get {
                return ResourceManager.GetString("Msg_Error_NICNumber_BeyondRange", resourceCulture);
            }
        }

        public static string Msg_Error_NICNumber_Duplicate {
            get {
                return ResourceManager.GetString("Msg_Error_NICNumber_Duplicate", resourceCulture);
            }
        }

        public static string Msg_Error_NoAvailableNicNumber {
            get {
                return ResourceManager.GetString("Msg_Error_NoAvailableNicNumber", resourceCulture);
            }
        }

        public static string Msg_Error_NoAvailableNicNumberForDNS {
            get {
                return ResourceManager.GetString("Msg_Error_NoAvailableNicNumberForDNS", resourceCulture);
            }
        }

        public static string Msg_Error_NoConsoleInfo {
            get {
                return ResourceManager.GetString("Msg_Error_NoConsoleInfo", resourceCulture);
            }
        }

        public static string Msg_Error_NoExsit {
            get {
                return ResourceManager.GetString("Msg_Error_NoExsit", resourceCulture);
            }
        }

        public static string Msg_Error_NoGroup {
            get {
                return ResourceManager.GetString("Msg_Error_NoGroup", resourceCulture);
            }
        }

        public static string Msg_Error_NoInfo {
            get {
                return ResourceManager.GetString("Msg_Error_NoInfo", resourceCulture);
            }
        }

        public static string Msg_Error_NoInput {
            get {
                return ResourceManager.GetString("Msg_Error_NoInput", resourceCulture);
            }
        }

        public static string Msg_Error_NoIPAddress {
            get {
                return ResourceManager.GetString("Msg_Error_NoIPAddress", resourceCulture);
            }
        }

        public static string Msg_Error_NONICSettingInfo {
            get {
                return ResourceManager.GetString("Msg_Error_NONICSettingInfo", resourceCulture);
            }
        }

        public static string Msg_Error_NoSelect {
            get {
                return ResourceManager.GetString("Msg_Error_NoSelect", resourceCulture);
            }
        }

        public static string Msg_Error_NoSelectForMove {
            get {
                return ResourceManager.GetString("Msg_Error_NoSelectForMove", resourceCulture);
            }
        }

        public static string Msg_Error_OptimizationInf {
            get {
                return ResourceManager.GetString("Msg_Error_OptimizationInf", resourceCulture);
            }
        }

        public static string Msg_Error_ParameterLength {
            get {
                return ResourceManager.GetString("Msg_Error_ParameterLength", resourceCulture);
            }
        }

        public static string Msg_Error_Profile {
            get {
                return ResourceManager.GetString("Msg_Error_Profile", resourceCulture);
            }
        }

        public static string Msg_Error_Profile_Threshold {
            get {
                return ResourceManager.GetString("Msg_Error_Profile_Threshold", resourceCulture);
            }
        }

        public static string Msg_Error_PVMDisconnect {
            get {
                return ResourceManager.GetString("Msg_Error_PVMDisconnect", resourceCulture);
            }
        }

        public static string Msg_Error_RequestUrlNULL {
            get {
                return ResourceManager.GetString("Msg_Error_RequestUrlNULL", resourceCulture);
            }
        }

        public static string Msg_Error_SameAssignIPRange {
            get {
                return ResourceManager.GetString("Msg_Error_SameAssignIPRange", resourceCulture);
            }
        }

        public static string Msg_Error_SameHBANumber {
            get {
                return ResourceManager.GetString("Msg_Error_SameHBANumber", resourceCulture);
            }
        }

        public static string Msg_Error_SameIPAddress {
            get {
                return ResourceManager.GetString("Msg_Error_SameIPAddress", resourceCulture);
            }
        }

        public static string Msg_Error_SameLUN {
            get {
                return ResourceManager.GetString("Msg_Error_SameLUN", resourceCulture);
            }
        }

        public static string Msg_Error_SameNICNumber {
            get {
                return ResourceManager.GetString("Msg_Error_SameNICNumber", resourceCulture);
            }
        }

        public static string Msg_Error_SingleSelect {
            get {
                return ResourceManager.GetString("Msg_Error_SingleSelect", resourceCulture);
            }
        }

        public static string Msg_Error_SpecifyAtleastOne {
            get {
                return ResourceManager.GetString("Msg_Error_SpecifyAtleastOne", resourceCulture);
            }
        }

        public static string Msg_Error_SpecifyAtleastOneOfTwo {
            get {
                return ResourceManager.GetString("Msg_Error_SpecifyAtleastOneOfTwo", resourceCulture);
            }
        }

        public static string Msg_Error_Time {
            get {
                return ResourceManager.GetString("Msg_Error_Time", resourceCulture);
            }
        }

        public static string Msg_Error_UsedVLANAndNIC {
            get {
                return ResourceManager.GetString("Msg_Error_UsedVLANAndNIC", resourceCulture);
            }
        }

        public static string Msg_Error_VMGroupNoSelect {
            get {
                return ResourceManager.GetString("Msg_Error_VMGroupNoSelect", resourceCulture);
            }
        }

        public static string Msg_Error_VMSGroupNoSelect {
            get {
                return ResourceManager.GetString("Msg_Error_VMSGroupNoSelect", resourceCulture);
            }
        }

        public static string Msg_Info_Connected {
            get {
                return ResourceManager.GetString("Msg_Info_Connected", resourceCulture);
            }
        }

        public static string Msg_Info_EnterFullScreen {
            get {
                return ResourceManager.GetString("Msg_Info_EnterFullScreen", resourceCulture);
            }
        }

        public static string Msg_Info_LastUpdateTime {
            get {
                return ResourceManager.GetString("Msg_Info_LastUpdateTime", resourceCulture);
            }
        }

        public static string Msg_NetFx_IfAlreadyInstalled {
            get {
                return ResourceManager.GetString("Msg_NetFx_IfAlreadyInstalled", resourceCulture);
            }
        }

        public static string Msg_NetFx_NotInstalled {
            get {
                return ResourceManager.GetString("Msg_NetFx_NotInstalled", resourceCulture);
            }
        }

        public static string Msg_NetFx_NotSupportedVersion {
            get {
                return ResourceManager.GetString("Msg_NetFx_NotSupportedVersion", resourceCulture);
            }
        }

        public static string Msg_NetFx_PleaseInstall {
            get {
                return ResourceManager.GetString("Msg_NetFx_PleaseInstall", resourceCulture);
            }
        }

        public static string Msg_NetFx_Unrecognized {
            get {
                return ResourceManager.GetString("Msg_NetFx_Unrecognized", resourceCulture);
            }
        }

        public static string Msg_NoSnapshot_CreateImage {
            get {
                return ResourceManager.GetString("Msg_NoSnapshot_CreateImage", resourceCulture);
            }
        }

        public static string Msg_NotCookie {
            get {
                return ResourceManager.GetString("Msg_NotCookie", resourceCulture);
            }
        }

        public static string Msg_NotJavascript {
            get {
                return ResourceManager.GetString("Msg_NotJavascript", resourceCulture);
            }
        }

        public static string Msg_ProductName {
            get {
                return ResourceManager.GetString("Msg_ProductName", resourceCulture);
            }
        }

        public static string Msg_Software_NotMove {
            get {
                return ResourceManager.GetString("Msg_Software_NotMove", resourceCulture);
            }
        }

        public static string Msg_Warning_NoPlugin {
            get {
                return ResourceManager.GetString("Msg_Warning_NoPlugin", resourceCulture);
            }
        }

        public static string Network_List {
            get {
                return ResourceManager.GetString("Network_List", resourceCulture);
            }
        }

        public static string Network_Tab {
            get {
                return ResourceManager.GetString("Network_Tab", resourceCulture);
            }
        }

        public static string OperatingInfoTable_Model {
            get {
                return ResourceManager.GetString("OperatingInfoTable_Model", resourceCulture);
            }
        }

        public static string Optimization_Tab {
            get {
                return ResourceManager.GetString("Optimization_Tab", resourceCulture);
            }
        }

        public static string OptimizationSetting_Hint {
            get {
                return ResourceManager.GetString("OptimizationSetting_Hint", resourceCulture);
            }
        }

        public static string OptimizationSetting_Label {
            get {
                return ResourceManager.GetString("OptimizationSetting_Label", resourceCulture);
            }
        }

        public static string PercentBetweenFlag {
            get {
                return ResourceManager.GetString("PercentBetweenFlag", resourceCulture);
            }
        }

        public static string PercentFlag {
            get {
                return ResourceManager.GetString("PercentFlag", resourceCulture);
            }
        }

        public static string Perspective_Control_Title {
            get {
                return ResourceManager.GetString("Perspective_Control_Title", resourceCulture);
            }
        }

        public static string Perspective_Monitor_Title {
            get {
                return ResourceManager.GetString("Perspective_Monitor_Title", resourceCulture);
            }
        }

        public static string Perspective_Operating_Title {
            get {
                return ResourceManager.GetString("Perspective_Operating_Title", resourceCulture);
            }
        }

        public static string Perspective_Portal_Title {
            get {
                return ResourceManager.GetString("Perspective_Portal_Title", resourceCulture);
            }
        }

        public static string Perspective_Resource_Title {
            get {
                return ResourceManager.GetString("Perspective_Resource_Title", resourceCulture);
            }
        }

        public static string Perspective_Virtual_Title {
            get {
                return ResourceManager.GetString("Perspective_Virtual_Title", resourceCulture);
            }
        }

        public static string PolicyName_Label {
            get {
                return ResourceManager.GetString("PolicyName_Label", resourceCulture);
            }
        }

        public static string Radio_All {
            get {
                return ResourceManager.GetString("Radio_All", resourceCulture);
            }
        }

        public static string Radio_Specify {
            get {
                return ResourceManager.GetString("Radio_Specify", resourceCulture);
            }
        }

        public static string RadioButton_DistributeAll {
            get {
                return ResourceManager.GetString("RadioButton_DistributeAll", resourceCulture);
            }
        }

        public static string RadioButton_DistributeDifference {
            get {
                return ResourceManager.GetString("RadioButton_DistributeDifference", resourceCulture);
            }
        }

        public static string Resource_Text_Addsoftware {
            get {
                return ResourceManager.GetString("Resource_Text_Addsoftware", resourceCulture);
            }
        }

        public static string ResourceMenu_IpmiInfomachine {
            get {
                return ResourceManager.GetString("ResourceMenu_IpmiInfomachine", resourceCulture);
            }
        }

        public static string ResourceMenu_MoveMachine {
            get {
                return ResourceManager.GetString("ResourceMenu_MoveMachine", resourceCulture);
            }
        }

        public static string restriction_Tab {
            get {
                return ResourceManager.GetString("restriction_Tab", resourceCulture);
            }
        }

        public static string Soft_Symbol_Down {
            get {
                return ResourceManager.GetString("Soft_Symbol_Down", resourceCulture);
            }
        }

        public static string Soft_Symbol_Up {
            get {
                return ResourceManager.GetString("Soft_Symbol_Up", resourceCulture);
            }
        }

        public static string SoftwareType_LogicalMachine {
            get {
                return ResourceManager.GetString("SoftwareType_LogicalMachine", resourceCulture);
            }
        }

        public static string SoftwareType_Machine_AfterShutdown {
            get {
                return ResourceManager.GetString("SoftwareType_Machine_AfterShutdown", resourceCulture);
            }
        }

        public static string SoftwareType_On_CreateReplica {
            get {
                return ResourceManager.GetString("SoftwareType_On_CreateReplica", resourceCulture);
            }
        }

        public static string SoftwareType_OnApplyConfiguration {
            get {
                return ResourceManager.GetString("SoftwareType_OnApplyConfiguration", resourceCulture);
            }
        }

        public static string SoftwareType_OnBackup {
            get {
                return ResourceManager.GetString("SoftwareType_OnBackup", resourceCulture);
            }
        }

        public static string SoftwareType_OnlineAtAssign {
            get {
                return ResourceManager.GetString("SoftwareType_OnlineAtAssign", resourceCulture);
            }
        }

        public static string SoftwareType_OnlineAtReplace {
            get {
                return ResourceManager.GetString("SoftwareType_OnlineAtReplace", resourceCulture);
            }
        }

        public static string SoftwareType_OnReleaseConfiguration {
            get {
                return ResourceManager.GetString("SoftwareType_OnReleaseConfiguration", resourceCulture);
            }
        }

        public static string SoftwareType_OnRestore {
            get {
                return ResourceManager.GetString("SoftwareType_OnRestore", resourceCulture);
            }
        }

        public static string SoftwareType_Running {
            get {
                return ResourceManager.GetString("SoftwareType_Running", resourceCulture);
            }
        }

        public static string SoftwareType_Running_After {
            get {
                return ResourceManager.GetString("SoftwareType_Running_After", resourceCulture);
            }
        }

        public static string SoftwareType_Running_Before {
            get {
                return ResourceManager.GetString("SoftwareType_Running_Before", resourceCulture);
            }
        }

        public static string SoftwareType_Standby {
            get {
                return ResourceManager.GetString("SoftwareType_Standby", resourceCulture);
            }
        }

        public static string SoftwareType_Standby_After {
            get {
                return ResourceManager.GetString("SoftwareType_Standby_After", resourceCulture);
            }
        }

        public static string SoftwareType_Standby_Before {
            get {
                return ResourceManager.GetString("SoftwareType_Standby_Before", resourceCulture);
            }
        }

        public static string SoftwareType_Startup {
            get {
                return ResourceManager.GetString("SoftwareType_Startup", resourceCulture);
            }
        }

        public static string SoftwareType_Usage {
            get {
                return ResourceManager.GetString("SoftwareType_Usage", resourceCulture);
            }
        }

        public static string StatisticalMethod_Average {
            get {
                return ResourceManager.GetString("StatisticalMethod_Average", resourceCulture);
            }
        }

        public static string StatisticalMethod_MaximumValue {
            get {
                return ResourceManager.GetString("StatisticalMethod_MaximumValue", resourceCulture);
            }
        }

        public static string StatisticalMethod_MinimumValue {
            get {
                return ResourceManager.GetString("StatisticalMethod_MinimumValue", resourceCulture);
            }
        }

        public static string StatisticalMethod_SummationValue {
            get {
                return ResourceManager.GetString("StatisticalMethod_SummationValue", resourceCulture);
            }
        }

        public static string StorageTable_HBA {
            get {
                return ResourceManager.GetString("StorageTable_HBA", resourceCulture);
            }
        }

        public static string StorageTable_Order {
            get {
                return ResourceManager.GetString("StorageTable_Order", resourceCulture);
            }
        }

        public static string Symbol_Circlenull {
            get {
                return ResourceManager.GetString("Symbol_Circlenull", resourceCulture);
            }
        }

        public static string Symbol_Colon {
            get {
                return ResourceManager.GetString("Symbol_Colon", resourceCulture);
            }
        }

        public static string Symbol_Comma {
            get {
                return ResourceManager.GetString("Symbol_Comma", resourceCulture);
            }
        }

        public static string Symbol_Down {
            get {
                return ResourceManager.GetString("Symbol_Down", resourceCulture);
            }
        }

        public static string Symbol_Ellipsis {
            get {
                return ResourceManager.GetString("Symbol_Ellipsis", resourceCulture);
            }
        }

        public static string Symbol_LeftParentheses {
            get {
                return ResourceManager.GetString("Symbol_LeftParentheses", resourceCulture);
            }
        }

        public static string Symbol_Multiply {
            get {
                return ResourceManager.GetString("Symbol_Multiply", resourceCulture);
            }
        }

        public static string Symbol_None {
            get {
                return ResourceManager.GetString("Symbol_None", resourceCulture);
            }
        }

        public static string Symbol_RightParentheses {
            get {
                return ResourceManager.GetString("Symbol_RightParentheses", resourceCulture);
            }
        }

        public static string Symbol_Seperator {
            get {
                return ResourceManager.GetString("Symbol_Seperator", resourceCulture);
            }
        }

        public static string Symbol_Seperator1 {
            get {
                return ResourceManager.GetString("Symbol_Seperator1", resourceCulture);
            }
        }

        public static string Symbol_Slash {
            get {
                return ResourceManager.GetString("Symbol_Slash", resourceCulture);
            }
        }

        public static string Symbol_UP {
            get {
                return ResourceManager.GetString("Symbol_UP", resourceCulture);
            }
        }

        public static string Tag_DaysToServiceEnd_Running_0 {
            get {
                return ResourceManager.GetString("Tag_DaysToServiceEnd_Running_0", resourceCulture);
            }
        }

        public static string Tag_DaysToServiceEnd_Running_1 {
            get {
                return ResourceManager.GetString("Tag_DaysToServiceEnd_Running_1", resourceCulture);
            }
        }

        public static string Tag_DaysToServiceEnd_Running_3 {
            get {
                return ResourceManager.GetString("Tag_DaysToServiceEnd_Running_3", resourceCulture);
            }
        }

        public static string Tag_DaysToServiceEnd_Running_7 {
            get {
                return ResourceManager.GetString("Tag_DaysToServiceEnd_Running_7", resourceCulture);
            }
        }

        public static string Tag_DaysToServiceStart_NotRunning_0 {
            get {
                return ResourceManager.GetString("Tag_DaysToServiceStart_NotRunning_0", resourceCulture);
            }
        }

        public static string Tag_DaysToServiceStart_NotRunning_1 {
            get {
                return ResourceManager.GetString("Tag_DaysToServiceStart_NotRunning_1", resourceCulture);
            }
        }

        public static string Tag_DaysToServiceStart_NotRunning_3 {
            get {
                return ResourceManager.GetString("Tag_DaysToServiceStart_NotRunning_3", resourceCulture);
            }
        }

        public static string Tag_DaysToServiceStart_NotRunning_7 {
            get {
                return ResourceManager.GetString("Tag_DaysToServiceStart_NotRunning_7", resourceCulture);
            }
        }

        public static string Tag_ExecuteStatus_Abort {
            get {
                return ResourceManager.GetString("Tag_ExecuteStatus_Abort", resourceCulture);
            }
        }

        public static string Tag_ExecuteStatus_InProcess {
            get {
                return ResourceManager.GetString("Tag_ExecuteStatus_InProcess", resourceCulture);
            }
        }

        public static string Tag_ExecuteStatus_Wait {
            get {
                return ResourceManager.GetString("Tag_ExecuteStatus_Wait", resourceCulture);
            }
        }

        public static string Tag_HardwareStatus_Degraded {
            get {
                return ResourceManager.GetString("Tag_HardwareStatus_Degraded", resourceCulture);
            }
        }

        public static string Tag_HardwareStatus_Faulted {
            get {
                return ResourceManager.GetString("Tag_HardwareStatus_Faulted", resourceCulture);
            }
        }

        public static string Tag_HardwareStatus_Ready {
            get {
                return ResourceManager.GetString("Tag_HardwareStatus_Ready", resourceCulture);
            }
        }

        public static string Tag_HardwareStatus_Unknow {
            get {
                return ResourceManager.GetString("Tag_HardwareStatus_Unknow", resourceCulture);
            }
        }

        public static string Tag_HardwareStatus_Unknown {
            get {
                return ResourceManager.GetString("Tag_HardwareStatus_Unknown", resourceCulture);
            }
        }

        public static string Tag_MachineType_Blade {
            get {
                return ResourceManager.GetString("Tag_MachineType_Blade", resourceCulture);
            }
        }

        public static string Tag_MachineType_HyperV {
            get {
                return ResourceManager.GetString("Tag_MachineType_HyperV", resourceCulture);
            }
        }

        public static string Tag_MachineType_Kvm {
            get {
                return ResourceManager.GetString("Tag_MachineType_Kvm", resourceCulture);
            }
        }

        public static string Tag_MachineType_LostVirtualMachine {
            get {
                return ResourceManager.GetString("Tag_MachineType_LostVirtualMachine", resourceCulture);
            }
        }

        public static string Tag_MachineType_None {
            get {
                return ResourceManager.GetString("Tag_MachineType_None", resourceCulture);
            }
        }

        public static string Tag_MachineType_Unitary {
            get {
                return ResourceManager.GetString("Tag_MachineType_Unitary", resourceCulture);
            }
        }

        public static string Tag_MachineType_VirtualMachine {
            get {
                return ResourceManager.GetString("Tag_MachineType_VirtualMachine", resourceCulture);
            }
        }

        public static string Tag_MachineType_VMServer {
            get {
                return ResourceManager.GetString("Tag_MachineType_VMServer", resourceCulture);
            }
        }

        public static string Tag_MachineType_VMware {
            get {
                return ResourceManager.GetString("Tag_MachineType_VMware", resourceCulture);
            }
        }

        public static string Tag_MachineType_Xen {
            get {
                return ResourceManager.GetString("Tag_MachineType_Xen", resourceCulture);
            }
        }

        public static string Tag_MaintenanceOFF {
            get {
                return ResourceManager.GetString("Tag_MaintenanceOFF", resourceCulture);
            }
        }

        public static string Tag_MaintenanceON {
            get {
                return ResourceManager.GetString("Tag_MaintenanceON", resourceCulture);
            }
        }

        public static string Tag_OperatingSystemStatus_Off {
            get {
                return ResourceManager.GetString("Tag_OperatingSystemStatus_Off", resourceCulture);
            }
        }

        public static string Tag_OperatingSystemStatus_On {
            get {
                return ResourceManager.GetString("Tag_OperatingSystemStatus_On", resourceCulture);
            }
        }
    }
}
