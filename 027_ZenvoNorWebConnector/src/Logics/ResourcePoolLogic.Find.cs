/*
 * Looks up the management server's resource pools and converts them. Every find asks the client
 * for the whole pool list again, with no caching, so a sub-pool lookup that names a root reads the
 * list twice. A path has at most two parts: one part names a root, and two name a sub pool under
 * that root. Building a pool's path walks up through its parents one server call at a time. The
 * group assignments are read in one CMDB transaction, matching each group's ResourceGroupId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Utils;
using GroupDao = ZenvoNor.ConfigurationManagement.Dao.ServerGroup;

namespace ZenvoNor.WebConnector.Logics
{
	/// <summary>
	/// The resource pools of the management server by path ("root" or "root/sub", a root's name
	/// being unique), by identifier and by group, and the lists the versioned converters fill.
	/// </summary>
	public partial class ResourcePoolLogic
	{
		private IEnumerable<Model.ResourcePoolCompound> EnumerateAllPools()
		{
			return Client.EnumerateResourcePoolCompound().AsSafeEnumerable();
		}

		internal TList EnumerateResourcePoolCompound<TList, T>(Impl.v20110902.ResourcePoolLogic conv)
			where TList : List<T>, new()
			where T : Models.Responses.ResourcePools.ResourcePoolCompound, new()
		{
			return ConvertRoots<TList, T>(EnumerateAllPools().Where(e => e.IsRootResourcePool()), conv);
		}

		/// <summary>
		/// The root pools the group may be assigned.
		/// </summary>
		internal TList EnumerateResourcePoolCompoundByGroup<TList, T>(string groupPath, Impl.v20110902.ResourcePoolLogic conv)
			where TList : List<T>, new()
			where T : Models.Responses.ResourcePools.ResourcePoolCompound, new()
		{
			var group = LogicFactory.Get<IGroupLogic>().GetServerGroup(groupPath);
			return ConvertRoots<TList, T>(Client.EnumerateAssignAvailableResourcePool(group.Identifier).AsSafeEnumerable().Where(e => e.IsRootResourcePool()), conv);
		}

		/// <summary>
		/// Each root is converted together with its sub pools, and the true flag is passed on. The
		/// list keeps the order of the input.
		/// </summary>
		private TList ConvertRoots<TList, T>(IEnumerable<Model.ResourcePoolCompound> roots, Impl.v20110902.ResourcePoolLogic conv)
			where TList : List<T>, new()
			where T : Models.Responses.ResourcePools.ResourcePoolCompound, new()
		{
			var ret = new TList();
			ret.AddRange(roots.Select(e => conv.ConvertResourcePoolCompound<T>(e, EnumerateSubResourcePoolCompound(e), true)));
			return ret;
		}

		internal Guid GetResourcePoolId(string resourcePoolPath)
		{
			var pool = FindResourcePoolCompound(resourcePoolPath);
			if (pool == null)
			{
				// An unknown path is an error here, unlike FindResourcePoolCompound, which returns
				// null.
				throw new HttpResourcePoolNotFoundException(resourcePoolPath, IsRootResourcePool(resourcePoolPath));
			}
			return pool.Identifier;
		}

		/// <summary>
		/// The pools by their normalized path ("/root", "/root/sub").
		/// </summary>
		internal Dictionary<string, Model.ResourcePoolCompound> CreateDictionaryByFullPath(IEnumerable<Model.ResourcePoolCompound> pools)
		{
			// Keys compare without case, like the name lookups. If two pools give the same path,
			// the later one replaces the earlier.
			var dict = new Dictionary<string, Model.ResourcePoolCompound>(StringComparer.OrdinalIgnoreCase);
			foreach (var pool in pools.AsSafeEnumerable())
			{
				// Each pool costs one GetResourcePool call per ancestor.
				dict[GetResourcePoolPath(pool)] = pool;
			}
			return dict;
		}

		public Model.ResourcePoolCompound FindRootResourcePoolCompound(string rootName)
		{
			return EnumerateAllPools().FirstOrDefault(e => e.IsRootResourcePool() && string.Equals(e.Name, rootName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// The sub pool of the name below the root; with no root named, below any root.
		/// </summary>
		public Model.ResourcePoolCompound FindSubResourcePoolCompound(string rootName, string subName)
		{
			// A null rootId means a sub pool under any root matches.
			Guid? rootId = null;
			if (rootName != null)
			{
				var root = FindRootResourcePoolCompound(rootName);
				// A root that is named but not found gives null, and no search under other roots
				// is made.
				if (root == null) return null;
				rootId = root.Identifier;
			}
			// If no root is named and two roots each have a sub pool of that name, the first in
			// the server's order wins.
			return EnumerateAllPools().FirstOrDefault(e => !e.IsRootResourcePool() && (rootId == null || e.ParentId == rootId)
				&& string.Equals(e.Name, subName, StringComparison.OrdinalIgnoreCase));
		}

		public Model.ResourcePoolCompound FindResourcePoolCompound(string resourcePoolPath)
		{
			var components = PathUtils.TakePathComponents(resourcePoolPath, 0, 2);
			// A null second part means the path has one part. So "A" finds root A, and "A/B" finds
			// sub pool B under A.
			return components[1] == null ? FindRootResourcePoolCompound(components[0]) : FindSubResourcePoolCompound(components[0], components[1]);
		}

		/// <summary>
		/// The pool the group is given, or null.
		/// </summary>
		public Model.ResourcePoolCompound FindResourcePoolCompound(Model.ServerGroup group)
		{
			// An empty ResourceGroupId means the group has no pool. An id the server does not know
			// throws instead.
			return group.ResourceGroupId.IsEmpty() ? null : GetResourcePool(group.ResourceGroupId);
		}

		public Model.ResourcePoolCompound GetResourcePool(Guid poolId)
		{
			var pool = Client.GetResourcePoolCompound(poolId);
			if (pool == null)
			{
				throw new HttpResourcePoolNotFoundException(poolId);
			}
			return pool;
		}

		/// <summary>
		/// The pool's path; null for no pool.
		/// </summary>
		public string GetResourcePoolPath(Guid poolId)
		{
			return poolId.IsEmpty() ? null : GetResourcePoolPath(GetResourcePool(poolId));
		}

		private string GetResourcePoolPath(Model.ResourcePoolCompound pool)
		{
			// A sub pool's path is its parent's path joined with its own name. A missing parent
			// throws HttpResourcePoolNotFoundException.
			return pool.IsRootResourcePool() ? PathUtils.Normalize(pool.Name) : PathUtils.Join(GetResourcePoolPath(GetResourcePool(pool.ParentId)), pool.Name);
		}

		/// <summary>
		/// The paths of the groups given each pool.
		/// </summary>
		public Dictionary<Guid, StringCollection> GetAssignedGroups(IEnumerable<Guid> poolIds)
		{
			var groupLogic = LogicFactory.Get<IGroupLogic>();
			// The same transaction serves the group read and every GetGroupFullPath call.
			using (var session = Cmdb.Default.GetTransaction())
			{
				var groups = session.GetDao<GroupDao>().Enumerate().ToList();
				// Distinct stops ToDictionary from throwing on repeated ids. A pool that no group
				// uses maps to an empty collection.
				return poolIds.Distinct().ToDictionary(id => id, id => new StringCollection(groups
					.Where(g => g.ResourceGroupId == id).Select(g => groupLogic.GetGroupFullPath(session, g.Identifier))));
			}
		}
	}
}
