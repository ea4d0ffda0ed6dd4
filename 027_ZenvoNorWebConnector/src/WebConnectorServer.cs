using System;
using System.IO;
using Caltetix.Nwp;
using Caltetix.Nwp.Logger;
using ZenvoNor.Common;
using ZenvoNor.Common.Logging;
using ZenvoNor.WebConnector.Api.Console.Screenshots;
using ZenvoNor.WebConnector.Api.Console.Web;
using ZenvoNor.WebConnector.Api.DeployHistories;
using ZenvoNor.WebConnector.Api.DiskArrays;
using ZenvoNor.WebConnector.Api.DiskVolumes;
using ZenvoNor.WebConnector.Api.Files;
using ZenvoNor.WebConnector.Api.Firewalls;
using ZenvoNor.WebConnector.Api.Groups;
using ZenvoNor.WebConnector.Api.HostSystems;
using ZenvoNor.WebConnector.Api.Hosts;
using ZenvoNor.WebConnector.Api.Jobs;
using ZenvoNor.WebConnector.Api.LoadBalancers;
using ZenvoNor.WebConnector.Api.LogicalNetworks;
using ZenvoNor.WebConnector.Api.Monitoring;
using ZenvoNor.WebConnector.Api.OptimalPlacement;
using ZenvoNor.WebConnector.Api.PlacementRestrictions;
using ZenvoNor.WebConnector.Api.ResourcePools;
using ZenvoNor.WebConnector.Api.RestrictionGroups;
using ZenvoNor.WebConnector.Api.Softwares;
using ZenvoNor.WebConnector.Api.StoragePools;
using ZenvoNor.WebConnector.Api.Templates;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Groups.v20130406;
using ZenvoNor.WebConnector.Models.Requests.Jobs;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20121020;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20130406;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20131013;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20151201;
using ZenvoNor.WebConnector.Models.Requests.LoadBalancers.v20120304;
using ZenvoNor.WebConnector.Models.Requests.LogicalNetworks.v20140410;
using ZenvoNor.WebConnector.Models.Requests.Monitoring;
using ZenvoNor.WebConnector.Models.Requests.PlacementRestrictions.v20151201;
using ZenvoNor.WebConnector.Models.Requests.ResourcePools.v20141225;
using ZenvoNor.WebConnector.Models.Requests.RestrictionGroups.v20151201;
using ZenvoNor.WebConnector.Models.Requests.Storages.v20141225;
using ZenvoNor.WebConnector.Models.Responses.Console;
using ZenvoNor.WebConnector.Models.Responses.Configuration;
using ZenvoNor.WebConnector.Models.Responses.DeployHistories.v20140410;
using ZenvoNor.WebConnector.Models.Responses.Files.v20130406;
using ZenvoNor.WebConnector.Models.Responses.Firewalls.v20130406;
using ZenvoNor.WebConnector.Models.Responses.Gdms.v20151201;
using ZenvoNor.WebConnector.Models.Responses.Groups;
using ZenvoNor.WebConnector.Models.Responses.HostSystems.v20121020;
using ZenvoNor.WebConnector.Models.Responses.Hosts;
using ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013;
using ZenvoNor.WebConnector.Models.Responses.Jobs;
using ZenvoNor.WebConnector.Models.Responses.Jobs.v20130406;
using ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304;
using ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020;
using ZenvoNor.WebConnector.Models.Responses.Monitoring;
using ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201;
using ZenvoNor.WebConnector.Models.Responses.ResourcePools;
using ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225;
using ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201;
using ZenvoNor.WebConnector.Models.Responses.Softwares.v20121020;
using ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410;
using ZenvoNor.WebConnector.Models.Responses.Storages.v20130406;
using ZenvoNor.WebConnector.Models.Responses.Storages.v20141225;
using ZenvoNor.WebConnector.Models.Responses.Templates.v20121020;
using ZenvoNor.WebConnector.Supports;
using ZenvoNor.WebConnector.Api.Folders;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.ApplicationProfiles;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.SystemProfiles;
using ZenvoNor.WebConnector.Models.Responses.HostSystems.v20141225;
using ZenvoNor.WebConnector.Models.Responses.Web;
using ZenvoNor.WebConnector.Models.Responses.Jobs.v20141225;
using ZenvoNor.WebConnector.Models.Responses.Storages.v20150402;
using ZenvoNor.WebConnector.Models.Responses.Templates.v20150616;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20150616;
using ZenvoNor.WebConnector.Api.Configuration;
using ZenvoNor.WebConnector.Api.Management;
using ZenvoNor.WebConnector.Models.Requests.Gdms.v20151201;
using ZenvoNor.WebConnector.Api.Gdms;

namespace ZenvoNor.WebConnector
{
    using System.ServiceModel;

    /// <summary>
    /// Each public operation forwards its arguments unchanged to a handler built by
    /// WebOperationFactory and returns whatever that handler's Invoke yields. The pattern is a Type
    /// array followed by a value array of the same length and order. If a parameter is added or
    /// reordered in one array but not the other, the two no longer line up.
    /// </summary>
    public class WebConnectorServer : IWebConnectorServer
    {
        #region Web API

