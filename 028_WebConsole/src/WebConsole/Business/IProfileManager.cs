using System;
using System.Collections.Generic;

using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using ZenvoNor.UniversalConnector.Model;

namespace WebConsole.Business
{
    /// <summary>
    /// Profile接口
    /// </summary>
    public interface IProfileManager
    {
        /// <summary>
        /// 枚举资源Profile
        /// </summary>
        /// <returns>按照规定格式保存的资源概要数据列表</returns>
        MachineProfile[] EnumerateNamedMachineProfile();
        /// <summary>
        /// Machine Profile 快捷列表枚举
        /// </summary>
        MachineProfileSetting[] EnumerateReferenceMachineProfile();
        /// <summary>
        /// 获取profile引用列表。
        /// 物理机引用列表，虚拟机扩展引用列表。
        /// </summary>
        /// <param name="type">只允许machine和vm。</param>
        /// <param name="targetId">machine 的server identifier</param>
        MachineProfileSetting[] EnumerateReferenceMachineProfileByTargetId(ElementType type, Guid targetId);
        /// <summary>
        /// 获取host profile
        /// </summary>
        /// <param name="type">At this time, it is Machine or VM only</param>
        /// <param name="targetId">The guid of machine</param>
        /// <returns>For machine, return WindowsProfile or LinuxProfile</returns>
        CustomProfile GetHostProfile(ElementType type, Guid targetId);

        /// <summary>
        /// Returns the host profile of a target in the context of the given model identifier.
        /// </summary>
        CustomProfile GetHostProfileByModel(Guid targetId, Guid modelId);

        /// <summary>
        /// 更新Host Profile
        /// </summary>
        /// <param name="type">资源类型，为Machine、VM或ResourcePool其中之一</param>
        /// <param name="targetId">机器资源Id</param>
        /// <param name="hostProfile">HostProfile</param>
        CustomProfile SetHostProfile(ElementType type, Guid targetId, CustomProfile hostProfile, System.Collections.Generic.Dictionary<string, bool> updatePasswords);

        /// <summary>
        /// 获取Host Profile列表
        /// </summary>
        CustomProfile[] EnumerateHostProfile();

        /// <summary>
        /// 批量删除具名机器Profile
        /// </summary>
        /// <param name="profileIdentifiers">profileIdのリスト</param>
        void DeleteNamedMachineProfile(Guid[] profileIdentifiers);
        /// <summary>
        /// 取得资源组列表
        /// </summary>
        /// <returns>按照规定格式保存的资源组数据列表</returns>
        ServerGroup[] EnumerateResourceAvailableGroup();

        /// <summary>
        /// 获取机器profile信息
        /// </summary>
        MachineProfile GetNamedMachineProfileById(Guid profileId);

        /// <summary>
        /// 创建机器profile
        /// </summary>
        void CreateNamedMachineProfile(MachineProfile machineProfile);

        /// <summary>
        /// 更新机器资源Profile信息
        /// </summary>
        void UpdateNamedMachineProfile(MachineProfile machineProfile);

        /// <summary>
        /// 批量删除Profile
        /// </summary>
        /// <param name="profileIdentifiers">profileIdのリスト</param>
        void DeleteHostProfile(Guid[] profileIdentifiers);
        /// <summary>
        /// Cmdb申请Uap使用接口
        /// </summary>
        void DeleteMonitoringProfile(Guid[] profileIdentifiers);


        /// <summary>
        /// Create new Host profile
        /// </summary>
        /// <param name="profile">包含所有信息的Host profile</param>
        /// <returns>新建的profile</returns>
        CustomProfile CreateHostProfile(CustomProfile profile, System.Collections.Generic.Dictionary<string, bool> updatePasswords);

        /// <summary>
        /// 更新Host Profile
        /// </summary>
        /// <param name="profile">包含所有信息的Host profile</param>
        /// <returns>更新后的Profile</returns>
        CustomProfile UpdateHostProfile(CustomProfile profile, System.Collections.Generic.Dictionary<string, bool> updatePasswords);


        /// <summary>
        /// Looks up the machine profile by server definition identifier.
        /// </summary>
        MachineProfile GetLogicalMachineProfile(Guid serverDefinitionId);

        /// <summary>
        /// 更新DM login中machines 表中的profile 数据
        /// </summary>
        void UpdateLogicalMachineProfile(Guid serverDefinitionId, MachineProfile machineProfile);

        /// <summary>
        /// 获取sysprep file列表
        /// </summary>
        string[] EnumerateSysPrepFilePath(ElementType type, Guid targetId);

        /// <summary>
        /// 获取自定义Host Profile 引用列表
        /// </summary>
        CustomProfile[] EnumerateReferenceHostProfile(Guid targetId, ElementType type);

        /// <summary>
        /// 获取Service Profile
        /// </summary>
        ServiceProfile GetServiceProfile(ServerDefinition host);

        /// <summary>
        /// 更新Service Profile
        /// </summary>
        void UpdateServiceProfile(ServiceProfile serviceProfile);

        /// <summary>
        /// 创建Service Profile
        /// </summary>
        void CreateServiceProfile(ServiceProfile profile);

        /// <summary>
        /// Lists the machine profiles available to the given group.
        /// </summary>
        MachineProfile[] EnumerateAvailableMachineProfile(Guid groupId);

        /// <summary>
        /// Copy
        /// </summary>
        void CopyMonitorProfile(Guid[] profileIds);

        /// <summary>
        /// Get Profile
        /// </summary>
        MonitoringProfile GetMonitoringProfileById(Guid monitorProfileId);

        /// <summary>
        /// getIntervals
        /// </summary>
        Dictionary<string, int> EnumerateMonitoringInterval();

        /// <summary>
        /// getSettingNames
        /// </summary>
        Dictionary<string, int> EnumerateMonitoringSettingNames();

        /// <summary>
        /// Update profile
        /// </summary>
        MonitoringProfile UpdateMonitoringProfile(MonitoringProfile profile);

        /// <summary>
        /// new profile
        /// </summary>
        MonitoringProfile CreateMonitoringProfile(MonitoringProfile profile);
        /// <summary>
        /// 获取monitoring profile引用列表
        /// </summary>
        MonitoringProfile[] EnumerateReferenceMonitoringProfile();
        /// <summary>
        /// 获取monitoring profile可用列表
        /// </summary>
        MonitoringProfile[] EnumerateAvailableMonitoringProfile(Guid targetId,ElementType targetType);
        /// <summary>
        /// 从文件中解析machine 配置
        /// </summary>
        MachineProfile ConvertToMachineProfileFromFile(FileContents[] fileContents, FileExtensionType format);
        /// <summary>
        /// VM新规作成画面时，获取VM可选择的VM template Format列表
        /// </summary>
        VirtualMachineFormat[] GetVirtualMachineForamt(Guid machineIdentifier);
        /// <summary>
        /// VM新规作成画面时，获取此Dialog的机器/ResourcePool含有的VM Template一览
        /// </summary>
         VirtualMachineFormat[] GetVirtualMachineForamt(ServerGroup vmModel, Guid resourcePoolId);
         /// <summary>
        /// Model更新中Machine/VM的机能monitoring Tab，用于获取iStorage监视Profile。
        /// Machine/VM的Backup的机能发现有iStorage的情况下，强制Active化
        /// </summary>
        MonitoringProfile GetiStorageMonitoringProfile();
        /// <summary>
        /// 取得ResourcePoolMonitoringProfile
        /// </summary>
        MonitoringProfile GetResourcePoolMonitoringProfile();
    }
}
