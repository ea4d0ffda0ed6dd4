/*
 * Declares the HTTP surface of a WCF web service. Each operation maps one verb and URI template to
 * a method, and the runtime binds path segments and query values to parameters by name and
 * deserializes a request body into the trailing req parameter. Resources are mostly read with GET,
 * removed by name with DELETE and created or updated with PUT. The POST operations under jobs/
 * each answer with a job detail. Where an operation returns object or a base type, its
 * ServiceKnownType list names the concrete versioned models the serializer accepts for that call,
 * and a catch-all operation takes requests that no other template claims.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using System.IO;
namespace ZenvoNor.WebConnector
{
    /// <summary>
    /// Only methods carrying OperationContract are exposed, and the WebGet or WebInvoke attribute
    /// on each decides which HTTP verb and URI shape reach it.
    /// </summary>
    [ServiceContract]
    public interface IWebConnectorServer
    {
        /// <summary>
        /// The fileId segment binds by name to the parameter. Path variables in a UriTemplate must
        /// be strings, so any parsing of the id happens in the implementation.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "files/{fileId}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Files.v20130406.FileList GetFileDetail(string fileId);

        /// <summary>
        /// Same template as GetFileDetail but with the DELETE verb, so the verb tells the two
        /// apart. A void result sends no response body even though JSON is declared.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "files/{fileId}", Method = "DELETE", ResponseFormat = WebMessageFormat.Json)]
        void DeleteFile(string fileId);

        /// <summary>
        /// Returning Stream hands raw bytes to the client without serialization, so no
        /// ResponseFormat applies. fileId comes from the path and filePath from the file query
        /// value: files/7/download?file=logs/a.txt gives fileId "7" and filePath "logs/a.txt".
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "files/{fileId}/download?file={filePath}")]
        Stream DownloadFile(string fileId, string filePath);

        /// <summary>
        /// With a Stream parameter and Bare body style, the whole request body arrives unparsed as
        /// req, and the other parameters must come from the URI. Template variables match parameter
        /// names case-insensitively, so {fileid} fills fileId.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "files?fileid={fileid}&file={filePath}", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Files.v20130406.FileList UploadFile(string fileId, string filePath, Stream req);

        /// <summary>
        /// Takes no parameters, so GET firewalls always returns the full list in one JSON response.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "firewalls", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Firewalls.v20130406.FirewallList EnumerateFirewall();

        /// <summary>
        /// {*group} is a wildcard that must end the template and captures the rest of the path
        /// including slashes, so DELETE groups/a/b passes group = "a/b".
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "groups/{*group}", Method = "DELETE", ResponseFormat = WebMessageFormat.Json)]
        void DeleteGroup(string group);

        /// <summary>
        /// The bare groups path has its own operation, apart from the wildcard templates below. The
        /// implementation may return either listed versioned GroupDetail; a runtime type that is
        /// neither declared nor listed fails when the response is serialized.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Groups.v20120304.GroupDetail))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Groups.v20130406.GroupDetail))]
        [WebGet(UriTemplate = "groups", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Groups.GroupDetail GetGroupDetailTop();

        /// <summary>
        /// Shares the groups/{*group} template with DeleteGroup and UpdateOrCreateGroup, and the
        /// verb selects among the three. The known-type list is repeated on each operation because
        /// ServiceKnownType on a method applies only to that operation.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Groups.v20120304.GroupDetail))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Groups.v20130406.GroupDetail))]
        [WebGet(UriTemplate = "groups/{*group}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Groups.GroupDetail GetGroupDetail(string group);

        /// <summary>
        /// PUT takes the group path from the URI and deserializes the body into the v20130406
        /// request model. The reply can be either versioned GroupDetail listed above.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Groups.v20120304.GroupDetail))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Groups.v20130406.GroupDetail))]
        [WebInvoke(UriTemplate = "groups/{*group}", Method = "PUT", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Groups.GroupDetail UpdateOrCreateGroup(string group, ZenvoNor.WebConnector.Models.Requests.Groups.v20130406.UpdateOrCreateGroup req);

        /// <summary>
        /// The declared result is the v20121020 base, and the three listed versions, including that
        /// namespace's own HostSystemDetail, are the runtime types the serializer accepts here.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.HostSystems.v20121020.HostSystemDetail))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.HostSystems.v20131013.HostSystemDetail))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.HostSystems.v20140410.HostSystemDetail))]
        [WebGet(UriTemplate = "hostsystems/{*hostSystem}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.HostSystems.v20121020.HostSystemDetailBase GetHostSystem(string hostSystem);

        /// <summary>
        /// Five known types, four versioned plus the unversioned HostDetail, may back the
        /// HostDetailBase result. The wildcard lets a host name span several path segments.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Hosts.v20130406.HostDetail))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013.HostDetail))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Hosts.v20140410.HostDetail))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Hosts.v20151201.HostDetail))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Hosts.HostDetail))]
        [WebGet(UriTemplate = "hosts/{*host}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Hosts.HostDetailBase GetHostDetail(string host);

        /// <summary>
        /// The q query value is passed on as one raw string, and its syntax is left to the
        /// implementation.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "hosts?q={query}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013.HostSearchResultList SearchHostDetail(string query);

        /// <summary>
        /// WebInvoke without a Method defaults to POST, as do the other jobs/ actions that omit it.
        /// The body is deserialized into the v20151201 request model.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/applyplacementrestriction", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail ApplyPlacementRestriction(ZenvoNor.WebConnector.Models.Requests.Jobs.v20151201.ApplyPlacementRestriction req);

        /// <summary>
        /// Request models come from several version namespaces chosen per operation; this one and
        /// the disk-volume operations below use v20141225.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/reconfiguresystem", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail ReconfigureSystem(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.ReconfigureSystem req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/assigndiskvolume", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail AssignDiskVolume(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.AssignDiskVolume req);

        /// <summary>
        /// Same jobs/{jobId} template as GetJobDetail. DELETE selects cancellation, and the job's
        /// detail is returned rather than an empty body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/{jobId}", Method = "DELETE", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail CancelJob(string jobId);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/creatediskvolume", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail CreateDiskVolume(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.CreateDiskVolume req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/releasediskvolume", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail ReleaseDiskVolume(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.ReleaseDiskVolume req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/updatediskvolume", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail UpdateDiskVolume(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.UpdateDiskVolume req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/deletediskvolume", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail DeleteDiskVolume(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.DeleteDiskVolume req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/clonehost", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail CloneHost(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.CloneHost req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/createhost", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail CreateHost(ZenvoNor.WebConnector.Models.Requests.Jobs.v20151201.CreateHost req);

        /// <summary>
        /// Here POST is stated explicitly, which behaves the same as the default. The request model
        /// comes from the unversioned Jobs namespace.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/createsnapshot", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail CreateSnapshot(ZenvoNor.WebConnector.Models.Requests.Jobs.CreateSnapshot req);

        /// <summary>
        /// Hosts and snapshots are removed through POST job actions rather than the DELETE verb,
        /// and the call answers with a JobDetail instead of nothing.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/deletehost", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail DeleteHost(ZenvoNor.WebConnector.Models.Requests.Jobs.DeleteHost req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/deletesnapshot", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail DeleteSnapshot(ZenvoNor.WebConnector.Models.Requests.Jobs.DeleteSnapshot req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/deploysoftware", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail DeploySoftware(ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410.DeploySoftware req);

        /// <summary>
        /// Every literal jobs/ segment such as createhost belongs to a POST template. A GET on
        /// jobs/createhost therefore matches only this template and arrives with jobId
        /// "createhost".
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "jobs/{jobId}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail GetJobDetail(string jobId);

        /// <summary>
        /// Startup, shutdown, reboot, suspend and power-off share the PowerControlHost request
        /// model; only the last template segment picks the action.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/startup", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail StartupHost(ZenvoNor.WebConnector.Models.Requests.Jobs.PowerControlHost req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/shutdown", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail ShutdownHost(ZenvoNor.WebConnector.Models.Requests.Jobs.PowerControlHost req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/reboot", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail RebootHost(ZenvoNor.WebConnector.Models.Requests.Jobs.PowerControlHost req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/suspend", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail SuspendHost(ZenvoNor.WebConnector.Models.Requests.Jobs.PowerControlHost req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/poweroff", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail PowerOffHost(ZenvoNor.WebConnector.Models.Requests.Jobs.PowerControlHost req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/revertsnapshot", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail RevertSnapshot(ZenvoNor.WebConnector.Models.Requests.Jobs.RevertSnapshot req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/reconfigurehost", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail ReconfigureHost(ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410.ReconfigureHost req);

        /// <summary>
        /// CreateTemplate takes a v20140410 request model while DeleteTemplate below takes a
        /// v20121020 one.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/createtemplate", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail CreateTemplate(ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410.CreateTemplate req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/deletetemplate", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail DeleteTemplate(ZenvoNor.WebConnector.Models.Requests.Jobs.v20121020.DeleteTemplate req);

        /// <summary>
        /// All ids arrive in the single id query value as one string, and splitting them is up to
        /// the implementation. The path differs from jobs/{jobId}, so jobs?id=... never binds to
        /// GetJobDetail.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "jobs?id={jobIds}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.v20130406.JobDetailList EnumerateJobDetailByIds(string jobIds);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/importhost", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail ImportHost(ZenvoNor.WebConnector.Models.Requests.Jobs.v20151201.ImportHost req);

        /// <summary>
        /// ExportJobDetail is registered so the implementation can return it through the declared
        /// JobDetail; no other jobs/ operation lists a known type.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Jobs.v20130406.ExportJobDetail))]
        [WebInvoke(UriTemplate = "jobs/exporthost", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail ExportHost(ZenvoNor.WebConnector.Models.Requests.Jobs.v20130406.ExportHost req);

        /// <summary>
        /// Create, delete and update of a port group share one v20131013 request model; the
        /// template segment alone decides the action.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/createportgroup", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail CreatePortGroup(ZenvoNor.WebConnector.Models.Requests.Jobs.v20131013.PortGroup req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/deleteportgroup", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail DeletePortGroup(ZenvoNor.WebConnector.Models.Requests.Jobs.v20131013.PortGroup req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/updateportgroup", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail UpdatePortGroup(ZenvoNor.WebConnector.Models.Requests.Jobs.v20131013.PortGroup req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/movehost", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail MoveHost(ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410.MoveHost req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/evacuatehost", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail EvacuateHost(ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410.EvacuateHost req);

        [OperationContract]
        [WebInvoke(UriTemplate = "jobs/collect", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Jobs.JobDetail Collect(ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410.Collect req);

        /// <summary>
        /// Load balancer and group are two single segments, unlike the wildcard group templates, so
        /// a path with an extra segment does not match here.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "loadbalancers/{loadBalancer}/{loadBalancerGroup}", Method = "DELETE", ResponseFormat = WebMessageFormat.Json)]
        void DeleteLoadBalancerGroup(string loadBalancer, string loadBalancerGroup);

        [OperationContract]
        [WebGet(UriTemplate = "loadbalancers", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304.LoadBalancerList EnumerateLoadBalancer();

        /// <summary>
        /// The template says {loadbalancer} and the parameter loadBalancer. Binding ignores case,
        /// so the value still arrives.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "loadbalancers/{loadbalancer}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304.LoadBalancerGroupList EnumerateLoadBalancerGroup(string loadBalancer);

        [OperationContract]
        [WebGet(UriTemplate = "loadbalancers/{loadBalancer}/{loadBalancerGroup}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304.LoadBalancerGroup GetLoadBalancerGroup(string loadBalancer, string loadBalancerGroup);

        /// <summary>
        /// PUT with both names in the path and a v20120304 body; the reply is the group as a
        /// v20120304 model.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "loadbalancers/{loadBalancer}/{loadBalancerGroup}", Method = "PUT", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304.LoadBalancerGroup UpdateOrCreateLoadBalancerGroup(string loadBalancer, string loadBalancerGroup, ZenvoNor.WebConnector.Models.Requests.LoadBalancers.v20120304.UpdateOrCreateLoadBalancerGroup req);

        [OperationContract]
        [WebInvoke(UriTemplate = "logicalnetworks/{logicalNetwork}", Method = "DELETE", ResponseFormat = WebMessageFormat.Json)]
        void DeleteLogicalNetwork(string logicalNetwork);

        /// <summary>
        /// Declared as object, so the serializer can only write one of the five listed
        /// LogicalNetworkList versions; returning any other type fails at serialization time.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20140410.LogicalNetworkList))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304.LogicalNetworkList))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20131013.LogicalNetworkList))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020.LogicalNetworkList))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20130406.LogicalNetworkList))]
        [WebGet(UriTemplate = "logicalnetworks", ResponseFormat = WebMessageFormat.Json)]
        object EnumerateLogicalNetwork();

        /// <summary>
        /// The same five versions as the list are registered, here as single LogicalNetwork types
        /// behind an object result.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20140410.LogicalNetwork))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304.LogicalNetwork))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020.LogicalNetwork))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20131013.LogicalNetwork))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20130406.LogicalNetwork))]
        [WebGet(UriTemplate = "logicalnetworks/{logicalNetwork}", ResponseFormat = WebMessageFormat.Json)]
        object GetLogicalNetwork(string logicalNetwork);

        /// <summary>
        /// The firewall query value reaches firewallAction as a raw string. The result is the
        /// v20121020 base, and only four versions are registered for this operation: v20120304 is
        /// listed for GetLogicalNetwork but not here.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20140410.LogicalNetwork))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020.LogicalNetwork))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20131013.LogicalNetwork))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20130406.LogicalNetwork))]
        [WebInvoke(UriTemplate = "logicalnetworks/{logicalNetwork}?firewall={firewallAction}", Method = "PUT", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020.LogicalNetworkBase UpdateOrCreateLogicalNetwork(string logicalNetwork, string firewallAction, ZenvoNor.WebConnector.Models.Requests.LogicalNetworks.v20140410.UpdateOrCreateLogicalNetwork req);

        /// <summary>
        /// Reads performance data through POST, taking its query in the request body as a
        /// GetPerformanceData model rather than in the URI.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "monitoring", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Monitoring.PerformanceDataList GetPerformanceData(ZenvoNor.WebConnector.Models.Requests.Monitoring.GetPerformanceData req);

        /// <summary>
        /// The * path matches any URI and Method * matches any verb. The dispatcher prefers
        /// templates and verbs that match exactly, so a request fitting no other operation lands
        /// here instead of the framework's default not-found or method-not-allowed reply.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "*", Method = "*", ResponseFormat = WebMessageFormat.Json)]
        void MethodNotAllowed();

        /// <summary>
        /// Every filter is a query value. group, source, target and their types bind as strings,
        /// while all is converted to bool, so a value that does not parse as a boolean is rejected
        /// before the method runs.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "placementrestrictions?group={group}&source={source}&sourcetype={sourceType}&target={target}&targettype={targetType}&all={deleteAll}", Method = "DELETE", ResponseFormat = WebMessageFormat.Json)]
        void DeletePlacementRestriction(string group, string source, string sourceType, string target, string targetType, bool deleteAll);

        /// <summary>
        /// Listing is scoped by the group query value. The same placementrestrictions path creates
        /// or updates with POST and removes with DELETE.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "placementrestrictions?group={group}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201.PlacementRestrictionList EnumeratePlacementRestriction(string group);

        [OperationContract]
        [WebInvoke(UriTemplate = "placementrestrictions", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201.PlacementRestriction UpdateOrCreatePlacementRestriction(ZenvoNor.WebConnector.Models.Requests.PlacementRestrictions.v20151201.UpdateOrCreatePlacementRestriction req);

        /// <summary>
        /// The wildcard lets a nested pool be addressed as one value, so DELETE
        /// resourcepools/root/sub passes resourcePool = "root/sub".
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "resourcepools/{*resourcePool}", Method = "DELETE", ResponseFormat = WebMessageFormat.Json)]
        void DeleteResourcePool(string resourcePool);

        /// <summary>
        /// The object result must be one of two lists, the unversioned ResourcePoolList or the
        /// v20141225 one.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.ResourcePools.ResourcePoolList))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225.ResourcePoolList))]
        [WebGet(UriTemplate = "resourcepools", ResponseFormat = WebMessageFormat.Json)]
        object EnumerateResourcePool();

        /// <summary>
        /// The GET wildcard names its parameter path. Three compound types are registered behind
        /// the declared ResourcePoolCompound.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20121020.ResourcePoolCompound))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20140410.ResourcePoolCompound))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225.ResourcePoolCompoundDetail))]
        [WebGet(UriTemplate = "resourcepools/{*path}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.ResourcePools.ResourcePoolCompound GetResourcePool(string path);

        /// <summary>
        /// Same path as EnumerateResourcePool with a group query variable added, and the same two
        /// known list types.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.ResourcePools.ResourcePoolList))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225.ResourcePoolList))]
        [WebGet(UriTemplate = "resourcepools?group={group}", ResponseFormat = WebMessageFormat.Json)]
        object EnumerateResourcePoolByGroup(string group);

        /// <summary>
        /// PUT templates are split by depth: two single segments here for a sub-pool and one in
        /// UpdateOrCreateResourcePool, while GET and DELETE accept any depth. A PUT on
        /// resourcepools/a/b/c matches neither and falls through to MethodNotAllowed.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "resourcepools/{rootPool}/{subPool}", Method = "PUT", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225.ResourcePoolCompoundDetail UpdateOrCreateSubResourcePool(string rootPool, string subPool, ZenvoNor.WebConnector.Models.Requests.ResourcePools.v20141225.UpdateOrCreateSubResourcePool req);

        [OperationContract]
        [WebInvoke(UriTemplate = "resourcepools/{rootPool}", Method = "PUT", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225.ResourcePoolCompoundDetail UpdateOrCreateResourcePool(string rootPool, ZenvoNor.WebConnector.Models.Requests.ResourcePools.v20141225.UpdateOrCreateResourcePool req);

        /// <summary>
        /// restrictionGroup comes from the path and group from the query; a GET on the same
        /// template reads the restriction group instead.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "restrictiongroups/{restrictionGroup}?group={group}", Method = "DELETE", ResponseFormat = WebMessageFormat.Json)]
        void DeleteRestrictionGroup(string restrictionGroup, string group);

        [OperationContract]
        [WebGet(UriTemplate = "restrictiongroups/{restrictionGroup}?group={group}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201.RestrictionGroup GetRestrictionGroup(string restrictionGroup, string group);

        [OperationContract]
        [WebGet(UriTemplate = "restrictiongroups?group={group}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201.RestrictionGroupList EnumerateRestrictionGroup(string group);

        /// <summary>
        /// Unlike the GET and DELETE templates, this PUT carries no group query value; the path
        /// name and body are all it receives.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "restrictiongroups/{restrictionGroup}", Method = "PUT", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201.RestrictionGroup UpdateOrCreateRestrictionGroup(string restrictionGroup, ZenvoNor.WebConnector.Models.Requests.RestrictionGroups.v20151201.UpdateOrCreateRestrictionGroup req);

        /// <summary>
        /// Lists without filters; GetSoftware narrows to one entry by name.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "softwares", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410.SoftwareList EnumerateSoftware();

        /// <summary>
        /// software is a path segment and dpm a query value, and both are passed as strings.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "softwares/{software}?dpm={dpm}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410.Software GetSoftware(string software, string dpm);

        /// <summary>
        /// Storage pools are keyed by disk array and pool in the path plus a serialNumber query
        /// value. The request uses the v20141225 model and the reply the v20130406 StoragePool.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "storagepools/{diskArray}/{storagePool}?serialNumber={serialNumber}", Method = "PUT", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Storages.v20130406.StoragePool UpdateStoragePoolProperty(string diskArray, string storagePool, string serialNumber, ZenvoNor.WebConnector.Models.Requests.Storages.v20141225.UpdateStoragePoolProperty req);

        /// <summary>
        /// Attribute order does not matter: WebGet comes before the known types here and after them
        /// elsewhere. The object result must be one of the two TemplateList versions.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "templates", ResponseFormat = WebMessageFormat.Json)]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Softwares.v20121020.TemplateList))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410.TemplateList))]
        object EnumerateTemplate();

        /// <summary>
        /// Registers the same three versions, as lists, that GetHostSystem registers as details.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.HostSystems.v20121020.HostSystemList))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.HostSystems.v20131013.HostSystemList))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.HostSystems.v20140410.HostSystemList))]
        [WebGet(UriTemplate = "hostsystems", ResponseFormat = WebMessageFormat.Json)]
        object EnumerateHostSystem();

        /// <summary>
        /// The template name is in the path, while image and hostSystem come from the query. The
        /// result is the v20121020 base with two detail versions registered.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Softwares.v20121020.TemplateDetail))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410.TemplateDetail))]
        [WebGet(UriTemplate = "templates/{template}?image={image}&hostsystem={hostSystem}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Softwares.v20121020.TemplateDetailBase GetTemplate(string template, string image, string hostSystem);

        /// <summary>
        /// Lists disk arrays; the volume and pool operations below address one by its name in the
        /// path plus a serialNumber query value.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "diskarrays", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Storages.v20130406.DiskArrayList EnumerateDiskArray();

        /// <summary>
        /// Returns one of two DiskVolumeList versions through object, addressed by disk array in
        /// the path and serial number in the query.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Storages.v20130406.DiskVolumeList))]
        [ServiceKnownType(typeof(ZenvoNor.WebConnector.Models.Responses.Storages.v20141225.DiskVolumeList))]
        [WebGet(UriTemplate = "diskvolumes/{diskArray}?serialNumber={serialNumber}", ResponseFormat = WebMessageFormat.Json)]
        object EnumerateDiskVolume(string diskArray, string serialNumber);

        /// <summary>
        /// Volume property updates take and return v20141225 models, with the array and volume in
        /// the path and the serial number in the query.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "diskvolumes/{diskArray}/{diskVolume}?serialNumber={serialNumber}", Method = "PUT", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Storages.v20141225.DiskVolume UpdateDiskVolumeProperty(string diskArray, string diskVolume, string serialNumber, ZenvoNor.WebConnector.Models.Requests.Storages.v20141225.UpdateDiskVolumeProperty req);

        /// <summary>
        /// Lists the pools of one disk array as a v20130406 StoragePoolList, the same version whose
        /// StoragePool UpdateStoragePoolProperty returns.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "storagepools/{diskArray}?serialNumber={serialNumber}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Storages.v20130406.StoragePoolList EnumerateStoragePool(string diskArray, string serialNumber);

        /// <summary>
        /// Answers with a raw Stream. host is a path wildcard and so a string, while width, height
        /// and refresh are query values converted to int, int and bool:
        /// console/screenshots/h1?width=640&amp;height=480&amp;refresh=true yields "h1", 640, 480
        /// and true. A non-numeric width fails conversion before the method runs.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "console/screenshots/{*host}?width={width}&height={height}&refresh={refresh}")]
        Stream GetConsoleScreenshot(string host, int width, int height, bool refresh);

        /// <summary>
        /// host, software and dpm all come from the query string as strings. Unlike GetSoftware,
        /// the software name here is a query filter rather than a path segment.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "deployhistory?host={host}&software={software}&dpm={dpm}", ResponseFormat = WebMessageFormat.Json)]
        ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410.DeployHistoryList EnumerateDeployHistoryByHost(string host, string software, string dpm);
    }
}