        /// <summary>
        /// Gets the console screenshot.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="refresh">if set to <c>true</c> [refresh].</param>
        /// <returns>Screenshot.</returns>
        public Stream GetConsoleScreenshot(string host, int width, int height, bool refresh)
        {
            // The types are listed explicitly rather than read from the values, because a null
            // argument such as a missing host has no runtime type to read. The int and bool
            // entries are boxed into the object array.
            return
                WebOperationFactory
                    .Create<Api.Console.Screenshots.GetConsoleScreenshot>(
                        new[] { typeof(string), typeof(int), typeof(int), typeof(bool) },
                        new object[] { host, width, height, refresh })
                    .Invoke();
        }

        /// <summary>
        /// Searches the deployment history of the software deployed to the host.
        /// </summary>
        /// <param name="host">The host id.</param>
        /// <param name="software">The software property set id.</param>
        /// <param name="dpm">The DPM id.</param>
        /// <returns>DeployHistoryList.</returns>
        public Models.Responses.Softwares.v20140410.DeployHistoryList EnumerateDeployHistoryByHost(string host, string software, string dpm)
        {
            // The host, software and dpm ids are forwarded in this order, and all three are
            // strings.
            return WebOperationFactory
                .Create<Api.DeployHistories.EnumerateDeployHistoryByHost>(
                    new[] { typeof(string), typeof(string), typeof(string) },
                    new object[] { host, software, dpm })
                .Invoke();
        }

        /// <summary>
        /// Updates the disk volume property.
        /// </summary>
        /// <param name="diskArray">The disk array.</param>
        /// <param name="diskVolume">The disk volume.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="req">The req.</param>
        /// <returns>DiskVolume.</returns>
        public Models.Responses.Storages.v20141225.DiskVolume UpdateDiskVolumeProperty(string diskArray, string diskVolume, string serialNumber,
            Models.Requests.Storages.v20141225.UpdateDiskVolumeProperty req)
        {
            // The serial number is third, after the array and volume ids. All three are strings,
            // so a wrong order still passes type matching.
            return WebOperationFactory
                .Create<Api.DiskVolumes.UpdateDiskVolumeProperty>(
                    new[] { typeof(string), typeof(string), typeof(string),
                        typeof(Models.Requests.Storages.v20141225.UpdateDiskVolumeProperty) },
                    new object[] { diskArray, diskVolume, serialNumber, req })
                .Invoke();
        }

        /// <summary>
        /// Deletes the file.
        /// </summary>
        /// <param name="fileId">The file id.</param>
        public void DeleteFile(string fileId)
        {
            WebOperationFactory.Create<Api.Files.DeleteFile>(new[] { typeof(string) }, new object[] { fileId }).Invoke();
        }

        /// <summary>
        /// Downloads the file.
        /// </summary>
        /// <param name="fileId">The file id.</param>
        /// <param name="filePath">The file path.</param>
        /// <returns>HTTP response.</returns>
        [OperationBehavior(AutoDisposeParameters=true)]
        public Stream DownloadFile(string fileId, string filePath)
        {
            // AutoDisposeParameters tells WCF to dispose any disposable operation parameters once
            // the call completes. The returned Stream is the response body, which WCF writes out
            // after this method returns.
            return WebOperationFactory.Create<Api.Files.DownloadFile>(new[] { typeof(string), typeof(string) },
                new object[] { fileId, filePath }).Invoke();
        }

        /// <summary>
        /// Gets the file detail.
        /// </summary>
        /// <param name="fileId">The file id.</param>
        /// <returns>FileList.</returns>
        public FileList GetFileDetail(string fileId)
        {
            return WebOperationFactory.Create<Api.Files.GetFileDetail>(new[] { typeof(string) }, new object[] { fileId }).Invoke();
        }

        /// <summary>
        /// Uploads the file.
        /// </summary>
        /// <param name="fileId">The file id.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="req">The req.</param>
        /// <returns>FileList.</returns>
        public FileList UploadFile(string fileId, string filePath, Stream req)
        {
            // The request body arrives as a Stream and is passed to the handler as is, so the
            // handler is the only reader of the upload content.
            return WebOperationFactory.Create<Api.Files.UploadFile>(new[] { typeof(string), typeof(string), typeof(Stream) },
                    new object[] { fileId, filePath, req })
                .Invoke();
        }

        /// <summary>
        /// Enumerates the firewall.
        /// </summary>
        /// <returns>FirewallList.</returns>
        public FirewallList EnumerateFirewall()
        {
            return WebOperationFactory.Create<Api.Firewalls.EnumerateFirewall>().Invoke();
        }

        /// <summary>
        /// Deletes the group.
        /// </summary>
        /// <param name="group">The group.</param>
        public void DeleteGroup(string group)
        {
            WebOperationFactory.Create<Api.Groups.DeleteGroup>(new[] { typeof(string) }, new object[] { group }).Invoke();
        }

