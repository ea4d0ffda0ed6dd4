using System;
using System.Collections.Generic;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    // The Dao classes of the network, firewall, custom property and dependency tables (each over
    // TBL_<its name>, TableDaoBase), with the members the management server's stand-in calls.

    /// <summary>TBL_Network.</summary>
    public class Network : TableDaoBase<Model.Network> { }

    /// <summary>TBL_DeviceVlan (named Vlan, as the Model.DeviceVlan that the adapters name stays unambiguous): a VLAN, related to its switch and ports by TBL_DeviceVlanRelation.</summary>
    public class Vlan : TableDaoBase<Model.DeviceVlan>
    {
        /// <summary>The ids of the elements (switches, ports) the VLAN is related to.</summary>
        public List<Guid> EnumerateTargetIds(Guid deviceVlanId)
        {
            List<Guid> ids = new List<Guid>();
            using (var reader = Command("SELECT TargetId FROM TBL_DeviceVlanRelation WHERE DeviceVlanId = @p0", deviceVlanId).ExecuteReader())
            {
                while (reader.Read())
                {
                    ids.Add(reader.GetGuid(0));
                }
            }
            return ids;
        }

        /// <summary>Relates the VLAN to the element.</summary>
        public void Relate(Guid deviceVlanId, Guid targetId)
        {
            Relate("DeviceVlan", deviceVlanId, targetId, null);
        }

        /// <summary>Takes the VLAN's relation to the element away.</summary>
        public void Unrelate(Guid deviceVlanId, Guid targetId)
        {
            Command("DELETE FROM TBL_DeviceVlanRelation WHERE DeviceVlanId = @p0 AND TargetId = @p1", deviceVlanId, targetId).ExecuteNonQuery();
        }
    }

    /// <summary>TBL_VirtualNetworkScope (named VxlanScope, as the Model.VirtualNetworkScope that the adapters name stays unambiguous): the VXLAN scopes of a manager (TBL_ManagerRelation).</summary>
    public class VxlanScope : TableDaoBase<Model.VirtualNetworkScope> { }

    /// <summary>TBL_FirewallProfile.</summary>
    public class FirewallProfile : TableDaoBase<Model.FirewallProfile> { }

    /// <summary>TBL_PacketFilteringProfile: the rules of a firewall profile (FirewallProfileId).</summary>
    public class PacketFilteringProfile : TableDaoBase<Model.PacketFilteringProfile> { }

    /// <summary>TBL_CustomProperty: the custom properties of an element (TargetId).</summary>
    public class CustomProperty : TableDaoBase<Model.CustomProperty>
    {
        public IEnumerable<Model.CustomProperty> Enumerate(Guid targetId)
        {
            return Query("TargetId = @p0", targetId);
        }
    }

    /// <summary>TBL_DependencySetting.</summary>
    public class DependencySetting : TableDaoBase<Model.DependencySetting> { }

    /// <summary>TBL_ServerDependency: the dependencies of a dependency setting (DependencySettingId).</summary>
    public class ServerDependency : TableDaoBase<Model.ServerDependency>
    {
        public IEnumerable<Model.ServerDependency> Enumerate(Guid dependencySettingId)
        {
            return Query("DependencySettingId = @p0", dependencySettingId);
        }
    }
}
