using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Base.Extensions;
using ModelPhysicalGroup = ZenvoNor.Model.PhysicalGroup;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// The physical groups of the resource view (racks and the like, and the datacenters): the group that holds a
    /// machine or a resource pool, and a group's path from the top.
    /// </summary>
    public class PhysicalGroupLogic : LogicBase, IPhysicalGroupLogic
    {
        public ModelPhysicalGroup FindParentResourceGroup(Transaction session, Guid targetId)
        {
            return session.GetDao<ConfigurationManagement.Dao.PhysicalGroup>().EnumerateParents(targetId).FirstOrDefault();
        }

        public ModelPhysicalGroup FindParentDatacenter(Transaction session, Guid targetId)
        {
            var visited = new HashSet<Guid>();
            for (var group = FindParentResourceGroup(session, targetId); group != null && visited.Add(group.Identifier); group = FindParentResourceGroup(session, group.Identifier))
            {
                if (group.Type == PhysicalGroupType.Datacenter)
                {
                    return group;
                }
            }
            return null;
        }

        /// <summary>
        /// The names of the group and the groups above it, from the top ("/rack-room/rack1").
        /// </summary>
        public string GetGroupFullPath(Transaction session, Guid groupId)
        {
            var names = new List<string>();
            var visited = new HashSet<Guid>();
            for (var group = session.GetDao<ConfigurationManagement.Dao.PhysicalGroup>().Read(groupId); group != null && visited.Add(group.Identifier); group = FindParentResourceGroup(session, group.Identifier))
            {
                names.Insert(0, group.Name);
            }
            return names.Count == 0 ? null : "/" + string.Join("/", names);
        }
    }
}
