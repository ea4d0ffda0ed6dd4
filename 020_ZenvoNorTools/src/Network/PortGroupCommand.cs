/*
 * Checks and resolves the options that port group and private VLAN commands share. A subclass
 * fills the string fields from its arguments and then calls ParseParams for switch port groups or
 * ParseParamsVxlan for overlay networks. Both first resolve the path to one virtual-view node
 * through FindTargetNode, then narrow the server's switches or VXLAN scopes to the named one. Each
 * writes what it found into the protected fields (ids, found flags, parsed VLAN type and ids) for
 * the subclass to act on. A false return always comes with ParameterCheckErrorString set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// The port group and private VLAN commands: the subclass stores the names and ids it was
    /// given, then ParseParams (or ParseParamsVxlan) looks them up on the management server: the
    /// path's node (a VM server or a datacenter of the virtual view), its switches (the one
    /// named networkDeviceName), the port group named portGroupName on it, the private VLAN
    /// of the given ids and the VLAN type and ids the port group is to take.
    /// </summary>
    internal abstract class PortGroupCommand : CommandBase
    {
        protected string portGroupName;
        protected string networkDeviceName;
        protected string path;
        protected string[] stringPrivateVlanId;
        protected string stringPrivateVlanType;
        protected string stringVlanType;
        protected string[] stringVlanId;

        /// <summary>
        /// Set by FindTargetNode; pathId is this node's Guid and is the key for every switch, VLAN
        /// and scope query below.
        /// </summary>
        protected TreeNodeItem targetNode;
        protected Guid pathId;
        /// <summary>
        /// Every switch under the node, or only the named one once networkDeviceName has been
        /// matched.
        /// </summary>
        protected List<NetworkDevice> deviceList = new List<NetworkDevice>();
        protected List<VirtualNetworkScope> vxlanScopeList = new List<VirtualNetworkScope>();
        protected Guid switchId;
        protected NetworkDeviceType switchType;
        /// <summary>
        /// True when the port group (or overlay network) named portGroupName already exists on the
        /// chosen switch or scopes.
        /// </summary>
        protected bool vlanFind;
        protected DeviceVlan deviceVlan;
        protected OverlayVlanSetting vxlan;
        /// <summary>
        /// privateVlanFind is true only when the given private VLAN ids match an existing entry;
        /// privateVlan can also hold a new, unsaved entry built from the private VLAN type.
        /// </summary>
        protected bool privateVlanFind;
        protected PrivateVlan privateVlan;
        protected int privatePrimaryId;
        protected int privateSecondaryId;
        /// <summary>
        /// Default means no VLAN type option was given; None, Vlan and Private come from
        /// stringVlanType.
        /// </summary>
        protected VlanType vlanType = VlanType.Default;
        protected int primaryId;
        protected int secondaryId;
        /// <summary>
        /// privateVlanIdFind is set only for a Private VLAN type on a distributed switch;
        /// isUnmatchPrivateVlanSwitch marks a Private type asked of any other switch type.
        /// </summary>
        protected bool privateVlanIdFind;
        protected bool isUnmatchPrivateVlanSwitch;

        protected override bool ParseParams(string[] args)
        {
            if (!this.FindTargetNode())
            {
                return false;
            }
            // The node kind decides the source of switches: a VM server yields its virtual
            // switches, any other node is treated as a datacenter and yields its distributed
            // switches.
            bool vmServer = (this.targetNode.MachineType & MachineType.VMServer) == MachineType.VMServer;
            IEnumerable<NetworkDevice> devices = vmServer
                ? Context.Instance.Proxy.EnumerateVirtualSwitchByVMServerId(this.pathId)
                : Context.Instance.Proxy.EnumerateDistributedVirtualSwitchByDataCenterId(this.pathId);
            // A null reply from the proxy becomes an empty list, so later lookups find nothing
            // rather than throw.
            this.deviceList = (devices ?? new NetworkDevice[0]).ToList();
            if (this.networkDeviceName == null)
            {
                // Without a switch name no switch id is known, so the port group, private VLAN and
                // VLAN checks are all skipped and their fields keep their defaults.
                return true;
            }

            // The first switch whose name matches, ignoring case, is taken even when several share
            // the name.
            NetworkDevice device = this.deviceList.FirstOrDefault(d => string.Equals(d.Name, this.networkDeviceName, StringComparison.OrdinalIgnoreCase));
            if (device == null)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "NetworkDeviceName", this.networkDeviceName);
                return false;
            }
            this.deviceList = new List<NetworkDevice> { device };
            this.switchId = device.Identifier;
            this.switchType = device.Type;

            if (this.portGroupName != null)
            {
                // On a VM server the VLAN details of all its switches come back together and are
                // filtered to the chosen switch; on a datacenter the VLANs are asked for by switch
                // id.
                IEnumerable<DeviceVlan> vlans = vmServer
                    ? (Context.Instance.Proxy.EnumerateVlanDetailByVMServerId(this.pathId) ?? new UniversalConnector.VlanDetail[0]).Where(d => d.SwitchId == this.switchId).Select(d => d.DeviceVlan)
                    : Context.Instance.Proxy.EnumerateVLANBySwitchId(this.switchId);
                this.deviceVlan = (vlans ?? new DeviceVlan[0]).FirstOrDefault(v => string.Equals(v.Name, this.portGroupName, StringComparison.OrdinalIgnoreCase));
                this.vlanFind = this.deviceVlan != null;
            }

            PrivateVlan[] privateVlans = null;
            if (this.stringPrivateVlanId != null)
            {
                // Element 0 is the primary id and element 1 the secondary; each must be 1 to 4094,
                // or ParseId sets the error.
                if (!this.ParseId("PrimaryID", this.stringPrivateVlanId[0], out this.privatePrimaryId)
                    || !this.ParseId("SecondaryId", this.stringPrivateVlanId[1], out this.privateSecondaryId))
                {
                    return false;
                }
                // Kept in privateVlans so the Private VLAN type check further down can reuse it
                // without asking the server again.
                privateVlans = this.EnumeratePrivateVlan();
                this.privateVlan = privateVlans.FirstOrDefault(p => p.PrimaryId == this.privatePrimaryId && p.SecondaryId == this.privateSecondaryId);
                this.privateVlanFind = this.privateVlan != null;
            }
            // The private VLAN type is only read when the ids name no existing private VLAN; it
            // then builds a new entry for the chosen switch.
            if (this.stringPrivateVlanType != null && !this.privateVlanFind)
            {
                PrivateVlanType privateType;
                // Enum.TryParse also accepts numbers and comma lists, so IsDefined refuses any
                // value that is not a single named member.
                if (!Enum.TryParse(this.stringPrivateVlanType, true, out privateType) || privateType == PrivateVlanType.Unknown
                    || !Enum.IsDefined(typeof(PrivateVlanType), privateType))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "PrivateVlanType", this.stringPrivateVlanType);
                    return false;
                }
                this.privateVlan = new PrivateVlan
                {
                    NetworkDeviceId = this.switchId,
                    PrimaryId = this.privatePrimaryId,
                    SecondaryId = this.privateSecondaryId,
                    PrivateType = privateType,
                };
            }

            if (this.stringVlanType != null)
            {
                // Matched ignoring case, so "VLAN" or "Private" is taken as well.
                switch (this.stringVlanType.ToLowerInvariant())
                {
                    case "none":
                        this.vlanType = VlanType.None;
                        break;
                    case "vlan":
                        this.vlanType = VlanType.Vlan;
                        break;
                    case "private":
                        this.vlanType = VlanType.Private;
                        break;
                    default:
                        this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "VLANType", this.stringVlanType);
                        return false;
                }
                // The number of ids must fit the type: Vlan takes one, Private two, None none; for
                // example "private" with only "10" gives ids 1 and fails with the format error.
                int ids = this.stringVlanId == null ? 0 : this.stringVlanId.Length;
                if ((this.vlanType == VlanType.Vlan && ids != 1) || (this.vlanType == VlanType.Private && ids != 2) || (this.vlanType == VlanType.None && ids != 0))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Option", "-vlan");
                    return false;
                }
                // The first id goes to primaryId and the second to secondaryId, each checked as 1
                // to 4094.
                if (ids > 0 && !this.ParseId("VlanId", this.stringVlanId[0], out this.primaryId))
                {
                    return false;
                }
                if (ids > 1 && !this.ParseId("VlanId", this.stringVlanId[1], out this.secondaryId))
                {
                    return false;
                }
                if (this.vlanType == VlanType.Private)
                {
                    // Private VLANs stand on distributed switches only.
                    this.isUnmatchPrivateVlanSwitch = this.switchType != NetworkDeviceType.DistributedVirtualSwitch;
                    // Only on a distributed switch is the private VLAN list read, so
                    // privateVlanIdFind stays false on other switches.
                    if (!this.isUnmatchPrivateVlanSwitch)
                    {
                        privateVlans = privateVlans ?? this.EnumeratePrivateVlan();
                        this.privateVlanIdFind = privateVlans.Any(p => p.PrimaryId == this.primaryId && p.SecondaryId == this.secondaryId);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// ParseParams for overlay networks: the path's VXLAN scopes (the one named
        /// networkDeviceName) and the overlay network named portGroupName in them.
        /// </summary>
        protected bool ParseParamsVxlan()
        {
            if (!this.FindTargetNode())
            {
                return false;
            }
            // A null reply becomes an empty list.
            this.vxlanScopeList = (Context.Instance.Proxy.EnumerateVxlanScopeInfo(this.pathId) ?? new VirtualNetworkScope[0]).ToList();
            if (this.networkDeviceName != null)
            {
                // Unlike ParseParams, every scope with the matching name is kept, and it fails
                // only when none match.
                this.vxlanScopeList = this.vxlanScopeList.Where(s => string.Equals(s.Name, this.networkDeviceName, StringComparison.OrdinalIgnoreCase)).ToList();
                if (this.vxlanScopeList.Count == 0)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "NetworkDeviceName", this.networkDeviceName);
                    return false;
                }
            }
            if (this.portGroupName != null)
            {
                // The overlay networks of all kept scopes are searched together, and the first
                // name match, ignoring case, wins.
                this.vxlan = this.vxlanScopeList.SelectMany(s => s.VxlanList).FirstOrDefault(v => string.Equals(v.Name, this.portGroupName, StringComparison.OrdinalIgnoreCase));
                this.vlanFind = this.vxlan != null;
            }
            return true;
        }

        private bool FindTargetNode()
        {
            int count;
            // count is the number of nodes matching the path; the command needs exactly one, so
            // none fails as not found and several fail as a duplicate hit.
            this.targetNode = Utility.GetTargetTreeNodeItem(ViewType.VirtualView, this.path, out count);
            if (this.targetNode == null || count == 0)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Path", this.path);
                return false;
            }
            if (count > 1)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.DuplicateHit2, "Path", this.path);
                return false;
            }
            this.pathId = this.targetNode.Guid;
            return true;
        }

        private PrivateVlan[] EnumeratePrivateVlan()
        {
            // A null reply becomes an empty array, so callers can run LINQ over it directly.
            return Context.Instance.Proxy.EnumeratePrivateVlanBydvSwitchId(this.switchId) ?? new PrivateVlan[0];
        }

        /// <summary>A VLAN id: 1 to 4094.</summary>
        private bool ParseId(string name, string value, out int id)
        {
            // NumberStyles.None takes digits only, so a sign, spaces or "1,000" are refused along
            // with anything outside 1 to 4094.
            if (!int.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out id) || id < 1 || id > 4094)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, name, value);
                return false;
            }
            return true;
        }
    }
}
