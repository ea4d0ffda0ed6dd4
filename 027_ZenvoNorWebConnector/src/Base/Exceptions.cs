/*
 * Defines the internal exception types this connector raises when a web request cannot be served.
 * Each type derives from one of the HTTP-named bases (bad request, conflict, not found,
 * unauthorized, forbidden, internal server error). Each constructor formats its arguments into one
 * message and passes it to that base. Where the text needs conditional parts, a static
 * CreateMessage helper builds it, since a base(...) initializer cannot call instance members.
 * Overloads that take an internal enum cast it to the matching web enum and chain through
 * this(...), so both overloads produce the same wording.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models;
using P = ZenvoNor;

namespace ZenvoNor.WebConnector.Base
{
    // Internal INTERFACE ERROR

    internal class HttpSessionTypeNotSupportedException : HttpBadRequestException
    {
        /// <summary>
        /// Both the load balancer type and the session type go into the message, so the reader sees
        /// which pairing was refused. Enum arguments in string.Format print their member name, or
        /// the number if the value has no defined member.
        /// </summary>
        public HttpSessionTypeNotSupportedException(WebLoadBalancerType lbType, SessionType type)
            : base(string.Format("Not supported SessionType: LoadBalancerType={0}, SessionType={1}", lbType, type)) { }
    }

    // INVALID PARAMETER: 400

    internal class HttpInvalidOsNameException : HttpBadRequestException
    {
        /// <summary>
        /// Used when the OS name itself is unrecognised. The two-argument overload below is for a
        /// name that is known but does not match the given OS type.
        /// </summary>
        public HttpInvalidOsNameException(string osName)
            : base(string.Format("Unknown OS name: OS name={0}", osName)) { }

        public HttpInvalidOsNameException(string osName, OperatingSystemType osType)
            : base(string.Format("Invalid OS name: OS name={0}, OS type={1}", osName, osType)) { }
    }

    internal class HttpCategoryIsNotTenantException : HttpBadRequestException
    {
        /// <summary>
        /// The path is echoed so the caller can see which category lacked the resource management
        /// ID.
        /// </summary>
        public HttpCategoryIsNotTenantException(string categoryPath)
            : base(string.Format("Category has no resource managament ID: path={0}", categoryPath)) { }
    }

    internal class HttpInvalidGroupTypeException : HttpBadRequestException
    {
        /// <summary>
        /// Expected and actual group types print with default enum formatting, unlike the host
        /// overloads below, which go through ToName.
        /// </summary>
        public HttpInvalidGroupTypeException(string group, ServerGroupType expected, ServerGroupType actual)
            : base(string.Format("Invalid group type: group={0}, expected [{1}], but was [{2}]", group, expected, actual)) { }
    }

    internal class HttpInvalidMachineTypeException : HttpBadRequestException
    {
        /// <summary>
        /// ServerGroupSubType.None is passed to ToName so only the group type contributes to the
        /// printed name for both the expected and the actual value.
        /// </summary>
        public HttpInvalidMachineTypeException(string host, ServerGroupType expected, ServerGroupType actual)
            : base(string.Format("Invalid host type: host={0}, expected [{1}], but was [{2}]", host,
                expected.ToName(ServerGroupSubType.None), actual.ToName(ServerGroupSubType.None))) { }

        /// <summary>
        /// MachineType values are rendered with the parameterless ToName overload rather than the
        /// enum's own name.
        /// </summary>
        public HttpInvalidMachineTypeException(string host, MachineType expected, MachineType actual)
            : base(string.Format("Invalid machine type: host={0}, expected [{1}], but was [{2}]", host,
                expected.ToName(), actual.ToName())) { }
    }

    internal class HttpInvalidFileIdException : HttpBadRequestException
    {
        public HttpInvalidFileIdException(string fileId)
            : base(string.Format("Invalid File ID format: fileId={0}", fileId)) { }
    }

    internal class HttpInvalidFilePathException : HttpBadRequestException
    {
        /// <summary>
        /// Builds "Invalid file path", then " (detail)" only when detail passes IsNotBlank, then
        /// the fileId and file. For example, fileId "a1" and file "x.ovf" with no detail give
        /// "Invalid file path: fileId=a1, file=x.ovf".
        /// </summary>
        private static string CreateMessage(string fileId, string file, string detail)
        {
            var msg = new StringBuilder();
            msg.AppendFormat("Invalid file path");
            if (detail.IsNotBlank()) {
                msg.AppendFormat(" ({0})", detail);
            }
            msg.AppendFormat(": fileId={0}, file={1}", fileId, file);
            return msg.ToString();
        }

        /// <summary>
        /// detail defaults to null, so callers without extra context can omit it and get the
        /// shorter message.
        /// </summary>
        public HttpInvalidFilePathException(string fileId, string file, string detail = null)
            : base(CreateMessage(fileId, file, detail)) { }
    }

    internal class HttpOvfFileTooBigException : HttpBadRequestException
    {
        /// <summary>
        /// The "#,0" format groups digits with the current culture's separator and drops decimals.
        /// Under an English culture, size 1234567 prints as "1,234,567".
        /// </summary>
        public HttpOvfFileTooBigException(string fileId, string file, long size, long maxSize)
            : base(string.Format("OVF file too big: fileId={0}, file={1}, size={2:#,0}, max size={3:#,0}",
                fileId, file, size, maxSize)) { }
    }

    internal class HttpInvalidSwitchTypeException : HttpBadRequestException
    {
        public HttpInvalidSwitchTypeException(NetworkDeviceType expected, NetworkDeviceType actual)
            : base(string.Format("Invalid switch type: expected {0}, but was {1}", expected, actual)) { }
    }

    internal class HttpPortGroupReadOnlyException : HttpBadRequestException
    {
        /// <summary>
        /// action is inserted as the verb after "Cannot". For example, action "delete" reads
        /// "Cannot delete port group: switch=sw1(...), portgroup=pg1".
        /// </summary>
        public HttpPortGroupReadOnlyException(string action, string switchName, NetworkDeviceType switchType,
                string portGroup)
            : base(string.Format("Cannot {0} port group: switch={1}({2}), portgroup={3}",
                action, switchName, switchType, portGroup)) { }
    }

    internal class HttpResourceOutOfStockException : HttpBadRequestException
    {
        /// <summary>
        /// The internal ResourceType is cast to WebResourceType by numeric value, and that member's
        /// name becomes the resource label. A value with no matching WebResourceType member prints
        /// as its number. The call then chains to the string overload.
        /// </summary>
        public HttpResourceOutOfStockException(ResourceType type, long request, long stock)
            : this(((WebResourceType)type).ToString(), request, stock) { }

        /// <summary>
        /// request is the amount asked for and stock the amount available. Both are printed as
        /// plain integers.
        /// </summary>
        public HttpResourceOutOfStockException(string resource, long request, long stock)
            : base(string.Format("{0} resource out of stock: request={1}, stock={2}", resource, request, stock)) { }
    }

    internal class HttpInvalidRestrictionGroupException : HttpBadRequestException
    {
        /// <summary>
        /// Raised when a host's path does not fall under the restriction group's parent group. Both
        /// paths are reported.
        /// </summary>
        public HttpInvalidRestrictionGroupException(string groupPath, string hostPath)
            : base(string.Format("Host does not match parent group: group={0}, host={1}", groupPath, hostPath)) { }
    }

    internal class HttpInvalidRestrictionItemException : HttpBadRequestException
    {
        /// <summary>
        /// itemType names what was being checked and leads the message, followed by the expected
        /// and actual item types.
        /// </summary>
        public HttpInvalidRestrictionItemException(string itemType,
                WebRestrictionItemType expected, WebRestrictionItemType actual)
            : base(string.Format("Invalid {0} type: expected {1}, but was {2}", itemType, expected, actual)) { }

        public HttpInvalidRestrictionItemException(string itemType, string name,
                ServerGroupType expected, ServerGroupType actual)
            : base(string.Format("Invalid {0} Host type: name={1}, expected {2}, but was {3}",
                itemType, name, expected, actual)) { }

        /// <summary>
        /// Both RestrictionGroupType values are cast to WebRestrictionGroupType, so the message
        /// shows the web-facing member names.
        /// </summary>
        public HttpInvalidRestrictionItemException(string itemType, string name,
                RestrictionGroupType expected, RestrictionGroupType actual)
            : base(string.Format("Invalid {0} RestrictionGroup type: name={1}, expected {2}, but was {3}",
                itemType, name, (WebRestrictionGroupType)expected, (WebRestrictionGroupType)actual)) { }

        /// <summary>
        /// The target type, target and group are read from the designator, so a null designator
        /// throws NullReferenceException while the message is built.
        /// </summary>
        public HttpInvalidRestrictionItemException(string itemType, RestrictionDesignator designator)
            : base(string.Format("{0} {1} is not part of specified group: target={2}, group={3}",
                itemType, designator.TargetType, designator.Target, designator.Group)) { }
    }

    internal class HttpInvalidFilePermissionException : HttpNotFoundException
    {
        /// <summary>
        /// Reports the target and role pair for which no permission was set.
        /// </summary>
        public HttpInvalidFilePermissionException(WebPermissionTarget target, WebPermissionRole role)
            : base(string.Format("Permission not specified: target={0}, role={1}", target, role)) { }
    }

    // ALREADY EXISTS: 409

    internal class HttpHostConflictException : HttpConflictException
    {
        public HttpHostConflictException(string host)
            : base(string.Format("Host already exists: host={0}", host)) { }
    }

    internal class HttpGroupConflictException : HttpConflictException
    {
        /// <summary>
        /// The group kind comes from type.ToName(subType) and leads the message, so it reads as
        /// "&lt;kind&gt; already exists".
        /// </summary>
        public HttpGroupConflictException(string groupPath, ServerGroupType type, ServerGroupSubType subType)
            : base(string.Format("{0} already exists: group={1}", type.ToName(subType), groupPath)) { }
    }

    internal class HttpLoadBalancerGroupConflictException : HttpConflictException
    {
        /// <summary>
        /// Identifies the duplicate by both the load balancer and its group name.
        /// </summary>
        public HttpLoadBalancerGroupConflictException(string loadBalancer, string loadBalancerGroup)
            : base(string.Format("LoadBalancerGroup already exists: loadBalancer={0}, loadBalancerGroup={1}",
                loadBalancer, loadBalancerGroup)) { }
    }

    internal class HttpNetworkSettingConflictException : HttpConflictException
    {
        public HttpNetworkSettingConflictException(string logicalNetwork)
            : base(string.Format("Logical network already exists: network={0}", logicalNetwork)) { }
    }

    internal class HttpPortGroupConflictException : HttpConflictException
    {
        /// <summary>
        /// The switch type is shown in parentheses after the switch name, matching the format of
        /// the other port group messages.
        /// </summary>
        public HttpPortGroupConflictException(string switchName, NetworkDeviceType switchType, string portGroupName)
            : base(string.Format("Port group already exists: switch={0}({1}), portgroup={2}",
                switchName, switchType, portGroupName)) { }
    }

    internal class HttpNetworkProfileConflictException : HttpConflictException
    {
        /// <summary>
        /// NIC-level conflict. The overload below adds the address index for a duplicate IP address
        /// definition on that NIC.
        /// </summary>
        public HttpNetworkProfileConflictException(int nicNumber, WebNetworkProfileRequest requestType)
            : base(string.Format("NetworkProfile already exists: NicNumber={0}, RequestType={1}", nicNumber, requestType)) { }

        public HttpNetworkProfileConflictException(int nicNumber, int addressIndex, WebNetworkProfileRequest requestType)
            : base(string.Format("IPAddress definition already exists: NicNumber={0}, Index={1}, RequestType={2}",
                nicNumber, addressIndex, requestType)) { }

        /// <summary>
        /// Casts the internal ProfileRequest to WebNetworkProfileRequest and chains, so the message
        /// matches the web-typed overload.
        /// </summary>
        public HttpNetworkProfileConflictException(int nicNumber, ProfileRequest requestType)
            : this(nicNumber, (WebNetworkProfileRequest)requestType) { }

        /// <summary>
        /// Same cast-and-chain as above, for the address-level form.
        /// </summary>
        public HttpNetworkProfileConflictException(int nicNumber, int addressIndex, ProfileRequest requestType)
            : this(nicNumber, addressIndex, (WebNetworkProfileRequest)requestType) { }
    }

    internal class HttpDiskProfileConflictException : HttpConflictException
    {
        /// <summary>
        /// Identifies the duplicate disk profile by device slot and request type.
        /// </summary>
        public HttpDiskProfileConflictException(string deviceSlot, WebDiskProfileRequest requestType)
            : base(string.Format("DiskProfile already exists: DeviceSlot={0}, RequestType={1}",
                deviceSlot, requestType)) { }

    }

    internal class HttpResourcePoolConflictException : HttpConflictException
    {
        /// <summary>
        /// The root flag only picks the "Root" or "Sub" label shown before the pool name.
        /// </summary>
        public HttpResourcePoolConflictException(string poolName, bool root)
            : base(string.Format("Resource pool already exists: {0} resource pool={1}",
                root ? "Root" : "Sub", poolName)) { }

        /// <summary>
        /// Reads group.Name while building the message, so group must not be null.
        /// </summary>
        public HttpResourcePoolConflictException(string poolName, P.Model.ServerGroup group)
            : base(string.Format("Resource pool already exists: Root resource pool={0}, group={1}",
                poolName, group.Name)) { }

        /// <summary>
        /// Reads rootPool.Name to name the parent pool of the duplicate sub pool. rootPool must not
        /// be null.
        /// </summary>
        public HttpResourcePoolConflictException(string poolName, P.Model.ResourcePoolCompound rootPool)
            : base(string.Format("Resource pool already exists: Sub resource pool={0}, Root resource pool={1}",
                poolName, rootPool.Name)) { }
    }

    internal class HttpRestrictionGroupConflictException : HttpConflictException
    {
        /// <summary>
        /// The name, type and parent group path together identify the duplicate restriction group.
        /// </summary>
        public HttpRestrictionGroupConflictException(string restrictionGroupName, RestrictionGroupType type,
                string parentGroupPath)
            : base(string.Format("RestrictionGroup already exists: name={0}, type={1}, group={2}",
                restrictionGroupName, type, parentGroupPath)) { }
    }

    internal class HttpAccessDeniedException : HttpUnauthorizedException
    {
        /// <summary>
        /// The message is fixed. string.Format with no arguments returns the text unchanged.
        /// </summary>
        public HttpAccessDeniedException()
            : base(string.Format("Access denied.")) { }
    }

    // NOT FOUND: 404

    // Job

    internal class HttpJobNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// The job ID is echoed as given.
        /// </summary>
        public HttpJobNotFoundException(string jobId)
            : base(string.Format("Job not found: id={0}", jobId)) { }
    }

    // Group

    internal class HttpGroupNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// Reports only the path that was not found.
        /// </summary>
        public HttpGroupNotFoundException(string groupPath)
            : base(string.Format("Group not found: group={0}", groupPath)) { }

        /// <summary>
        /// Keeps the lookup failure as InnerException so the original error stays available.
        /// </summary>
        public HttpGroupNotFoundException(string groupPath, Exception innerException)
            : base(string.Format("Group not found: group={0}", groupPath), innerException) { }

        /// <summary>
        /// For a path that exists but holds a group of another kind. The found kind is named
        /// through ToName(subType).
        /// </summary>
        public HttpGroupNotFoundException(string groupPath, ServerGroupType type, ServerGroupSubType subType)
            : base(string.Format("Group not found: group={0}, but found {1}",
                groupPath, type.ToName(subType))) { }

        /// <summary>
        /// The format indices are reordered: {1} is the expected kind, {0} the path and {2} the
        /// actual kind. The message therefore starts with "Not &lt;expected&gt; group".
        /// </summary>
        public HttpGroupNotFoundException(string groupPath, ServerGroupType expected, ServerGroupType actual)
            : base(string.Format("Not {1} group: group={0}, model={2}",
                groupPath, expected.ToName(ServerGroupSubType.None), actual.ToName(ServerGroupSubType.None))) { }
    }

    internal class HttpModelNotFoundException : HttpNotFoundException
    {
        public HttpModelNotFoundException(string path)
            : base(string.Format("Model not found: path={0}", path)) { }
    }

    internal class HttpCategoryNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// The path overload does not say what was found at the path.
        /// </summary>
        public HttpCategoryNotFoundException(string path)
            : base(string.Format("Category or Tenant not found: path={0}", path)) { }

        /// <summary>
        /// Used when something exists at the path but is neither category nor tenant. Its kind is
        /// named with ToName(subType).
        /// </summary>
        public HttpCategoryNotFoundException(string path, ServerGroupType type, ServerGroupSubType subType)
            : base(string.Format("Category or Tenant not found: path={0}, but found {1}",
                path, type.ToName(subType))) { }
    }

    internal class HttpTenantNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// Like the category variant, but for a path that had to be a tenant.
        /// </summary>
        public HttpTenantNotFoundException(string path, ServerGroupType type, ServerGroupSubType subType)
            : base(string.Format("Tenant not found: path={0}, but found {1}",
                path, type.ToName(subType))) { }
    }

    internal class HttpPhysicalGroupNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// The message covers both resource groups and racks under one lookup.
        /// </summary>
        public HttpPhysicalGroupNotFoundException(string groupPath)
            : base(string.Format("Resource group or rack not found: group={0}", groupPath)) { }
    }

    // Host

    internal class HttpHostNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// Lookup by host name. The overload below reports a Guid lookup instead.
        /// </summary>
        public HttpHostNotFoundException(string host)
            : base(string.Format("Host not found: host={0}", host)) { }

        /// <summary>
        /// The Guid prints in its default hyphenated form.
        /// </summary>
        public HttpHostNotFoundException(Guid id)
            : base(string.Format("Host not found: id={0}", id)) { }
    }

    internal class HttpMachineNotFoundException : HttpNotFoundException
    {
        public HttpMachineNotFoundException(Guid machineUuid)
            : base(string.Format("Machine not found: machine={0}", machineUuid)) { }
    }

    internal class HttpHostNotAssignedException : HttpNotFoundException
    {
        /// <summary>
        /// Raised when a machine has no host assigned. The overload below adds the machine's UUID.
        /// </summary>
        public HttpHostNotAssignedException(string machine)
            : base(string.Format("Host not assigned: machine={0}", machine)) { }

        public HttpHostNotAssignedException(string machine, Guid machineUuid)
            : base(string.Format("Host not assigned: machine={0}, UUID={1}", machine, machineUuid)) { }
    }

    internal class HttpHostNotRunningException : HttpNotFoundException
    {
        /// <summary>
        /// Raised when a machine's host exists but is not running.
        /// </summary>
        public HttpHostNotRunningException(string machine)
            : base(string.Format("Host not running: machine={0}", machine)) { }
    }

    internal class HttpMachineNotAssignedException : HttpNotFoundException
    {
        /// <summary>
        /// The reverse case of a host assigned no machine. It is keyed by host name.
        /// </summary>
        public HttpMachineNotAssignedException(string host)
            : base(string.Format("Machine not assigned: host={0}", host)) { }
    }

    // Software

    internal class HttpSoftwareNotFoundException : HttpNotFoundException
    {
        public HttpSoftwareNotFoundException(string software)
            : base(string.Format("Software not found: name={0}", software)) { }

        /// <summary>
        /// Adds the scenario type when the software name alone is not enough to identify the
        /// lookup.
        /// </summary>
        public HttpSoftwareNotFoundException(string software, ScenarioType type)
            : base(string.Format("Software not found: name={0}, type={1}", software, type)) { }
    }

    internal class HttpSoftwarePackageNotFoundException : HttpNotFoundException
    {
        public HttpSoftwarePackageNotFoundException(string software)
            : base(string.Format("Software package not found: software={0}", software)) { }

        /// <summary>
        /// Names both the software and the package that was missing under it.
        /// </summary>
        public HttpSoftwarePackageNotFoundException(string software, string package)
            : base(string.Format("Software package not found: software={0}, package={1}", software, package)) { }
    }

    // Resource

    internal class HttpTemplateNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// All three lookup keys are reported, because the template is identified by their
        /// combination.
        /// </summary>
        public HttpTemplateNotFoundException(string template, string image, string hostSystem)
            : base(string.Format("Template not found: Template={0}, Image={1}, HostSystem={2}",
                template, image, hostSystem)) { }
    }

    internal class HttpResourcePoolNotFoundException : HttpNotFoundException
    {
        public HttpResourcePoolNotFoundException(Guid id)
            : base(string.Format("Resource pool not found: id={0}", id)) { }

        /// <summary>
        /// The root flag picks the "Root" or "Sub" label, as in the matching conflict exception.
        /// </summary>
        public HttpResourcePoolNotFoundException(string resourcePool, bool root)
            : base(string.Format("{0} resource pool not found: name={1}", root ? "Root" : "Sub", resourcePool)) { }
    }

    internal class HttpNetworkSettingNotFoundException : HttpNotFoundException
    {
        public HttpNetworkSettingNotFoundException(string networkName)
            : base(string.Format("Logical network not found: name={0}", networkName)) { }
    }

    internal class HttpDatastoreNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// Reuses the inner exception's message unchanged and keeps it as InnerException.
        /// innerException must not be null, because its Message is read first.
        /// </summary>
        public HttpDatastoreNotFoundException(Exception innerException)
            : base(innerException.Message, innerException) { }
        public HttpDatastoreNotFoundException(string datastore)
            : base(string.Format("Datastore not found: datastore={0}", datastore)) { }

        public HttpDatastoreNotFoundException(string datastore, Exception innerException)
            : base(string.Format("Datastore not found: datastore={0}", datastore), innerException) { }

        /// <summary>
        /// Reads vms.Name to say on which VM server the datastore was sought, so vms must not be
        /// null.
        /// </summary>
        public HttpDatastoreNotFoundException(string name, P.Model.Machine vms)
            : base(string.Format("Datastore not found: name={0}, VM server={1}", name, vms.Name)) { }
    }

    internal class HttpSnapshotNotFoundException : HttpNotFoundException
    {
        public HttpSnapshotNotFoundException(string snapshotName)
            : base(string.Format("Snapshot not found: name={0}", snapshotName)) { }
    }

    // Profile

    internal class HttpHostProfileNotFoundException : HttpNotFoundException
    {
        public HttpHostProfileNotFoundException(string hostname)
            : base(string.Format("Host profile not found: host={0}", hostname)) { }
    }

    internal class HttpNetworkProfileNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// Keyed by NIC number and request type. The next overload adds the address index.
        /// </summary>
        public HttpNetworkProfileNotFoundException(int nicNumber, WebNetworkProfileRequest requestType)
            : base(string.Format("NetworkProfile not found: NicNumber={0}, RequestType={1}", nicNumber, requestType)) { }

        public HttpNetworkProfileNotFoundException(int nicNumber, int addressIndex, WebNetworkProfileRequest requestType)
            : base(string.Format("IPAddress definition not found: NicNumber={0}, Index={1}, RequestType={2}",
                nicNumber, addressIndex, requestType)) { }

        /// <summary>
        /// The casts and chaining mirror the conflict exception, so "not found" and "already
        /// exists" messages use the same key layout.
        /// </summary>
        public HttpNetworkProfileNotFoundException(int nicNumber, ProfileRequest requestType)
            : this(nicNumber, (WebNetworkProfileRequest)requestType) { }

        public HttpNetworkProfileNotFoundException(int nicNumber, int addressIndex, ProfileRequest requestType)
            : this(nicNumber, addressIndex, (WebNetworkProfileRequest)requestType) { }
    }

    internal class HttpIPAddressDefinitionNotFoundException : HttpNotFoundException
    {
        public HttpIPAddressDefinitionNotFoundException(string hostname, IPAddress address)
            : base(string.Format("IP address definition not found: host={0}, address={1}", hostname, address)) { }
    }

    internal class HttpDiskProfileNotFoundException : HttpNotFoundException
    {
        public HttpDiskProfileNotFoundException(string deviceSlot, WebDiskProfileRequest requestType)
            : base(string.Format("DiskProfile not found: DeviceSlot={0}, RequestType={1}", deviceSlot, requestType)) { }

        /// <summary>
        /// Converts the internal request enum to WebDiskProfileRequest by value before delegating.
        /// </summary>
        public HttpDiskProfileNotFoundException(string deviceSlot, ProfileRequest requestType)
            : this(deviceSlot, (WebDiskProfileRequest)requestType) { }

    }

    // Storage

    internal class HttpDiskArrayNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// Both the array name and its serial number are reported, since either can identify the
        /// array.
        /// </summary>
        public HttpDiskArrayNotFoundException(string diskArray, string serialNumber)
            : base(string.Format("DiskArray not found: diskArray={0}, serialNumber={1}", diskArray, serialNumber)) { }
    }

    internal class HttpDiskVolumeNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// Shared prefix that both richer overloads start from, so every disk volume message begins
        /// the same way.
        /// </summary>
        private static string CreateMessage(string diskArray, string serialNumber)
        {
            return string.Format("Disk volume not found: diskArray={0}, serialNumber={1}", diskArray, serialNumber);
        }

        /// <summary>
        /// Appends ", Name=..." only for a non-blank name and ", Number=..." only for a present,
        /// non-negative number. For example, name "" and number 3 give "...serialNumber=S1,
        /// Number=3", and number -1 adds nothing.
        /// </summary>
        private static string CreateMessage(string diskArray, string serialNumber, string diskVolumeName, int? diskVolumeNumber)
        {
            var msg = new StringBuilder();
            msg.Append(CreateMessage(diskArray, serialNumber));
            if (diskVolumeName.IsNotBlank())
            {
                msg.AppendFormat(", Name={0}", diskVolumeName);
            }
            // A negative number is treated like a missing one, so it never appears in the message.
            if (diskVolumeNumber.HasValue && diskVolumeNumber >= 0)
            {
                msg.AppendFormat(", Number={0}", diskVolumeNumber);
            }
            return msg.ToString();
        }

        /// <summary>
        /// List form: non-blank names and non-negative numbers are joined with ", " inside
        /// brackets. A section is added whenever its input sequence is non-empty, so numbers {-1,
        /// 2, 5} give "Numbers=[2, 5]" and {-1} alone gives "Numbers=[]".
        /// </summary>
        private static string CreateMessage(string diskArray, string serialNumber, System.Collections.Generic.IEnumerable<string> diskVolumeNames, System.Collections.Generic.IEnumerable<int> diskVolumeNumbers)
        {
            var msg = new StringBuilder();
            msg.Append(CreateMessage(diskArray, serialNumber));
            if (diskVolumeNames.IsNotEmpty())
            {
                msg.AppendFormat(", Names=[{0}]", diskVolumeNames.Where(e => e.IsNotBlank()).Join(", "));
            }
            if (diskVolumeNumbers.IsNotEmpty())
            {
                msg.AppendFormat(", Numbers=[{0}]", diskVolumeNumbers.Where(e => e >= 0).Join(", "));
            }
            return msg.ToString();
        }

        /// <summary>
        /// Builds the message through the single-name, single-number CreateMessage.
        /// </summary>
        public HttpDiskVolumeNotFoundException(string diskArray, string serialNumber, string diskVolumeName, int? diskVolumeNumber)
            : base(CreateMessage(diskArray, serialNumber, diskVolumeName, diskVolumeNumber)) { }
    }

    internal class HttpStoragePoolNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// Reports the array, serial number and volume under which no storage pool was found.
        /// </summary>
        public HttpStoragePoolNotFoundException(string diskArray, string serialNumber, string diskVolume)
            : base(string.Format("StoragePool not found: diskArray={0}, serialNumber={1}, diskVolume={2}",
                diskArray, serialNumber, diskVolume)) { }
    }

    internal class HttpLoadBalancerNotFoundException : HttpNotFoundException
    {
        public HttpLoadBalancerNotFoundException(string loadBalancer)
            : base(string.Format("LoadBalancer not found: loadBalancer={0}",
                loadBalancer)) { }
    }

    internal class HttpLoadBalancerNotManagedException : HttpNotFoundException
    {
        /// <summary>
        /// Distinct from the not-found case: the load balancer exists but is reported as not
        /// managed.
        /// </summary>
        public HttpLoadBalancerNotManagedException(string loadBalancer)
            : base(string.Format("LoadBalancer not managed: loadBalancer={0}",
                loadBalancer)) { }
    }

    internal class HttpLoadBalancerGroupNotFoundException : HttpNotFoundException
    {
        public HttpLoadBalancerGroupNotFoundException(string loadBalancer, string loadBalancerGroup)
            : base(string.Format("LoadBalancerGroup not found: loadBalancer={0}, loadBalancerGroup={1}",
                loadBalancer, loadBalancerGroup)) { }
    }

    internal class HttpLoadBalancerGroupNotManagedException : HttpNotFoundException
    {
        /// <summary>
        /// The group-level counterpart of the managed check above, keyed by load balancer and
        /// group.
        /// </summary>
        public HttpLoadBalancerGroupNotManagedException(string loadBalancer, string loadBalancerGroup)
            : base(string.Format("LoadBalancerGroup not managed: loadBalancer={0}, loadBalancerGroup={1}",
                loadBalancer, loadBalancerGroup)) { }
    }

    internal class HttpFirewallNotFoundException : HttpNotFoundException
    {
        public HttpFirewallNotFoundException(string firewall)
            : base(string.Format("Firewall not found: firewall={0}", firewall)) { }
    }

    internal class HttpHostBusAdapterNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// Without a number, only the machine is reported. The next overload adds which HBA was
        /// sought.
        /// </summary>
        public HttpHostBusAdapterNotFoundException(string machineName)
            : base(string.Format("HBA not found: machine={0}", machineName)) { }

        public HttpHostBusAdapterNotFoundException(string machineName, int number)
            : base(string.Format("HBA not found: machine={0}, number={1}", machineName, number)) { }
    }

    internal class HttpNetworkAdapterNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// Converts the NIC number with ToString and chains, so int and string callers get
        /// identical messages.
        /// </summary>
        public HttpNetworkAdapterNotFoundException(string machineName, int nicNo)
            : this(machineName, nicNo.ToString()) { }

        public HttpNetworkAdapterNotFoundException(string machineName, string nicNo)
            : base(string.Format("Network adapter not found: machine={0}, NIC number={1}", machineName, nicNo)) { }
    }

    internal class HttpNetworkSwitchNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// This exception takes WebSwitchType, while the port group exceptions take
        /// NetworkDeviceType. The value prints in parentheses either way.
        /// </summary>
        public HttpNetworkSwitchNotFoundException(string switchName, WebSwitchType switchType)
            : base(string.Format("Network switch not found: switch={0}({1})", switchName, switchType)) { }
    }

    internal class HttpPortGroupNotFoundException : HttpNotFoundException
    {
        public HttpPortGroupNotFoundException(string switchName, NetworkDeviceType switchType, string portGroup)
            : base(string.Format("Port group not found: switch={0}({1}), portgroup={2}",
                switchName, switchType, portGroup)) { }
    }

    internal class HttpPrivateVlanNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// The primary and secondary VLAN IDs print as a pair. For example, 100 and 200 give "VLAN
        /// ID=(100,200)".
        /// </summary>
        public HttpPrivateVlanNotFoundException(string switchName, NetworkDeviceType switchType,
                int primaryId, int secondaryId)
            : base(string.Format("Private VLAN not found: switch={0}({1}), VLAN ID=({2},{3})",
                switchName, switchType, primaryId, secondaryId)) { }
    }

    internal class HttpMonitoringProfileNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// interval is nullable. A null prints as an empty string, giving "interval=", and five
        /// minutes prints as "00:05:00".
        /// </summary>
        public HttpMonitoringProfileNotFoundException(string monitoringProfileName, TimeSpan? interval)
            : base(string.Format("MonitoringProfile not found: name={0}, interval={1}",
                monitoringProfileName, interval)) { }
    }

    internal class HttpDpmManagerNotFoundException : HttpNotFoundException
    {
        public HttpDpmManagerNotFoundException(string dpm)
            : base(string.Format("DeploymentManager not found: dpm={0}", dpm)) { }

        /// <summary>
        /// Reads machine.Name and machine.Identifier, so machine must not be null.
        /// </summary>
        public HttpDpmManagerNotFoundException(P.Model.Machine machine)
            : base(string.Format("DeploymentManager not found: machine={0} ({1})", machine.Name, machine.Identifier)) { }
    }

    internal class HttpVMServerNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// Names the VM whose hosting server could not be found. vm must not be null.
        /// </summary>
        public HttpVMServerNotFoundException(P.Model.Machine vm)
            : base(string.Format("VM server not found: VM={0}", vm.Name)) { }

        public HttpVMServerNotFoundException(string name)
            : base(string.Format("VM server not found: name={0}", name)) { }
    }

    internal class HttpVMServerManagerNotFoundException : HttpNotFoundException
    {
        public HttpVMServerManagerNotFoundException(string name)
            : base(string.Format("VM server manager not found: name={0}", name)) { }

        /// <summary>
        /// Reports both the VM server's name and its ID. The explicit ToString gives the same text
        /// as default formatting.
        /// </summary>
        public HttpVMServerManagerNotFoundException(string vmsName, Guid vmsId)
            : base(string.Format("VM server manager not found: vms={0} ({1})", vmsName, vmsId.ToString())) { }
    }

    internal class HttpVirtualManagerNotFoundException : HttpNotFoundException
    {
        public HttpVirtualManagerNotFoundException(string name)
            : base(string.Format("Virtual manager not found: name={0}", name)) { }

        /// <summary>
        /// Reads the datacenter's Name and Identifier for the report. datacenter must not be null.
        /// </summary>
        public HttpVirtualManagerNotFoundException(P.Model.PhysicalGroup datacenter)
            : base(string.Format("Virtual manager not found: datacenter={0} ({1})", datacenter.Name, datacenter.Identifier)) { }

        /// <summary>
        /// Same name-and-ID layout as the VM server manager message, with a different subject.
        /// </summary>
        public HttpVirtualManagerNotFoundException(string vmsName, Guid vmsId)
            : base(string.Format("Virtual manager not found: vms={0} ({1})", vmsName, vmsId.ToString())) { }
    }

    internal class HttpDatacenterNotFoundException : HttpNotFoundException
    {
        public HttpDatacenterNotFoundException(string name)
            : base(string.Format("Datacenter not found: name={0}", name)) { }

        /// <summary>
        /// Names the VM server whose datacenter was missing, with its identifier.
        /// </summary>
        public HttpDatacenterNotFoundException(P.Model.Machine vms)
            : base(string.Format("Datacenter not found: vms={0} ({1})", vms.Name, vms.Identifier)) { }
    }

    internal class HttpFileIdNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// Here the ID itself is unknown. HttpFileNotFoundException below covers a missing file
        /// under an ID.
        /// </summary>
        public HttpFileIdNotFoundException(string fileId)
            : base(string.Format("File ID not found: fileId={0}", fileId)) { }
    }

    internal class HttpFileNotFoundException : HttpNotFoundException
    {
        public HttpFileNotFoundException(string fileId)
            : base(string.Format("File not found: fileId={0}", fileId)) { }

        /// <summary>
        /// Adds the file name when a specific file under the ID was sought.
        /// </summary>
        public HttpFileNotFoundException(string fileId, string file)
            : base(string.Format("File not found: fileId={0}, file={1}", fileId, file)) { }
    }

    internal class HttpRestrictionGroupNotFoundException : HttpNotFoundException
    {
        public HttpRestrictionGroupNotFoundException(Guid id)
            : base(string.Format("RestrictionGroup not found: id={0}", id)) { }

        /// <summary>
        /// groupPath is the first parameter but prints second, after the restriction group name.
        /// </summary>
        public HttpRestrictionGroupNotFoundException(string groupPath, string restrictionGroupName)
            : base(string.Format("RestrictionGroup not found: name={0}, group={1}",
                restrictionGroupName, groupPath)) { }
    }

    internal class HttpPlacementRestrictionNotFoundException : HttpNotFoundException
    {
        /// <summary>
        /// The designator is formatted through its own ToString.
        /// </summary>
        public HttpPlacementRestrictionNotFoundException(RestrictionDesignator designator)
            : base(string.Format("PlacementRestriction not found: restriction={0}", designator)) { }
    }

    // IN USE

    internal class HttpLoadBalancerGroupInUseException : HttpForbiddenException
    {
        /// <summary>
        /// The group using the load balancer group is printed in square brackets after the load
        /// balancer and group names.
        /// </summary>
        public HttpLoadBalancerGroupInUseException(string loadBalancer, string loadBalancerGroup, string groupName)
            : base(string.Format("LoadBalancerGroup is in use: loadBalancer={0}, loadBalancerGroup={1}, group=[{2}]",
                loadBalancer, loadBalancerGroup, groupName)) { }
    }

    internal class HttpGroupInUseException : HttpForbiddenException
    {
        /// <summary>
        /// Reports the group that is still in use.
        /// </summary>
        public HttpGroupInUseException(string groupName)
            : base(string.Format("Group is in use: group={0}", groupName)) { }
    }

    // INTERNAL SERVER ERROR: 500

    internal class HttpModelNotConfiguredException : HttpInternalServerErrorException
    {
        /// <summary>
        /// {1} puts the group type's name first and {0} the path after it. ServerGroupSubType.None
        /// keeps the subtype out of the name.
        /// </summary>
        public HttpModelNotConfiguredException(string groupPath, ServerGroupType groupType)
            : base(string.Format("{1} model not configured: group={0}", groupPath, groupType.ToName(ServerGroupSubType.None))) { }
    }
}
