using System;
using System.Collections.Generic;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>
    /// TBL_LoadBalancerGroup: the groups of a load balancer (TBL_NetworkDeviceRelation, the device
    /// to its groups) and the server groups that use each (TBL_LoadBalancerGroupRelation, the load
    /// balancer group to the server group).
    /// </summary>
    public class LoadBalancerGroup : TableDaoBase<Model.LoadBalancerGroup>
    {
        /// <summary>The load balancer that holds the group (none, or one).</summary>
        public IEnumerable<Model.NetworkDevice> EnumerateLoadBalancer(Guid loadBalancerGroupId)
        {
            return Query<Model.NetworkDevice>("TBL_NetworkDevice", "Identifier IN (SELECT NetworkDeviceId FROM TBL_NetworkDeviceRelation WHERE TargetId = @p0)", loadBalancerGroupId);
        }

        /// <summary>The server groups that use the group.</summary>
        public IEnumerable<Model.ServerGroup> EnumerateServerGroup(Guid loadBalancerGroupId)
        {
            return Query<Model.ServerGroup>("TBL_ServerGroup", "Identifier IN (SELECT TargetId FROM TBL_LoadBalancerGroupRelation WHERE LoadBalancerGroupId = @p0)", loadBalancerGroupId);
        }

        /// <summary>Relates the group to the load balancer that holds it.</summary>
        public void SetLoadBalancer(Guid loadBalancerId, Model.LoadBalancerGroup group)
        {
            Relate("NetworkDevice", loadBalancerId, group.Identifier, null);
        }

        /// <summary>The server group uses exactly the load balancer groups given.</summary>
        public void SetServerGroup(Guid serverGroupId, IEnumerable<Guid> loadBalancerGroupIds)
        {
            Write(() => Command("DELETE FROM TBL_LoadBalancerGroupRelation WHERE TargetId = @p0", serverGroupId).ExecuteNonQuery());
            foreach (Guid id in loadBalancerGroupIds)
            {
                Relate("LoadBalancerGroup", id, serverGroupId, null);
            }
        }

        /// <summary>Deletes the group with its relations to its load balancer and server groups.</summary>
        public override int Delete(Model.LoadBalancerGroup model)
        {
            Write(() => Command("DELETE FROM TBL_LoadBalancerGroupRelation WHERE LoadBalancerGroupId = @p0", model.Identifier).ExecuteNonQuery());
            Write(() => Command("DELETE FROM TBL_NetworkDeviceRelation WHERE TargetId = @p0", model.Identifier).ExecuteNonQuery());
            return base.Delete(model);
        }
    }
}
