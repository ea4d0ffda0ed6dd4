/*
 * Computes capacity, reservation, consumption and usage totals for a tree of resource pool
 * compounds read from the configuration database, and writes them back onto the compound's
 * ResourcePool entries. GetResourcePoolSummary sends a top-level compound (empty ParentId) to the
 * root path and any other compound to the sub path. The root path fills figures from stored
 * resource summaries and storage inventory. The sub path sums reservations and VM consumption over
 * its sub-compounds and derives capacity for some resources from its ancestors. An entry with
 * non-positive capacity or the Excluded flag is treated below as leaving that resource unlimited
 * at its level, so the recursive helpers take that resource's figures from the pool's children or
 * ancestors instead. All reads in one call share a single Transaction through a DaoSet that caches
 * each DAO on first use, and CheckResourcePoolLimit compares the resulting summary against a VM's
 * resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenvoNor.Model;
using Cmdb = ZenvoNor.ConfigurationManagement.Cmdb;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;
using ResourcePoolCompoundDao = ZenvoNor.ConfigurationManagement.Dao.ResourcePoolCompound;
using MachineDao = ZenvoNor.ConfigurationManagement.Dao.Machine;
using PartsDao = ZenvoNor.ConfigurationManagement.Dao.Parts;
using DiskVolumeDao = ZenvoNor.ConfigurationManagement.Dao.DiskVolume;
using DiskPartitionDao = ZenvoNor.ConfigurationManagement.Dao.DiskPartition;
using ServerGroupDao = ZenvoNor.ConfigurationManagement.Dao.ServerGroup;
using ServerDefinitionDao = ZenvoNor.ConfigurationManagement.Dao.ServerDefinition;
using DatastoreSettingDao = ZenvoNor.ConfigurationManagement.Dao.DatastoreSetting;
using GeneralParameterDao = ZenvoNor.ConfigurationManagement.Dao.GeneralParameter;
using TagDao = ZenvoNor.ConfigurationManagement.Dao.Tag;
using DiskPartitionType = ZenvoNor.DiskType;

namespace ZenvoNor.Provider
{
	/// <summary>
	/// 資源関連汎用機能を定義するクラスです。
	/// </summary>
	public class ResourceUtility
	{
		/// <summary>
		/// 最大階層の深さを取得します。
		/// </summary>
		public const int MaxResourcePoolDepth = 256;

		/// <summary>
		/// リソースプールの各種情報を取得します。
		/// </summary>
		/// <param name="rpc">リソースプール情報</param>
		/// <returns>リソースプールの各種情報</returns>
		public static ResourcePoolSummary GetResourcePoolSummary(ResourcePoolCompound rpc)
		{
			// Opens a transaction only for the duration of this call and disposes it when the
			// summary is returned; callers that already hold a transaction use the overload that
			// takes one.
			using (Transaction session = Cmdb.Default.GetTransaction())
			{
				return ResourceUtility.GetResourcePoolSummary(rpc, session);
			}
		}

		/// <summary>
		/// リソースプールの各種情報を取得します。
		/// </summary>
		/// <param name="rpc">リソースプール情報</param>
		/// <param name="session">セッション</param>
		/// <returns>リソースプールの各種情報</returns>
		public static ResourcePoolSummary GetResourcePoolSummary(ResourcePoolCompound rpc, Transaction session)
		{
			// A compound with an empty ParentId is top-level and its figures come from stored
			// summaries; any other is summed from its pool tree, which also rewrites the figures
			// on rpc's own entries.
			if (rpc.ParentId != Guid.Empty)
			{
				return ResourceUtility.GetSubResourcePoolSummary(rpc, session);
			}
			else
			{
				return ResourceUtility.GetRootResourcePoolSummary(rpc, true, session);
			}
		}

		/// <summary>
		/// ルートのリソースプールの各種情報を取得します。
		/// </summary>
		/// <param name="rpc">リソースプール情報</param>
		/// <param name="retrieveStorageConsumed">ストレージ消費量を算出するか</param>
		/// <param name="session">セッション</param>
		/// <returns>リソースプールの各種情報</returns>
		public static ResourcePoolSummary GetRootResourcePoolSummary(ResourcePoolCompound rpc, bool retrieveStorageConsumed, Transaction session)
		{
			// Fills Capacity, CurrentlyConsumed, Used and Reserved on rpc's entries and appends
			// storage and LUN entries, so the sets below read completed values; if any of the
			// three stored summaries is missing, the entries keep what they had.
			ComplementRootResourcePool(rpc, retrieveStorageConsumed, session);
			ResourceSet capacity = new ResourceSet();
			ResourceSet reserved = new ResourceSet();
			ResourceSet consumed = new ResourceSet();
			ResourceSet mergedConsumed = new ResourceSet();
			ResourceSet used = new ResourceSet();
			HashSet<string> excluded = new HashSet<string>();
			foreach (ResourcePool rp in rpc.ResourcePools)
			{
				capacity.AddResourcePool(rp, rp.Capacity);
				reserved.AddResourcePool(rp, rp.Reserved);
				consumed.AddResourcePool(rp, rp.CurrentlyConsumed);
				// For a root pool the merged consumption is the amount its sub-pools reserve, not
				// what VMs consume directly.
				mergedConsumed.AddResourcePool(rp, rp.Reserved);
				used.AddResourcePool(rp, rp.Used);
				// After ComplementRootResourcePool has run to completion every entry is flagged
				// Excluded, so in that case every resource name lands in this set.
				if (rp.Capacity <= 0 || rp.Excluded)
				{
					string name = ResourceSet.GetResourceName(rp);
					excluded.Add(name);
				}
			}
			return new ResourcePoolSummary(rpc, capacity, reserved, consumed, mergedConsumed, used, excluded);
		}

		/// <summary>
		/// サブのリソースプールの各種情報を取得します。
		/// </summary>
		/// <param name="rpc">リソースプール情報</param>
		/// <param name="session">セッション</param>
		/// <returns>リソースプールの各種情報</returns>
		public static ResourcePoolSummary GetSubResourcePoolSummary(ResourcePoolCompound rpc, Transaction session)
		{
			DaoSet dao = new DaoSet(session);
			// Bucket width for grouping raw-disk sizes into LUN allocation units, read once and
			// passed down to every helper.
			int lunSizeRange = GetLunSizeRange(dao);
			HashSet<Guid> creatingVmIds;
			// Reservations held directly on this pool. creatingVmIds starts with the identifiers
			// those reservations report and is later extended with every VM counted under a
			// sub-pool, so the direct-VM loop below can skip them.
			ResourceSet reserved = ResourcePoolReservation.Instance.GetReserved(rpc, out creatingVmIds);
			ResourceSet capacity = new ResourceSet();
			HashSet<string> target = new HashSet<string>();
			HashSet<string> excluded = new HashSet<string>();
			foreach (ResourcePool rp in rpc.ResourcePools)
			{
				string name = ResourceSet.GetResourceName(rp);
				target.Add(name);
				// Unlimited entries add no capacity here; their capacity is derived later from the
				// ancestors.
				if (rp.Capacity <= 0 || rp.Excluded)
				{
					excluded.Add(name);
				}
				else
				{
					capacity.AddResourcePool(rp, rp.Capacity);
				}
			}
			ResourceSet mergedConsumedCreating = new ResourceSet();
			ResourceSet mergedConsumed = new ResourceSet();
			ResourceSet consumed = new ResourceSet();
			ResourceSet used = new ResourceSet();
			// For each compound dao.Rpc.Enumerate returns for rpc, the whole-subtree reservations
			// and VM consumption are gathered and then folded into the merged and reserved
			// figures. The recursive helpers use the same call to go down a level.
			foreach (ResourcePoolCompound parent in dao.Rpc.Enumerate(rpc))
			{
				ResourceSet parentConsumedCreating = new ResourceSet();
				// Passing creatingVmIds as the consumed-id set records each VM counted for this
				// sub-pool, which keeps the loop over rpc's own VMs from counting it twice.
				AddResourcePoolConsumedAndUsed(parent, parentConsumedCreating, used, creatingVmIds, lunSizeRange, dao);
				// This Add comes before the next call, which removes the sub-pool's entries from
				// parentConsumedCreating as it folds them into the merged totals.
				consumed.Add(parentConsumedCreating);
				// mergedConsumedCreating receives the sub-pool's declared capacities, which become
				// the Reserved figures of rpc's entries. mergedConsumed receives, per resource,
				// the larger of capacity and actual use.
				AddResourcePoolReservedAndMergedConsumed(parent, null, parentConsumedCreating, mergedConsumedCreating, mergedConsumed, lunSizeRange, dao);
			}
			ResourceSet childUsed = new ResourceSet();
			// Covers VMs consuming rpc itself. A VM is skipped when its own identifier or its
			// server definition's identifier is already in creatingVmIds, that is, already counted
			// under a sub-pool or through a reservation.
			foreach (Machine vm in dao.Machine.EnumerateConsumed(rpc))
			{
				if (false == creatingVmIds.Contains(vm.Identifier))
				{
					ServerDefinition vmSd = dao.SD.Read(vm);
					if (vmSd == null || false == creatingVmIds.Contains(vmSd.Identifier))
					{
						AddResourceConsumedAndUsed(vm, lunSizeRange, childUsed, used, dao);
					}
				}
			}
			// Direct reservations join the direct VM totals so both count toward consumed and
			// merged consumption.
			childUsed.Add(reserved);
			consumed.Add(childUsed);
			mergedConsumed.Add(childUsed);
			// Only unlimited names need the upward walk, which adds the share of ancestor capacity
			// that siblings and the ancestors themselves have not taken.
			if (excluded.Count > 0)
			{
				AddResourcePoolCapacityParentAvailable(rpc, excluded, capacity, lunSizeRange, dao);
			}
			// mergedConsumedCreating is passed in the reserved position; summary.Remaining, read
			// below, is derived from these sets by ResourcePoolSummary.
			ResourcePoolSummary summary = new ResourcePoolSummary(rpc, capacity, mergedConsumedCreating, consumed, mergedConsumed, used, excluded);
			// Writes the computed figures back onto rpc's entries, which is the only effect
			// ComplementSubResourcePool relies on.
			foreach (ResourcePool rp in rpc.ResourcePools)
			{
				rp.CurrentlyConsumed = consumed.GetResource(rp);
				rp.Reserved = mergedConsumedCreating.GetResource(rp);
				rp.Used = used.GetResource(rp);
				rp.MaxConsumableResource = summary.Remaining.GetResource(rp);
			}
			return summary;
		}

		/// <summary>
		/// Climbs from rpc toward the root, at most MaxResourcePoolDepth levels, to find capacity
		/// for the names in target. At each ancestor, a name it limits adds its capacity; at the
		/// root every name adds capacity. Names it also leaves unlimited are carried up a level.
		/// What siblings and the ancestor's own direct VMs and reservations consume is collected
		/// and subtracted at the end. Example: rpc leaves memory unlimited, the parent has 64, a
		/// sibling merges at 20 and the parent's direct use is 4, so 40 is added.
		/// </summary>
		private static void AddResourcePoolCapacityParentAvailable(ResourcePoolCompound rpc, HashSet<string> target, ResourceSet capacity, int lunSizeRange, DaoSet dao)
		{
			int depth = 0;
			ResourcePoolCompound child = rpc;
			HashSet<string> exclude = target;
			ResourceSet childCapacity = new ResourceSet();
			ResourceSet consumed = new ResourceSet();
			for (; depth < MaxResourcePoolDepth; depth++)
			{
				ResourcePoolCompound parent = dao.Rpc.GetParent(child);
				if (parent == null)
				{
					break;
				}
				// Root entries carry no stored capacity until they are filled from summaries and
				// storage inventory. That fill also flags every root entry Excluded, and the test
				// below adds root capacity regardless of the flag.
				if (parent.ParentId == Guid.Empty)
				{
					ComplementRootResourcePoolCapacity(parent, lunSizeRange, dao);
				}
				HashSet<string> parentExclude = new HashSet<string>();
				List<ResourcePool> includeResources = new List<ResourcePool>();
				foreach (ResourcePool resource in parent.ResourcePools)
				{
					string name = ResourceSet.GetResourceName(resource);
					if (exclude.Contains(name))
					{
						includeResources.Add(resource);
						if (resource.Capacity <= 0 || resource.Excluded)
						{
							// Below the root, an unlimited name is passed upward instead of
							// contributing capacity; at the root its capacity is always taken,
							// even when zero.
							if (parent.ParentId != Guid.Empty)
							{
								parentExclude.Add(name);
								continue;
							}
						}
						childCapacity.AddResourcePool(resource, resource.Capacity);
					}
				}
				if (includeResources.Count > 0)
				{
					// Siblings' consumption of these names counts as used up. Each sibling's
					// subtree is folded so that a name it limits counts at the larger of capacity
					// and use. The reserved output set is not read afterwards.
					foreach (ResourcePoolCompound sibling in dao.Rpc.Enumerate(parent))
					{
						if (sibling.Identifier == child.Identifier)
						{
							continue;
						}
						ResourceSet parentConsumedCreating = new ResourceSet();
						ResourceSet parentMergedConsumed = GetResourcePoolConsumed(sibling, lunSizeRange, dao);
						AddResourcePoolReservedAndMergedConsumed(sibling, exclude, parentMergedConsumed, parentConsumedCreating, consumed, lunSizeRange, dao);
					}
					// At the root, the ancestor's own direct consumption is not subtracted; below
					// it, its direct VMs and reservations are counted for the included resources.
					if (parent.ParentId != Guid.Empty)
					{
						AddResourcePoolThisConsumed(parent, includeResources, consumed, lunSizeRange, dao);
					}
				}
				// Stops once no name remains unlimited at this level; otherwise the walk continues
				// one level up with only those names.
				if (parentExclude.Count <= 0)
				{
					break;
				}
				child = parent;
				exclude = parentExclude;
			}
			// Consumption gathered over all visited levels is subtracted once from the summed
			// capacity before it joins the caller's capacity.
			childCapacity.Subtract(consumed);
			capacity.Add(childCapacity);
		}

		private static ResourceSet GetResourcePoolCapacity(ResourcePoolCompound rpc, HashSet<string> target, DaoSet dao)
		{
			ResourceSet capacity = new ResourceSet();
			AddResourcePoolCapacity(rpc, target, capacity, dao, 0);
			return capacity;
		}

		/// <summary>
		/// Sums capacity for the names in target (null means all) over a tree. A pool that limits a
		/// name adds its capacity. A name the pool leaves unlimited is looked up in each child
		/// instead, recursing until every branch limits it or the depth cap is passed.
		/// </summary>
		private static void AddResourcePoolCapacity(ResourcePoolCompound rpc, HashSet<string> target, ResourceSet capacity, DaoSet dao, int depth)
		{
			HashSet<string> exclude = new HashSet<string>();
			foreach (ResourcePool rp in rpc.ResourcePools)
			{
				string name = ResourceSet.GetResourceName(rp);
				if (target == null || target.Contains(name))
				{
					if (rp.Capacity <= 0 || rp.Excluded)
					{
						exclude.Add(name);
					}
					else
					{
						capacity.AddResourcePool(rp, rp.Capacity);
					}
				}
			}
			if (exclude.Count <= 0)
			{
				return;
			}
			// Past MaxResourcePoolDepth the remaining unlimited names are dropped, so deeper
			// capacity is not counted.
			if (depth > MaxResourcePoolDepth)
			{
				return;
			}
			foreach (ResourcePoolCompound child in dao.Rpc.Enumerate(rpc))
			{
				AddResourcePoolCapacity(child, exclude, capacity, dao, depth + 1);
			}
		}

		/// <summary>
		/// Whole-subtree consumption of rpc, with no used tracking and no record of counted VM
		/// identifiers.
		/// </summary>
		private static ResourceSet GetResourcePoolConsumed(ResourcePoolCompound rpc, int lunSizeRange, DaoSet dao)
		{
			ResourceSet consumed = new ResourceSet();
			AddResourcePoolConsumedAndUsed(rpc, consumed, null, null, lunSizeRange, dao);
			return consumed;
		}

		/// <summary>
		/// Reservations anywhere in rpc's subtree are counted first and their reported identifiers
		/// collected, so a VM consuming rpc whose server definition is among them is not counted a
		/// second time. When consumedIds is given, every VM enumerated is recorded there, whether
		/// it was counted or not.
		/// </summary>
		private static void AddResourcePoolConsumedAndUsed(ResourcePoolCompound rpc, ResourceSet consumed, ResourceSet used, HashSet<Guid> consumedIds, int lunSizeRange, DaoSet dao)
		{
			HashSet<Guid> creatingVmIds = new HashSet<Guid>();
			AddResourcePoolConsumedCreating(rpc, consumed, creatingVmIds, dao, 0);
			foreach (Machine vm in dao.Machine.EnumerateConsumed(rpc))
			{
				if (consumedIds != null)
				{
					consumedIds.Add(vm.Identifier);
				}
				ServerDefinition vmSd = dao.SD.Read(vm);
				if (vmSd == null || false == creatingVmIds.Contains(vmSd.Identifier))
				{
					AddResourceConsumedAndUsed(vm, lunSizeRange, consumed, used, dao);
				}
			}
		}

		/// <summary>
		/// Adds the reservations held on rpc and, recursively, on every descendant, collecting the
		/// identifiers each reservation reports; recursion stops past MaxResourcePoolDepth.
		/// </summary>
		private static void AddResourcePoolConsumedCreating(ResourcePoolCompound rpc, ResourceSet consumed, HashSet<Guid> creatingIds, DaoSet dao, int depth)
		{
			HashSet<Guid> childCreatingIds;
			consumed.Add(ResourcePoolReservation.Instance.GetReserved(rpc, out childCreatingIds));
			foreach (Guid childCreatingId in childCreatingIds)
			{
				creatingIds.Add(childCreatingId);
			}
			if (depth > MaxResourcePoolDepth)
			{
				return;
			}
			foreach (ResourcePoolCompound child in dao.Rpc.Enumerate(rpc))
			{
				AddResourcePoolConsumedCreating(child, consumed, creatingIds, dao, depth + 1);
			}
		}

		/// <summary>
		/// A VM's full resource set always goes to consumed. Used is optional: a powered-on VM adds
		/// everything, while any other power state adds only its datastore amount and then merges
		/// the set after its entries are cleared.
		/// </summary>
		private static void AddResourceConsumedAndUsed(Machine vm, int lunSizeRange, ResourceSet consumed, ResourceSet used, DaoSet dao)
		{
			ResourceSet vmResource = GetResource(vm, lunSizeRange, dao);
			consumed.Add(vmResource);
			if (used == null)
			{
				return;
			}
			if (vm.PowerStatus == PowerStatus.POWERED_ON)
			{
				used.Add(vmResource);
				return;
			}
			used.AddDatastore(vmResource.GetDatastore());
			vmResource.Resources.Clear();
			used.Add(vmResource);
		}

		/// <summary>
		/// VMが消費しているリソースを取得します。
		/// </summary>
		/// <param name="vm">VM</param>
		/// <param name="session">セッション</param>
		/// <returns>VMが使用しているリソースセット</returns>
		public static ResourceSet GetResource(Machine vm, Transaction session)
		{
			// Reads the LUN bucket width within the caller's transaction, so the VM's raw disks
			// are grouped the same way as in pool summaries.
			DaoSet dao = new DaoSet(session);
			return GetResource(vm, GetLunSizeRange(dao), dao);
		}

		/// <summary>
		/// VMが消費しているリソースを取得します。
		/// </summary>
		/// <param name="vm">VM</param>
		/// <returns>VMが使用しているリソースセット</returns>
		private static ResourceSet GetResource(Machine vm, int lunSizeRange, DaoSet dao)
		{
			// Counts one VM, the quantities of processor and memory parts that are positive, and
			// each sized disk partition. A partition counts either as datastore size or, when raw,
			// as one LUN in its allocation-unit bucket; tagged totals repeat the same amounts per
			// tag keyword.
			ResourceSet consumed = new ResourceSet();
			consumed.AddVM(1);
			foreach (Parts vcpu in dao.Parts.Enumerate(vm, PartsType.Processor))
			{
				if (vcpu.Quantity > 0)
				{
					consumed.AddVcpu(vcpu.Quantity);
				}
			}
			foreach (Parts memory in dao.Parts.Enumerate(vm, PartsType.Memory))
			{
				if (memory.Quantity > 0)
				{
					consumed.AddMemory(memory.Quantity);
				}
			}
			foreach (DiskPartition dp in dao.DP.Enumerate(vm))
			{
				if (dp.Size <= 0)
				{
					continue;
				}
				List<Tag> tags = null;
				// Tags come from the first partition dao.DP.Enumerate returns for this disk, and
				// the break ignores any further ones; with none, the disk is counted untagged
				// only.
				foreach (DiskPartition datastore in dao.DP.Enumerate(dp))
				{
					tags = new List<Tag>(dao.Tag.Enumerate(datastore.Identifier));
					break;
				}
				if (false == IsRaw(dp))
				{
					consumed.AddDatastore(dp.Size);
					if (tags != null)
					{
						foreach (Tag tag in tags)
						{
							consumed.AddTaggedDatastore(tag.Keyword, dp.Size);
						}
					}
				}
				else
				{
					// A raw partition counts as one LUN in the bucket GetAllocationUnit computes
					// from its size, so two such partitions in the same bucket count as 2 of that
					// unit.
					String range = GetAllocationUnit(dp, lunSizeRange);
					consumed.AddLun(range, 1);
					if (tags != null)
					{
						foreach (Tag tag in tags)
						{
							consumed.AddTaggedLun(tag.Keyword, range, 1);
						}
					}
				}
			}
			return consumed;
		}

		/// <summary>
		/// Folds one sub-pool's consumption into the merged and reserved totals for the names in
		/// target (null means all). For a name the pool limits, reserved gains its capacity and
		/// mergedConsumed the larger of capacity and consumption: capacity 8 with 10 consumed adds
		/// 10, with 5 consumed adds 8. Every targeted name the pool has an entry for is removed
		/// from consumed. Names the pool leaves unlimited take its direct use and descend to its
		/// children.
		/// </summary>
		private static void AddResourcePoolReservedAndMergedConsumed(ResourcePoolCompound rpc, HashSet<string> target, ResourceSet consumed, ResourceSet reserved, ResourceSet mergedConsumed, int lunSizeRange, DaoSet dao)
		{
			HashSet<string> exclude = new HashSet<string>();
			List<ResourcePool> excludeResources = new List<ResourcePool>();
			foreach (ResourcePool capacity in rpc.ResourcePools)
			{
				String name = ResourceSet.GetResourceName(capacity);
				if (target == null || target.Contains(name))
				{
					if (capacity.Capacity <= 0 || capacity.Excluded)
					{
						exclude.Add(name);
						excludeResources.Add(capacity);
						consumed.RemoveResourcePool(capacity);
					}
					else
					{
						reserved.AddResourcePool(capacity, capacity.Capacity);
						mergedConsumed.AddResourcePool(capacity, GetGreaterResourceValue(capacity, consumed, capacity.Capacity));
						consumed.RemoveResourcePool(capacity);
					}
				}
			}
			// Resources the pool has no entry for, or that were outside target, are merged at
			// their consumed amount.
			mergedConsumed.Add(consumed);
			if (exclude.Count <= 0)
			{
				return;
			}
			AddResourcePoolThisConsumed(rpc, excludeResources, mergedConsumed, lunSizeRange, dao);
			foreach (ResourcePoolCompound child in dao.Rpc.Enumerate(rpc))
			{
				// The overload with a depth argument handles the children and receives only the
				// names this pool leaves unlimited.
				AddResourcePoolReservedAndMergedConsumed(child, exclude, reserved, mergedConsumed, lunSizeRange, dao, 0);
			}
		}

		/// <summary>
		/// Descends through a sub-pool's children for names no level above has limited. A pool that
		/// limits some of them adds its capacity to reserved and, per name, the larger of capacity
		/// and its whole-subtree consumption to mergedConsumed. Names it also leaves unlimited add
		/// its direct use and continue to its children until the depth cap is passed.
		/// </summary>
		private static void AddResourcePoolReservedAndMergedConsumed(ResourcePoolCompound rpc, HashSet<string> target, ResourceSet reserved, ResourceSet mergedConsumed, int lunSizeRange, DaoSet dao, int depth)
		{
			List<ResourcePool> includeResources = new List<ResourcePool>();
			List<ResourcePool> excludeResources = new List<ResourcePool>();
			HashSet<string> exclude = new HashSet<string>();
			foreach (ResourcePool capacity in rpc.ResourcePools)
			{
				string name = ResourceSet.GetResourceName(capacity);
				if (target == null || target.Contains(name))
				{
					if (capacity.Capacity <= 0 || capacity.Excluded)
					{
						excludeResources.Add(capacity);
						exclude.Add(name);
					}
					else
					{
						includeResources.Add(capacity);
					}
				}
			}
			if (includeResources.Count > 0)
			{
				// Consumption is read only when this pool limits at least one name, because
				// reading it walks the whole subtree.
				ResourceSet consumed = GetResourcePoolConsumed(rpc, lunSizeRange, dao);
				foreach (ResourcePool include in includeResources)
				{
					reserved.AddResourcePool(include, include.Capacity);
					mergedConsumed.AddResourcePool(include, GetGreaterResourceValue(include, consumed, include.Capacity));
				}
			}
			if (exclude.Count <= 0)
			{
				return;
			}
			AddResourcePoolThisConsumed(rpc, excludeResources, mergedConsumed, lunSizeRange, dao);
			if (depth > MaxResourcePoolDepth)
			{
				return;
			}
			foreach (ResourcePoolCompound child in dao.Rpc.Enumerate(rpc))
			{
				AddResourcePoolReservedAndMergedConsumed(child, exclude, reserved, mergedConsumed, lunSizeRange, dao, depth + 1);
			}
		}

		/// <summary>
		/// Adds, for each entry in target, the amount that rpc's own reservations and directly
		/// consuming VMs use of that resource; a resource missing from that set adds nothing.
		/// </summary>
		private static void AddResourcePoolThisConsumed(ResourcePoolCompound rpc, List<ResourcePool> target, ResourceSet consumed, int lunSizeRange, DaoSet dao)
		{
			if (target.Count <= 0)
			{
				return;
			}
			ResourceSet rs = GetResourcePoolThisConsumed(rpc, lunSizeRange, dao);
			foreach (ResourcePool rp in target)
			{
				long value;
				if (rs.TryGetValue(rp, out value))
				{
					consumed.AddResourcePool(rp, value);
				}
			}
		}

		/// <summary>
		/// Totals reservations on rpc alone plus VMs that list rpc among the compounds they
		/// consume. A VM is skipped when a reservation already reports its server definition
		/// identifier.
		/// </summary>
		private static ResourceSet GetResourcePoolThisConsumed(ResourcePoolCompound rpc, int lunSizeRange, DaoSet dao)
		{
			ResourceSet set = new ResourceSet();
			HashSet<Guid> creatingVmIds;
			set.Add(ResourcePoolReservation.Instance.GetReserved(rpc, out creatingVmIds));
			foreach (Machine vm in dao.Machine.EnumerateConsumed(rpc))
			{
				// Only VMs whose own consumed-compound list contains rpc's identifier are kept.
				if (IsConsumedTargetResourcePool(vm, rpc, dao))
				{
					ServerDefinition vmSd = dao.SD.Read(vm);
					if (vmSd == null || false == creatingVmIds.Contains(vmSd.Identifier))
					{
						set.Add(GetResource(vm, lunSizeRange, dao));
					}
				}
			}
			return set;
		}

		/// <summary>
		/// True when any compound dao.Rpc.EnumerateConsumed yields for vm has the target's
		/// identifier; the match is by identifier, not by reference.
		/// </summary>
		private static bool IsConsumedTargetResourcePool(Machine vm, ResourcePoolCompound target, DaoSet dao)
		{
			foreach (ResourcePoolCompound rpc in dao.Rpc.EnumerateConsumed(vm))
			{
				if (rpc.Identifier == target.Identifier)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the larger of value and rs's amount for rp's resource, or value when rs has
		/// none; ties return value. Example: value 8 with 10 in rs gives 10, with 5 gives 8.
		/// </summary>
		private static long GetGreaterResourceValue(ResourcePool rp, ResourceSet rs, long value)
		{
			long catch_value;
			if (false == rs.TryGetValue(rp, out catch_value))
			{
				return value;
			}
			if (catch_value <= value)
			{
				return value;
			}
			return catch_value;
		}

		/// <summary>
		/// ルートのリソースプールの各種情報を補完します。
		/// </summary>
		/// <param name="rpc">リソースプール情報</param>
		/// <param name="retrieveStorageConsumed">ストレージ消費量を算出するか</param>
		/// <param name="session">セッション</param>
		public static void ComplementRootResourcePool(ResourcePoolCompound rpc, bool retrieveStorageConsumed, Transaction session)
		{
			DaoSet dao = new DaoSet(session);
			int lunSizeRange = GetLunSizeRange(dao);
			// All three stored summaries must exist; if any is missing, the method returns before
			// changing any entry.
			ResourceSummary idr = dao.Rpc.GetResourceSummary(rpc.Identifier, SummaryType.IdrOverhead);
			if (idr == null)
			{
				return;
			}
			ResourceSummary consumedSummary = dao.Rpc.GetResourceSummary(rpc.Identifier, SummaryType.Consumed);
			if (consumedSummary == null)
			{
				return;
			}
			ResourceSummary usedSummary = dao.Rpc.GetResourceSummary(rpc.Identifier, SummaryType.Used);
			if (usedSummary == null)
			{
				return;
			}
			ResourcePool vcpuRp = null;
			foreach (ResourcePool rp in rpc.ResourcePools)
			{
				// Every existing root entry is flagged Excluded.
				rp.Excluded = true;
				rp.Capacity = GetCapacitySummaryValue(idr, rp.Type, rpc.ResourcePoolSetting);
				rp.CurrentlyConsumed = GetSummaryValue(consumedSummary, rp.Type);
				rp.Used = GetSummaryValue(usedSummary, rp.Type);
				// A provisional remainder from whatever Reserved the entry already had; it is
				// recomputed once the children's capacities are summed below.
				rp.MaxConsumableResource = GetRemain(rp.Capacity, rp.Reserved);
				if (rp.Type == ResourceType.Vcpu)
				{
					vcpuRp = rp;
				}
			}
			// Appends tagged datastore and LUN entries, which the loop below also covers.
			ComplementRootResourcePoolStorages(rpc, retrieveStorageConsumed, lunSizeRange, dao);
			// The root's Reserved for each resource is the total capacity its children declare,
			// reaching through children that leave it unlimited.
			ResourceSet reserved = GetResourcePoolReserved(rpc, dao);
			foreach (ResourcePool rp in rpc.ResourcePools)
			{
				rp.Reserved = reserved.GetResource(rp);
				// The remainder never goes below zero: capacity 10 with 12 reserved gives 0.
				rp.MaxConsumableResource = GetRemain(rp.Capacity, rp.Reserved);
			}
			// The CPU entry's figures are derived from the vCPU entry, so this must follow the
			// loop that set vcpuRp.Reserved; a missing vCPU entry gives 0 for both figures.
			ResourcePool cpuRp = GetResourcePool(rpc, ResourceType.Cpu);
			if (cpuRp != null)
			{
				ResourcePoolSetting setting = rpc.ResourcePoolSetting;
				cpuRp.Reserved = GetProcessorReserved(vcpuRp, setting);
				cpuRp.CurrentlyConsumed = GetProcessorConsumed(vcpuRp, setting);
				cpuRp.MaxConsumableResource = GetRemain(cpuRp.Capacity, cpuRp.Reserved);
			}
		}

		/// <summary>
		/// Builds one Storage entry per datastore tag and LUN entries per allocation unit from the
		/// storage of the root's server group. Nothing is appended when there are no LUNs and no
		/// tagged datastores, and untagged datastores get no entry here.
		/// </summary>
		private static void ComplementRootResourcePoolStorages(ResourcePoolCompound rpc, bool retrieveStorageConsumed, int lunSizeRange, DaoSet dao)
		{
			ResourcePoolStorageSet storages = GetResourcePoolStorages(rpc, dao);
			if (storages == null)
			{
				return;
			}
			if (storages.Luns.Count <= 0 && storages.TaggedDatastores.Count <= 0)
			{
				return;
			}
			// With retrieveStorageConsumed false, consumption falls back to the datastores'
			// reported Usage instead of walking the consuming VMs' virtual disks.
			ResourceSet consumed = retrieveStorageConsumed ? GetStorageConsumed(rpc, storages, dao) : null;
			foreach (string key in storages.TaggedDatastores.Keys)
			{
				ResourcePool rp = new ResourcePool();
				rp.Type = ResourceType.Storage;
				rp.Excluded = true;
				rp.AllocationCondition = key;
				double capacity = 0;
				long used = 0;
				foreach (DiskPartition dd in storages.TaggedDatastores[key])
				{
					// Capacity counts each datastore only up to its DesiredMax percentage, summed
					// as a double and truncated once: sizes 1000 at 80 and 500 at 50 give 800 +
					// 250 = 1050.
					capacity += dd.Size * (((double)dd.DesiredMax) / 100);
					used += dd.Usage;
				}
				rp.Capacity = (long)capacity;
				rp.CurrentlyConsumed = consumed != null ? consumed.GetTaggedDatastore(key) : used;
				rp.Used = used;
				rpc.ResourcePools.Add(rp);
			}
			foreach (ResourcePool rp in GetLunResourcePools(storages, lunSizeRange))
			{
				rp.Excluded = true;
				String range = rp.AllocationUnits;
				// LUN entries without an allocation unit are dropped.
				if (!String.IsNullOrEmpty(range))
				{
					rpc.ResourcePools.Add(rp);
				}
			}
		}

		/// <summary>
		/// Fills only root capacity, using the same formulas as ComplementRootResourcePool but
		/// needing only the IdrOverhead summary. The upward capacity walk uses it. Appended storage
		/// and LUN entries carry capacity, but their consumed and used values are left unset here.
		/// </summary>
		private static void ComplementRootResourcePoolCapacity(ResourcePoolCompound rpc, int lunSizeRange, DaoSet dao)
		{
			ResourceSummary idr = dao.Rpc.GetResourceSummary(rpc.Identifier, SummaryType.IdrOverhead);
			if (idr == null)
			{
				return;
			}
			foreach (ResourcePool rp in rpc.ResourcePools)
			{
				rp.Excluded = true;
				rp.Capacity = GetCapacitySummaryValue(idr, rp.Type, rpc.ResourcePoolSetting);
			}
			ResourcePoolStorageSet storages = GetResourcePoolStorages(rpc, dao);
			if (storages == null)
			{
				return;
			}
			if (storages.Luns.Count <= 0 && storages.TaggedDatastores.Count <= 0)
			{
				return;
			}
			foreach (string key in storages.TaggedDatastores.Keys)
			{
				ResourcePool rp = new ResourcePool();
				rp.Type = ResourceType.Storage;
				rp.Excluded = true;
				rp.AllocationCondition = key;
				double capacity = 0;
				foreach (DiskPartition dd in storages.TaggedDatastores[key])
				{
					capacity += dd.Size * (((double)dd.DesiredMax) / 100);
				}
				rp.Capacity = (long)capacity;
				rpc.ResourcePools.Add(rp);
			}
			foreach (ResourcePool rp in GetLunResourcePools(storages, lunSizeRange))
			{
				rp.Excluded = true;
				if (!String.IsNullOrEmpty(rp.AllocationUnits))
				{
					rpc.ResourcePools.Add(rp);
				}
			}
		}

		/// <summary>
		/// サブのリソースプールの各種情報を補完します。
		/// </summary>
		/// <param name="rpc">リソースプール情報</param>
		/// <param name="session">セッション</param>
		public static void ComplementSubResourcePool(ResourcePoolCompound rpc, Transaction session)
		{
			// The summary computation rewrites the consumed, reserved, used and remaining figures
			// on rpc's entries; the returned summary itself is discarded.
			GetSubResourcePoolSummary(rpc, session);
		}

		/// <summary>
		/// For vCPU, Ratio divides the processor spec by the allocation value, and a value of 0
		/// gives 0 rather than dividing by zero. Any other type multiplies cores by the value:
		/// CpuSpec 30000 with Ratio 2000 gives 15, and 16 cores with value 4 gives 64. Unlisted
		/// types give 0.
		/// </summary>
		private static long GetCapacitySummaryValue(ResourceSummary rs, ResourceType type, ResourcePoolSetting rps)
		{
			switch (type)
			{
				case ResourceType.Vcpu:
					if (rps.Type != VcpuAllocationType.Ratio) return (rs.CpuCores * rps.VcpuAllocationValue);
					if (rps.VcpuAllocationValue == 0) return 0;
					return (rs.CpuSpec / rps.VcpuAllocationValue);
				case ResourceType.Cpu: return rs.CpuSpec;
				case ResourceType.VM: return rs.MachineNumber;
				case ResourceType.Server: return rs.MachineCapacity;
				case ResourceType.Storage: return rs.StorageSize;
				case ResourceType.Memory: return rs.MemorySpec;
			}
			return 0;
		}

		/// <summary>
		/// vCPU and CPU read the same CpuQuantity field; ComplementRootResourcePool later
		/// overwrites the CPU entry's consumption when a CPU entry exists.
		/// </summary>
		private static long GetSummaryValue(ResourceSummary rs, ResourceType type)
		{
			switch (type)
			{
				case ResourceType.Vcpu: return rs.CpuQuantity;
				case ResourceType.Cpu: return rs.CpuQuantity;
				case ResourceType.VM: return rs.MachineNumber;
				case ResourceType.Server: return rs.MachineCapacity;
				case ResourceType.Storage: return rs.StorageSize;
				case ResourceType.Memory: return rs.MemoryQuantity;
			}
			return 0;
		}

		/// <summary>
		/// Sums the declared capacities of rpc's children, descending where a child leaves a
		/// resource unlimited. Example: child A limits vCPU at 10 and child B leaves it unlimited
		/// with children at 4 and 6, giving 20.
		/// </summary>
		private static ResourceSet GetResourcePoolReserved(ResourcePoolCompound rpc, DaoSet dao)
		{
			ResourceSet reserved = new ResourceSet();
			foreach (ResourcePoolCompound child in dao.Rpc.Enumerate(rpc))
			{
				AddResourcePoolCapacity(child, null, reserved, dao, 0);
			}
			return reserved;
		}

		/// <summary>
		/// Returns the first entry of the given type, or null when there is none.
		/// </summary>
		private static ResourcePool GetResourcePool(ResourcePoolCompound rpc, ResourceType type)
		{
			foreach (ResourcePool rp in rpc.ResourcePools)
			{
				if (rp.Type == type)
				{
					return rp;
				}
			}
			return null;
		}

		/// <summary>
		/// Converts vCPU reservations to a processor amount by multiplying by the allocation value:
		/// 20 reserved at value 500 gives 10000. Fixed allocation, or a missing vCPU entry or
		/// setting, gives 0.
		/// </summary>
		private static long GetProcessorReserved(ResourcePool vcpu, ResourcePoolSetting setting)
		{
			if (vcpu == null || setting == null)
			{
				return 0;
			}
			if (setting.Type == VcpuAllocationType.Fixed)
			{
				return 0;
			}
			return (vcpu.Reserved * setting.VcpuAllocationValue);
		}

		/// <summary>
		/// The same conversion for consumption: 6 consumed vCPUs at value 500 give 3000.
		/// </summary>
		private static long GetProcessorConsumed(ResourcePool vcpu, ResourcePoolSetting setting)
		{
			if (vcpu == null || setting == null)
			{
				return 0;
			}
			if (setting.Type == VcpuAllocationType.Fixed)
			{
				return 0;
			}
			return (vcpu.CurrentlyConsumed * setting.VcpuAllocationValue);
		}

		/// <summary>
		/// Clamped at zero: capacity 10 with 4 reserved gives 6, and 10 with 12 gives 0.
		/// </summary>
		private static long GetRemain(long capacity, long reserved)
		{
			if (capacity <= reserved)
			{
				return 0;
			}
			return (capacity - reserved);
		}

		/// <summary>
		/// ルートのリソースプールのストレージ消費量を補完します。
		/// </summary>
		/// <param name="rpc">リソースプール情報</param>
		/// <param name="session">セッション</param>
		public static void ComplementRootResourcePoolStorageConsumed(ResourcePoolCompound rpc, Transaction session)
		{
			// Recomputes consumption and usage of existing Storage and LUN entries from the VMs
			// consuming rpc. Other entries are left alone, and nothing changes when rpc's top
			// compound or its server group cannot be read.
			DaoSet dao = new DaoSet(session);
			ResourcePoolStorageSet storages = GetResourcePoolStorages(rpc, dao);
			if (storages == null)
			{
				return;
			}
			ResourceSet consumeds = GetStorageConsumed(rpc, storages, dao);
			foreach (ResourcePool rp in rpc.ResourcePools)
			{
				if (rp.Type == ResourceType.Storage)
				{
					rp.Used = 0;
					String tag = rp.AllocationCondition;
					if (String.IsNullOrEmpty(tag))
					{
						// The untagged Storage entry takes total datastore consumption plus the
						// Usage of every collected datastore.
						rp.CurrentlyConsumed = consumeds.GetDatastore();
						foreach (DiskPartition dd in storages.Datastores)
						{
							rp.Used += dd.Usage;
						}
					}
					else
					{
						rp.CurrentlyConsumed = consumeds.GetTaggedDatastore(tag);
						List<DiskPartition> dds;
						// A tag with no collected datastores leaves Used at 0.
						if (storages.TaggedDatastores.TryGetValue(tag, out dds))
						{
							foreach (DiskPartition dd in dds)
							{
								rp.Used += dd.Usage;
							}
						}
					}
				}
				else if (rp.Type == ResourceType.Lun)
				{
					String range = rp.AllocationUnits;
					if (!String.IsNullOrEmpty(range))
					{
						String tag = rp.AllocationCondition;
						// LUN entries count the consumed LUNs for their tag and unit, and Used
						// mirrors that count.
						rp.CurrentlyConsumed = consumeds.GetLun(tag, range);
						rp.Used = rp.CurrentlyConsumed;
					}
				}
			}
		}

		/// <summary>
		/// Collects the storage of the server group owning rpc's top compound: the VMs of its
		/// server definitions that have a machine, the datastore names set for those definitions,
		/// and each distinct disk partition of those VMs. A partition is a datastore only if its
		/// type has the Datastore flag and its name is in that set. Otherwise it is a LUN if it has
		/// the Rdm flag, and anything else is skipped. Returns null when the top compound or server
		/// group is missing.
		/// </summary>
		private static ResourcePoolStorageSet GetResourcePoolStorages(ResourcePoolCompound rpc, DaoSet dao)
		{
			ResourcePoolCompound top = rpc.ParentId == Guid.Empty ? rpc : dao.Rpc.ReadTop(rpc);
			if (top == null)
			{
				return null;
			}
			ServerGroup sg = dao.SG.Read(top.OwnerId);
			if (sg == null)
			{
				return null;
			}
			HashSet<string> datastoreNames = new HashSet<string>();
			List<Machine> vms = new List<Machine>();
			foreach (ServerDefinition sd in dao.SD.Enumerate(sg))
			{
				if (sd.MachineId == System.Guid.Empty)
				{
					continue;
				}
				Machine vm = dao.Machine.Read(sd.MachineId);
				if (vm != null)
				{
					vms.Add(vm);
					foreach (String name in dao.DS.EnumerateDatastoreNames(sd))
					{
						datastoreNames.Add(name);
					}
				}
			}
			ResourcePoolStorageSet storages = new ResourcePoolStorageSet();
			HashSet<Guid> identifiedDps = new HashSet<Guid>();
			foreach (Machine vm in vms)
			{
				foreach (DiskPartition dp in dao.DP.Enumerate(vm))
				{
					// A partition shared by several VMs is classified once; its identifier is
					// recorded even when the partition was skipped.
					if (identifiedDps.Contains(dp.Identifier))
					{
						continue;
					}
					if (IsDatastore(dp) && datastoreNames.Contains(dp.Name))
					{
						storages.AddDatastore(dp, dao.Tag.Enumerate(dp.Identifier));
					}
					else if (IsRdm(dp))
					{
						storages.AddLun(dp, dao.Tag.Enumerate(dp.Identifier));
					}
					identifiedDps.Add(dp.Identifier);
				}
			}
			return storages;
		}

		/// <summary>
		/// Attributes each virtual disk of the VMs consuming rpc to the first of its partitions
		/// that belongs to the collected storage. A datastore adds the disk's size overall and per
		/// tag, and an RDM below the top compound adds one LUN. At the top compound, LUNs are
		/// instead counted from the collected LUNs whose status is Enabled or Creating.
		/// </summary>
		private static ResourceSet GetStorageConsumed(ResourcePoolCompound rpc, ResourcePoolStorageSet storages, DaoSet dao)
		{
			ResourceSet consumed = new ResourceSet();
			HashSet<Guid> identifiedVdisks = new HashSet<Guid>();
			bool isTop = (rpc.ParentId == Guid.Empty);
			int lunSizeRange = GetLunSizeRange(dao);
			foreach (DiskPartition vdisk in EnumerateConsumedVdisk(rpc, dao))
			{
				if (false == identifiedVdisks.Contains(vdisk.Identifier))
				{
					foreach (DiskPartition dp in dao.DP.Enumerate(vdisk))
					{
						if (false == storages.Contains(dp))
						{
							continue;
						}
						if (IsDatastore(dp))
						{
							consumed.AddDatastore(vdisk.Size);
							List<String> tags = storages.GetTags(dp);
							if (tags != null && tags.Count > 0)
							{
								foreach (String tag in tags)
								{
									consumed.AddTaggedDatastore(tag, vdisk.Size);
								}
							}
						}
						else if (false == isTop && IsRdm(dp))
						{
							consumed.AddLun(dp, storages.GetTags(dp), lunSizeRange);
							// Only disks counted as LUNs are remembered, so a disk seen again is
							// not counted as a LUN twice.
							identifiedVdisks.Add(vdisk.Identifier);
						}
						// Only the first partition found in the collected storage is considered
						// for each disk.
						break;
					}
				}
			}
			if (isTop)
			{
				foreach (DiskPartition lun in storages.Luns)
				{
					if (IsLunConsumed(lun))
					{
						consumed.AddLun(lun, storages.GetTags(lun), lunSizeRange);
					}
				}
			}
			return consumed;
		}

		/// <summary>
		/// Lazily yields the sized partitions of virtual-disk volumes of each VM consuming rpc. The
		/// database reads run as the caller iterates, inside the caller's transaction.
		/// </summary>
		private static IEnumerable<DiskPartition> EnumerateConsumedVdisk(ResourcePoolCompound rpc, DaoSet dao)
		{
			foreach (Machine vm in dao.Machine.EnumerateConsumed(rpc))
			{
				foreach (DiskVolume volume in dao.DV.Enumerate(vm))
				{
					if (volume.Type != DiskVolumeType.VirtualDisk)
					{
						continue;
					}
					foreach (DiskPartition vdisk in dao.DP.Enumerate(volume))
					{
						if (vdisk.Size <= 0)
						{
							continue;
						}
						yield return vdisk;
					}
				}
			}
		}

		/// <summary>
		/// RDMのリソースプールを取得します。
		/// </summary>
		/// <param name="storages">ストレージの申込情報</param>
		/// <param name="lunSizeRange">RDMのLUNサイズの丸め込み範囲</param>
		/// <returns>RDMのリソースプール</returns>
		public static List<ResourcePool> GetLunResourcePools(ResourcePoolStorageSet storages, int lunSizeRange)
		{
			// The untagged group uses a null AllocationCondition, followed by one group per key in
			// storages.TaggedLuns.
			List<ResourcePool> resources = new List<ResourcePool>(GetLunResourcePools(storages.Luns, null, lunSizeRange));
			foreach (KeyValuePair<string, List<DiskPartition>> pair in storages.TaggedLuns)
			{
				resources.AddRange(GetLunResourcePools(pair.Value, pair.Key, lunSizeRange));
			}
			return resources;
		}

		/// <summary>
		/// Groups LUNs into one entry per allocation unit. Capacity counts the LUNs in the bucket,
		/// CurrentlyConsumed counts those Enabled or Creating, and Used is kept equal to it.
		/// Example: three LUNs in bucket "100", two of them Enabled, give capacity 3 and consumed
		/// 2.
		/// </summary>
		private static ICollection<ResourcePool> GetLunResourcePools(List<DiskPartition> luns, String tag, int range)
		{
			Dictionary<string, ResourcePool> resources = new Dictionary<string, ResourcePool>();
			foreach (DiskPartition lun in luns)
			{
				String allocationUnit = GetAllocationUnit(lun, range);
				ResourcePool rp;
				if (!resources.TryGetValue(allocationUnit, out rp))
				{
					rp = new ResourcePool();
					rp.Type = ResourceType.Lun;
					rp.AllocationUnits = allocationUnit;
					rp.AllocationCondition = tag;
					rp.Capacity = 0;
					rp.Reserved = 0;
					rp.CurrentlyConsumed = 0;
					rp.Used = 0;
					resources.Add(allocationUnit, rp);
				}
				++rp.Capacity;
				if (IsLunConsumed(lun))
				{
					++rp.CurrentlyConsumed;
					rp.Used = rp.CurrentlyConsumed;
				}
			}
			return resources.Values;
		}

		/// <summary>
		/// リソースプールのしきい値チェックを行います。
		/// </summary>
		/// <param name="rpc">リソースプール情報</param>
		/// <param name="machine">VM</param>
		public static void CheckResourcePoolLimit(ResourcePoolCompound rpc, Machine machine)
		{
			// Only machines with the Vm flag are checked; others pass without error.
			if (false == IsVM(machine))
			{
				return;
			}
			ResourcePoolSummary summary;
			ResourceSet vmResource;
			using (Transaction session = Cmdb.Default.GetTransaction())
			{
				ResourcePoolCompoundDao rpDao = session.GetDao<ResourcePoolCompoundDao>();
				// The compound is reread by identifier in a fresh transaction; a top-level pool,
				// or one no longer found, is not checked.
				ResourcePoolCompound parent = rpDao.Read(rpc.Identifier);
				if (parent == null)
				{
					return;
				}
				if (parent.ParentId == Guid.Empty)
				{
					return;
				}
				// The summary and the VM's own resources are computed inside the transaction; the
				// comparison below uses only these in-memory results.
				summary = GetResourcePoolSummary(parent, session);
				vmResource = GetResource(machine, session);
			}
			Dictionary<string, long> capacity = summary.AdjustedCapacity.GetNameAndValues();
			Dictionary<string, long> consumed = summary.AdjustedMergedConsumed.GetNameAndValues();
			Dictionary<string, long> vmConsumed = vmResource.GetNameAndValues();
			List<string> overRps = new List<string>();
			// A resource is over when the VM uses it, its adjusted merged consumption is positive,
			// and that consumption exceeds the adjusted capacity, taken as 0 when absent. Example:
			// consumption 70 against capacity 64 is over, while 64 against 64 is not.
			foreach (KeyValuePair<string, long> resourse in consumed)
			{
				if (vmConsumed.ContainsKey(resourse.Key) && resourse.Value > 0)
				{
					long value;
					if (!capacity.TryGetValue(resourse.Key, out value))
					{
						value = 0;
					}
					if (value < resourse.Value)
					{
						overRps.Add(resourse.Key);
					}
				}
			}
			if (overRps.Count <= 0)
			{
				return;
			}
			Logger.Error("rp over : name={0}, acapacity={1}, mconsumed={2}, vm={3}", summary.Name, summary.AdjustedCapacity, summary.MergedConsumed, vmResource);
			// All over resources are reported together, joined with commas, in the exception
			// message.
			throw new OperationException(String.Format(Resource.ResourcePool_NotEnoughResources, rpc.Name, String.Join(",", overRps)));
		}

		private static bool IsVM(Machine machine)
		{
			// All Vm flag bits must be set, and other flags may also be present; the partition
			// type tests below work the same way.
			return (machine.Type & MachineType.Vm) == MachineType.Vm;
		}

		private static bool IsDatastore(DiskPartition dp)
		{
			return (dp.Type & DiskPartitionType.Datastore) == DiskPartitionType.Datastore;
		}

		private static bool IsRdm(DiskPartition dp)
		{
			return (dp.Type & DiskPartitionType.Rdm) == DiskPartitionType.Rdm;
		}

		private static bool IsRaw(DiskPartition dp)
		{
			return (dp.Type & DiskPartitionType.Raw) == DiskPartitionType.Raw;
		}

		private static bool IsLunConsumed(DiskPartition lun)
		{
			// LUNs that are Enabled or still Creating count as consumed; any other status does
			// not.
			return ((lun.LunStatus == LunStatus.Enabled) || (lun.LunStatus == LunStatus.Creating));
		}

		private static int GetLunSizeRange(DaoSet dao)
		{
			// Reads the LunSizeRange general parameter. A missing parameter, or one that does not
			// parse as Int32, gives 10; any parsed value is used as is, zero or negative included.
			GeneralParameter gp = dao.GP.Read("LunSizeRange");
			int range = 10;
			if (gp != null)
			{
				int value;
				if (!Int32.TryParse(gp.Value, out value))
				{
					return range;
				}
				return value;
			}
			return range;
		}

		/// <summary>
		/// LUNサイズの丸め込みを行った文字列を取得します。
		/// </summary>
		/// <param name="dp">LUN情報</param>
		/// <param name="range">LUNサイズの丸め込み範囲</param>
		/// <returns>LUNサイズの丸め込みを行った文字列</returns>
		public static string GetAllocationUnit(DiskPartition dp, int range)
		{
			// Divides the size by 1024, then rounds it to a multiple of range by dividing and
			// multiplying: 102400 with range 10 gives 100 / 10 * 10 = "100".
			return ((dp.Size / 1024 / range) * range).ToString();
		}

		/// <summary>
		/// Holds one transaction and fetches each DAO from it on first access, caching the DAO for
		/// later calls. It does not dispose the transaction, whose owner controls its lifetime.
		/// </summary>
		private class DaoSet
		{
			private Transaction session;
			private ResourcePoolCompoundDao rpc;
			private MachineDao machine;
			private PartsDao parts;
			private DiskVolumeDao dv;
			private DiskPartitionDao dp;
			private ServerGroupDao sg;
			private ServerDefinitionDao sd;
			private DatastoreSettingDao ds;
			private GeneralParameterDao gp;
			private TagDao tag;

			public DaoSet(Transaction session)
			{
				this.session = session;
			}

			public ResourcePoolCompoundDao Rpc
			{
				get { return GetDao<ResourcePoolCompoundDao>(ref rpc); }
			}

			public MachineDao Machine
			{
				get { return GetDao<MachineDao>(ref machine); }
			}

			public PartsDao Parts
			{
				get { return GetDao<PartsDao>(ref parts); }
			}

			public DiskVolumeDao DV
			{
				get { return GetDao<DiskVolumeDao>(ref dv); }
			}

			public DiskPartitionDao DP
			{
				get { return GetDao<DiskPartitionDao>(ref dp); }
			}

			public ServerGroupDao SG
			{
				get { return GetDao<ServerGroupDao>(ref sg); }
			}

			public ServerDefinitionDao SD
			{
				get { return GetDao<ServerDefinitionDao>(ref sd); }
			}

			public DatastoreSettingDao DS
			{
				get { return GetDao<DatastoreSettingDao>(ref ds); }
			}

			public GeneralParameterDao GP
			{
				get { return GetDao<GeneralParameterDao>(ref gp); }
			}

			public TagDao Tag
			{
				get { return GetDao<TagDao>(ref tag); }
			}

			/// <summary>
			/// Returns the cached DAO, or asks the session for one and stores it through the ref so
			/// the backing field is filled.
			/// </summary>
			private TDao GetDao<TDao>(ref TDao cache)
			{
				if (cache != null)
				{
					return cache;
				}
				cache = session.GetDao<TDao>();
				return cache;
			}
		}
	}
}
