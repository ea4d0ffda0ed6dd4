using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Utils;
using ServerGroup = ZenvoNor.Model.ServerGroup;
using GroupDao = ZenvoNor.ConfigurationManagement.Dao.ServerGroup;

namespace ZenvoNor.WebConnector.Logics
{
	/// <summary>
	/// The group lookups that GroupLogic.cs calls: groups by identifier and root, the models of a
	/// general group, the group paths listed, and the load balancer groups named in a request.
	/// </summary>
	public partial class GroupLogic
	{
		private static readonly ServerGroupType[] ModelTypes = { ServerGroupType.Physical, ServerGroupType.VM, ServerGroupType.VMServer };

		public ServerGroup GetServerGroup(Transaction session, Guid groupId)
		{
			var group = session.GetDao<GroupDao>().Read(groupId);
			if (group == null)
			{
				throw new HttpGroupNotFoundException(groupId.ToString());
			}
			return group.ToUcModel();
		}

		internal ServerGroup GetGroup(Transaction session, Guid groupId, params ServerGroupType[] expectedGroupTypes)
		{
			var group = GetServerGroup(session, groupId);
			if (!expectedGroupTypes.Contains(group.Type))
			{
				throw new HttpGroupNotFoundException(GetGroupFullPath(session, groupId), group.Type, group.SubType);
			}
			return group;
		}

		/// <summary>
		/// The top group of the path ("/TenantA/Cat/Group" gives TenantA).
		/// </summary>
		public ServerGroup GetRootGroupByGroupFullPath(Transaction session, string groupPath)
		{
			var root = PathUtils.Split(groupPath).FirstOrDefault();
			var group = root == null ? null : session.GetDao<GroupDao>().Enumerate()
				.FirstOrDefault(g => g.ParentGroupId == Guid.Empty && string.Equals(g.Name, root, StringComparison.OrdinalIgnoreCase));
			if (group == null)
			{
				throw new HttpGroupNotFoundException(groupPath);
			}
			return group.ToUcModel();
		}

		/// <summary>
		/// The path of the tenant (a top category of sub type Organization) that holds the id, or
		/// null when none does.
		/// </summary>
		public string GetGroupFullPathByTenantId(Transaction session, string tenantId)
		{
			if (tenantId.IsBlank())
			{
				return null;
			}
			var tenant = session.GetDao<GroupDao>().Enumerate().FirstOrDefault(g => g.Type == ServerGroupType.Category && g.TenantId == tenantId);
			return tenant == null ? null : GetGroupFullPath(session, tenant.Identifier);
		}

		/// <summary>
		/// The models (physical, VM and VM server groups) directly under the general group.
		/// </summary>
		internal IEnumerable<ServerGroup> EnumerateModel(ServerGroup group)
		{
			using (var session = Cmdb.Default.GetTransaction())
			{
				return session.GetDao<GroupDao>().Enumerate(group.ToCmdbModel())
					.Where(e => ModelTypes.Contains(e.Type)).Select(e => e.ToUcModel()).ToList();
			}
		}

		/// <summary>
		/// The paths of every category and general group; with onlyVMGroup, general groups only
		/// when they hold a VM model.
		/// </summary>
		internal StringCollection EnumerateAllGroupNames(bool onlyVMGroup)
		{
			using (var session = Cmdb.Default.GetTransaction())
			{
				return ToGroupNames(session, session.GetDao<GroupDao>().Enumerate(), onlyVMGroup);
			}
		}

		/// <summary>
		/// The paths of the category's direct categories and general groups.
		/// </summary>
		internal StringCollection EnumerateSubGroupNames(ServerGroup category, bool onlyVMGroup)
		{
			using (var session = Cmdb.Default.GetTransaction())
			{
				return ToGroupNames(session, session.GetDao<GroupDao>().Enumerate(category.ToCmdbModel()), onlyVMGroup);
			}
		}

		private StringCollection ToGroupNames(Transaction session, IEnumerable<ServerGroup> groups, bool onlyVMGroup)
		{
			var names = groups
				.Where(g => g.Type == ServerGroupType.Category
					|| (g.Type == ServerGroupType.General && (!onlyVMGroup || EnumerateModel(g).Any(m => m.Type == ServerGroupType.VM))))
				.Select(g => GetGroupFullPath(session, g.Identifier))
				.OrderBy(p => p, StringComparer.OrdinalIgnoreCase);
			return new StringCollection(names);
		}

		/// <summary>
		/// The identifiers of the load balancer groups named "loadBalancer/loadBalancerGroup"; an
		/// unknown one fails the request.
		/// </summary>
		internal Guid[] GetLoadBalancerGroupIds(StringCollection loadBalancers)
		{
			if (loadBalancers == null || loadBalancers.Count == 0)
			{
				return new Guid[0];
			}
			var loadBalancerLogic = LogicFactory.Get<ILoadBalancerLogic>();
			return loadBalancers.Select(path =>
			{
				var names = PathUtils.TakePathComponents(path, 0, 2);
				return loadBalancerLogic.FindLoadBalancerGroup(names[0], names[1]).LoadBalancerGroup.Identifier;
			}).ToArray();
		}
	}
}
