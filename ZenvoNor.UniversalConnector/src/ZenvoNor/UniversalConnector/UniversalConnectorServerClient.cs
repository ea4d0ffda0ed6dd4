/*
 * Exposes every operation of the IUniversalConnectorServer contract to local callers as ordinary
 * synchronous methods, using the WCF ClientBase proxy as the transport. Each method hands its
 * arguments unchanged to base.Channel and returns whatever the channel returns, so argument
 * checks, ordering rules and result meanings all come from the service side. Within this
 * declaration, the only state the methods share is the channel that ClientBase opens on first use
 * and keeps for the life of the instance. A communication failure leaves that client faulted, and
 * later calls on the same instance then fail until it is aborted and a new one is created. The
 * class is partial, so other declarations may add members to it.
 */
using Caltetix.UniversalConnectorService;
    using ZenvoNor.UniversalConnector;
    using ZenvoNor;
    using ZenvoNor.Model;
    
    
    public partial class UniversalConnectorServerClient : System.ServiceModel.ClientBase<IUniversalConnectorServer>, IUniversalConnectorServer {
        
        /// <summary>
        /// Reads the client endpoint for this contract from the application's configuration file.
        /// WCF fails when no endpoint, or more than one endpoint, is configured for the contract,
        /// because it cannot choose among them.
        /// </summary>
        public UniversalConnectorServerClient() {
        }
        
        /// <summary>
        /// Selects one named endpoint element from configuration, so a single configuration file
        /// can hold several endpoints for this contract and the caller decides which one to use.
        /// </summary>
        public UniversalConnectorServerClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <summary>
        /// Takes the binding and behaviours from the named configuration element but replaces its
        /// address with remoteAddress. The string must be a well-formed absolute URI, or building
        /// the address throws before any call is made.
        /// </summary>
        public UniversalConnectorServerClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Same as the string overload, but the address arrives already built, so it can also carry
        /// an endpoint identity or headers that a bare URI string cannot express.
        /// </summary>
        public UniversalConnectorServerClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Needs no configuration file: the binding and address come entirely from code. The
        /// binding must match the one the service listens with, otherwise the mismatch only shows
        /// up as a failure on the first call.
        /// </summary>
        public UniversalConnectorServerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Like every void method here, this returns once the channel call returns. A fault
        /// reported by the service surfaces as an exception from this call, and the tag string is
        /// sent exactly as given, null included.
        /// </summary>
        public void SetTagByStoragePoolId(System.Guid storagePoolId, string tag) {
            base.Channel.SetTagByStoragePoolId(storagePoolId, tag);
        }
        
        public void SetTagByDiskVolumeId(System.Guid diskVolumeId, string tag) {
            base.Channel.SetTagByDiskVolumeId(diskVolumeId, tag);
        }
        
        /// <summary>
        /// The tree-node enumerations return arrays rebuilt from the reply message. A null array
        /// and an empty array serialize differently, so callers should check for null before
        /// iterating rather than assume an empty result.
        /// </summary>
        public ZenvoNor.UniversalConnector.SSCNode[] EnumerateSoftwareTreeNode() {
            return base.Channel.EnumerateSoftwareTreeNode();
        }
        
        public ZenvoNor.UniversalConnector.SSCNode[] EnumerateStorageTreeNode() {
            return base.Channel.EnumerateStorageTreeNode();
        }
        
        public ZenvoNor.UniversalConnector.SSCNode[] EnumerateMachineTreeNode() {
            return base.Channel.EnumerateMachineTreeNode();
        }
        
        public ZenvoNor.UniversalConnector.SSCNode[] EnumerateGroupTreeNode() {
            return base.Channel.EnumerateGroupTreeNode();
        }
        
        public ZenvoNor.UniversalConnector.SSCNode[] EnumerateVirtualResourceTreeNode() {
            return base.Channel.EnumerateVirtualResourceTreeNode();
        }
        
        public ZenvoNor.UniversalConnector.SSCNode[] EnumerateNetworkTreeNode() {
            return base.Channel.EnumerateNetworkTreeNode();
        }
        
        public ZenvoNor.UniversalConnector.SSCNode[] EnumerateCustomObjectTreeNode() {
            return base.Channel.EnumerateCustomObjectTreeNode();
        }
        
        /// <summary>
        /// The NodeType value is forwarded as is and decides which tree the service returns. This
        /// proxy neither restricts nor checks the value.
        /// </summary>
        public ZenvoNor.UniversalConnector.SSCNode[] EnumerateTreeNode(ZenvoNor.NodeType type) {
            return base.Channel.EnumerateTreeNode(type);
        }
        
        /// <summary>
        /// Each call returns one level of children and costs one round trip. Walking three levels
        /// with 1, 4 and 12 parent nodes therefore takes 1 + 4 + 12 = 17 calls, so deep walks are
        /// best kept to the branches actually needed.
        /// </summary>
        public ZenvoNor.UniversalConnector.SSCNode[] EnumerateChildSSCNode(System.Guid parentNodeId, ZenvoNor.ElementType type) {
            return base.Channel.EnumerateChildSSCNode(parentNodeId, type);
        }
        
        public ZenvoNor.UniversalConnector.SSCNode[] EnumerateTopSSCNode(ZenvoNor.ElementType type) {
            return base.Channel.EnumerateTopSSCNode(type);
        }
        
        public ZenvoNor.UniversalConnector.SSCNode[] EnumerateGroupAndHost() {
            return base.Channel.EnumerateGroupAndHost();
        }
        
        /// <summary>
        /// nodeId and nodeType travel together, and nothing here checks that the id belongs to a
        /// node of that type. Any mismatch is caught, if at all, only by the service.
        /// </summary>
        public ZenvoNor.UniversalConnector.IntegratedTopology GetIntegratedTopology(System.Guid nodeId, ZenvoNor.IntegratedTopologyNodeType nodeType) {
            return base.Channel.GetIntegratedTopology(nodeId, nodeType);
        }
        
        public ZenvoNor.UniversalConnector.DatastoreDetail[] EnumerateDatastoreDetail(ZenvoNor.ElementType type, System.Guid targetId) {
            return base.Channel.EnumerateDatastoreDetail(type, targetId);
        }
        
        /// <summary>
        /// Settings are read one name at a time, while UpdateDatastoreSetting takes an array of
        /// settings and DeleteDatastoreSetting an array of names. Several settings can therefore be
        /// written or removed in one round trip, but reading them costs one call each.
        /// </summary>
        public ZenvoNor.Model.DatastoreSetting QueryDatastoreSetting(ZenvoNor.ElementType type, System.Guid targetId, string datatoreName) {
            return base.Channel.QueryDatastoreSetting(type, targetId, datatoreName);
        }
        
        public void UpdateDatastoreSetting(ZenvoNor.ElementType type, System.Guid targetId, ZenvoNor.Model.DatastoreSetting[] datastoreSettingList) {
            base.Channel.UpdateDatastoreSetting(type, targetId, datastoreSettingList);
        }
        
        public void DeleteDatastoreSetting(ZenvoNor.ElementType type, System.Guid targetId, string[] datastoreName) {
            base.Channel.DeleteDatastoreSetting(type, targetId, datastoreName);
        }
        
        public ZenvoNor.UniversalConnector.HostDiskInformation GetHostDiskSettingByDiskVolumeId(System.Guid diskvolumeId, System.Guid hostId) {
            return base.Channel.GetHostDiskSettingByDiskVolumeId(diskvolumeId, hostId);
        }
        
        public ZenvoNor.UniversalConnector.HostDiskInformation GetServerGroupDiskSettingByDiskVolumeId(System.Guid diskvolumeId, System.Guid targetId) {
            return base.Channel.GetServerGroupDiskSettingByDiskVolumeId(diskvolumeId, targetId);
        }
        
        /// <summary>
        /// These four datastore operations return a plain string rather than a result object. The
        /// proxy does not parse it, so its content and any success or failure convention are
        /// defined by the service.
        /// </summary>
        public string CreateDatastore(System.Guid vmsMachineId, ZenvoNor.Model.StorageProfile storageProfile) {
            return base.Channel.CreateDatastore(vmsMachineId, storageProfile);
        }
        
        public string DisconnectDatastore(System.Guid vmsMachineId, System.Guid diskPartitionId, bool enableUnmount) {
            return base.Channel.DisconnectDatastore(vmsMachineId, diskPartitionId, enableUnmount);
        }
        
        public string MountDatastore(System.Guid vmsMachineId, ZenvoNor.Model.StorageProfile storageProfile) {
            return base.Channel.MountDatastore(vmsMachineId, storageProfile);
        }
        
        public string UnmountDatastore(System.Guid vmsMachineId, System.Guid diskPartitionId) {
            return base.Channel.UnmountDatastore(vmsMachineId, diskPartitionId);
        }
        
        /// <summary>
        /// The returned dictionary is keyed by Guid, so looking up a machine id taken from
        /// machineIdList matches by value. An id the reply leaves out simply has no key;
        /// TryGetValue avoids the KeyNotFoundException that the indexer would throw.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.StorageProfile[]> EnumerateDatastoreProfile(System.Guid[] machineIdList) {
            return base.Channel.EnumerateDatastoreProfile(machineIdList);
        }
        
        /// <summary>
        /// isSync is passed through untouched, and what it changes is up to the service. The proxy
        /// call itself still blocks until the reply arrives or the binding's send timeout expires.
        /// </summary>
        public string ScanDatastore(System.Guid[] machineIdList, bool isSync) {
            return base.Channel.ScanDatastore(machineIdList, isSync);
        }
        
        public ZenvoNor.UniversalConnector.HostDiskInformation[] EnumerateServerGroupDiskSetting(System.Guid serverGroupId) {
            return base.Channel.EnumerateServerGroupDiskSetting(serverGroupId);
        }
        
        public void UpdateServerGroupDiskSetting(System.Guid serverGroupId, ZenvoNor.UniversalConnector.HostDiskInformation[] hostDiskInformationList) {
            base.Channel.UpdateServerGroupDiskSetting(serverGroupId, hostDiskInformationList);
        }
        
        public string ConnectDiskVolumeToMachine(System.Guid machineId, ZenvoNor.Model.MachineProfile machineProfile) {
            return base.Channel.ConnectDiskVolumeToMachine(machineId, machineProfile);
        }
        
        public string DisconnectDiskVolumeFromMachine(System.Guid machineId, ZenvoNor.Model.MachineProfile machineProfile) {
            return base.Channel.DisconnectDiskVolumeFromMachine(machineId, machineProfile);
        }
        
        /// <summary>
        /// Unlike the single-machine forms, no separate machine id is passed, so whatever
        /// identifies each machine has to travel inside its profile. One call with 10 profiles
        /// replaces 10 round trips.
        /// </summary>
        public string ConnectDiskVolumeToMachines(ZenvoNor.Model.MachineProfile[] machineProfiles) {
            return base.Channel.ConnectDiskVolumeToMachines(machineProfiles);
        }
        
        public string DisconnectDiskVolumeFromMachines(ZenvoNor.Model.MachineProfile[] machineProfiles) {
            return base.Channel.DisconnectDiskVolumeFromMachines(machineProfiles);
        }
        
        public string CreateDiskVolume(ZenvoNor.Model.StorageProfile storageProfile) {
            return base.Channel.CreateDiskVolume(storageProfile);
        }
        
        public string UpdateDiskVolume(ZenvoNor.Model.StorageProfile storageProfile) {
            return base.Channel.UpdateDiskVolume(storageProfile);
        }
        
        /// <summary>
        /// One disk array id is paired with a list of volume ids, so every volume in a single call
        /// is addressed under the same array. Volumes on two arrays need two calls.
        /// </summary>
        public string DeleteDiskVolume(System.Guid diskArryId, System.Guid[] diskVolumeIdList) {
            return base.Channel.DeleteDiskVolume(diskArryId, diskVolumeIdList);
        }
        
        public ZenvoNor.Model.StorageProfile[] GetDiskVolumeProfile(System.Guid diskArrayId, System.Guid diskVolumeId) {
            return base.Channel.GetDiskVolumeProfile(diskArrayId, diskVolumeId);
        }
        
        /// <summary>
        /// The option values are typed as object, so each must be of a type the contract's
        /// serializer knows. An unknown type makes the call fail while the request is being
        /// serialized, before anything reaches the service.
        /// </summary>
        public ZenvoNor.Model.StorageProfile[] GetDiskVolumeProfileEx(System.Guid diskArrayId, System.Guid diskVolumeId, System.Collections.Generic.Dictionary<string, object> option) {
            return base.Channel.GetDiskVolumeProfileEx(diskArrayId, diskVolumeId, option);
        }
        
        public System.Guid[] EnumerateAlreadySettingDiskVolumeId(System.Guid diskArrayId, System.Guid parentId) {
            return base.Channel.EnumerateAlreadySettingDiskVolumeId(diskArrayId, parentId);
        }
        
        public ZenvoNor.Model.DiskVolume[] EnumerateDiskVolumeByDiskArray(ZenvoNor.Model.DiskArray array) {
            return base.Channel.EnumerateDiskVolumeByDiskArray(array);
        }
        
        public ZenvoNor.Model.DiskVolumeDetail GetDiskVolumeDetail(System.Guid diskVolumeId) {
            return base.Channel.GetDiskVolumeDetail(diskVolumeId);
        }
        
        /// <summary>
        /// storageInfo is a string-to-string dictionary sent exactly as given; neither its keys nor
        /// its values are checked here.
        /// </summary>
        public ZenvoNor.Model.DiskPartition[] UpdateRdmStorage(System.Guid vmsMachineId, ZenvoNor.DiskType diskType, ZenvoNor.LunStatus lunStatus, System.Collections.Generic.Dictionary<string, string> storageInfo) {
            return base.Channel.UpdateRdmStorage(vmsMachineId, diskType, lunStatus, storageInfo);
        }
        
        public ZenvoNor.Model.DiskArrayDetail[] EnumerateDiskArrayDetail() {
            return base.Channel.EnumerateDiskArrayDetail();
        }
        
        public ZenvoNor.Model.DiskArrayDetail GetDiskArrayDetail(System.Guid diskArryId) {
            return base.Channel.GetDiskArrayDetail(diskArryId);
        }
        
        /// <summary>
        /// The disk array id is nullable here, unlike the other disk array lookups, so null can be
        /// sent. What null selects is decided by the service.
        /// </summary>
        public ZenvoNor.Model.StoragePool[] EnumerateStoragePoolForResourceByDiskArrayId(System.Nullable<System.Guid> diskArryId) {
            return base.Channel.EnumerateStoragePoolForResourceByDiskArrayId(diskArryId);
        }
        
        /// <summary>
        /// The ManagedStatus value filters the result on the service side; the proxy applies no
        /// filtering of its own.
        /// </summary>
        public ZenvoNor.Model.DiskVolumeDetail[] EnumerateDiskVolumeDetailByDiskArrayId(System.Guid diskArryId, ZenvoNor.ManagedStatus status) {
            return base.Channel.EnumerateDiskVolumeDetailByDiskArrayId(diskArryId, status);
        }
        
        public ZenvoNor.Model.StoragePool GetStoragePoolForResource(System.Guid storagePoolId) {
            return base.Channel.GetStoragePoolForResource(storagePoolId);
        }
        
        public string UpdateStoragePool(ZenvoNor.Model.StorageProfile storageProfile) {
            return base.Channel.UpdateStoragePool(storageProfile);
        }
        
        public ZenvoNor.Model.StorageTopology[] EnumerateStorageTopologyByDiskArray(ZenvoNor.Model.DiskArray array) {
            return base.Channel.EnumerateStorageTopologyByDiskArray(array);
        }
        
        /// <summary>
        /// The pool is identified by a string here, not a Guid, even though disk arrays and volumes
        /// elsewhere in this class are addressed by Guid.
        /// </summary>
        public ZenvoNor.Model.StorageTopology[] EnumerateStorageTopologyByStoragePool(ZenvoNor.Model.DiskArray array, string poolId) {
            return base.Channel.EnumerateStorageTopologyByStoragePool(array, poolId);
        }
        
        public ZenvoNor.Model.StorageTopology[] EnumerateStorageTopologyByDiskVolume(ZenvoNor.Model.DiskVolume diskVolume) {
            return base.Channel.EnumerateStorageTopologyByDiskVolume(diskVolume);
        }
        
        public ZenvoNor.Model.StorageTopologyHierarchy EnumerateStorageTopologyHierarchyByDiskArray(ZenvoNor.Model.DiskArray array) {
            return base.Channel.EnumerateStorageTopologyHierarchyByDiskArray(array);
        }
        
        public ZenvoNor.Model.StorageTopologyHierarchy EnumerateStorageTopologyHierarchyByStoragePool(ZenvoNor.Model.DiskArray array, string poolId) {
            return base.Channel.EnumerateStorageTopologyHierarchyByStoragePool(array, poolId);
        }
        
        public ZenvoNor.Model.StorageTopologyHierarchy EnumerateStorageTopologyHierarchyByDiskVolume(ZenvoNor.Model.DiskVolume diskVolume) {
            return base.Channel.EnumerateStorageTopologyHierarchyByDiskVolume(diskVolume);
        }
        
        public ZenvoNor.Model.StoragePoolTagSummary[] EnumerateStoragePoolTagSummary(ZenvoNor.Model.DiskArray array) {
            return base.Channel.EnumerateStoragePoolTagSummary(array);
        }
        
        public string[] EnumerateStoragePoolTag(ZenvoNor.Model.DiskArray array) {
            return base.Channel.EnumerateStoragePoolTag(array);
        }
        
        public ZenvoNor.Model.DatastoreFile[] EnumerateDatastoreFileByFolderPath(System.Guid managerId, System.Guid datastoreId, string folderPath) {
            return base.Channel.EnumerateDatastoreFileByFolderPath(managerId, datastoreId, folderPath);
        }
        
        /// <summary>
        /// startIndex, maxCount and ticket are ints passed unchanged. The proxy does not reject
        /// zero or negative values, so any range rules are enforced only by the service.
        /// </summary>
        public ZenvoNor.Model.DatastoreFile[] EnumerateDatastoreFileByFolderPathWithRange(System.Guid managerId, System.Guid datastoreId, string folderPath, int startIndex, int maxCount, int ticket) {
            return base.Channel.EnumerateDatastoreFileByFolderPathWithRange(managerId, datastoreId, folderPath, startIndex, maxCount, ticket);
        }
        
        /// <summary>
        /// Takes the same int ticket as the ranged form, but replaces startIndex and maxCount with
        /// a FileSearchOption object that is serialized as a whole.
        /// </summary>
        public ZenvoNor.Model.DatastoreFile[] EnumerateDatastoreFileByFolderPathWithOption(System.Guid managerId, System.Guid datastoreId, string folderPath, ZenvoNor.UniversalConnector.FileSearchOption option, int ticket) {
            return base.Channel.EnumerateDatastoreFileByFolderPathWithOption(managerId, datastoreId, folderPath, option, ticket);
        }
        
        /// <summary>
        /// Returns an int, the same type as the ticket parameter of the two datastore-file
        /// enumerations above. Nothing here stores the value between calls; the caller must keep it
        /// and pass it back itself.
        /// </summary>
        public int GetTicketForDatastoreFile() {
            return base.Channel.GetTicketForDatastoreFile();
        }
        
        public ZenvoNor.UniversalConnector.DatastoreDetail QueryDatastoreDetailByDatastoreId(System.Guid datastoreId) {
            return base.Channel.QueryDatastoreDetailByDatastoreId(datastoreId);
        }
        
        /// <summary>
        /// folderPath and the DatastoreFile array are sent together, and the call returns nothing.
        /// The caller learns of a problem only through an exception, not through a per-file result.
        /// </summary>
        public void DeleteDatastoreFile(System.Guid managerId, System.Guid datastoreId, string folderPath, ZenvoNor.Model.DatastoreFile[] datastoreFiles) {
            base.Channel.DeleteDatastoreFile(managerId, datastoreId, folderPath, datastoreFiles);
        }
        
        public ZenvoNor.Model.DatastoreFile[] EnumerateISODatastoreFile(System.Guid hostId, System.Guid vmModelId, System.Guid resourcePoolId, System.Guid vmsMachineId) {
            return base.Channel.EnumerateISODatastoreFile(hostId, vmModelId, resourcePoolId, vmsMachineId);
        }
        
        public ZenvoNor.Model.DatastoreFile[] EnumerateISODatastoreFileWithVmAgent(System.Guid hostId, System.Guid vmModelId, System.Guid resourcePoolId, System.Guid vmsMachineId) {
            return base.Channel.EnumerateISODatastoreFileWithVmAgent(hostId, vmModelId, resourcePoolId, vmsMachineId);
        }
        
        /// <summary>
        /// Settings are written as GraphSetting objects, but deleted and read by SettingCondition
        /// arrays. GetGraphSetting returns a single GraphSetting even when it is given several
        /// conditions.
        /// </summary>
        public void SaveGraphSetting(ZenvoNor.UniversalConnector.GraphSetting[] graphSettings) {
            base.Channel.SaveGraphSetting(graphSettings);
        }
        
        public void DeleteGraphSetting(ZenvoNor.UniversalConnector.SettingCondition[] settingConditions) {
            base.Channel.DeleteGraphSetting(settingConditions);
        }
        
        public ZenvoNor.UniversalConnector.GraphSetting GetGraphSetting(ZenvoNor.UniversalConnector.SettingCondition[] settingConditions) {
            return base.Channel.GetGraphSetting(settingConditions);
        }
        
        public ZenvoNor.Model.MonitoringProfile GetMonitoringProfile(ZenvoNor.ElementType type, System.Guid targetId) {
            return base.Channel.GetMonitoringProfile(type, targetId);
        }
        
        /// <summary>
        /// Returns a MonitoringProfile instead of void. The argument is not a ref parameter, so the
        /// local object is left as it was, and the caller should use the returned object to see the
        /// state the service sends back.
        /// </summary>
        public ZenvoNor.Model.MonitoringProfile SetMonitoringProfile(ZenvoNor.ElementType type, System.Guid targetId, ZenvoNor.Model.MonitoringProfile monitorProfile) {
            return base.Channel.SetMonitoringProfile(type, targetId, monitorProfile);
        }
        
        /// <summary>
        /// The dictionary keys are ServerGroup objects rebuilt from the reply. A lookup with a
        /// separately obtained instance finds an entry only if that type overrides Equals and
        /// GetHashCode; otherwise, enumerate the pairs instead.
        /// </summary>
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ServerGroup, ZenvoNor.Model.MonitoringProfile> EnumerateMonitoringGroup(string[] managerNameList) {
            return base.Channel.EnumerateMonitoringGroup(managerNameList);
        }
        
        public ZenvoNor.Model.MonitoringProfile[] EnumerateReferenceMonitoringProfile() {
            return base.Channel.EnumerateReferenceMonitoringProfile();
        }
        
        public ZenvoNor.Model.MonitoringProfile QueryMonitoringProfile(System.Guid targetProfileId) {
            return base.Channel.QueryMonitoringProfile(targetProfileId);
        }
        
        public ZenvoNor.Model.MonitoringProfile CreateMonitoringProfile(ZenvoNor.Model.MonitoringProfile monitorProfile) {
            return base.Channel.CreateMonitoringProfile(monitorProfile);
        }
        
        public ZenvoNor.Model.MonitoringProfile UpdateMonitoringProfile(ZenvoNor.Model.MonitoringProfile monitorProfile) {
            return base.Channel.UpdateMonitoringProfile(monitorProfile);
        }
        
        /// <summary>
        /// Delete and copy take arrays of ids and return nothing, so the caller gets no per-id
        /// outcome, only an exception if the service reports a fault.
        /// </summary>
        public void DeleteMonitoringProfile(System.Guid[] monitorProfileIdList) {
            base.Channel.DeleteMonitoringProfile(monitorProfileIdList);
        }
        
        public void CopyMonitoringProfile(System.Guid[] monitorProfileIdList) {
            base.Channel.CopyMonitoringProfile(monitorProfileIdList);
        }
        
        /// <summary>
        /// Both methods return a string-to-int dictionary rebuilt with the default string comparer,
        /// so key lookups are case-sensitive.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, int> EnumerateMonitoringSettingNames() {
            return base.Channel.EnumerateMonitoringSettingNames();
        }
        
        public System.Collections.Generic.Dictionary<string, int> EnumerateMonitoringInterval() {
            return base.Channel.EnumerateMonitoringInterval();
        }
        
        public ZenvoNor.Model.MonitoringProfile[] EnumerateAvailableMonitoringProfile(System.Guid targetId, ZenvoNor.ElementType targetType) {
            return base.Channel.EnumerateAvailableMonitoringProfile(targetId, targetType);
        }
        
        public ZenvoNor.UniversalConnector.MonitoringHost[] EnumerateMonitoringHostByGroupIds(System.Guid[] groupIds) {
            return base.Channel.EnumerateMonitoringHostByGroupIds(groupIds);
        }
        
        public ZenvoNor.Model.DiskVolumeDetail[] EnumerateDiskVolumeDetailByServerDefinitionId(System.Guid serverDefinitionIdentifier) {
            return base.Channel.EnumerateDiskVolumeDetailByServerDefinitionId(serverDefinitionIdentifier);
        }
        
        public ZenvoNor.Model.MonitoringProfile GetiStorageMonitoringProfile() {
            return base.Channel.GetiStorageMonitoringProfile();
        }
        
        /// <summary>
        /// Keyed by DiskArray objects, so the same Equals and GetHashCode caveat applies as for the
        /// ServerGroup-keyed monitoring dictionary.
        /// </summary>
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.DiskArray, ZenvoNor.Model.MonitoringProfile> EnumerateMonitoringDiskArray(string[] managerNameList) {
            return base.Channel.EnumerateMonitoringDiskArray(managerNameList);
        }
        
        public ZenvoNor.Model.DiskVolumeCollection EnumerateDiskVolumeByDiskArrayIdsAndManaged(System.Guid[] diskArrayIdentifiers, ZenvoNor.ManagedStatus managedStatus) {
            return base.Channel.EnumerateDiskVolumeByDiskArrayIdsAndManaged(diskArrayIdentifiers, managedStatus);
        }
        
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.ResourcePoolCompound, ZenvoNor.Model.MonitoringProfile> EnumerateMonitoringResourcePool(string[] managerNameList) {
            return base.Channel.EnumerateMonitoringResourcePool(managerNameList);
        }
        
        public ZenvoNor.Model.ResourcePoolCompound GetResourcePoolCompound(System.Guid resourcePoolCompoundId) {
            return base.Channel.GetResourcePoolCompound(resourcePoolCompoundId);
        }
        
        public ZenvoNor.Model.MonitoringProfile GetResourcePoolMonitoringProfile() {
            return base.Channel.GetResourcePoolMonitoringProfile();
        }
        
        /// <summary>
        /// definitionFile is sent as a string; nothing on the client opens or reads a file.
        /// </summary>
        public string[] GetPerformanceIndicatorsForReport(string definitionFile, ZenvoNor.ServerGroupType type) {
            return base.Channel.GetPerformanceIndicatorsForReport(definitionFile, type);
        }
        
        /// <summary>
        /// The tag cloud methods all take a TagCloudSpec and a TagCloudHistory array and differ
        /// only in the scope arguments between them.
        /// </summary>
        public ZenvoNor.Model.TagCloudCluster GetTagCloudClusterBySmartGroupIdAndManagedStatus(ZenvoNor.Model.TagCloudSpec spec, System.Guid smartGroupId, ZenvoNor.ManagedStatus managedStatus, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories) {
            return base.Channel.GetTagCloudClusterBySmartGroupIdAndManagedStatus(spec, smartGroupId, managedStatus, tagCloudHistories);
        }
        
        public ZenvoNor.Model.TagCloudCluster GetTagCloudClusterByManagedStatus(ZenvoNor.Model.TagCloudSpec spec, ZenvoNor.ManagedStatus managedStatus, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories) {
            return base.Channel.GetTagCloudClusterByManagedStatus(spec, managedStatus, tagCloudHistories);
        }
        
        public ZenvoNor.Model.TagCloudCluster GetTagCloudClusterByPhysicalGroupId(ZenvoNor.Model.TagCloudSpec spec, System.Guid physicalGroupId, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories) {
            return base.Channel.GetTagCloudClusterByPhysicalGroupId(spec, physicalGroupId, tagCloudHistories);
        }
        
        /// <summary>
        /// runningStatus is nullable only here. The manager-based and VM-server-based forms require
        /// a value, so only this form can leave the running status unspecified.
        /// </summary>
        public ZenvoNor.Model.TagCloudCluster GetTagCloudClusterBySmartGroupIdAndMachineType(ZenvoNor.Model.TagCloudSpec spec, System.Guid smartGroupId, ZenvoNor.MachineType machineType, System.Nullable<ZenvoNor.RunningStatus> runningStatus, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories) {
            return base.Channel.GetTagCloudClusterBySmartGroupIdAndMachineType(spec, smartGroupId, machineType, runningStatus, tagCloudHistories);
        }
        
        public ZenvoNor.Model.TagCloudCluster GetTagCloudClusterByManagerId(ZenvoNor.Model.TagCloudSpec spec, System.Guid managerId, ZenvoNor.RunningStatus runningStatus, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories) {
            return base.Channel.GetTagCloudClusterByManagerId(spec, managerId, runningStatus, tagCloudHistories);
        }
        
        public ZenvoNor.Model.TagCloudCluster GetTagCloudClusterByVMServerId(ZenvoNor.Model.TagCloudSpec spec, System.Guid vmServerId, ZenvoNor.RunningStatus runningStatus, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories) {
            return base.Channel.GetTagCloudClusterByVMServerId(spec, vmServerId, runningStatus, tagCloudHistories);
        }
        
        public ZenvoNor.Model.TagCloudCluster GetTagCloudClusterByDataCenterId(ZenvoNor.Model.TagCloudSpec spec, System.Guid dataCenterId, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories) {
            return base.Channel.GetTagCloudClusterByDataCenterId(spec, dataCenterId, tagCloudHistories);
        }
        
        public ZenvoNor.Model.TagCloudCluster GetOperationTagCloudClusterByServerGroupId(ZenvoNor.Model.TagCloudSpec spec, System.Guid serverGroupId, ZenvoNor.Model.TagCloudHistory[] tagCloudHistories) {
            return base.Channel.GetOperationTagCloudClusterByServerGroupId(spec, serverGroupId, tagCloudHistories);
        }
        
        /// <summary>
        /// Tags are read and written per machine id and per host id through separate methods, so a
        /// tag set by one kind of id is not assumed to be reachable through the other.
        /// </summary>
        public string GetTagByMachineId(System.Guid machineIdentifier) {
            return base.Channel.GetTagByMachineId(machineIdentifier);
        }
        
        public string GetTagByHostId(System.Guid hostIdentifier) {
            return base.Channel.GetTagByHostId(hostIdentifier);
        }
        
        public void SetTagByMachineId(System.Guid machineIdentifier, string tag) {
            base.Channel.SetTagByMachineId(machineIdentifier, tag);
        }
        
        public void SetTagByHostId(System.Guid hostIdentifier, string tag) {
            base.Channel.SetTagByHostId(hostIdentifier, tag);
        }
        
        public ZenvoNor.Model.UserAccount QueryUserAccountByName(string userName) {
            return base.Channel.QueryUserAccountByName(userName);
        }
        
        public ZenvoNor.Model.Role[] EnumerateAllRoleByUserId(System.Guid userId, string culture) {
            return base.Channel.EnumerateAllRoleByUserId(userId, culture);
        }
        
        /// <summary>
        /// updatePassword is sent alongside userAccount, but the whole UserAccount object is
        /// serialized either way; the flag does not strip any fields on the client.
        /// </summary>
        public void UpdateUserAccountSetting(ZenvoNor.Model.UserAccount userAccount, bool updatePassword, System.Guid[] groupIds, ZenvoNor.UniversalConnector.RoleSetting[] roleSettings) {
            base.Channel.UpdateUserAccountSetting(userAccount, updatePassword, groupIds, roleSettings);
        }
        
        public ZenvoNor.UniversalConnector.RoleSetting[] EnumerateRoleSettingByRoleId(System.Guid roleId, string culture) {
            return base.Channel.EnumerateRoleSettingByRoleId(roleId, culture);
        }
        
        public ZenvoNor.UniversalConnector.RoleSetting[] EnumerateAvailableRoleSettingByRoleId(System.Guid roleId, string culture) {
            return base.Channel.EnumerateAvailableRoleSettingByRoleId(roleId, culture);
        }
        
        public void UpdateRoleSetting(ZenvoNor.Model.Role role, ZenvoNor.Model.Privilege[] privilegeList, ZenvoNor.UniversalConnector.RoleSetting[] groupRoleSettings, ZenvoNor.UniversalConnector.RoleSetting[] userRoleSettings) {
            base.Channel.UpdateRoleSetting(role, privilegeList, groupRoleSettings, userRoleSettings);
        }
        
        public ZenvoNor.UniversalConnector.RoleSetting[] EnumerateAvailableRole(System.Guid userAccountId, string culture) {
            return base.Channel.EnumerateAvailableRole(userAccountId, culture);
        }
        
        public ZenvoNor.UniversalConnector.RoleSetting[] EnumerateAvailableUser(System.Guid roleId, string culture) {
            return base.Channel.EnumerateAvailableUser(roleId, culture);
        }
        
        public ZenvoNor.UniversalConnector.UserGroup[] EnumerateAvailableUserGroup(System.Guid roleId, string culture) {
            return base.Channel.EnumerateAvailableUserGroup(roleId, culture);
        }
        
        /// <summary>
        /// Returns one bool for the whole keyword array, so a false result does not say which of
        /// the keywords caused it.
        /// </summary>
        public bool CheckOperationAuthority(ZenvoNor.UniversalConnector.PrivilegeKeyword[] keywordList) {
            return base.Channel.CheckOperationAuthority(keywordList);
        }
        
        public ZenvoNor.UniversalConnector.VMSummary[] EnumerateVMSummary(ZenvoNor.ElementType type, System.Guid targetId) {
            return base.Channel.EnumerateVMSummary(type, targetId);
        }
        
        public ZenvoNor.UniversalConnector.SSCNode[] EnumerateAvailableGroupNode(ZenvoNor.ElementType type) {
            return base.Channel.EnumerateAvailableGroupNode(type);
        }
        
        /// <summary>
        /// hostCount is forwarded unchecked, including zero or negative values.
        /// </summary>
        public string CreateVMWithProfile(System.Guid groupId, ZenvoNor.Model.ServerDefinition host, int hostCount, string tag, ZenvoNor.Model.ServiceProfile serviceProfile, System.Guid machineProfileId) {
            return base.Channel.CreateVMWithProfile(groupId, host, hostCount, tag, serviceProfile, machineProfileId);
        }
        
        /// <summary>
        /// Sixteen arguments are forwarded by position. Several share a type (three Guids, two
        /// ints, two strings), so swapping two of the same type still compiles; the order must be
        /// matched against the contract by hand.
        /// </summary>
        public string CreateEmptyVMWithProfile(System.Guid groupId, ZenvoNor.Model.ServerDefinition host, int hostCount, string tag, bool isManual, int osCodeNumber, ZenvoNor.Model.DatastoreFile[] imageFiles, ZenvoNor.Model.ServiceProfile serviceProfile, System.Guid machineProfileId, System.Guid templeteId, ZenvoNor.Model.NetworkProfile[] networkProfiles, ZenvoNor.Model.CustomProfile customProfile, ZenvoNor.Model.DirectoryContents dirContents, ZenvoNor.Model.FileContents[] fileContents, ZenvoNor.FileExtensionType extension, string fileUploadTicket) {
            return base.Channel.CreateEmptyVMWithProfile(groupId, host, hostCount, tag, isManual, osCodeNumber, imageFiles, serviceProfile, machineProfileId, templeteId, networkProfiles, customProfile, dirContents, fileContents, extension, fileUploadTicket);
        }
        
        /// <summary>
        /// Keyed by MachineDetail objects, so the same Equals and GetHashCode caveat applies here
        /// and in EnumerateVMPerformanceInfo.
        /// </summary>
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.MachineDetail, ZenvoNor.Model.MachineProfile> EnumerateVMResourceInfo(ZenvoNor.ElementType type, System.Guid targetId) {
            return base.Channel.EnumerateVMResourceInfo(type, targetId);
        }
        
        public System.Collections.Generic.Dictionary<ZenvoNor.Model.MachineDetail, ZenvoNor.Model.MachineSummary> EnumerateVMPerformanceInfo(ZenvoNor.ElementType type, System.Guid targetId) {
            return base.Channel.EnumerateVMPerformanceInfo(type, targetId);
        }
        
        public ZenvoNor.UniversalConnector.VMSummary GetVMSummary(System.Guid machineId) {
            return base.Channel.GetVMSummary(machineId);
        }
        
        public ZenvoNor.Model.MachineProfile[] EnumerateAvailableMachineProfile(System.Guid groupId) {
            return base.Channel.EnumerateAvailableMachineProfile(groupId);
        }
        
        public ZenvoNor.Model.ServerGroup GetOrganizationGroup(System.Guid groupId) {
            return base.Channel.GetOrganizationGroup(groupId);
        }
        
        /// <summary>
        /// Reads a profile by ServerDefinition, while create, update and delete take a
        /// ServiceProfile and return nothing. To see the stored state after a change, call
        /// GetServiceProfile again.
        /// </summary>
        public ZenvoNor.Model.ServiceProfile GetServiceProfile(ZenvoNor.Model.ServerDefinition model) {
            return base.Channel.GetServiceProfile(model);
        }
        
        public void CreateServiceProfile(ZenvoNor.Model.ServiceProfile model) {
            base.Channel.CreateServiceProfile(model);
        }
        
        public void UpdateServiceProfile(ZenvoNor.Model.ServiceProfile model) {
            base.Channel.UpdateServiceProfile(model);
        }
        
        /// <summary>
        /// Passes the whole ServiceProfile object rather than an id; what identifies the profile to
        /// delete is decided by the service.
        /// </summary>
        public void DeleteServiceProfile(ZenvoNor.Model.ServiceProfile model) {
            base.Channel.DeleteServiceProfile(model);
        }
    }
