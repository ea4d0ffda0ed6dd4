using Caltetix.UniversalConnectorService;
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public partial class UniversalConnectorServerClient : System.ServiceModel.ClientBase<IUniversalConnectorServer>, IUniversalConnectorServer {
    
    public ZenvoNor.Model.CustomProperty[] EnumerateCustomPropertyByType(System.Guid targetId, ZenvoNor.CustomPropertyType type) {
        return base.Channel.EnumerateCustomPropertyByType(targetId, type);
    }
    
    public ZenvoNor.Model.CustomProperty[] EnumerateCustomPropertyOfVirtualMachine(System.Guid vmId) {
        return base.Channel.EnumerateCustomPropertyOfVirtualMachine(vmId);
    }
    
    public void UpdateCustomProperty(ZenvoNor.Model.CustomProperty[] customPropertyList) {
        base.Channel.UpdateCustomProperty(customPropertyList);
    }
    
    public void CreateDependencySetting(ZenvoNor.Model.DependencySetting dependencySetting) {
        base.Channel.CreateDependencySetting(dependencySetting);
    }
    
    public void DeleteDependencySetting(System.Guid[] dependencySettingIds) {
        base.Channel.DeleteDependencySetting(dependencySettingIds);
    }
    
    public void UpdateDependencySetting(ZenvoNor.Model.DependencySetting dependencySetting) {
        base.Channel.UpdateDependencySetting(dependencySetting);
    }
    
    public ZenvoNor.Model.DependencySetting GetDependencySetting(System.Guid dependencySettingId) {
        return base.Channel.GetDependencySetting(dependencySettingId);
    }
    
    public ZenvoNor.Model.DependencySetting[] EnumerateDependencySetting() {
        return base.Channel.EnumerateDependencySetting();
    }
    
    public void CreateServerDependency(ZenvoNor.Model.ServerDependency[] serverDependencies) {
        base.Channel.CreateServerDependency(serverDependencies);
    }
    
    public void DeleteServerDependency(System.Guid[] serverDependencyIds) {
        base.Channel.DeleteServerDependency(serverDependencyIds);
    }
    
    public ZenvoNor.Model.ServerDependency[] EnumerateServerDependency(System.Guid dependencySettingId) {
        return base.Channel.EnumerateServerDependency(dependencySettingId);
    }
    
    public ZenvoNor.Model.EventHistory[] EnumerateEventHistory(System.DateTime baseDate, int index, ZenvoNor.Model.EventFilter[] filterList, System.Guid[] identifierList) {
        return base.Channel.EnumerateEventHistory(baseDate, index, filterList, identifierList);
    }
    
    public ZenvoNor.Model.EventAction[] EnumerateEventActionByEventHistoryId(System.Guid eventHistoryIdentifier) {
        return base.Channel.EnumerateEventActionByEventHistoryId(eventHistoryIdentifier);
    }
    
    public ZenvoNor.Model.ManagementLogHistory[] EnumerateLogHistoryByEventNumber(ZenvoNor.EventHistoryLevel level, string eventNumber) {
        return base.Channel.EnumerateLogHistoryByEventNumber(level, eventNumber);
    }
    
    public ZenvoNor.Model.ManagementLogHistory[] EnumerateLogHistoryByJobNumber(ZenvoNor.EventHistoryLevel level, System.Collections.Generic.KeyValuePair<int, int>[] jobNumber) {
        return base.Channel.EnumerateLogHistoryByJobNumber(level, jobNumber);
    }
    
    public void UpdateEventConfirmed(System.Collections.Generic.KeyValuePair<System.Guid, bool>[] confirmed) {
        base.Channel.UpdateEventConfirmed(confirmed);
    }
    
    public ZenvoNor.Model.EventHistory GetEventHistoryByEventNumber(string eventNumber) {
        return base.Channel.GetEventHistoryByEventNumber(eventNumber);
    }
    
    public ZenvoNor.Model.ManagementLogHistory[] EnumerateLogHistoryByModel(System.Guid identifier, string name, ZenvoNor.ElementType type, System.Guid baseId, bool periodFlag, int maxCount, ZenvoNor.EventHistoryLevel level) {
        return base.Channel.EnumerateLogHistoryByModel(identifier, name, type, baseId, periodFlag, maxCount, level);
    }
    
    public ZenvoNor.UniversalConnector.JobDetail[] EnumerateJobHistoryByModel(System.Guid identifier, string name, ZenvoNor.ElementType type, System.Guid baseId, bool periodFlag, int maxCount) {
        return base.Channel.EnumerateJobHistoryByModel(identifier, name, type, baseId, periodFlag, maxCount);
    }
    
    public System.Collections.Generic.Dictionary<ZenvoNor.UniversalConnector.EventInfo,ZenvoNor.DisableEventType> EnumerateDisableEvents() {
        return base.Channel.EnumerateDisableEvents();
    }
    
    public void UpdateDisableEvent(ZenvoNor.UniversalConnector.EventInfo[] providerEventList, ZenvoNor.DisableEventType type) {
        base.Channel.UpdateDisableEvent(providerEventList, type);
    }
    
    public void UpdateDisableEventByNumber(string[] eventNumberList, ZenvoNor.DisableEventType type) {
        base.Channel.UpdateDisableEventByNumber(eventNumberList, type);
    }
    
    public void DeleteDisableEvent(ZenvoNor.UniversalConnector.EventInfo[] providerEventList) {
        base.Channel.DeleteDisableEvent(providerEventList);
    }
    
    public System.Collections.Generic.Dictionary<System.Guid,ZenvoNor.Model.EventHistory[]> EnumerateStatusErrorEventByTargetId(System.Guid[] targetIds, ZenvoNor.StatusType statusType) {
        return base.Channel.EnumerateStatusErrorEventByTargetId(targetIds, statusType);
    }
    
    public ZenvoNor.UniversalConnector.LatestJobInformation EnumerateLatestJob(System.TimeSpan interval, int count, System.Nullable<System.DateTime> jobUpdateDate, System.Nullable<System.DateTime> actionUpdateDate) {
        return base.Channel.EnumerateLatestJob(interval, count, jobUpdateDate, actionUpdateDate);
    }
}
