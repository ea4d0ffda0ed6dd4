using System;
using System.Collections.Generic;
using ZenvoNor.ConfigurationManagement.Adapter.ServerGroupTableAdapters;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>The server groups (TBL_ServerGroup), through the server group table adapter.</summary>
    public class ServerGroup : ElementDaoBase<Model.ServerGroup>
    {
        internal override Adapter.ElementTableAdapterBase<Model.ServerGroup> CreateAdapter()
        {
            return new TBL_ServerGroupTableAdapter(Session);
        }

        private TBL_ServerGroupTableAdapter GroupAdapter
        {
            get { return (TBL_ServerGroupTableAdapter)TableAdapter; }
        }

        /// <summary>The direct subgroups of the group.</summary>
        public IEnumerable<Model.ServerGroup> Enumerate(Model.ServerGroup model) { return GroupAdapter.Enumerate(model); }
        public IEnumerable<Model.ServerGroup> Enumerate(ServerGroupType type) { return GroupAdapter.Enumerate(type); }
        public IEnumerable<Model.ServerGroup> Enumerate(IEnumerable<Guid> ids) { return GroupAdapter.Enumerate(ids); }
        /// <summary>The group and every group below it.</summary>
        public IEnumerable<Model.ServerGroup> EnumerateAll(Model.ServerGroup model) { return GroupAdapter.EnumerateAll(model); }
        /// <summary>The model groups (type 2) in the category and below it.</summary>
        public IEnumerable<Model.ServerGroup> EnumerateSubGroupAll(Model.ServerGroup category) { return GroupAdapter.EnumerateSubGroupAll(category); }
        public IEnumerable<Model.ServerGroup> EnumerateAssigned(Guid resourceId) { return GroupAdapter.EnumerateAssigned(resourceId); }
        public Model.ServerGroup ReadTop(Guid groupId) { return GroupAdapter.ReadTop(groupId); }
        public Model.ServerGroup ReadTop(Model.ServerGroup group) { return GroupAdapter.ReadTop(group.Identifier); }
        /// <summary>The model groups of the type in the category and below it.</summary>
        public IEnumerable<Model.ServerGroup> EnumerateSubGroupAll(Model.ServerGroup category, ServerGroupType type) { return GroupAdapter.EnumerateSubGroupAllByModelType(category, type); }
        /// <summary>The groups that the resource pool is assigned to.</summary>
        public IEnumerable<Model.ServerGroup> EnumerateAssigned(Model.ResourcePoolCompound pool) { return GroupAdapter.EnumerateAssigned(pool.Identifier); }

        /// <summary>The group's path from the top group, its names joined by "\".</summary>
        public string GetFullPath(Model.ServerGroup group)
        {
            List<string> names = new List<string>();
            for (Model.ServerGroup current = group; current != null; current = current.ParentGroupId == Guid.Empty ? null : Read(current.ParentGroupId))
            {
                names.Insert(0, current.Name);
            }
            return string.Join("\\", names.ToArray());
        }
    }
}