        /// <summary>
        /// Gets group detail of the host owner group.
        /// </summary>
        /// <returns>GroupDetail.</returns>
        public GroupDetail GetGroupDetailTop()
        {
            // This uses the same handler type as GetGroupDetail but with no arguments, so the
            // handler is built without a group id.
            return WebOperationFactory.Create<Api.Groups.GetGroupDetail>().Invoke();
        }

        /// <summary>
        /// Gets the group detail.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>GroupDetail.</returns>
        public GroupDetail GetGroupDetail(string group)
        {
            // The group id is passed on as received, and a null or empty value is not checked
            // here.
            return WebOperationFactory.Create<Api.Groups.GetGroupDetail>(new[] { typeof(string) }, new object[] { group }).Invoke();
        }

        /// <summary>
        /// Updates the or create group.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="req">The req.</param>
        /// <returns>GroupDetail.</returns>
        public GroupDetail UpdateOrCreateGroup(string group, Models.Requests.Groups.v20130406.UpdateOrCreateGroup req)
        {
            return WebOperationFactory.
                Create<Api.Groups.UpdateOrCreateGroup>(
                    new[] { typeof(string), typeof(Models.Requests.Groups.v20130406.UpdateOrCreateGroup) },
                    new object[] { group, req })
                .Invoke();
        }

        /// <summary>
        /// Gets the host system.
        /// </summary>
        /// <param name="hostSystem">The hostSystem.</param>
        /// <returns>HostSystemDetailBase.</returns>
        public Models.Responses.HostSystems.v20121020.HostSystemDetailBase GetHostSystem(string hostSystem)
        {
            return WebOperationFactory.Create<Api.HostSystems.GetHostSystem>(new[] { typeof(string) }, new object[] { hostSystem }).Invoke();
        }

        /// <summary>
        /// Gets the host detail.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <returns>HostDetailBase.</returns>
        public HostDetailBase GetHostDetail(string host)
        {
            return WebOperationFactory.Create<Api.Hosts.GetHostDetail>(new[] { typeof(string) }, new object[] { host }).Invoke();
        }

        /// <summary>
        /// Searches the host detail.
        /// </summary>
        /// <param name="query">The search query.</param>
        /// <returns>HostDetail list.</returns>
        public HostSearchResultList SearchHostDetail(string query)
        {
            return WebOperationFactory.Create<Api.Hosts.SearchHostDetail>(new[] { typeof(string) }, new object[] { query }).Invoke();
        }

