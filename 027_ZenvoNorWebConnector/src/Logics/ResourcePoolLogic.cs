/*
 * Resolves resource pool paths of one or two components (a root pool name, then an optional sub
 * pool name) to CMDB compound models fetched through Client, and hands them to versioned
 * converters from LogicFactory to build web responses. Create and update requests are turned into
 * compound models by a shared base step that checks the type and the name. Root pools then get
 * their vCPU setting, while sub pools get a resource list in which each requested amount is
 * checked against the root pool's stock. Each instance keeps two caches, one of pool summaries by
 * group id and one of LUN summaries by pool id, and neither has any expiry in this code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;

namespace ZenvoNor.WebConnector.Logics
{
	public partial class ResourcePoolLogic : LogicBase, IResourcePoolLogic
	{
		#region private fields

		/// <summary>
		/// Keyed by group id and written only by GetResourcePoolSummary when isSync is true. Once
		/// an entry exists, it is returned for either isSync value, and that includes a stored
		/// null.
		/// </summary>
		private Dictionary<Guid, UniversalConnector.ResourcePoolSummary> ResourcePoolSummaryCache = new Dictionary<Guid, UniversalConnector.ResourcePoolSummary>();
		/// <summary>
		/// Keyed by pool identifier and filled through GetLunSummary, which passes
		/// Client.EnumerateLunSummary as the value source.
		/// </summary>
		private ObjectCache<Guid, Model.LunSummary[]> LunSummaryCache = new ObjectCache<Guid, Model.LunSummary[]>();

		#endregion

		#region public methods

		/// <summary>
		/// The four Enumerate wrappers differ only in the converter version and the response types
		/// they pick. Each gets its converter from LogicFactory and delegates to the generic
		/// overload of the same name.
		/// </summary>
		public Models.Responses.ResourcePools.ResourcePoolCompounds EnumerateResourcePoolCompoundByGroup(string groupPath)
		{
			var conv =
				LogicFactory.Get<Logics.Impl.v20110902.ResourcePoolLogic>();
			return EnumerateResourcePoolCompoundByGroup<Models.Responses.ResourcePools.ResourcePoolCompounds,
			       	Models.Responses.ResourcePools.ResourcePoolCompound>(groupPath, conv);
		}

		public Models.Responses.ResourcePools.v20141225.ResourcePoolCompounds EnumerateResourcePoolCompoundByGroup2(string groupPath)
		{
			var conv = LogicFactory.Get<Logics.Impl.v20141225.ResourcePoolLogic>();
			return EnumerateResourcePoolCompoundByGroup<Models.Responses.ResourcePools.v20141225.ResourcePoolCompounds,
				Models.Responses.ResourcePools.v20141225.ResourcePoolCompound>(groupPath, conv);
		}

		public Models.Responses.ResourcePools.ResourcePoolCompounds EnumerateResourcePoolCompound()
		{
			var conv =
				LogicFactory.Get<Logics.Impl.v20110902.ResourcePoolLogic>();
			return EnumerateResourcePoolCompound<Models.Responses.ResourcePools.ResourcePoolCompounds,
			       	Models.Responses.ResourcePools.ResourcePoolCompound>(conv);
		}

		public Models.Responses.ResourcePools.v20141225.ResourcePoolCompounds EnumerateResourcePoolCompound2()
		{
			var conv = LogicFactory.Get<Logics.Impl.v20141225.ResourcePoolLogic>();
			return EnumerateResourcePoolCompound<Models.Responses.ResourcePools.v20141225.ResourcePoolCompounds,
				Models.Responses.ResourcePools.v20141225.ResourcePoolCompound>(conv);
		}

		/// <summary>
		/// The id is resolved from the path first, and only then is it checked against the pools
		/// that can be assigned to the group. If it is not assignable, EnsureAvailableResourcePool
		/// throws a not-found exception.
		/// </summary>
		public Guid GetResourcePoolId(Model.ServerGroup group, string resourcePoolPath)
		{
			var resourcePoolId = GetResourcePoolId(resourcePoolPath);
			EnsureAvailableResourcePool(group, resourcePoolId, resourcePoolPath);

			return resourcePoolId;
		}

		/// <summary>
		/// A blank path returns null instead of throwing. The path is normalized before the lookup
		/// so that it compares in the same form as the full-path keys built by
		/// CreateDictionaryByFullPath.
		/// </summary>
		public Model.ResourcePoolCompound GetAvailableResourcePool(Guid groupId, string resourcePoolPath, bool isCategory)
		{
			if (resourcePoolPath.IsBlank()) return null;

			var dict = CreateDictionaryByFullPath(Client.EnumerateAvailableResourcePool(groupId, isCategory));
			resourcePoolPath = Utils.PathUtils.Normalize(resourcePoolPath);
			if (dict.ContainsKey(resourcePoolPath))
				return dict[resourcePoolPath];

			// Not available -- return not found.
			Logger.Warn("Available resource pool not found: pool={0}, groupId={1}, isCategory={2}", resourcePoolPath, groupId, isCategory);
			// Every available pool is logged before the throw, so the log shows what the caller
			// could have chosen.
			Logger.Warn("Available resource pools:");
			foreach (var pool in dict.Values)
				Logger.Warn("  Resource Pool: {0} ({1})", pool.Name, pool.Identifier);

			throw new HttpResourcePoolNotFoundException(resourcePoolPath, IsRootResourcePool(resourcePoolPath));
		}

		/// <summary>
		/// Without includeResourcePools, the pool found by name is returned as it is. Otherwise the
		/// pools are fetched again through the owner id, and the entry with the same name is
		/// returned, or null if that result lacks it.
		/// </summary>
		internal Model.ResourcePoolCompound FindRootResourcePoolCompound(string rootName, bool includeResourcePools)
		{
			var rootPool = FindRootResourcePoolCompound(rootName);
			if (rootPool == null) return null;
			if (includeResourcePools == false) return rootPool;

			// Rebuild root resource pool with sub resource pools and its resources.
			var subPools = Client.GetResourcePool(rootPool.OwnerId);
			var pool = subPools.Keys.FirstOrDefault(e => e.Name == rootName);
			if (pool == null) return null;

			return pool;
		}

		public Models.Responses.ResourcePools.ResourcePoolCompound GetResourcePoolCompound(string resourcePoolPath)
		{
			var conv =
				LogicFactory.Get<Logics.Impl.v20110902.ResourcePoolLogic>();
			return GetResourcePoolCompoundInternal<Models.Responses.ResourcePools.ResourcePoolCompound>(resourcePoolPath, conv, true);
		}

		public Models.Responses.ResourcePools.v20121020.ResourcePoolCompound GetResourcePoolCompound2(string resourcePoolPath)
		{
			var conv =
				LogicFactory.Get<Logics.Impl.v20121020.ResourcePoolLogic>();
			return
				GetResourcePoolCompoundInternal<Models.Responses.ResourcePools.v20121020.ResourcePoolCompound>(
					resourcePoolPath, conv, true);
		}

		public Models.Responses.ResourcePools.v20140410.ResourcePoolCompound GetResourcePoolCompound3(string resourcePoolPath)
		{
			var conv =
				LogicFactory.Get<Logics.Impl.v20140410.ResourcePoolLogic>();
			return GetResourcePoolCompoundInternal<Models.Responses.ResourcePools.v20140410.ResourcePoolCompound>(
				resourcePoolPath, conv, true);
		}

		public Models.Responses.ResourcePools.v20141225.ResourcePoolCompoundDetail GetResourcePoolCompound4(string resourcePoolPath, bool includeResourcePool = true)
		{
			var conv = LogicFactory.Get<Logics.Impl.v20141225.ResourcePoolLogic>();
			return GetResourcePoolCompoundInternal<Models.Responses.ResourcePools.v20141225.ResourcePoolCompoundDetail>(
				resourcePoolPath, conv, includeResourcePool);
		}

		/// <summary>
		/// The versioned converters are passed as this v20110902 parameter type, so each must be
		/// assignable to it. The pool is resolved, its sub pools are listed, and the converter
		/// builds T from both.
		/// </summary>
		internal T GetResourcePoolCompoundInternal<T>(string resourcePoolPath, Logics.Impl.v20110902.ResourcePoolLogic conv, bool includeResourcePool)
			where T : Models.Responses.ResourcePools.ResourcePoolCompound, new()
		{
			var pool = GetResourcePoolCompoundInternal(resourcePoolPath);
			var subResourcePools = EnumerateSubResourcePoolCompound(pool);

			return conv.CreateResourcePoolCompoundFromCmdbModel<T>(pool, subResourcePools, includeResourcePool);
		}

		/// <summary>
		/// For "poolA", subName is null, so the root pool is returned rebuilt with its resources.
		/// For "poolA/sub1", the root pool is looked up without a rebuild, and then sub1 is matched
		/// by name among its sub pools.
		/// </summary>
		internal Model.ResourcePoolCompound GetResourcePoolCompoundInternal(string resourcePoolPath)
		{
			if (resourcePoolPath.IsBlank())
				throw new HttpArgumentNullException("ResourcePool", resourcePoolPath);

			var components = Utils.PathUtils.TakePathComponents(resourcePoolPath, 0, 2);
			var rootName = components[0];
			var subName = components[1];
			// The rebuild is needed only when the root pool itself is the result, because a sub
			// pool lookup just needs the root's identifier.
			var includeSubPools = (subName == null);

			var rootPool = FindRootResourcePoolCompound(rootName, includeSubPools);
			// The exception flags the missing name as a root pool name, since only the first
			// component was searched.
			if (rootPool == null)
				throw new HttpResourcePoolNotFoundException(rootName, true);

			// Find sub resource pool (if specified).
			if (subName == null)
				return rootPool;

			// Matching is by exact name, and an unknown sub name throws with the non-root flag.
			var subResourcePools = EnumerateSubResourcePoolCompound(rootPool);
			var pool = subResourcePools.FirstOrDefault(e => e.Name == subName);
			if (pool == null)
				throw new HttpResourcePoolNotFoundException(subName, false);

			return pool;
		}

		internal void EnsureAvailableResourcePool(Model.ServerGroup group, Guid resourcePoolId, string resourcePoolPath)
		{
			// The check uses the pools that can be assigned to the group's identifier, not every
			// pool that exists.
			var pools = Client.EnumerateAssignAvailableResourcePool(group.Identifier);
			var ok = pools.Any(e => e.Identifier == resourcePoolId);
			if (ok) return;

			// The failure is logged at Error level, and the pools that could have been assigned
			// are then listed at Info level.
			Logger.Error("Resource pool not available in group: pool=[{0}]", resourcePoolPath);
			foreach (var pool in pools)
				Logger.Info("  Available resource pool=[{0}]", pool.Name);
			throw new HttpResourcePoolNotFoundException(resourcePoolPath, IsRootResourcePool(resourcePoolPath));
		}

		/// <summary>
		/// The same two-component split as GetResourcePoolCompoundInternal is used here: a missing
		/// second component means the path names a root pool.
		/// </summary>
		internal bool IsRootResourcePool(string resourcePoolPath)
		{
			var components = Utils.PathUtils.TakePathComponents(resourcePoolPath, 0, 2);
			var subName = components[1];
			return (subName == null);
		}

		/// <summary>
		/// A pool with a non-empty ParentId is already a sub pool and yields an empty sequence, so
		/// nesting stops after one level. A null result from Client also yields an empty sequence,
		/// and otherwise the keys of the returned map are the sub pools.
		/// </summary>
		public IEnumerable<Model.ResourcePoolCompound> EnumerateSubResourcePoolCompound(Model.ResourcePoolCompound parent)
		{
			if (parent.ParentId.IsNotEmpty())
				return Enumerable.Empty<Model.ResourcePoolCompound>();

			var subPools = Client.EnumerateSubResourcePool(parent.Identifier);
			if (subPools == null)
				return Enumerable.Empty<Model.ResourcePoolCompound>();

			return subPools.Keys;
		}

		public IEnumerable<Model.ResourcePool> GetLatestResourcePools(Model.ResourcePoolCompound c)
		{
			// By default, Model.ResourcePoolCompound doesn't contain latest pools.
			// (because /EnumerateResourcePool don't contained resource pools)
			// But at root resource pool, it may be queried separately.
			if (!c.IsRootResourcePool())
				return c.ResourcePools;

			// isSync is true here, so this summary is cached under the owner id for later calls,
			// including the non-sync stock checks in CreateBasicResource.
			var summary = GetResourcePoolSummary(c.OwnerId, isSync: true);
			if (summary == null || summary.ResourcePoolCompound == null)
				return Enumerable.Empty<Model.ResourcePool>();

			return summary.ResourcePoolCompound.ResourcePools;
		}

		/// <summary>
		/// A non-sync fetch is returned but not stored. A later sync call therefore still queries
		/// Client, while once a sync result is stored, every later call returns it.
		/// </summary>
		public UniversalConnector.ResourcePoolSummary GetResourcePoolSummary(Guid groupId, bool isSync)
		{
			if (ResourcePoolSummaryCache.ContainsKey(groupId))
				return ResourcePoolSummaryCache[groupId];

			var summary = Client.GetResourcePoolSummary(groupId, isSync);
			if (isSync) ResourcePoolSummaryCache[groupId] = summary;
			return summary;
		}

		public IEnumerable<Model.LunSummary> GetLunSummary(Model.ResourcePoolCompound pool)
		{
			// The lambda supplies Client.EnumerateLunSummary for the pool's identifier to the
			// cache.
			return LunSummaryCache.Get(pool.Identifier, id => Client.EnumerateLunSummary(id));
		}

		#endregion

		#region create/update/delete resource pool

		public void CreateResourcePool(Model.ServerGroup parentGroup, string rootName, Models.Requests.ResourcePools.v20141225.UpdateOrCreateResourcePool req)
		{
			// The new root pool starts with only its name. The web model conversion then adds the
			// type, the vCPU setting and the default ResourcePoolSetting.
			var inputPool = new Model.ResourcePoolCompound {
				Name = rootName,
			};
			var pool = CreateResourcePoolCompoundFromWebModel(inputPool, req, isCreate: true);
			Client.CreateResourcePool(parentGroup.Identifier, pool, GetGroupIdToAssign(req));
		}

		public void UpdateResourcePool(Model.ResourcePoolCompound originalPool, Models.Requests.ResourcePools.v20141225.UpdateOrCreateResourcePool req)
		{
			// The original pool object is modified in place by the conversion and then sent to
			// Client as the update.
			var pool = CreateResourcePoolCompoundFromWebModel(originalPool, req, isCreate: false);
			Client.UpdateResourcePool(pool, GetGroupIdToAssign(req));
		}

		#endregion

		#region create/update/delete sub resource pool

		public void CreateSubResourcePool(Model.ResourcePoolCompound rootPool, string subName, Models.Requests.ResourcePools.v20141225.UpdateOrCreateSubResourcePool req)
		{
			// The sub pool's resources are checked against the root pool's LUN and summary stock
			// during the conversion.
			var inputSubPool = new Model.ResourcePoolCompound { Name = subName };
			var subPool = CreateSubResourcePoolCompoundFromWebModel(rootPool, inputSubPool, req, isCreate: true);
			Client.CreateSubResourcePool(rootPool.Identifier, subPool, GetGroupIdToAssign(req));
		}

		public void UpdateSubResourcePool(Model.ResourcePoolCompound rootPool, Model.ResourcePoolCompound originalPool, Models.Requests.ResourcePools.v20141225.UpdateOrCreateSubResourcePool req)
		{
			var pool = CreateSubResourcePoolCompoundFromWebModel(rootPool, originalPool, req, isCreate: false);
			Client.UpdateSubResourcePool(pool, GetGroupIdToAssign(req));
		}

		#endregion

		#region create or update Model.ResourcePoolCompound from Web.Models.Request

		private Model.ResourcePoolCompound CreateResourcePoolCompoundFromWebModel(Model.ResourcePoolCompound pool, Models.Requests.ResourcePools.v20141225.UpdateOrCreateResourcePool req, bool isCreate)
		{
			pool = CreateResourcePoolCompoundBaseFromWebModel(pool, req, isCreate);

			// The request string is parsed into the web enum and then cast to the model enum, so
			// the two enums must share numeric values.
			pool.ResourcePoolSetting.Type = (Model.VcpuAllocationType)Base.Extensions.Extensions.ToEnum<Base.WebVcpuAllocationType>(req.vCPU.Type, "vCPU.Type");
			pool.ResourcePoolSetting.VcpuAllocationValue = req.vCPU.Value;

			return pool;
		}

		private Model.ResourcePoolCompound CreateSubResourcePoolCompoundFromWebModel(Model.ResourcePoolCompound rootPool, Model.ResourcePoolCompound subPool, Models.Requests.ResourcePools.v20141225.UpdateOrCreateSubResourcePool req, bool isCreate)
		{
			subPool = CreateResourcePoolCompoundBaseFromWebModel(subPool, req, isCreate);

			// OverCommit must be set before CreateResources, because CreateBasicResource reads it
			// to decide whether to run the stock check.
			subPool.OverCommit = req.OverCommit;
			subPool.ResourcePools = CreateResources(rootPool, subPool, req);

			return subPool;
		}

		/// <summary>
		/// On update, the type cannot change, and a new name must not clash with any root or sub
		/// pool name. On create, neither rule is checked here. The parsed type is assigned last in
		/// both cases.
		/// </summary>
		private Model.ResourcePoolCompound CreateResourcePoolCompoundBaseFromWebModel(Model.ResourcePoolCompound pool, Models.Requests.ResourcePools.v20141225.UpdateOrCreateResourcePoolBase req, bool isCreate)
		{
			if (pool.ResourcePoolSetting == null)
				pool.ResourcePoolSetting = new Model.ResourcePoolSetting();

			// API model to persistent model.
			var type = req.Type.ToEnum<ZenvoNor.ResourcePoolType>("Type");

			if (!isCreate)
			{
				if (type != pool.ResourcePoolType)
					throw new HttpBadRequestException(string.Format("Cannot modify resource pool type: {0} => {1}", pool.ResourcePoolType, type));
				if (req.Name.IsNotBlank() && req.Name != pool.Name)
				{
					if (FindRootResourcePoolCompound(req.Name) != null)
						throw new HttpResourcePoolConflictException(req.Name, root: true);
					// Passing null as the first argument searches sub pool names without limiting
					// them to one root pool.
					if (FindSubResourcePoolCompound(null, req.Name) != null)
						throw new HttpResourcePoolConflictException(req.Name, root: false);
					pool.Name = req.Name;
				}
			}

			// Modify pool with req.
			pool.ResourcePoolType = type;
			return pool;
		}

		/// <summary>
		/// Request resources are built first, then each of the five basic types is appended as an
		/// excluded placeholder if it is missing. Because FindOrCreateBasicResource returns the
		/// listed object when it finds one, the Contains check keeps types from being duplicated.
		/// Processor is rejected in requests, so it always comes from a placeholder.
		/// </summary>
		private Model.ResourcePool[] CreateResources(Model.ResourcePoolCompound rootPool, Model.ResourcePoolCompound subPool, Models.Requests.ResourcePools.v20141225.UpdateOrCreateSubResourcePool req)
		{
			// Create request resources.
			var pools = req.Resources.AsSafeEnumerable().
				Select(e => CreateResource(rootPool, subPool, e)).
				AsSafeEnumerable().ToList();

			// Create basic resources with 0 capacity if not present in the request.
			var types = new[] { ZenvoNor.ResourceType.Vcpu, ZenvoNor.ResourceType.Memory, ZenvoNor.ResourceType.LogicalDisk, ZenvoNor.ResourceType.ComputerSystem, ZenvoNor.ResourceType.Processor };
			foreach (var type in types)
			{
				var pool = FindOrCreateBasicResource(pools, type);
				if (!pools.Contains(pool)) pools.Add(pool);
			}

			return pools.ToArray();
		}

		private Model.ResourcePool CreateResource(Model.ResourcePoolCompound rootPool, Model.ResourcePoolCompound subPool, Models.Requests.ResourcePools.v20141225.Resource req)
		{
			// Skip empty or zero capacity resource.
			if (req.Capacity == 0) return null;

			// The name is parsed into the web enum and then cast to the model resource type, so
			// both enums must share numeric values.
			var type = (ZenvoNor.ResourceType)req.Name.ToEnum<Base.WebResourceType>("Resources.Name");

			// Never input processor in WebAPI (only server has processor)
			if (type == ZenvoNor.ResourceType.Processor)
				throw new HttpInvalidArgumentException(string.Format("Invalid Resource Name: type={0}", type));

			// Lun size must be specified in units.
			if (type == ZenvoNor.ResourceType.StorageVolume)
				return CreateLunResource(rootPool, subPool, type, req);

			// Process basic resources.
			return CreateBasicResource(rootPool, subPool, type, req);
		}

		/// <summary>
		/// A LUN entry is keyed by its size in GB, stored as a string in AllocationUnits. The root
		/// pool must offer that size, and the requested count is checked against its stock.
		/// </summary>
		private Model.ResourcePool CreateLunResource(Model.ResourcePoolCompound rootPool, Model.ResourcePoolCompound subPool, ZenvoNor.ResourceType type, Models.Requests.ResourcePools.v20141225.Resource req)
		{
			// Check request unit
			if (req.Unit.IsBlank())
				throw new HttpInvalidArgumentException(string.Format("Empty LUN unit: {0}", req.Unit));

			// Validate and format request unit
			long unit    = Utils.UnitUtils.ToGigaByte(req.Unit);
			// The size must be a multiple of 10 GB: 120 passes and gives AllocationUnits "120" and
			// the label "LUN(120GB)", while 125 is rejected.
			if (unit % 10 != 0)
				throw new HttpInvalidArgumentException(string.Format("Invalid LUN unit size: {0}", req.Unit));
			var allocationUnits = unit.ToString();

			var resource = string.Format("LUN({0}GB)", unit);

			// Check whether requested LUN size is available.
			var lunSummaries = GetLunSummary(rootPool);
			var lunSummary = lunSummaries.FirstOrDefault(e => e.LunSize == unit);
			// When the root pool offers no LUN of this size, the error reports a stock of 0.
			if (lunSummary == null)
				throw new HttpResourceOutOfStockException(resource, req.Capacity, 0);

			// Try to find existing resource pool with specified unit.
			var current = subPool.ResourcePools.AsSafeEnumerable().
				FirstOrDefault(e => e.Type == ZenvoNor.ResourceType.StorageVolume && e.AllocationUnits == allocationUnits);

			// An existing sub pool LUN entry of the same size has its capacity counted back into
			// the stock, so resizing it does not count it twice.
			EnsureResourceStock(resource, current, lunSummary.Capacity, lunSummary.Reserved, req.Capacity);

			// A new object is returned instead of the existing entry, and capacity here counts
			// LUNs, not bytes.
			return new Model.ResourcePool {
				Type = type,
				AllocationUnits = allocationUnits,
				Capacity = req.Capacity,
				Excluded = false,
			};
		}

		private Model.ResourcePool CreateBasicResource(Model.ResourcePoolCompound rootPool, Model.ResourcePoolCompound subPool, ZenvoNor.ResourceType type, Models.Requests.ResourcePools.v20141225.Resource req)
		{
			// The existing entry from the sub pool is reused and changed in place. If there is
			// none, a new excluded placeholder is used.
			var pool = FindOrCreateBasicResource(subPool.ResourcePools, type);

			// Memory and disk usually request with GB unit -- round up considering existing cases
			var reqCapacity = 0L;
			// Memory and disk are converted to MB using the request unit, so their stock checks
			// and upper limits below are in MB. Other types use the raw count.
			if (type == ZenvoNor.ResourceType.Memory || type == ZenvoNor.ResourceType.LogicalDisk)
				reqCapacity = Utils.UnitUtils.ToMegaByte(req.Capacity, req.Unit);
			else
				reqCapacity = req.Capacity;

			// Validate requested capacity.
			// When over-commit is false, check request does not exceed some limit.
			if (!subPool.OverCommit)
			{
				// isSync is false, so this call reuses a cached summary if one exists but does not
				// add a new one.
				var rootPoolSummary = GetResourcePoolSummary(rootPool.OwnerId, isSync: false);
				// A missing summary or an empty pool list is treated as having no stock at all.
				if (rootPoolSummary == null || rootPoolSummary.ResourcePoolCompound == null || rootPoolSummary.ResourcePoolCompound.ResourcePools.IsEmpty())
					throw new HttpResourceOutOfStockException(type, reqCapacity, 0);

				var rootPool2 = FindOrCreateBasicResource(rootPoolSummary.ResourcePoolCompound.ResourcePools, type);
				// This must run before pool.Capacity is overwritten, because the entry's old
				// capacity is what gets counted back as current.
				EnsureResourceStock(type, pool, rootPool2.Capacity, rootPool2.Reserved, reqCapacity);
			}

			// Validate maximum capacity for basic resource available.
			// Because sum of total reserved resource in child resource pool never exceeds physical capacity.
			// (we don't know exact physical free capacity here)
			int? max = null;
			// These are upper limits for each type. Processor has none, because CreateResource
			// already rejects it, and StorageVolume never reaches this method.
			switch (type)
			{
			case ZenvoNor.ResourceType.ComputerSystem:
				max = 10000;
				break;
			case ZenvoNor.ResourceType.Processor:
				break;
			case ZenvoNor.ResourceType.Memory:
				max = 2000000000;
				break;
			case ZenvoNor.ResourceType.LogicalDisk:
				max = 2048000000;
				break;
			case ZenvoNor.ResourceType.Vcpu:
				max = 100000;
				break;
			}
			if (max.HasValue)
			{
				// The field label uses the web enum name, so validation errors show the name the
				// caller sent.
				var field = string.Format("Resources.Name={0}, Resources.Capacity", (Base.WebResourceType)type);
				Models.Validator.BaseValidator.ValidateRange(reqCapacity, field, 0, max.Value);
			}

			// Setting the capacity and clearing Excluded turns a placeholder into an active entry.
			pool.Capacity = reqCapacity;
			pool.Excluded = false;

			return pool;
		}

		/// <summary>
		/// Returns the first entry of the given type as the same object, so callers change the
		/// list's entry directly. Otherwise it returns a new excluded entry with only Type set.
		/// </summary>
		private Model.ResourcePool FindOrCreateBasicResource(IEnumerable<Model.ResourcePool> pools, ZenvoNor.ResourceType type)
		{
			if (pools.IsNotEmpty())
			{
				var pool = pools.FirstOrDefault(e => e.Type == type);
				if (pool != null) return pool;
			}

			// Create empty pool.
			return new Model.ResourcePool { Type = type, Excluded = true };
		}

		private void EnsureResourceStock(ZenvoNor.ResourceType type, Model.ResourcePool current, long totalCapacity, long totalReserved, long reqCapacity)
		{
			EnsureResourceStock(((Base.WebResourceType)type).ToString(), current, totalCapacity, totalReserved, reqCapacity);
		}

		/// <summary>
		/// Example: with capacity 100, reserved 80, current 10 and a request of 25, the stock is
		/// 100-80+10 = 30 and the remaining amount is 5, so the check passes. A request of 35 would
		/// throw and report a stock of 30. A negative stock is clamped to 0.
		/// </summary>
		private void EnsureResourceStock(string resource, Model.ResourcePool current, long totalCapacity, long totalReserved, long reqCapacity)
		{
			// Because CMDB reserved resource includes current sub resource pool,
			// current sub resource pool resource should be read back.
			var stock = totalCapacity - totalReserved + (current == null ? 0 : current.Capacity);
			if (stock < 0) stock = 0;

			Logger.Info("{0} resource stock: {1}(capacity) - {2}(reserved) + {3}(current) = {4}(stock)", resource, totalCapacity, totalReserved, (current == null ? 0 : current.Capacity), stock);
			Logger.Info("{0} resource remaining: {1}(stock) - {2}(request) = {3}(remaining)", resource, stock, reqCapacity, (stock - reqCapacity));
			if (stock < reqCapacity)
				throw new HttpResourceOutOfStockException(resource, reqCapacity, stock);
		}

		#endregion
		#region others

		/// <summary>
		/// Shared pools and a blank Group get Guid.Empty, meaning no group is assigned. Any other
		/// value is resolved as a tenant through IGroupLogic, and that tenant's identifier is used.
		/// </summary>
		private Guid GetGroupIdToAssign(Models.Requests.ResourcePools.v20141225.UpdateOrCreateResourcePoolBase req)
		{
			var type = req.Type.ToEnum<ZenvoNor.ResourcePoolType>("Type");
			if (type == ZenvoNor.ResourcePoolType.Shared) return Guid.Empty;
			if (req.Group.IsBlank()) return Guid.Empty;

			var logic = LogicFactory.Get<IGroupLogic>();
			var group = logic.GetTenant(req.Group);
			return group.Identifier;
		}

		/// <summary>
		/// Deletes resource pool.
		/// </summary>
		public void DeleteResourcePool(string resourcePoolPath)
		{
			// Deleting is idempotent: a path that no longer resolves is logged and ignored, so it
			// does not raise an error.
			var pool = FindResourcePoolCompound(resourcePoolPath);
			if (pool == null)
			{
				// Not found (already deleted?) -- Nothing to do
				Logger.Info("Resource pool not found (already deleted?): {0}", resourcePoolPath);
				return;
			}

			// The single identifier is wrapped in an array because Client deletes by a list of
			// ids.
			Client.DeleteResourcePool(new[] { pool.Identifier });
		}
		#endregion
	}
}
