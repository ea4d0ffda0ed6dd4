namespace Resources {
    using System;
    
    
    public partial class Messages {

        /// <summary>
        ///   输入可搜索的“与虚拟化的关系”。标签在用于 查找虚拟机、虚拟机服务器等对象时，可用于对类似 1a1b此类输入的文本进行查询。
        /// </summary>
        public static string Text_TagHint {
            get {
                return ResourceManager.GetString("Text_TagHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   标签集
        /// </summary>
        public static string Text_TagSet {
            get {
                return ResourceManager.GetString("Text_TagSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   取
        /// </summary>
        public static string Text_Take {
            get {
                return ResourceManager.GetString("Text_Take", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tcp
        /// </summary>
        public static string Text_Tcp {
            get {
                return ResourceManager.GetString("Text_Tcp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   模板
        /// </summary>
        public static string Text_Template {
            get {
                return ResourceManager.GetString("Text_Template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   模板一览
        /// </summary>
        public static string Text_TemplateList {
            get {
                return ResourceManager.GetString("Text_TemplateList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   模板名
        /// </summary>
        public static string Text_TemplateName {
            get {
                return ResourceManager.GetString("Text_TemplateName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   模板类型
        /// </summary>
        public static string Text_TemplateType {
            get {
                return ResourceManager.GetString("Text_TemplateType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   磁盘复制
        /// </summary>
        public static string Text_TemplateType_DiskClone {
            get {
                return ResourceManager.GetString("Text_TemplateType_DiskClone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   磁盘复制
        /// </summary>
        public static string Text_TemplateType_DiskClone_Shortening {
            get {
                return ResourceManager.GetString("Text_TemplateType_DiskClone_Shortening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   完整复制
        /// </summary>
        public static string Text_TemplateType_FullClone {
            get {
                return ResourceManager.GetString("Text_TemplateType_FullClone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   完整复制
        /// </summary>
        public static string Text_TemplateType_FullClone_Shortening {
            get {
                return ResourceManager.GetString("Text_TemplateType_FullClone_Shortening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HW 剖侧  
        /// </summary>
        public static string Text_TemplateType_HWProfileClone {
            get {
                return ResourceManager.GetString("Text_TemplateType_HWProfileClone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HW 剖侧
        /// </summary>
        public static string Text_TemplateType_HWProfileClone_Shortening {
            get {
                return ResourceManager.GetString("Text_TemplateType_HWProfileClone_Shortening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   连接的复制
        /// </summary>
        public static string Text_TemplateType_LinkedClone {
            get {
                return ResourceManager.GetString("Text_TemplateType_LinkedClone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   连接的复制
        /// </summary>
        public static string Text_TemplateType_LinkedClone_Shortening {
            get {
                return ResourceManager.GetString("Text_TemplateType_LinkedClone_Shortening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   租户模型
        /// </summary>
        public static string Text_Tenant_Model {
            get {
                return ResourceManager.GetString("Text_Tenant_Model", resourceCulture);
            }
        }
        
        /// <summary>
        ///   租户名
        /// </summary>
        public static string Text_TenantName {
            get {
                return ResourceManager.GetString("Text_TenantName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DNS备用
        /// </summary>
        public static string Text_TertiaryDNS {
            get {
                return ResourceManager.GetString("Text_TertiaryDNS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   已使用内存
        /// </summary>
        public static string Text_Thead_Memory_Consumed {
            get {
                return ResourceManager.GetString("Text_Thead_Memory_Consumed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   资源池名
        /// </summary>
        public static string Text_Thead_ResourcePool_Name {
            get {
                return ResourceManager.GetString("Text_Thead_ResourcePool_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   已使用载体
        /// </summary>
        public static string Text_Thead_Storage_Consumed {
            get {
                return ResourceManager.GetString("Text_Thead_Storage_Consumed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   已使用CPU
        /// </summary>
        public static string Text_Thead_vCPU_Consumed {
            get {
                return ResourceManager.GetString("Text_Thead_vCPU_Consumed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   已使用虚拟机数量
        /// </summary>
        public static string Text_Thead_VM_Number_Consumed {
            get {
                return ResourceManager.GetString("Text_Thead_VM_Number_Consumed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   收集的记录有时可能不包括直接指定的值
        /// </summary>
        public static string Text_ThresholdInfor {
            get {
                return ResourceManager.GetString("Text_ThresholdInfor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   是否输出到记录
        /// </summary>
        public static string Text_ThresSettingEnable {
            get {
                return ResourceManager.GetString("Text_ThresSettingEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   时间
        /// </summary>
        public static string Text_Time {
            get {
                return ResourceManager.GetString("Text_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   时区
        /// </summary>
        public static string Text_TimeZone {
            get {
                return ResourceManager.GetString("Text_TimeZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   새로운 디스크 어레이 
        /// </summary>
        public static string Text_Title_DiskArray_Add {
            get {
                return ResourceManager.GetString("Text_Title_DiskArray_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   디스크 어레이 편집
        /// </summary>
        public static string Text_Title_DiskArray_Edit {
            get {
                return ResourceManager.GetString("Text_Title_DiskArray_Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   至
        /// </summary>
        public static string Text_To {
            get {
                return ResourceManager.GetString("Text_To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   放大
        /// </summary>
        public static string Text_Topology_Enlarge {
            get {
                return ResourceManager.GetString("Text_Topology_Enlarge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   集中的拓扑结构
        /// </summary>
        public static string Text_Topology_IntegratedTopology {
            get {
                return ResourceManager.GetString("Text_Topology_IntegratedTopology", resourceCulture);
            }
        }
        
        /// <summary>
        ///   显示顺序优化
        /// </summary>
        public static string Text_Topology_OrderControl {
            get {
                return ResourceManager.GetString("Text_Topology_OrderControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   缩小
        /// </summary>
        public static string Text_Topology_Reduce {
            get {
                return ResourceManager.GetString("Text_Topology_Reduce", resourceCulture);
            }
        }
        
        /// <summary>
        ///   显示详细信息视图
        /// </summary>
        public static string Text_Topology_ShowDetail {
            get {
                return ResourceManager.GetString("Text_Topology_ShowDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   状态监视
        /// </summary>
        public static string Text_Topology_Status {
            get {
                return ResourceManager.GetString("Text_Topology_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新显示
        /// </summary>
        public static string Text_Topology_Update {
            get {
                return ResourceManager.GetString("Text_Topology_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机
        /// </summary>
        public static string Text_Topology_VM {
            get {
                return ResourceManager.GetString("Text_Topology_VM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机系统
        /// </summary>
        public static string Text_Topology_VMS {
            get {
                return ResourceManager.GetString("Text_Topology_VMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   合计
        /// </summary>
        public static string Text_Total {
            get {
                return ResourceManager.GetString("Text_Total", resourceCulture);
            }
        }
        
        /// <summary>
        ///   总容，量
        /// </summary>
        public static string Text_Total_Capacity {
            get {
                return ResourceManager.GetString("Text_Total_Capacity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   未找到目标节点。(disconnected_node_{0})
        /// </summary>
        public static string Text_TreeNode_Not_Find {
            get {
                return ResourceManager.GetString("Text_TreeNode_Not_Find", resourceCulture);
            }
        }
        
        /// <summary>
        ///   类型
        /// </summary>
        public static string Text_Type {
            get {
                return ResourceManager.GetString("Text_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   磁盘
        /// </summary>
        public static string Text_Type_Disk {
            get {
                return ResourceManager.GetString("Text_Type_Disk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   vCPU
        /// </summary>
        public static string Text_Type_vCPU {
            get {
                return ResourceManager.GetString("Text_Type_vCPU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   种类
        /// </summary>
        public static string Text_Type2 {
            get {
                return ResourceManager.GetString("Text_Type2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Udp
        /// </summary>
        public static string Text_Udp {
            get {
                return ResourceManager.GetString("Text_Udp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Unknown
        /// </summary>
        public static string Text_Undefine {
            get {
                return ResourceManager.GetString("Text_Undefine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   集中当前值
        /// </summary>
        public static string Text_UnilizationMax {
            get {
                return ResourceManager.GetString("Text_UnilizationMax", resourceCulture);
            }
        }
        
        /// <summary>
        /// B
        /// </summary>
        public static string Text_Unit_B {
            get {
                return ResourceManager.GetString("Text_Unit_B", resourceCulture);
            }
        }
        
        /// <summary>
        /// GB
        /// </summary>
        public static string Text_Unit_GB {
            get {
                return ResourceManager.GetString("Text_Unit_GB", resourceCulture);
            }
        }
        
        /// <summary>
        /// KB
        /// </summary>
        public static string Text_Unit_KB {
            get {
                return ResourceManager.GetString("Text_Unit_KB", resourceCulture);
            }
        }
        
        /// <summary>
        /// MB
        /// </summary>
        public static string Text_Unit_MB {
            get {
                return ResourceManager.GetString("Text_Unit_MB", resourceCulture);
            }
        }
        
        /// <summary>
        /// MHz
        /// </summary>
        public static string Text_Unit_MHz {
            get {
                return ResourceManager.GetString("Text_Unit_MHz", resourceCulture);
            }
        }
        
        /// <summary>
        /// TB
        /// </summary>
        public static string Text_Unit_TB {
            get {
                return ResourceManager.GetString("Text_Unit_TB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   件名
        /// </summary>
        public static string Text_UnitName {
            get {
                return ResourceManager.GetString("Text_UnitName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   未知
        /// </summary>
        public static string Text_Unknown {
            get {
                return ResourceManager.GetString("Text_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   独立于设备之外的Profile只能在运用时使用
        /// </summary>
        public static string Text_UnShared {
            get {
                return ResourceManager.GetString("Text_UnShared", resourceCulture);
            }
        }
        
        /// <summary>
        ///   未分配
        /// </summary>
        public static string Text_Unused {
            get {
                return ResourceManager.GetString("Text_Unused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新失败
        /// </summary>
        public static string Text_Update_Error {
            get {
                return ResourceManager.GetString("Text_Update_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新时间 {0}
        /// </summary>
        public static string Text_Update_Time {
            get {
                return ResourceManager.GetString("Text_Update_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新周期
        /// </summary>
        public static string Text_UpdateInterval {
            get {
                return ResourceManager.GetString("Text_UpdateInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   变更密码
        /// </summary>
        public static string Text_UpdatePassword_Label {
            get {
                return ResourceManager.GetString("Text_UpdatePassword_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   UPS
        /// </summary>
        public static string Text_UPS {
            get {
                return ResourceManager.GetString("Text_UPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   已有连接时间
        /// </summary>
        public static string Text_Uptime {
            get {
                return ResourceManager.GetString("Text_Uptime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   URL
        /// </summary>
        public static string Text_URL {
            get {
                return ResourceManager.GetString("Text_URL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   使用比例
        /// </summary>
        public static string Text_Usage {
            get {
                return ResourceManager.GetString("Text_Usage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   使用状况
        /// </summary>
        public static string Text_UsageStatus {
            get {
                return ResourceManager.GetString("Text_UsageStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   使用时间
        /// </summary>
        public static string Text_Use {
            get {
                return ResourceManager.GetString("Text_Use", resourceCulture);
            }
        }
        
        /// <summary>
        ///   使用班端口
        /// </summary>
        public static string Text_Use_InBand {
            get {
                return ResourceManager.GetString("Text_Use_InBand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   已使用
        /// </summary>
        public static string Text_Used {
            get {
                return ResourceManager.GetString("Text_Used", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Used / Capacity
        /// </summary>
        public static string Text_UsedAndCapacity {
            get {
                return ResourceManager.GetString("Text_UsedAndCapacity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   使用内部端口
        /// </summary>
        public static string Text_UseforControl {
            get {
                return ResourceManager.GetString("Text_UseforControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   User
        /// </summary>
        public static string Text_User {
            get {
                return ResourceManager.GetString("Text_User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   管理员
        /// </summary>
        public static string Text_User_Administrator {
            get {
                return ResourceManager.GetString("Text_User_Administrator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Local user
        /// </summary>
        public static string Text_User_CertificationType_LocalUser {
            get {
                return ResourceManager.GetString("Text_User_CertificationType_LocalUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   LDAP (PostgreSQL)
        /// </summary>
        public static string Text_User_CertificationType_SystemLDAP {
            get {
                return ResourceManager.GetString("Text_User_CertificationType_SystemLDAP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   操作员
        /// </summary>
        public static string Text_User_Operator {
            get {
                return ResourceManager.GetString("Text_User_Operator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   未知
        /// </summary>
        public static string Text_User_Unknown {
            get {
                return ResourceManager.GetString("Text_User_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   用户
        /// </summary>
        public static string Text_User_User {
            get {
                return ResourceManager.GetString("Text_User_User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   用户设定
        /// </summary>
        public static string Text_User_UserSetting {
            get {
                return ResourceManager.GetString("Text_User_UserSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自定义
        /// </summary>
        public static string Text_UserDefine {
            get {
                return ResourceManager.GetString("Text_UserDefine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   管理用户一览
        /// </summary>
        public static string Text_UserList {
            get {
                return ResourceManager.GetString("Text_UserList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   用户和组群
        /// </summary>
        public static string Text_UserOrGroup {
            get {
                return ResourceManager.GetString("Text_UserOrGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   用户设定
        /// </summary>
        public static string Text_UserSetting {
            get {
                return ResourceManager.GetString("Text_UserSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   用户状况
        /// </summary>
        public static string Text_UserStatus {
            get {
                return ResourceManager.GetString("Text_UserStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   UUID
        /// </summary>
        public static string Text_Uuid {
            get {
                return ResourceManager.GetString("Text_Uuid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   值
        /// </summary>
        public static string Text_Value {
            get {
                return ResourceManager.GetString("Text_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟网络
        /// </summary>
        public static string Text_VBridge {
            get {
                return ResourceManager.GetString("Text_VBridge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CPU核心
        /// </summary>
        public static string Text_VCPUCount {
            get {
                return ResourceManager.GetString("Text_VCPUCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CPU
        /// </summary>
        public static string Text_vCPUUnit {
            get {
                return ResourceManager.GetString("Text_vCPUUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   版本 
        /// </summary>
        public static string Text_Version {
            get {
                return ResourceManager.GetString("Text_Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   生成源
        /// </summary>
        public static string Text_Virtual_ProfileSource {
            get {
                return ResourceManager.GetString("Text_Virtual_ProfileSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   初次起动时间
        /// </summary>
        public static string Text_Virtual_StartTime {
            get {
                return ResourceManager.GetString("Text_Virtual_StartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Virtualized Bridge
        /// </summary>
        public static string Text_VirtualBridge {
            get {
                return ResourceManager.GetString("Text_VirtualBridge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟磁盘
        /// </summary>
        public static string Text_Virtualdisk {
            get {
                return ResourceManager.GetString("Text_Virtualdisk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟磁盘类型
        /// </summary>
        public static string Text_VirtualDiskType {
            get {
                return ResourceManager.GetString("Text_VirtualDiskType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟网路
        /// </summary>
        public static string Text_VirtualNetwork {
            get {
                return ResourceManager.GetString("Text_VirtualNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟网络一览
        /// </summary>
        public static string Text_VirtualNetworkList {
            get {
                return ResourceManager.GetString("Text_VirtualNetworkList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机服务器
        /// </summary>
        public static string Text_VirtualServer {
            get {
                return ResourceManager.GetString("Text_VirtualServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟开关
        /// </summary>
        public static string Text_VirtualSwitch {
            get {
                return ResourceManager.GetString("Text_VirtualSwitch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   累计运行开始日期
        /// </summary>
        public static string Text_Vitrual_StartCumulativeOnTime {
            get {
                return ResourceManager.GetString("Text_Vitrual_StartCumulativeOnTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   VLAN
        /// </summary>
        public static string Text_VLAN {
            get {
                return ResourceManager.GetString("Text_VLAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Description
        /// </summary>
        public static string Text_VLAN_Description {
            get {
                return ResourceManager.GetString("Text_VLAN_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   VLAN ID
        /// </summary>
        public static string Text_VLAN_ID {
            get {
                return ResourceManager.GetString("Text_VLAN_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   VLAN Name
        /// </summary>
        public static string Text_VLAN_Name {
            get {
                return ResourceManager.GetString("Text_VLAN_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Status
        /// </summary>
        public static string Text_VLAN_Status {
            get {
                return ResourceManager.GetString("Text_VLAN_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   VLAN Type
        /// </summary>
        public static string Text_VLAN_Type {
            get {
                return ResourceManager.GetString("Text_VLAN_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   VLAN ID
        /// </summary>
        public static string Text_VLANID {
            get {
                return ResourceManager.GetString("Text_VLANID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   VLAN 一览
        /// </summary>
        public static string Text_VLANList {
            get {
                return ResourceManager.GetString("Text_VLANList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   VLAN 名
        /// </summary>
        public static string Text_VLANName {
            get {
                return ResourceManager.GetString("Text_VLANName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   端口组
        /// </summary>
        public static string Text_VlanPortGroup {
            get {
                return ResourceManager.GetString("Text_VlanPortGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   端口组定义
        /// </summary>
        public static string Text_VlanPortGroupDefinition {
            get {
                return ResourceManager.GetString("Text_VlanPortGroupDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   端口组 一览
        /// </summary>
        public static string Text_VlanPortGroupList {
            get {
                return ResourceManager.GetString("Text_VlanPortGroupList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   端口组件名
        /// </summary>
        public static string Text_VlanPortGroupName {
            get {
                return ResourceManager.GetString("Text_VlanPortGroupName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   VLAN设置
        /// </summary>
        public static string Text_VLANSetting {
            get {
                return ResourceManager.GetString("Text_VLANSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   VLAN种类
        /// </summary>
        public static string Text_VLANType {
            get {
                return ResourceManager.GetString("Text_VLANType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   无
        /// </summary>
        public static string Text_VlanType_None {
            get {
                return ResourceManager.GetString("Text_VlanType_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   专用
        /// </summary>
        public static string Text_VlanType_Private {
            get {
                return ResourceManager.GetString("Text_VlanType_Private", resourceCulture);
            }
        }
        
        /// <summary>
        ///   中继
        /// </summary>
        public static string Text_VlanType_Trunk {
            get {
                return ResourceManager.GetString("Text_VlanType_Trunk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   VLAN
        /// </summary>
        public static string Text_VlanType_Vlan {
            get {
                return ResourceManager.GetString("Text_VlanType_Vlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机
        /// </summary>
        public static string Text_VM {
            get {
                return ResourceManager.GetString("Text_VM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机和虚拟机组
        /// </summary>
        public static string Text_VMAndVMGroup {
            get {
                return ResourceManager.GetString("Text_VMAndVMGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机和虚拟机系统
        /// </summary>
        public static string Text_VMAndVMS {
            get {
                return ResourceManager.GetString("Text_VMAndVMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机最大数
        /// </summary>
        public static string Text_VMCountMax {
            get {
                return ResourceManager.GetString("Text_VMCountMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   删除虚拟机
        /// </summary>
        public static string Text_VMDelete {
            get {
                return ResourceManager.GetString("Text_VMDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   当前的开机级别
        /// </summary>
        public static string Text_VMDistributeLevelofStarting {
            get {
                return ResourceManager.GetString("Text_VMDistributeLevelofStarting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   编辑虚拟机
        /// </summary>
        public static string Text_VMEdit {
            get {
                return ResourceManager.GetString("Text_VMEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Volume
        /// </summary>
        public static string Text_VMFS {
            get {
                return ResourceManager.GetString("Text_VMFS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   卷名
        /// </summary>
        public static string Text_VMFSName {
            get {
                return ResourceManager.GetString("Text_VMFSName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机组
        /// </summary>
        public static string Text_VMGroup {
            get {
                return ResourceManager.GetString("Text_VMGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机一览
        /// </summary>
        public static string Text_VMList {
            get {
                return ResourceManager.GetString("Text_VMList", resourceCulture);
            }
        }
        
        /// <summary>
        /// VMM
        /// </summary>
        public static string Text_VMM {
            get {
                return ResourceManager.GetString("Text_VMM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机模式
        /// </summary>
        public static string Text_VMMode {
            get {
                return ResourceManager.GetString("Text_VMMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机名
        /// </summary>
        public static string Text_VMName {
            get {
                return ResourceManager.GetString("Text_VMName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机数
        /// </summary>
        public static string Text_VMNumber {
            get {
                return ResourceManager.GetString("Text_VMNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机优化是可以使用的环境
        /// </summary>
        public static string Text_VMOptimizationIsAvailable {
            get {
                return ResourceManager.GetString("Text_VMOptimizationIsAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   从优化虚拟机启动
        /// </summary>
        public static string Text_VMOptimizedStartuplable {
            get {
                return ResourceManager.GetString("Text_VMOptimizedStartuplable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机拥有者
        /// </summary>
        public static string Text_VMOwner {
            get {
                return ResourceManager.GetString("Text_VMOwner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   负责虚拟机
        /// </summary>
        public static string Text_VMPrincipal {
            get {
                return ResourceManager.GetString("Text_VMPrincipal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机组演员
        /// </summary>
        public static string Text_VMResrictionGroup {
            get {
                return ResourceManager.GetString("Text_VMResrictionGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机系统
        /// </summary>
        public static string Text_VMS {
            get {
                return ResourceManager.GetString("Text_VMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机系统和虚拟机组
        /// </summary>
        public static string Text_VMSAndVMSGroup {
            get {
                return ResourceManager.GetString("Text_VMSAndVMSGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机系统残量
        /// </summary>
        public static string Text_VMSCapacity {
            get {
                return ResourceManager.GetString("Text_VMSCapacity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   场景
        /// </summary>
        public static string Text_VmScenario {
            get {
                return ResourceManager.GetString("Text_VmScenario", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟機画面
        /// </summary>
        public static string Text_VmScreenshotTitle {
            get {
                return ResourceManager.GetString("Text_VmScreenshotTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   已使用虚拟机服务器台数
        /// </summary>
        public static string Text_VMServer {
            get {
                return ResourceManager.GetString("Text_VMServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   VM监控
        /// </summary>
        public static string Text_VMServer_Monitoring {
            get {
                return ResourceManager.GetString("Text_VMServer_Monitoring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   VMMonitor版本の対象のみです。
        /// </summary>
        public static string Text_VMServer_Monitoring_Hint {
            get {
                return ResourceManager.GetString("Text_VMServer_Monitoring_Hint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机服务器一览
        /// </summary>
        public static string Text_VMServerList {
            get {
                return ResourceManager.GetString("Text_VMServerList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机服务器
        /// </summary>
        public static string Text_VMServerName {
            get {
                return ResourceManager.GetString("Text_VMServerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   操作电源
        /// </summary>
        public static string Text_VMServerPowerConfirm {
            get {
                return ResourceManager.GetString("Text_VMServerPowerConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   如果超过设定时间后虚拟机。 关机， 则结果被误认虚拟机是电力被切断状态。
        ///因此，，安排电力控制时请使用可以完全关机的时间
        ///
        ///
        ///请在此确认后实行
        /// </summary>
        public static string Text_VMServerPowerConfirm_Notice {
            get {
                return ResourceManager.GetString("Text_VMServerPowerConfirm_Notice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机系统组
        /// </summary>
        public static string Text_VMSGroup {
            get {
                return ResourceManager.GetString("Text_VMSGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机系统管理
        /// </summary>
        public static string Text_VMSM {
            get {
                return ResourceManager.GetString("Text_VMSM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机系统名
        /// </summary>
        public static string Text_VMSName {
            get {
                return ResourceManager.GetString("Text_VMSName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机系统组收藏
        /// </summary>
        public static string Text_VMSResrictionGroup {
            get {
                return ResourceManager.GetString("Text_VMSResrictionGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟网卡
        /// </summary>
        public static string Text_vNIC {
            get {
                return ResourceManager.GetString("Text_vNIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   端口组名称
        /// </summary>
        public static string Text_VTNName {
            get {
                return ResourceManager.GetString("Text_VTNName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   等待时间
        /// </summary>
        public static string Text_WaitTime {
            get {
                return ResourceManager.GetString("Text_WaitTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   警告
        /// </summary>
        public static string Text_Warning {
            get {
                return ResourceManager.GetString("Text_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   废弃
        /// </summary>
        public static string Text_Warning_Capacity_Over60 {
            get {
                return ResourceManager.GetString("Text_Warning_Capacity_Over60", resourceCulture);
            }
        }
        
        /// <summary>
        ///   废弃
        /// </summary>
        public static string Text_Warning_Capacity_Over80 {
            get {
                return ResourceManager.GetString("Text_Warning_Capacity_Over80", resourceCulture);
            }
        }
        
        /// <summary>
        ///   警告雷达
        /// </summary>
        public static string Text_WarningMachine {
            get {
                return ResourceManager.GetString("Text_WarningMachine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   周
        /// </summary>
        public static string Text_Week {
            get {
                return ResourceManager.GetString("Text_Week", resourceCulture);
            }
        }
        
        /// <summary>
        ///   作业组
        /// </summary>
        public static string Text_WorkGroup {
            get {
                return ResourceManager.GetString("Text_WorkGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   名称
        /// </summary>
        public static string Text_WorkGroup_DomainName {
            get {
                return ResourceManager.GetString("Text_WorkGroup_DomainName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   作业组设定
        /// </summary>
        public static string Text_WorkGroup_Setting {
            get {
                return ResourceManager.GetString("Text_WorkGroup_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   写入值
        /// </summary>
        public static string Text_Write {
            get {
                return ResourceManager.GetString("Text_Write", resourceCulture);
            }
        }
        
        /// <summary>
        ///   WsMan
        /// </summary>
        public static string Text_WsMan {
            get {
                return ResourceManager.GetString("Text_WsMan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   WWN情报
        /// </summary>
        public static string Text_WWNInfo {
            get {
                return ResourceManager.GetString("Text_WWNInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   是
        /// </summary>
        public static string Text_Yes {
            get {
                return ResourceManager.GetString("Text_Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   対象外
        /// </summary>
        public static string TextUnManagedStatus {
            get {
                return ResourceManager.GetString("TextUnManagedStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   事件
        /// </summary>
        public static string TreeNode_Control_Event {
            get {
                return ResourceManager.GetString("TreeNode_Control_Event", resourceCulture);
            }
        }
        
        /// <summary>
        ///   镜像文件
        /// </summary>
        public static string TreeNode_Control_Image {
            get {
                return ResourceManager.GetString("TreeNode_Control_Image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   安装ID
        /// </summary>
        public static string TreeNode_Control_License {
            get {
                return ResourceManager.GetString("TreeNode_Control_License", resourceCulture);
            }
        }
        
        /// <summary>
        ///   连接管理
        /// </summary>
        public static string TreeNode_Control_LinkManager {
            get {
                return ResourceManager.GetString("TreeNode_Control_LinkManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   环境设置
        /// </summary>
        public static string TreeNode_Control_Options {
            get {
                return ResourceManager.GetString("TreeNode_Control_Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   方针
        /// </summary>
        public static string TreeNode_Control_Policy {
            get {
                return ResourceManager.GetString("TreeNode_Control_Policy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   设置
        /// </summary>
        public static string TreeNode_Control_Root {
            get {
                return ResourceManager.GetString("TreeNode_Control_Root", resourceCulture);
            }
        }
        
        /// <summary>
        ///   用户状态
        /// </summary>
        public static string TreeNode_Control_User {
            get {
                return ResourceManager.GetString("TreeNode_Control_User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   用户管理
        /// </summary>
        public static string TreeNode_Control_Usermgr {
            get {
                return ResourceManager.GetString("TreeNode_Control_Usermgr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   监控
        /// </summary>
        public static string TreeNode_Monitor_Dashboard {
            get {
                return ResourceManager.GetString("TreeNode_Monitor_Dashboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   事件上载状况
        /// </summary>
        public static string TreeNode_Monitor_Event {
            get {
                return ResourceManager.GetString("TreeNode_Monitor_Event", resourceCulture);
            }
        }
        
        /// <summary>
        ///   事件无效消费
        /// </summary>
        public static string TreeNode_Monitor_EventDisableManager {
            get {
                return ResourceManager.GetString("TreeNode_Monitor_EventDisableManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   作业履历
        /// </summary>
        public static string TreeNode_Monitor_JobHistory {
            get {
                return ResourceManager.GetString("TreeNode_Monitor_JobHistory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   实行日志
        /// </summary>
        public static string TreeNode_Monitor_OperatingLog {
            get {
                return ResourceManager.GetString("TreeNode_Monitor_OperatingLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   监视
        /// </summary>
        public static string TreeNode_Monitor_Root {
            get {
                return ResourceManager.GetString("TreeNode_Monitor_Root", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SSC运行状况
        /// </summary>
        public static string TreeNode_Monitor_SSCManager {
            get {
                return ResourceManager.GetString("TreeNode_Monitor_SSCManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   载体
        /// </summary>
        public static string TreeNode_Operating_Root {
            get {
                return ResourceManager.GetString("TreeNode_Operating_Root", resourceCulture);
            }
        }
        
        /// <summary>
        ///   门户
        /// </summary>
        public static string TreeNode_Portal_Root {
            get {
                return ResourceManager.GetString("TreeNode_Portal_Root", resourceCulture);
            }
        }
        
        /// <summary>
        ///   应用更新媒体
        /// </summary>
        public static string TreeNode_Resource_AppUpdate {
            get {
                return ResourceManager.GetString("TreeNode_Resource_AppUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   备份历史
        /// </summary>
        public static string TreeNode_Resource_BackupImage {
            get {
                return ResourceManager.GetString("TreeNode_Resource_BackupImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   备份任务
        /// </summary>
        public static string TreeNode_Resource_BackupTask {
            get {
                return ResourceManager.GetString("TreeNode_Resource_BackupTask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   服务器和组件
        /// </summary>
        public static string TreeNode_Resource_Device {
            get {
                return ResourceManager.GetString("TreeNode_Resource_Device", resourceCulture);
            }
        }
        
        /// <summary>
        ///   防火墙
        /// </summary>
        public static string TreeNode_Resource_Firewall {
            get {
                return ResourceManager.GetString("TreeNode_Resource_Firewall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机服务器Profile
        /// </summary>
        public static string TreeNode_Resource_HostProfile {
            get {
                return ResourceManager.GetString("TreeNode_Resource_HostProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   负荷平衡器
        /// </summary>
        public static string TreeNode_Resource_LoadBalancer {
            get {
                return ResourceManager.GetString("TreeNode_Resource_LoadBalancer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机系统
        /// </summary>
        public static string TreeNode_Resource_Machine {
            get {
                return ResourceManager.GetString("TreeNode_Resource_Machine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟机系统Profile
        /// </summary>
        public static string TreeNode_Resource_MachineProfile {
            get {
                return ResourceManager.GetString("TreeNode_Resource_MachineProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   监视Profile
        /// </summary>
        public static string TreeNode_Resource_MonitorProfile {
            get {
                return ResourceManager.GetString("TreeNode_Resource_MonitorProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   网络装置
        /// </summary>
        public static string TreeNode_Resource_NetworkDevice {
            get {
                return ResourceManager.GetString("TreeNode_Resource_NetworkDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   OS镜像
        /// </summary>
        public static string TreeNode_Resource_OsImage {
            get {
                return ResourceManager.GetString("TreeNode_Resource_OsImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   其他资源
        /// </summary>
        public static string TreeNode_Resource_Other {
            get {
                return ResourceManager.GetString("TreeNode_Resource_Other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Profile
        /// </summary>
        public static string TreeNode_Resource_Profile {
            get {
                return ResourceManager.GetString("TreeNode_Resource_Profile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   资源
        /// </summary>
        public static string TreeNode_Resource_Root {
            get {
                return ResourceManager.GetString("TreeNode_Resource_Root", resourceCulture);
            }
        }
        
        /// <summary>
        ///   场景
        /// </summary>
        public static string TreeNode_Resource_Scenario {
            get {
                return ResourceManager.GetString("TreeNode_Resource_Scenario", resourceCulture);
            }
        }
        
        /// <summary>
        ///   用于分发的执行文件
        /// </summary>
        public static string TreeNode_Resource_Script {
            get {
                return ResourceManager.GetString("TreeNode_Resource_Script", resourceCulture);
            }
        }
        
        /// <summary>
        ///   软件
        /// </summary>
        public static string TreeNode_Resource_Software {
            get {
                return ResourceManager.GetString("TreeNode_Resource_Software", resourceCulture);
            }
        }
        
        /// <summary>
        ///   载体
        /// </summary>
        public static string TreeNode_Resource_Storage {
            get {
                return ResourceManager.GetString("TreeNode_Resource_Storage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   交换机
        /// </summary>
        public static string TreeNode_Resource_Switch {
            get {
                return ResourceManager.GetString("TreeNode_Resource_Switch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   模板
        /// </summary>
        public static string TreeNode_Resource_Template {
            get {
                return ResourceManager.GetString("TreeNode_Resource_Template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   虚拟化
        /// </summary>
        public static string TreeNode_Virtual_Root {
            get {
                return ResourceManager.GetString("TreeNode_Virtual_Root", resourceCulture);
            }
        }
    }
}