        /// <summary>
        /// Applies the placement restriction.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail ApplyPlacementRestriction(Models.Requests.Jobs.v20151201.ApplyPlacementRestriction req)
        {
            return WebOperationFactory.Create<Api.Jobs.ApplyPlacementRestriction>(
                new[] { typeof(Models.Requests.Jobs.v20151201.ApplyPlacementRestriction) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Reconfigures the system.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail ReconfigureSystem(Models.Requests.Jobs.v20141225.ReconfigureSystem req)
        {
            return WebOperationFactory.Create<Api.Jobs.ReconfigureSystem>(
                new[] { typeof(Models.Requests.Jobs.v20141225.ReconfigureSystem) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Assigns the disk volume.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail AssignDiskVolume(Models.Requests.Jobs.v20141225.AssignDiskVolume req)
        {
            return WebOperationFactory.Create<Api.Jobs.AssignDiskVolume>(
                new[] { typeof(Models.Requests.Jobs.v20141225.AssignDiskVolume) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Cancels the job.
        /// </summary>
        /// <param name="jobId">The job id to cancel.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail CancelJob(string jobId)
        {
            return WebOperationFactory.Create<Api.Jobs.CancelJob>(new[] { typeof(string) }, new object[] { jobId }).Invoke();
        }

        /// <summary>
        /// Creates the disk volume.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail CreateDiskVolume(Models.Requests.Jobs.v20141225.CreateDiskVolume req)
        {
            return
                WebOperationFactory.Create<Api.Jobs.CreateDiskVolume>(
                        new[] { typeof(Models.Requests.Jobs.v20141225.CreateDiskVolume) }, new object[] { req })
                    .Invoke();
        }

        /// <summary>
        /// Releases the disk volume.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>Job entry.</returns>
        public JobDetail ReleaseDiskVolume(Models.Requests.Jobs.v20141225.ReleaseDiskVolume req)
        {
            return WebOperationFactory.Create<Api.Jobs.ReleaseDiskVolume>(
                    new[] { typeof(Models.Requests.Jobs.v20141225.ReleaseDiskVolume) }, new object[] { req })
                .Invoke();
        }

        /// <summary>
        /// Updates the disk volume.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>Job entry.</returns>
        public JobDetail UpdateDiskVolume(Models.Requests.Jobs.v20141225.UpdateDiskVolume req)
        {
            return
                WebOperationFactory.Create<Api.Jobs.UpdateDiskVolume>(
                        new[] { typeof(Models.Requests.Jobs.v20141225.UpdateDiskVolume) }, new object[] { req })
                    .Invoke();
        }

        /// <summary>
        /// Deletes the disk volume.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>Job entry.</returns>
        public JobDetail DeleteDiskVolume(Models.Requests.Jobs.v20141225.DeleteDiskVolume req)
        {
            return
                WebOperationFactory.Create<Api.Jobs.DeleteDiskVolume>(
                        new[] { typeof(Models.Requests.Jobs.v20141225.DeleteDiskVolume) }, new object[] { req })
                    .Invoke();
        }

        /// <summary>
        /// Clones the host.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail CloneHost(Models.Requests.Jobs.v20141225.CloneHost req)
        {
            return WebOperationFactory.Create<Api.Jobs.CloneHost>(
                new[] { typeof(Models.Requests.Jobs.v20141225.CloneHost) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Creates the host.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail CreateHost(Models.Requests.Jobs.v20151201.CreateHost req)
        {
            return WebOperationFactory.Create<Api.Jobs.CreateHost>(
                new[] { typeof(Models.Requests.Jobs.v20151201.CreateHost) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Creates the snapshot.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail CreateSnapshot(Models.Requests.Jobs.CreateSnapshot req)
        {
            return WebOperationFactory.Create<Api.Jobs.CreateSnapshot>(
                new[] { typeof(Models.Requests.Jobs.CreateSnapshot) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Deletes the host.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail DeleteHost(Models.Requests.Jobs.DeleteHost req)
        {
            return WebOperationFactory.Create<Api.Jobs.DeleteHost>(
                new[] { typeof(Models.Requests.Jobs.DeleteHost) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Deletes the snapshot.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail DeleteSnapshot(Models.Requests.Jobs.DeleteSnapshot req)
        {
            return WebOperationFactory.Create<Api.Jobs.DeleteSnapshot>(
                new[] { typeof(Models.Requests.Jobs.DeleteSnapshot) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Deploys the software.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail DeploySoftware(Models.Requests.Jobs.v20140410.DeploySoftware req)
        {
            return WebOperationFactory.Create<Api.Jobs.DeploySoftware>(
                new[] { typeof(Models.Requests.Jobs.v20140410.DeploySoftware) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Gets the job detail.
        /// </summary>
        /// <param name="jobId">The job id.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail GetJobDetail(string jobId)
        {
            return WebOperationFactory.Create<Api.Jobs.GetJobDetail>(new[] { typeof(string) }, new object[] { jobId }).Invoke();
        }

        /// <summary>
        /// Startups the host.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail StartupHost(Models.Requests.Jobs.PowerControlHost req)
        {
            // All five power actions share one handler type. Only the RequestType value tells the
            // handler which action to perform, so each public method must pass its matching enum
            // member.
            return PowerControlHost(req, RequestType.Startup);
        }

        /// <summary>
        /// Shutdowns the host.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail ShutdownHost(Models.Requests.Jobs.PowerControlHost req)
        {
            return PowerControlHost(req, RequestType.Shutdown);
        }

        /// <summary>
        /// Reboots the host.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail RebootHost(Models.Requests.Jobs.PowerControlHost req)
        {
            return PowerControlHost(req, RequestType.Reboot);
        }

        /// <summary>
        /// Suspends the host.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail SuspendHost(Models.Requests.Jobs.PowerControlHost req)
        {
            return PowerControlHost(req, RequestType.Suspend);
        }

        /// <summary>
        /// Power Offs the host.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail PowerOffHost(Models.Requests.Jobs.PowerControlHost req)
        {
            return PowerControlHost(req, RequestType.PowerOff);
        }

        /// <summary>
        /// Powers the control host.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <param name="type">The type.</param>
        /// <returns>JobDetail.</returns>
        private JobDetail PowerControlHost(Models.Requests.Jobs.PowerControlHost req, RequestType type)
        {
            // RequestType is declared in the type array alongside the request, so the handler
            // receives the action as a separate argument and not as part of the request body.
            return WebOperationFactory.Create<Api.Jobs.PowerControlHost>(
                new[] { typeof(Models.Requests.Jobs.PowerControlHost), typeof(RequestType) },
                new object[] { req, type }).Invoke();
        }

        /// <summary>
        /// Reverts the snapshot.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail RevertSnapshot(Models.Requests.Jobs.RevertSnapshot req)
        {
            return WebOperationFactory.Create<Api.Jobs.RevertSnapshot>(
                new[] { typeof(Models.Requests.Jobs.RevertSnapshot) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Reconfigures the host.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail ReconfigureHost(Models.Requests.Jobs.v20140410.ReconfigureHost req)
        {
            return WebOperationFactory.Create<Api.Jobs.ReconfigureHost>(
                new[] { typeof(Models.Requests.Jobs.v20140410.ReconfigureHost) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Creates the template.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail CreateTemplate(Models.Requests.Jobs.v20140410.CreateTemplate req)
        {
            return WebOperationFactory.Create<Api.Jobs.CreateTemplate>(
                new[] { typeof(Models.Requests.Jobs.v20140410.CreateTemplate) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Deletes the template.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail DeleteTemplate(Models.Requests.Jobs.v20121020.DeleteTemplate req)
        {
            return WebOperationFactory.Create<Api.Jobs.DeleteTemplate>(
                new[] { typeof(Models.Requests.Jobs.v20121020.DeleteTemplate) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Enumerates the job detail entires.
        /// </summary>
        /// <param name="jobIds">The job ids delimited by comma.</param>
        /// <returns>JobList.</returns>
        public JobDetailList EnumerateJobDetailByIds(string jobIds)
        {
            // The comma-delimited id list is forwarded as one string, and it is not split or
            // validated here.
            return WebOperationFactory.Create<Api.Jobs.EnumerateJobDetailByIds>(new[] { typeof(string) }, new object[] { jobIds }).Invoke();
        }

        /// <summary>
        /// Imports the host.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail ImportHost(Models.Requests.Jobs.v20151201.ImportHost req)
        {
            return WebOperationFactory.Create<Api.Jobs.ImportHost>(
                new[] { typeof(Models.Requests.Jobs.v20151201.ImportHost) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Exports the host.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail ExportHost(Models.Requests.Jobs.v20130406.ExportHost req)
        {
            return WebOperationFactory.Create<Api.Jobs.ExportHost>(
                new[] { typeof(Models.Requests.Jobs.v20130406.ExportHost) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Creates the port group.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail CreatePortGroup(Models.Requests.Jobs.v20131013.PortGroup req)
        {
            // Create, delete and update of a port group all take the same PortGroup request type.
            // The handler type is the only thing that selects the action.
            return WebOperationFactory.Create<Api.Jobs.CreatePortGroup>(
                new[] { typeof(Models.Requests.Jobs.v20131013.PortGroup) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Deletes the port group.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail DeletePortGroup(Models.Requests.Jobs.v20131013.PortGroup req)
        {
            return WebOperationFactory.Create<Api.Jobs.DeletePortGroup>(
                new[] { typeof(Models.Requests.Jobs.v20131013.PortGroup) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Updates the port group.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail UpdatePortGroup(Models.Requests.Jobs.v20131013.PortGroup req)
        {
            return WebOperationFactory.Create<Api.Jobs.UpdatePortGroup>(
                new[] { typeof(Models.Requests.Jobs.v20131013.PortGroup) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Moves the host.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail MoveHost(Models.Requests.Jobs.v20140410.MoveHost req)
        {
            return WebOperationFactory.Create<Api.Jobs.MoveHost>(
                new[] { typeof(Models.Requests.Jobs.v20140410.MoveHost) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Evacuates the host.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail EvacuateHost(Models.Requests.Jobs.v20140410.EvacuateHost req)
        {
            return WebOperationFactory.Create<Api.Jobs.EvacuateHost>(
                new[] { typeof(Models.Requests.Jobs.v20140410.EvacuateHost) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Collects the specified req.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>JobDetail.</returns>
        public JobDetail Collect(Models.Requests.Jobs.v20140410.Collect req)
        {
            return WebOperationFactory.Create<Api.Jobs.Collect>(
                new[] { typeof(Models.Requests.Jobs.v20140410.Collect) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Deletes the load balancer group.
        /// </summary>
        /// <param name="loadBalancer">The load balancer.</param>
        /// <param name="loadBalancerGroup">The load balancer group.</param>
        public void DeleteLoadBalancerGroup(string loadBalancer, string loadBalancerGroup)
        {
            // The load balancer id comes before the group id, and both are strings.
            WebOperationFactory.Create<Api.LoadBalancers.DeleteLoadBalancerGroup>(new[] { typeof(string), typeof(string) },
                    new object[] { loadBalancer, loadBalancerGroup })
                .Invoke();
        }

        /// <summary>
        /// Returns list of load balancer.
        /// </summary>
        /// <returns>LoadBalancerList.</returns>
        public LoadBalancerList EnumerateLoadBalancer()
        {
            return WebOperationFactory.Create<Api.LoadBalancers.EnumerateLoadBalancer>().Invoke();
        }

        /// <summary>
        /// Enumerates the load balancer group.
        /// </summary>
        /// <param name="loadBalancer">The load balancer.</param>
        /// <returns>LoadBalancerGroupList.</returns>
        public LoadBalancerGroupList EnumerateLoadBalancerGroup(string loadBalancer)
        {
            return WebOperationFactory.Create<Api.LoadBalancers.EnumerateLoadBalancerGroup>(new[] { typeof(string) },
                new object[] { loadBalancer }).Invoke();
        }

        /// <summary>
        /// Gets the load balancer group.
        /// </summary>
        /// <param name="loadBalancer">The load balancer.</param>
        /// <param name="loadBalancerGroup">The load balancer group.</param>
        /// <returns>LoadBalancerGroup.</returns>
        public LoadBalancerGroup GetLoadBalancerGroup(string loadBalancer, string loadBalancerGroup)
        {
            return WebOperationFactory.Create<Api.LoadBalancers.GetLoadBalancerGroup>(new[] { typeof(string), typeof(string) },
                    new object[] { loadBalancer, loadBalancerGroup })
                .Invoke();
        }

        /// <summary>
        /// Updates the or create load balancer.
        /// </summary>
        /// <param name="loadBalancer">The load balancer.</param>
        /// <param name="loadBalancerGroup">The load balancer group.</param>
        /// <param name="req">The req.</param>
        /// <returns>LoadBalancerGroup.</returns>
        public LoadBalancerGroup UpdateOrCreateLoadBalancerGroup(string loadBalancer, string loadBalancerGroup,
            Models.Requests.LoadBalancers.v20120304.UpdateOrCreateLoadBalancerGroup req)
        {
            // The two ids precede the request body, in the same order as in GetLoadBalancerGroup.
            return WebOperationFactory
                .Create<Api.LoadBalancers.UpdateOrCreateLoadBalancerGroup>(
                    new[] { typeof(string), typeof(string),
                        typeof(Models.Requests.LoadBalancers.v20120304.UpdateOrCreateLoadBalancerGroup) },
                    new object[] { loadBalancer, loadBalancerGroup, req })
                .Invoke();
        }

        /// <summary>
        /// Deletes the logical network.
        /// </summary>
        /// <param name="logicalNetwork">The logical network.</param>
        public void DeleteLogicalNetwork(string logicalNetwork)
        {
            WebOperationFactory
                .Create<Api.LogicalNetworks.DeleteLogicalNetwork>(new[] { typeof(string) }, new object[] { logicalNetwork })
                .Invoke();
        }

        /// <summary>
        /// Enumerates the logical network.
        /// </summary>
        /// <returns>LogicalNetworkList.</returns>
        public object EnumerateLogicalNetwork()
        {
            // The return type is object, so the serialized shape is whatever the handler returns.
            return WebOperationFactory
                .Create<Api.LogicalNetworks.EnumerateLogicalNetwork>()
                .Invoke();
        }

        /// <summary>
        /// Gets the logical network.
        /// </summary>
        /// <param name="logicalNetwork">The logical network.</param>
        /// <returns>LogicalNetwork.</returns>
        public object GetLogicalNetwork(string logicalNetwork)
        {
            // This delegates to the GetLogicalNetwork2 handler, and the result is returned as
            // object, so the response shape is decided by that handler.
            return WebOperationFactory
                .Create<Api.LogicalNetworks.GetLogicalNetwork2>(new[] { typeof(string) }, new object[] { logicalNetwork })
                .Invoke();
        }

        /// <summary>
        /// Updates the or create logical network.
        /// </summary>
        /// <param name="logicalNetwork">The logical network.</param>
        /// <param name="firewallAction">The firewall action.</param>
        /// <param name="req">The req.</param>
        /// <returns>LogicalNetwork.</returns>
        public LogicalNetworkBase UpdateOrCreateLogicalNetwork(string logicalNetwork, string firewallAction,
            Models.Requests.LogicalNetworks.v20140410.UpdateOrCreateLogicalNetwork req)
        {
            // The firewallAction string sits between the network id and the request body, and it
            // must keep that position in both arrays.
            return  WebOperationFactory
                .Create<Api.LogicalNetworks.UpdateOrCreateLogicalNetwork2>(
                    new[] { typeof(string), typeof(string),
                        typeof(Models.Requests.LogicalNetworks.v20140410.UpdateOrCreateLogicalNetwork) },
                    new object[] { logicalNetwork, firewallAction, req })
                .Invoke();
        }

        /// <summary>
        /// Gets the performance data.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>Response.</returns>
        public PerformanceDataList GetPerformanceData(Models.Requests.Monitoring.GetPerformanceData req)
        {
            return WebOperationFactory.Create<Api.Monitoring.GetPerformanceData>(
                new[] { typeof(Models.Requests.Monitoring.GetPerformanceData) }, new object[] { req }).Invoke();
        }

        /// <summary>
        /// Methods the not allowed.
        /// </summary>
        public void MethodNotAllowed()
        {
            // This method always throws, whatever the input, so a call routed here never returns a
            // result.
            throw new HttpMethodNotAllowedException("Method not allowed.");
        }

        /// <summary>
        /// Deletes the placement restriction.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="source">The source.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <param name="target">The target.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="deleteAll">if set to <c>true</c> [delete all].</param>
        public void DeletePlacementRestriction(string group, string source, string sourceType, string target,
            string targetType, bool deleteAll)
        {
            // Six values are passed positionally, four of them strings. If any two string entries
            // are swapped, the types still match but the meaning changes.
            WebOperationFactory
                .Create<Api.PlacementRestrictions.DeletePlacementRestriction>(
                    new[] { typeof(string), typeof(string), typeof(string), typeof(string),
                        typeof(string), typeof(bool) },
                    new object[] { group, source, sourceType, target, targetType, deleteAll })
                .Invoke();
        }

        /// <summary>
        /// Enumerates the placement restriction.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>PlacementRestrictionList.</returns>
        public PlacementRestrictionList EnumeratePlacementRestriction(string group)
        {
            return WebOperationFactory.Create<Api.PlacementRestrictions.EnumeratePlacementRestriction>(
                new[] { typeof(string) }, new object[] { group }).Invoke();
        }

        /// <summary>
        /// Updates the or create placement restriction.
        /// </summary>
        /// <param name="req">The req.</param>
        /// <returns>PlacementRestriction.</returns>
        public PlacementRestriction UpdateOrCreatePlacementRestriction(Models.Requests.PlacementRestrictions.v20151201.UpdateOrCreatePlacementRestriction req)
        {
            return WebOperationFactory
                .Create<Api.PlacementRestrictions.UpdateOrCreatePlacementRestriction>(
                    new[] { typeof(Models.Requests.PlacementRestrictions.v20151201.UpdateOrCreatePlacementRestriction) },
                    new object[] { req })
                .Invoke();
        }

        /// <summary>
        /// Deletes the resource pool.
        /// </summary>
        /// <param name="resourcePool">The resource pool.</param>
        public void DeleteResourcePool(string resourcePool)
        {
            WebOperationFactory.Create<Api.ResourcePools.DeleteResourcePool>(new[] { typeof(string) },
                new object[] { resourcePool }).Invoke();
        }

        /// <summary>
        /// Enumerates the resource pool.
        /// </summary>
        /// <returns>ResourcePoolList.</returns>
        public object EnumerateResourcePool()
        {
            // The return type is object, so the result type is left to the handler.
            return WebOperationFactory.Create<Api.ResourcePools.EnumerateResourcePool>().Invoke();
        }

        /// <summary>
        /// Gets the resource pool.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>ResourcePool.</returns>
        public Models.Responses.ResourcePools.ResourcePoolCompound GetResourcePool(string path)
        {
            return WebOperationFactory.Create<Api.ResourcePools.GetResourcePool>(new[] { typeof(string) },
                new object[] { path }).Invoke();
        }

        /// <summary>
        /// Enumerates the resource pool by group.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>ResourcePoolList.</returns>
        public object EnumerateResourcePoolByGroup(string group)
        {
            return WebOperationFactory.Create<Api.ResourcePools.EnumerateResourcePoolByGroup>(new[] { typeof(string) },
                new object[] { group }).Invoke();
        }

        /// <summary>
        /// Updates the or create sub resource pool.
        /// </summary>
        /// <param name="rootPool">The root pool.</param>
        /// <param name="subPool">The sub pool.</param>
        /// <param name="req">The req.</param>
        /// <returns>ResourcePoolCompoundDetail.</returns>
        public ResourcePoolCompoundDetail UpdateOrCreateSubResourcePool(string rootPool, string subPool,
            Models.Requests.ResourcePools.v20141225.UpdateOrCreateSubResourcePool req)
        {
            // The root pool comes before the sub pool, and both are strings, so their order in the
            // value array is the only thing that tells them apart.
            return
                WebOperationFactory.Create<Api.ResourcePools.UpdateOrCreateSubResourcePool>(
                        new[] { typeof(string), typeof(string),
                            typeof(Models.Requests.ResourcePools.v20141225.UpdateOrCreateSubResourcePool) },
                        new object[] { rootPool, subPool, req })
                    .Invoke();
        }

        /// <summary>
        /// Updates the or create resource pool.
        /// </summary>
        /// <param name="rootPool">The root pool.</param>
        /// <param name="req">The req.</param>
        /// <returns>ResourcePoolCompoundDetail.</returns>
        public ResourcePoolCompoundDetail UpdateOrCreateResourcePool(string rootPool, Models.Requests.ResourcePools.v20141225.UpdateOrCreateResourcePool req)
        {
            return
                WebOperationFactory.Create<Api.ResourcePools.UpdateOrCreateResourcePool>(
                    new[] { typeof(string), typeof(Models.Requests.ResourcePools.v20141225.UpdateOrCreateResourcePool) },
                    new object[] { rootPool, req }).Invoke();
        }

        /// <summary>
        /// Deletes the restriction group.
        /// </summary>
        /// <param name="restrictionGroup">The restriction group.</param>
        /// <param name="group">The group.</param>
        public void DeleteRestrictionGroup(string restrictionGroup, string group)
        {
            // The restriction group id comes before the owning group id. Both are strings, so
            // their order must match what the handler expects.
            WebOperationFactory.Create<Api.RestrictionGroups.DeleteRestrictionGroup>(new[] { typeof(string), typeof(string) },
                    new object[] { restrictionGroup, group })
                .Invoke();
        }

        /// <summary>
        /// Gets the restriction group.
        /// </summary>
        /// <param name="restrictionGroup">The restriction group.</param>
        /// <param name="group">The group.</param>
        /// <returns>RestrictionGroup.</returns>
        public RestrictionGroup GetRestrictionGroup(string restrictionGroup, string group)
        {
            // The argument order here matches DeleteRestrictionGroup: restriction group first,
            // then group.
            return WebOperationFactory.Create<Api.RestrictionGroups.GetRestrictionGroup>(new[] { typeof(string), typeof(string) },
                    new object[] { restrictionGroup, group })
                .Invoke();
        }

        /// <summary>
        /// Enumerates the restriction group.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>RestrictionGroupList.</returns>
        public RestrictionGroupList EnumerateRestrictionGroup(string group)
        {
            return WebOperationFactory.Create<Api.RestrictionGroups.EnumerateRestrictionGroup>(new[] { typeof(string) },
                new object[] { group }).Invoke();
        }

        /// <summary>
        /// Updates the or create restriction group.
        /// </summary>
        /// <param name="restrictionGroup">The restriction group.</param>
        /// <param name="req">The req.</param>
        /// <returns>RestrictionGroup.</returns>
        public RestrictionGroup UpdateOrCreateRestrictionGroup(string restrictionGroup, Models.Requests.RestrictionGroups.v20151201.UpdateOrCreateRestrictionGroup req)
        {
            return WebOperationFactory.Create<Api.RestrictionGroups.UpdateOrCreateRestrictionGroup>(
                    new[] { typeof(string), typeof(Models.Requests.RestrictionGroups.v20151201.UpdateOrCreateRestrictionGroup) },
                    new object[] { restrictionGroup, req }).Invoke();
        }

        /// <summary>
        /// Returns the list of software on the web service.
        /// </summary>
        /// <returns>SoftwareList.</returns>
        public Models.Responses.Softwares.v20140410.SoftwareList EnumerateSoftware()
        {
            return WebOperationFactory.Create<Api.Softwares.EnumerateSoftware>().Invoke();
        }

        /// <summary>
        /// Gets the software.
        /// </summary>
        /// <param name="software">The software.</param>
        /// <param name="dpm">The dpm.</param>
        /// <returns>Software.</returns>
        public Models.Responses.Softwares.v20140410.Software GetSoftware(string software, string dpm)
        {
            // The software id comes first, then the dpm id.
            return WebOperationFactory.Create<Api.Softwares.GetSoftware>(new[] { typeof(string), typeof(string) },
                new object[] { software, dpm }).Invoke();
        }

        /// <summary>
        /// Updates the storage pool property.
        /// </summary>
        /// <param name="diskArray">The disk array.</param>
        /// <param name="storagePool">The storage pool.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="req">The req.</param>
        /// <returns>StoragePool.</returns>
        public Models.Responses.Storages.v20130406.StoragePool UpdateStoragePoolProperty(string diskArray, string storagePool, string serialNumber,
            Models.Requests.Storages.v20141225.UpdateStoragePoolProperty req)
        {
            // The response comes from the v20130406 storage models while the request comes from
            // v20141225.
            return WebOperationFactory.Create<Api.StoragePools.UpdateStoragePoolProperty>(new[] { typeof(string), typeof(string),
                typeof(string), typeof(Models.Requests.Storages.v20141225.UpdateStoragePoolProperty) }, new object[] { diskArray,
                    storagePool, serialNumber, req }).Invoke();
        }

        /// <summary>
        /// Enumerates the template.
        /// </summary>
        /// <returns>TemplateList.</returns>
        public object EnumerateTemplate()
        {
            return WebOperationFactory.Create<Api.Templates.EnumerateTemplate>().Invoke();
        }

        /// <summary>
        /// Enumerates the host system.
        /// </summary>
        /// <returns>
        /// HostSystemList.
        /// </returns>
        public object EnumerateHostSystem()
        {
            return WebOperationFactory.Create<Api.HostSystems.EnumerateHostSystem>().Invoke();
        }

        /// <summary>
        /// Gets the template.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="image">The image.</param>
        /// <param name="hostSystem">The hostSystem.</param>
        /// <returns>Template.</returns>
        public Models.Responses.Softwares.v20121020.TemplateDetailBase GetTemplate(string template, string image, string hostSystem)
        {
            // The template, image and hostSystem ids are all strings and are passed by position.
            return WebOperationFactory.Create<Api.Templates.GetTemplate>(new[] { typeof(string), typeof(string), typeof(string) },
                new object[] { template, image, hostSystem }).Invoke();
        }

        /// <summary>
        /// Enumerates the disk array.
        /// </summary>
        /// <returns>DiskArrayList.</returns>
        public Models.Responses.Storages.v20130406.DiskArrayList EnumerateDiskArray()
        {
            return WebOperationFactory.Create<Api.DiskArrays.EnumerateDiskArray>().Invoke();
        }

        /// <summary>
        /// Enumerates the disk volume.
        /// </summary>
        /// <param name="diskArray">The disk array.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>DiskVolumeList.</returns>
        public object EnumerateDiskVolume(string diskArray, string serialNumber)
        {
            // The return type is object, so the handler decides the concrete list type.
            return WebOperationFactory.Create<Api.DiskVolumes.EnumerateDiskVolume>(new[] { typeof(string), typeof(string) },
                    new object[] { diskArray, serialNumber })
                .Invoke();
        }

        /// <summary>
        /// Enumerates the storage pool.
        /// </summary>
        /// <param name="diskArray">The disk array.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>StoragePoolList.</returns>
        public Models.Responses.Storages.v20130406.StoragePoolList EnumerateStoragePool(string diskArray, string serialNumber)
        {
            // The argument order matches EnumerateDiskVolume: disk array first, then serial
            // number.
            return WebOperationFactory.Create<Api.StoragePools.EnumerateStoragePool>(new[] { typeof(string), typeof(string) },
                    new object[] { diskArray, serialNumber })
                .Invoke();
        }

        #endregion
    }
}
