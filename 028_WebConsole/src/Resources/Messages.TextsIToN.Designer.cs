namespace Resources {
    public partial class Messages {
        
        public static string Text_Ignor {
            get {
                return ResourceManager.GetString("Text_Ignor", resourceCulture);
            }
        }
        
        public static string Text_Image {
            get {
                return ResourceManager.GetString("Text_Image", resourceCulture);
            }
        }
        
        public static string Text_ImageList {
            get {
                return ResourceManager.GetString("Text_ImageList", resourceCulture);
            }
        }
        
        public static string Text_ImageName {
            get {
                return ResourceManager.GetString("Text_ImageName", resourceCulture);
            }
        }
        
        public static string Text_ImagePath {
            get {
                return ResourceManager.GetString("Text_ImagePath", resourceCulture);
            }
        }
        
        public static string Text_Import_Sysprep_File {
            get {
                return ResourceManager.GetString("Text_Import_Sysprep_File", resourceCulture);
            }
        }
        
        public static string Text_InBand_Setting {
            get {
                return ResourceManager.GetString("Text_InBand_Setting", resourceCulture);
            }
        }
        
        public static string Text_InBand_Title {
            get {
                return ResourceManager.GetString("Text_InBand_Title", resourceCulture);
            }
        }
        
        public static string Text_InBandCheck_Hint {
            get {
                return ResourceManager.GetString("Text_InBandCheck_Hint", resourceCulture);
            }
        }
        
        public static string Text_Information {
            get {
                return ResourceManager.GetString("Text_Information", resourceCulture);
            }
        }
        
        public static string Text_InstalledSoftware {
            get {
                return ResourceManager.GetString("Text_InstalledSoftware", resourceCulture);
            }
        }
        
        public static string Text_InstallSoftwareDiscription {
            get {
                return ResourceManager.GetString("Text_InstallSoftwareDiscription", resourceCulture);
            }
        }
        
        public static string Text_InUse {
            get {
                return ResourceManager.GetString("Text_InUse", resourceCulture);
            }
        }
        
        public static string Text_IopsControl {
            get {
                return ResourceManager.GetString("Text_IopsControl", resourceCulture);
            }
        }
        
        public static string Text_IopsGuid {
            get {
                return ResourceManager.GetString("Text_IopsGuid", resourceCulture);
            }
        }
        
        public static string Text_IopsInitalValue {
            get {
                return ResourceManager.GetString("Text_IopsInitalValue", resourceCulture);
            }
        }
        
        public static string Text_IopsRecord {
            get {
                return ResourceManager.GetString("Text_IopsRecord", resourceCulture);
            }
        }
        
        public static string Text_IopsTotal {
            get {
                return ResourceManager.GetString("Text_IopsTotal", resourceCulture);
            }
        }
        
        public static string Text_IopsValue {
            get {
                return ResourceManager.GetString("Text_IopsValue", resourceCulture);
            }
        }
        
        public static string Text_IPAddress {
            get {
                return ResourceManager.GetString("Text_IPAddress", resourceCulture);
            }
        }
        
        public static string Text_IPAddressPool {
            get {
                return ResourceManager.GetString("Text_IPAddressPool", resourceCulture);
            }
        }
        
        public static string Text_IPAuto {
            get {
                return ResourceManager.GetString("Text_IPAuto", resourceCulture);
            }
        }
        
        public static string Text_IPRange {
            get {
                return ResourceManager.GetString("Text_IPRange", resourceCulture);
            }
        }
        
        public static string Text_IPv4 {
            get {
                return ResourceManager.GetString("Text_IPv4", resourceCulture);
            }
        }
        
        public static string Text_IPv4AddressPool {
            get {
                return ResourceManager.GetString("Text_IPv4AddressPool", resourceCulture);
            }
        }
        
        public static string Text_IPv6 {
            get {
                return ResourceManager.GetString("Text_IPv6", resourceCulture);
            }
        }
        
        public static string Text_IPv6AddressPool {
            get {
                return ResourceManager.GetString("Text_IPv6AddressPool", resourceCulture);
            }
        }
        
        public static string Text_Iso {
            get {
                return ResourceManager.GetString("Text_Iso", resourceCulture);
            }
        }
        
        public static string Text_IsReflectResult {
            get {
                return ResourceManager.GetString("Text_IsReflectResult", resourceCulture);
            }
        }
        
        public static string Text_Job {
            get {
                return ResourceManager.GetString("Text_Job", resourceCulture);
            }
        }
        
        public static string Text_JobDisplay {
            get {
                return ResourceManager.GetString("Text_JobDisplay", resourceCulture);
            }
        }
        
        public static string Text_JobFailed {
            get {
                return ResourceManager.GetString("Text_JobFailed", resourceCulture);
            }
        }
        
        public static string Text_JobID {
            get {
                return ResourceManager.GetString("Text_JobID", resourceCulture);
            }
        }
        
        public static string Text_JobInProcess {
            get {
                return ResourceManager.GetString("Text_JobInProcess", resourceCulture);
            }
        }
        
        public static string Text_JobMessage {
            get {
                return ResourceManager.GetString("Text_JobMessage", resourceCulture);
            }
        }
        
        public static string Text_JobMsg {
            get {
                return ResourceManager.GetString("Text_JobMsg", resourceCulture);
            }
        }
        
        public static string Text_JobWarning {
            get {
                return ResourceManager.GetString("Text_JobWarning", resourceCulture);
            }
        }
        
        public static string Text_KeyWord {
            get {
                return ResourceManager.GetString("Text_KeyWord", resourceCulture);
            }
        }
        
        public static string Text_Last {
            get {
                return ResourceManager.GetString("Text_Last", resourceCulture);
            }
        }
        
        public static string Text_LastLogin {
            get {
                return ResourceManager.GetString("Text_LastLogin", resourceCulture);
            }
        }
        
        public static string Text_LastPage {
            get {
                return ResourceManager.GetString("Text_LastPage", resourceCulture);
            }
        }
        
        public static string Text_LastPeriod {
            get {
                return ResourceManager.GetString("Text_LastPeriod", resourceCulture);
            }
        }
        
        public static string Text_LastReconstructTime {
            get {
                return ResourceManager.GetString("Text_LastReconstructTime", resourceCulture);
            }
        }
        
        public static string Text_LB {
            get {
                return ResourceManager.GetString("Text_LB", resourceCulture);
            }
        }
        
        public static string Text_LBGroupName {
            get {
                return ResourceManager.GetString("Text_LBGroupName", resourceCulture);
            }
        }
        
        public static string Text_LBName {
            get {
                return ResourceManager.GetString("Text_LBName", resourceCulture);
            }
        }
        
        public static string Text_LeasedIPInfo {
            get {
                return ResourceManager.GetString("Text_LeasedIPInfo", resourceCulture);
            }
        }
        
        public static string Text_LeasedIPv4Info {
            get {
                return ResourceManager.GetString("Text_LeasedIPv4Info", resourceCulture);
            }
        }
        
        public static string Text_LeasedIPv6Info {
            get {
                return ResourceManager.GetString("Text_LeasedIPv6Info", resourceCulture);
            }
        }
        
        public static string Text_Level {
            get {
                return ResourceManager.GetString("Text_Level", resourceCulture);
            }
        }
        
        public static string Text_License {
            get {
                return ResourceManager.GetString("Text_License", resourceCulture);
            }
        }
        
        public static string Text_LicenseMode {
            get {
                return ResourceManager.GetString("Text_LicenseMode", resourceCulture);
            }
        }
        
        public static string Text_Limit {
            get {
                return ResourceManager.GetString("Text_Limit", resourceCulture);
            }
        }
        
        public static string Text_limitControl {
            get {
                return ResourceManager.GetString("Text_limitControl", resourceCulture);
            }
        }
        
        public static string Text_LimitSize {
            get {
                return ResourceManager.GetString("Text_LimitSize", resourceCulture);
            }
        }
        
        public static string Text_LimitTime {
            get {
                return ResourceManager.GetString("Text_LimitTime", resourceCulture);
            }
        }
        
        public static string Text_LinkMachine {
            get {
                return ResourceManager.GetString("Text_LinkMachine", resourceCulture);
            }
        }
        
        public static string Text_LinkStatus {
            get {
                return ResourceManager.GetString("Text_LinkStatus", resourceCulture);
            }
        }
        
        public static string Text_List {
            get {
                return ResourceManager.GetString("Text_List", resourceCulture);
            }
        }
        
        public static string Text_Load {
            get {
                return ResourceManager.GetString("Text_Load", resourceCulture);
            }
        }
        
        public static string Text_LoadBalancer {
            get {
                return ResourceManager.GetString("Text_LoadBalancer", resourceCulture);
            }
        }
        
        public static string Text_LoadBalancerGroup {
            get {
                return ResourceManager.GetString("Text_LoadBalancerGroup", resourceCulture);
            }
        }
        
        public static string Text_LocalAccountAdd {
            get {
                return ResourceManager.GetString("Text_LocalAccountAdd", resourceCulture);
            }
        }
        
        public static string Text_LocalAccountEdit {
            get {
                return ResourceManager.GetString("Text_LocalAccountEdit", resourceCulture);
            }
        }
        
        public static string Text_LocalAccountSetting {
            get {
                return ResourceManager.GetString("Text_LocalAccountSetting", resourceCulture);
            }
        }
        
        public static string Text_Location {
            get {
                return ResourceManager.GetString("Text_Location", resourceCulture);
            }
        }
        
        public static string Text_Lockout {
            get {
                return ResourceManager.GetString("Text_Lockout", resourceCulture);
            }
        }
        
        public static string Text_Logic_Network {
            get {
                return ResourceManager.GetString("Text_Logic_Network", resourceCulture);
            }
        }
        
        public static string Text_Logic_NetworkList {
            get {
                return ResourceManager.GetString("Text_Logic_NetworkList", resourceCulture);
            }
        }
        
        public static string Text_Logic_NetworkName {
            get {
                return ResourceManager.GetString("Text_Logic_NetworkName", resourceCulture);
            }
        }
        
        public static string Text_Logical_Machine_Name {
            get {
                return ResourceManager.GetString("Text_Logical_Machine_Name", resourceCulture);
            }
        }
        
        public static string Text_LoginLabel {
            get {
                return ResourceManager.GetString("Text_LoginLabel", resourceCulture);
            }
        }
        
        public static string Text_LoginName {
            get {
                return ResourceManager.GetString("Text_LoginName", resourceCulture);
            }
        }
        
        public static string Text_LoginTitle {
            get {
                return ResourceManager.GetString("Text_LoginTitle", resourceCulture);
            }
        }
        
        public static string Text_LogLevel_Detail {
            get {
                return ResourceManager.GetString("Text_LogLevel_Detail", resourceCulture);
            }
        }
        
        public static string Text_LogLevel_Error {
            get {
                return ResourceManager.GetString("Text_LogLevel_Error", resourceCulture);
            }
        }
        
        public static string Text_LogLevel_Fatal {
            get {
                return ResourceManager.GetString("Text_LogLevel_Fatal", resourceCulture);
            }
        }
        
        public static string Text_LogLevel_Normal {
            get {
                return ResourceManager.GetString("Text_LogLevel_Normal", resourceCulture);
            }
        }
        
        public static string Text_LogLevel_Trace {
            get {
                return ResourceManager.GetString("Text_LogLevel_Trace", resourceCulture);
            }
        }
        
        public static string Text_LogLevel_Warning {
            get {
                return ResourceManager.GetString("Text_LogLevel_Warning", resourceCulture);
            }
        }
        
        public static string Text_Logout {
            get {
                return ResourceManager.GetString("Text_Logout", resourceCulture);
            }
        }
        
        public static string Text_LUN {
            get {
                return ResourceManager.GetString("Text_LUN", resourceCulture);
            }
        }
        
        public static string Text_LUNCapacity {
            get {
                return ResourceManager.GetString("Text_LUNCapacity", resourceCulture);
            }
        }
        
        public static string Text_LunEdit {
            get {
                return ResourceManager.GetString("Text_LunEdit", resourceCulture);
            }
        }
        
        public static string Text_LUNList {
            get {
                return ResourceManager.GetString("Text_LUNList", resourceCulture);
            }
        }
        
        public static string Text_LunStatus_Clean {
            get {
                return ResourceManager.GetString("Text_LunStatus_Clean", resourceCulture);
            }
        }
        
        public static string Text_LunStatus_Dirty {
            get {
                return ResourceManager.GetString("Text_LunStatus_Dirty", resourceCulture);
            }
        }
        
        public static string Text_LunStatus_InUse {
            get {
                return ResourceManager.GetString("Text_LunStatus_InUse", resourceCulture);
            }
        }
        
        public static string Text_LunTypeBySize {
            get {
                return ResourceManager.GetString("Text_LunTypeBySize", resourceCulture);
            }
        }
        
        public static string Text_MAC {
            get {
                return ResourceManager.GetString("Text_MAC", resourceCulture);
            }
        }
        
        public static string Text_MACAddress {
            get {
                return ResourceManager.GetString("Text_MACAddress", resourceCulture);
            }
        }
        
        public static string Text_Machine {
            get {
                return ResourceManager.GetString("Text_Machine", resourceCulture);
            }
        }
        
        public static string Text_Machine_Moving {
            get {
                return ResourceManager.GetString("Text_Machine_Moving", resourceCulture);
            }
        }
        
        public static string Text_Machine_Other {
            get {
                return ResourceManager.GetString("Text_Machine_Other", resourceCulture);
            }
        }
        
        public static string Text_Machine_Witing {
            get {
                return ResourceManager.GetString("Text_Machine_Witing", resourceCulture);
            }
        }
        
        public static string Text_MachineDistributeDescription {
            get {
                return ResourceManager.GetString("Text_MachineDistributeDescription", resourceCulture);
            }
        }
        
        public static string Text_MachineHistory {
            get {
                return ResourceManager.GetString("Text_MachineHistory", resourceCulture);
            }
        }
        
        public static string Text_MachineHistory_List {
            get {
                return ResourceManager.GetString("Text_MachineHistory_List", resourceCulture);
            }
        }
        
        public static string Text_MachineList {
            get {
                return ResourceManager.GetString("Text_MachineList", resourceCulture);
            }
        }
        
        public static string Text_MachineName {
            get {
                return ResourceManager.GetString("Text_MachineName", resourceCulture);
            }
        }
        
        public static string Text_MachineNumberHelp {
            get {
                return ResourceManager.GetString("Text_MachineNumberHelp", resourceCulture);
            }
        }
        
        public static string Text_MachineProfile {
            get {
                return ResourceManager.GetString("Text_MachineProfile", resourceCulture);
            }
        }
        
        public static string Text_MachineProfile_Reference {
            get {
                return ResourceManager.GetString("Text_MachineProfile_Reference", resourceCulture);
            }
        }
        
        public static string Text_MachineStatus_Abort {
            get {
                return ResourceManager.GetString("Text_MachineStatus_Abort", resourceCulture);
            }
        }
        
        public static string Text_MachineStatus_Discovered {
            get {
                return ResourceManager.GetString("Text_MachineStatus_Discovered", resourceCulture);
            }
        }
        
        public static string Text_MachineStatus_Error {
            get {
                return ResourceManager.GetString("Text_MachineStatus_Error", resourceCulture);
            }
        }
        
        public static string Text_MachineStatus_Inprocess {
            get {
                return ResourceManager.GetString("Text_MachineStatus_Inprocess", resourceCulture);
            }
        }
        
        public static string Text_MachineStatus_Maintenance {
            get {
                return ResourceManager.GetString("Text_MachineStatus_Maintenance", resourceCulture);
            }
        }
        
        public static string Text_MachineStatus_Normal {
            get {
                return ResourceManager.GetString("Text_MachineStatus_Normal", resourceCulture);
            }
        }
        
        public static string Text_MachineStatus_Pool {
            get {
                return ResourceManager.GetString("Text_MachineStatus_Pool", resourceCulture);
            }
        }
        
        public static string Text_MachineStatus_Unknown {
            get {
                return ResourceManager.GetString("Text_MachineStatus_Unknown", resourceCulture);
            }
        }
        
        public static string Text_MachineStatus_Warning {
            get {
                return ResourceManager.GetString("Text_MachineStatus_Warning", resourceCulture);
            }
        }
        
        public static string Text_MachineSubType_Logical {
            get {
                return ResourceManager.GetString("Text_MachineSubType_Logical", resourceCulture);
            }
        }
        
        public static string Text_MachineType {
            get {
                return ResourceManager.GetString("Text_MachineType", resourceCulture);
            }
        }
        
        public static string Text_MachineType_AsAmA {
            get {
                return ResourceManager.GetString("Text_MachineType_AsAmA", resourceCulture);
            }
        }
        
        public static string Text_MachineType_Blade {
            get {
                return ResourceManager.GetString("Text_MachineType_Blade", resourceCulture);
            }
        }
        
        public static string Text_MachineType_HyperV {
            get {
                return ResourceManager.GetString("Text_MachineType_HyperV", resourceCulture);
            }
        }
        
        public static string Text_MachineType_HyperVVM {
            get {
                return ResourceManager.GetString("Text_MachineType_HyperVVM", resourceCulture);
            }
        }
        
        public static string Text_MachineType_HyperVVMS {
            get {
                return ResourceManager.GetString("Text_MachineType_HyperVVMS", resourceCulture);
            }
        }
        
        public static string Text_MachineType_Kvm {
            get {
                return ResourceManager.GetString("Text_MachineType_Kvm", resourceCulture);
            }
        }
        
        public static string Text_MachineType_KvmVM {
            get {
                return ResourceManager.GetString("Text_MachineType_KvmVM", resourceCulture);
            }
        }
        
        public static string Text_MachineType_KvmVMS {
            get {
                return ResourceManager.GetString("Text_MachineType_KvmVMS", resourceCulture);
            }
        }
        
        public static string Text_MachineType_Partition {
            get {
                return ResourceManager.GetString("Text_MachineType_Partition", resourceCulture);
            }
        }
        
        public static string Text_MachineType_SigmaBlade {
            get {
                return ResourceManager.GetString("Text_MachineType_SigmaBlade", resourceCulture);
            }
        }
        
        public static string Text_MachineType_Unitary {
            get {
                return ResourceManager.GetString("Text_MachineType_Unitary", resourceCulture);
            }
        }
        
        public static string Text_MachineType_Unknown {
            get {
                return ResourceManager.GetString("Text_MachineType_Unknown", resourceCulture);
            }
        }
        
        public static string Text_MachineType_VirtualMachine {
            get {
                return ResourceManager.GetString("Text_MachineType_VirtualMachine", resourceCulture);
            }
        }
        
        public static string Text_MachineType_VMServer {
            get {
                return ResourceManager.GetString("Text_MachineType_VMServer", resourceCulture);
            }
        }
        
        public static string Text_MachineType_VMware {
            get {
                return ResourceManager.GetString("Text_MachineType_VMware", resourceCulture);
            }
        }
        
        public static string Text_MachineType_Xen {
            get {
                return ResourceManager.GetString("Text_MachineType_Xen", resourceCulture);
            }
        }
        
        public static string Text_MachineTypeHasSscApp {
            get {
                return ResourceManager.GetString("Text_MachineTypeHasSscApp", resourceCulture);
            }
        }
        
        public static string Text_Maintenance {
            get {
                return ResourceManager.GetString("Text_Maintenance", resourceCulture);
            }
        }
        
        public static string Text_MaintenanceStatus {
            get {
                return ResourceManager.GetString("Text_MaintenanceStatus", resourceCulture);
            }
        }
        
        public static string Text_MaintenanceStatus_Off {
            get {
                return ResourceManager.GetString("Text_MaintenanceStatus_Off", resourceCulture);
            }
        }
        
        public static string Text_MaintenanceStatus_On {
            get {
                return ResourceManager.GetString("Text_MaintenanceStatus_On", resourceCulture);
            }
        }
        
        public static string Text_Maintence_ACPIShutdown {
            get {
                return ResourceManager.GetString("Text_Maintence_ACPIShutdown", resourceCulture);
            }
        }
        
        public static string Text_Maintence_DCOff {
            get {
                return ResourceManager.GetString("Text_Maintence_DCOff", resourceCulture);
            }
        }
        
        public static string Text_Maintence_DCOn {
            get {
                return ResourceManager.GetString("Text_Maintence_DCOn", resourceCulture);
            }
        }
        
        public static string Text_Maintence_Dump {
            get {
                return ResourceManager.GetString("Text_Maintence_Dump", resourceCulture);
            }
        }
        
        public static string Text_Maintence_HWReset {
            get {
                return ResourceManager.GetString("Text_Maintence_HWReset", resourceCulture);
            }
        }
        
        public static string Text_Maintence_LedTurnOff {
            get {
                return ResourceManager.GetString("Text_Maintence_LedTurnOff", resourceCulture);
            }
        }
        
        public static string Text_Maintence_LedTurnOn {
            get {
                return ResourceManager.GetString("Text_Maintence_LedTurnOn", resourceCulture);
            }
        }
        
        public static string Text_Maintence_PowerCycle {
            get {
                return ResourceManager.GetString("Text_Maintence_PowerCycle", resourceCulture);
            }
        }
        
        public static string Text_Major {
            get {
                return ResourceManager.GetString("Text_Major", resourceCulture);
            }
        }
        
        public static string Text_ManagedStatus {
            get {
                return ResourceManager.GetString("Text_ManagedStatus", resourceCulture);
            }
        }
        
        public static string Text_ManageIP {
            get {
                return ResourceManager.GetString("Text_ManageIP", resourceCulture);
            }
        }
        
        public static string Text_ManagementServer {
            get {
                return ResourceManager.GetString("Text_ManagementServer", resourceCulture);
            }
        }
        
        public static string Text_ManagementStatus {
            get {
                return ResourceManager.GetString("Text_ManagementStatus", resourceCulture);
            }
        }
        
        public static string Text_Manager {
            get {
                return ResourceManager.GetString("Text_Manager", resourceCulture);
            }
        }
        
        public static string Text_Manager_Password {
            get {
                return ResourceManager.GetString("Text_Manager_Password", resourceCulture);
            }
        }
        
        public static string Text_ManagerURL {
            get {
                return ResourceManager.GetString("Text_ManagerURL", resourceCulture);
            }
        }
        
        public static string Text_ManufacturerId {
            get {
                return ResourceManager.GetString("Text_ManufacturerId", resourceCulture);
            }
        }
        
        public static string Text_MappingType {
            get {
                return ResourceManager.GetString("Text_MappingType", resourceCulture);
            }
        }
        
        public static string Text_MasterVM {
            get {
                return ResourceManager.GetString("Text_MasterVM", resourceCulture);
            }
        }
        
        public static string Text_MasterVMList {
            get {
                return ResourceManager.GetString("Text_MasterVMList", resourceCulture);
            }
        }
        
        public static string Text_MaxVolumeSize {
            get {
                return ResourceManager.GetString("Text_MaxVolumeSize", resourceCulture);
            }
        }
        
        public static string Text_Memory {
            get {
                return ResourceManager.GetString("Text_Memory", resourceCulture);
            }
        }
        
        public static string Text_MemoryInfo {
            get {
                return ResourceManager.GetString("Text_MemoryInfo", resourceCulture);
            }
        }
        
        public static string Text_MemoryLimit {
            get {
                return ResourceManager.GetString("Text_MemoryLimit", resourceCulture);
            }
        }
        
        public static string Text_MemoryReservation {
            get {
                return ResourceManager.GetString("Text_MemoryReservation", resourceCulture);
            }
        }
        
        public static string Text_MemoryShare {
            get {
                return ResourceManager.GetString("Text_MemoryShare", resourceCulture);
            }
        }
        
        public static string Text_MemoryShare_High {
            get {
                return ResourceManager.GetString("Text_MemoryShare_High", resourceCulture);
            }
        }
        
        public static string Text_MemoryShare_High_Value {
            get {
                return ResourceManager.GetString("Text_MemoryShare_High_Value", resourceCulture);
            }
        }
        
        public static string Text_MemoryShare_Low_Value {
            get {
                return ResourceManager.GetString("Text_MemoryShare_Low_Value", resourceCulture);
            }
        }
        
        public static string Text_MemoryShare_Normal_Value {
            get {
                return ResourceManager.GetString("Text_MemoryShare_Normal_Value", resourceCulture);
            }
        }
        
        public static string Text_MemorySize {
            get {
                return ResourceManager.GetString("Text_MemorySize", resourceCulture);
            }
        }
        
        public static string Text_MemorySizeFormat_M {
            get {
                return ResourceManager.GetString("Text_MemorySizeFormat_M", resourceCulture);
            }
        }
        
        public static string Text_MemoryUsage {
            get {
                return ResourceManager.GetString("Text_MemoryUsage", resourceCulture);
            }
        }
        
        public static string Text_Message {
            get {
                return ResourceManager.GetString("Text_Message", resourceCulture);
            }
        }
        
        public static string Text_Midpoint {
            get {
                return ResourceManager.GetString("Text_Midpoint", resourceCulture);
            }
        }
        
        public static string Text_Minor {
            get {
                return ResourceManager.GetString("Text_Minor", resourceCulture);
            }
        }
        
        public static string Text_Minute {
            get {
                return ResourceManager.GetString("Text_Minute", resourceCulture);
            }
        }
        
        public static string Text_Mode {
            get {
                return ResourceManager.GetString("Text_Mode", resourceCulture);
            }
        }
        
        public static string Text_Model {
            get {
                return ResourceManager.GetString("Text_Model", resourceCulture);
            }
        }
        
        public static string Text_ModelName {
            get {
                return ResourceManager.GetString("Text_ModelName", resourceCulture);
            }
        }
        
        public static string Text_ModelSettingList {
            get {
                return ResourceManager.GetString("Text_ModelSettingList", resourceCulture);
            }
        }
        
        public static string Text_Modify {
            get {
                return ResourceManager.GetString("Text_Modify", resourceCulture);
            }
        }
        
        public static string Text_MonitorEsmpro_Hint {
            get {
                return ResourceManager.GetString("Text_MonitorEsmpro_Hint", resourceCulture);
            }
        }
        
        public static string Text_Monitoring_Port {
            get {
                return ResourceManager.GetString("Text_Monitoring_Port", resourceCulture);
            }
        }
        
        public static string Text_MonitoringProfileSpecifyNotFound {
            get {
                return ResourceManager.GetString("Text_MonitoringProfileSpecifyNotFound", resourceCulture);
            }
        }
        
        public static string Text_MonitorProfile {
            get {
                return ResourceManager.GetString("Text_MonitorProfile", resourceCulture);
            }
        }
        
        public static string Text_MonitorProfile_Description {
            get {
                return ResourceManager.GetString("Text_MonitorProfile_Description", resourceCulture);
            }
        }
        
        public static string Text_MonitorResult_Hint {
            get {
                return ResourceManager.GetString("Text_MonitorResult_Hint", resourceCulture);
            }
        }
        
        public static string Text_Month {
            get {
                return ResourceManager.GetString("Text_Month", resourceCulture);
            }
        }
        
        public static string Text_MoveFrom {
            get {
                return ResourceManager.GetString("Text_MoveFrom", resourceCulture);
            }
        }
        
        public static string Text_MoveTo {
            get {
                return ResourceManager.GetString("Text_MoveTo", resourceCulture);
            }
        }
        
        public static string Text_MultiplePorts_Hint {
            get {
                return ResourceManager.GetString("Text_MultiplePorts_Hint", resourceCulture);
            }
        }
        
        public static string Text_MultiplePortsResult_Hint {
            get {
                return ResourceManager.GetString("Text_MultiplePortsResult_Hint", resourceCulture);
            }
        }
        
        public static string Text_Name {
            get {
                return ResourceManager.GetString("Text_Name", resourceCulture);
            }
        }
        
        public static string Text_Named_Profile {
            get {
                return ResourceManager.GetString("Text_Named_Profile", resourceCulture);
            }
        }
        
        public static string Text_Named_Profile_Copy {
            get {
                return ResourceManager.GetString("Text_Named_Profile_Copy", resourceCulture);
            }
        }
        
        public static string Text_Named_Profile_Reference {
            get {
                return ResourceManager.GetString("Text_Named_Profile_Reference", resourceCulture);
            }
        }
        
        public static string Text_Ne {
            get {
                return ResourceManager.GetString("Text_Ne", resourceCulture);
            }
        }
        
        public static string Text_Network {
            get {
                return ResourceManager.GetString("Text_Network", resourceCulture);
            }
        }
        
        public static string Text_NetworkDescription {
            get {
                return ResourceManager.GetString("Text_NetworkDescription", resourceCulture);
            }
        }
        
        public static string Text_NetworkDevice {
            get {
                return ResourceManager.GetString("Text_NetworkDevice", resourceCulture);
            }
        }
        
        public static string Text_NetworkInfo {
            get {
                return ResourceManager.GetString("Text_NetworkInfo", resourceCulture);
            }
        }
        
        public static string Text_NetworkProfile_Connection {
            get {
                return ResourceManager.GetString("Text_NetworkProfile_Connection", resourceCulture);
            }
        }
        
        public static string Text_NetworkProfile_Disconnection {
            get {
                return ResourceManager.GetString("Text_NetworkProfile_Disconnection", resourceCulture);
            }
        }
        
        public static string Text_NetworkSetting {
            get {
                return ResourceManager.GetString("Text_NetworkSetting", resourceCulture);
            }
        }
        
        public static string Text_NetworkType_ServiceConsole {
            get {
                return ResourceManager.GetString("Text_NetworkType_ServiceConsole", resourceCulture);
            }
        }
        
        public static string Text_NetworkType_Uplink {
            get {
                return ResourceManager.GetString("Text_NetworkType_Uplink", resourceCulture);
            }
        }
        
        public static string Text_NetworkType_VirtualMachine {
            get {
                return ResourceManager.GetString("Text_NetworkType_VirtualMachine", resourceCulture);
            }
        }
        
        public static string Text_NetworkType_VMKernel {
            get {
                return ResourceManager.GetString("Text_NetworkType_VMKernel", resourceCulture);
            }
        }
        
        public static string Text_New {
            get {
                return ResourceManager.GetString("Text_New", resourceCulture);
            }
        }
        
        public static string Text_Next {
            get {
                return ResourceManager.GetString("Text_Next", resourceCulture);
            }
        }
        
        public static string Text_NextPage {
            get {
                return ResourceManager.GetString("Text_NextPage", resourceCulture);
            }
        }
        
        public static string Text_NextPeriod {
            get {
                return ResourceManager.GetString("Text_NextPeriod", resourceCulture);
            }
        }
        
        public static string Text_NIC {
            get {
                return ResourceManager.GetString("Text_NIC", resourceCulture);
            }
        }
        
        public static string Text_NICList {
            get {
                return ResourceManager.GetString("Text_NICList", resourceCulture);
            }
        }
        
        public static string Text_NICName {
            get {
                return ResourceManager.GetString("Text_NICName", resourceCulture);
            }
        }
        
        public static string Text_NICNumber {
            get {
                return ResourceManager.GetString("Text_NICNumber", resourceCulture);
            }
        }
        
        public static string Text_NICSetting {
            get {
                return ResourceManager.GetString("Text_NICSetting", resourceCulture);
            }
        }
        
        public static string Text_No {
            get {
                return ResourceManager.GetString("Text_No", resourceCulture);
            }
        }
        
        public static string Text_Node {
            get {
                return ResourceManager.GetString("Text_Node", resourceCulture);
            }
        }
        
        public static string Text_NodeList {
            get {
                return ResourceManager.GetString("Text_NodeList", resourceCulture);
            }
        }
        
        public static string Text_None {
            get {
                return ResourceManager.GetString("Text_None", resourceCulture);
            }
        }
        
        public static string Text_NoneId {
            get {
                return ResourceManager.GetString("Text_NoneId", resourceCulture);
            }
        }
        
        public static string Text_NoSettingStorageList {
            get {
                return ResourceManager.GetString("Text_NoSettingStorageList", resourceCulture);
            }
        }
        
        public static string Text_Not_Assigning {
            get {
                return ResourceManager.GetString("Text_Not_Assigning", resourceCulture);
            }
        }
        
        public static string Text_Not_Setting {
            get {
                return ResourceManager.GetString("Text_Not_Setting", resourceCulture);
            }
        }
        
        public static string Text_NotAvailable {
            get {
                return ResourceManager.GetString("Text_NotAvailable", resourceCulture);
            }
        }
        
        public static string Text_NullTime {
            get {
                return ResourceManager.GetString("Text_NullTime", resourceCulture);
            }
        }
        
        public static string Text_Number {
            get {
                return ResourceManager.GetString("Text_Number", resourceCulture);
            }
        }
        
        public static string Text_NumberDisplay {
            get {
                return ResourceManager.GetString("Text_NumberDisplay", resourceCulture);
            }
        }
        
        public static string Text_NumberOf_DiskArray {
            get {
                return ResourceManager.GetString("Text_NumberOf_DiskArray", resourceCulture);
            }
        }
        
        public static string Text_NumberOf_DiskVolume {
            get {
                return ResourceManager.GetString("Text_NumberOf_DiskVolume", resourceCulture);
            }
        }
    }
}
