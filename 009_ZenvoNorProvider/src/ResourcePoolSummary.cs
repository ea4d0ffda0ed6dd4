namespace ZenvoNor.Provider
{
	using System;
	using System.Collections.Generic;

	using ZenvoNor.Model;

	/// <summary>
	/// This class provides the resource pool summary
	/// </summary>
	public class ResourcePoolSummary
	{
		/// <summary>
		/// This property is the resource pool model
		/// </summary>
		private ResourcePoolCompound rpc;

		/// <summary>
		/// Taged resource only flag
		/// </summary>
		private bool taggedDatastoreOnly;

		/// <summary>
		/// LU units which exist only as tagged resources
		/// </summary>
		private HashSet<string> taggedLunOnly = new HashSet<string>();

		/// <summary>
		/// This property is the resource pool model (read-only)
		/// </summary>
		public ResourcePoolCompound Model
		{
			get
			{
				return rpc;
			}
		}

		/// <summary>
		/// This property is the identifier of the resource pool (read-only)
		/// </summary>
		public Guid Id
		{
			get
			{
				return rpc.Identifier;
			}
		}

		/// <summary>
		/// This property is the name of the resource pool (read-only)
		/// </summary>
		public string Name
		{
			get
			{
				return rpc.Name;
			}
		}

		/// <summary>
		/// This property indicates if it is the root resource pool (read-only)
		/// </summary>
		public bool IsRoot
		{
			get
			{
				return rpc.ParentId == Guid.Empty;
			}
		}

		/// <summary>
		/// This property is the total capacity of the resource pool
		/// </summary>
		public ResourceSet Capacity { get; private set; }
		/// <summary>
		/// This property is the total reserved capacity of the resource pool
		/// </summary>
		public ResourceSet Reserved { get; private set; }
		/// <summary>
		/// This property is the total consumed capacity of the resource pool
		/// </summary>
		public ResourceSet Consumed { get; private set; }
		/// <summary>
		/// This property is the total consumed capacity of the resource pool including subsequent resource pools
		/// </summary>
		public ResourceSet MergedConsumed { get; private set; }
		/// <summary>
		/// This property is the total used spec of the resource pool including subsequent resource pools
		/// </summary>
		public ResourceSet Used { get; private set; }
		/// <summary>
		/// This property is the remaining capacity of the resource pool (Capacity - MergedConsumed)
		/// </summary>
		public ResourceSet Remaining { get; private set; }

		/// <summary>
		/// This property is the unlimited resources in the resource pool
		/// </summary>
		public HashSet<string> UnlimitedResources { get; private set; }

		/// <summary>
		/// This property is the adjusted capacity. 
		/// At first, consider only the total capacity of the resource pool. 
		/// If the Datastore status (Normal/Caution/BeingDeleted) is added or a LU status (Free/Offline) is added or all of the Datstore status is removed or all of the LU status is removed in the tag, exclude the capacity. 
		/// In addition, the upper limit value of the load corresponding to the selected specified tag, 
		/// which is larger than the total value of each load, excludes the part.
		/// </summary>
		public ResourceSet AdjustedCapacity { get; private set; }

		/// <summary>
		/// This property is the adjusted remaining capacity (AdjustedCapacity - MergedConsumed)
		/// </summary>
		public ResourceSet AdjustedRemaining { get; private set; }

		/// <summary>
		/// This property is the adjusted load of the total consumption recorded in the resource pool. 
		/// Consider the part that overlaps with the adjustment load, 
		/// that is, the consumption allocated to the tag not selected from the total consumption.
		/// </summary>
		public ResourceSet AdjustedMergedConsumed
		{
			get
			{
				return GetAdjustedConsumed(MergedConsumed);
			}
		}

		/// <summary>
		/// This property is the resource pool score for the resource pool select
		/// </summary>
		public long Score { get; set; }

		/// <summary>
		/// A resource pool constructor for creating VS capacity
		/// </summary>
		/// <param name="rpc">The resource pool</param>
		/// <param name="capacity">The total capacity</param>
		/// <param name="reserved">The total reserved capacity</param>
		/// <param name="consumed">The total consumed capacity</param>
		/// <param name="mergedConsumed">The total consumed capacity including subsequent resource pools</param>
		/// <param name="used">The total used capacity including subsequent resource pools</param>
		/// <param name="unlimitedResources">The unlimited resource in the resource pool</param>
		public ResourcePoolSummary(
			ResourcePoolCompound rpc,
			ResourceSet capacity,
			ResourceSet reserved,
			ResourceSet consumed,
			ResourceSet mergedConsumed,
			ResourceSet used,
			HashSet<string> unlimitedResources
			)
		{
			this.rpc = rpc;

			Score = 0;

			// Total capacity, reserved and consumed capacity
			Capacity = capacity;
			Reserved = reserved;
			Consumed = consumed;

			// consumed capacity including subsequent resource pools
			MergedConsumed = mergedConsumed;

			// used capacity including subsequent resource pools
			Used = used;

			// remaining capacity including subsequent resource pools
			// (capacity - merged consumed)
			Remaining = new ResourceSet(capacity);
			// Remaining is a copy of capacity, so subtracting here leaves Capacity itself
			// unchanged; its tagged limits keep the raw, unclamped values, unlike
			// AdjustedCapacity.
			Remaining.Subtract(mergedConsumed);

			// unlimited resource symbol character array
			UnlimitedResources = unlimitedResources;

			// adjusted capacity 
			AdjustedCapacity = GetAdjustedCapacity(capacity);

			// adjusted remaining capacity including subsequent resource pools
			// (adjustedCapacity - merged consumed)
			AdjustedRemaining = new ResourceSet(AdjustedCapacity);
			// AdjustedRemaining must be built after AdjustedCapacity, because GetAdjustedCapacity
			// is what sets taggedDatastoreOnly and fills taggedLunOnly, and the tag checks below
			// read them.
			AdjustedRemaining.Subtract(mergedConsumed);
		}

		/// <summary>
		/// Get adjusted capacity
		/// </summary>
		/// <param name="capacity">resource set capacity</param>
		/// <returns>adjusted capacity</returns>
		private ResourceSet GetAdjustedCapacity(ResourceSet capacity)
		{
			// The adjustment works on a copy so that Capacity keeps the unadjusted values.
			// Datastores are done before LUs, but the two steps touch separate entries, so either
			// order gives the same set.
			ResourceSet rs = new ResourceSet(capacity);

			// Datastore
			AdjustCapacityDatastore(rs);

			// LU
			AdjustCapacityLun(rs);

			return rs;
		}

		/// <summary>
		/// Get adjusted consumption
		/// </summary>
		/// <param name="consumed">resource set consumed</param>
		/// <param name="capacity">resource set capacity</param>
		/// <returns>adjusted consumption</returns>
		public ResourceSet GetAdjustedConsumed(ResourceSet consumed, ResourceSet capacity)
		{
			ResourceSet rs = new ResourceSet(consumed);

			// Datastore
			AdjustConsumedDatastore(rs, capacity);

			// LU
			AdjustConsumedLun(rs, capacity);

			return rs;
		}

		/// <summary>
		/// Get adjusted consumption
		/// </summary>
		/// <param name="consumed">resource set consumed</param>
		/// <returns>adjusted consumption</returns>
		public ResourceSet GetAdjustedConsumed(ResourceSet consumed)
		{
			// This uses AdjustedCapacity, which also holds the entries of tagged-only resources.
			return GetAdjustedConsumed(consumed, AdjustedCapacity);
		}

		/// <summary>
		/// Adjust the adjusted capacity of a datastore
		/// </summary>
		/// <param name="capacity">resource set capacity</param>
		private void AdjustCapacityDatastore(ResourceSet capacity)
		{
			if (capacity.TaggedDatastores.Count <= 0)
			{
				return;
			}

			if (capacity.Resources.ContainsKey(ResourceType.Datastore) == false)
			{
				// if only have tagged datastores, the capacity is the sum of max in tagged datastores
				foreach (long datastore in capacity.TaggedDatastores.Values)
				{
					capacity.AddDatastore(datastore);
				}

				taggedDatastoreOnly = true;

				return;
			}

			long total = capacity.Resources[ResourceType.Datastore];

			// if the tagged datastores capacity value is larger than the total, then down to total

			List<string> tags = new List<string>(capacity.TaggedDatastores.Keys);
			foreach (string tag in tags)
			{
				if (capacity.TaggedDatastores[tag] > total)
				{
					capacity.TaggedDatastores[tag] = total;
				}
			}
		}

		/// <summary>
		/// Adjust adjusted capacity in LU
		/// </summary>
		/// <param name="capacity">resource set capacity</param>
		private void AdjustCapacityLun(ResourceSet capacity)
		{
			if (capacity.TaggedLuns.Count <= 0)
			{
				return;
			}

			// if only have tagged luns, the capacity is the sum of max in tagged luns
			Dictionary<string, long> taggedLunCapacity = new Dictionary<string, long>();
			long tmp;
			foreach (Dictionary<string, long> dic in capacity.TaggedLuns.Values)
			{
				foreach (KeyValuePair<string, long> lun in dic)
				{
					taggedLunCapacity[lun.Key] = taggedLunCapacity.TryGetValue(lun.Key, out tmp) ? tmp + lun.Value : lun.Value;
				}
			}

			foreach (KeyValuePair<string, long> kv in taggedLunCapacity)
			{
				if (!capacity.Luns.ContainsKey(kv.Key))
				{
					capacity.AddLun(kv.Key, kv.Value);
					taggedLunOnly.Add(kv.Key);
				}
			}

			// if the tagged luns capacity value is larger than the total, then down to total
			long lunspace;
			// Every tag limit for a unit is clamped to that unit's capacity. For tag-only units
			// the capacity is the tag sum, so a single tag limit can never exceed it.
			foreach (KeyValuePair<string, long> kv in capacity.Luns)
			{
				lunspace = kv.Value;
				foreach (Dictionary<string, long> dic in capacity.TaggedLuns.Values)
				{
					if (dic.ContainsKey(kv.Key) && dic[kv.Key] > lunspace)
					{
						dic[kv.Key] = lunspace;
					}
				}
			}
		}

		/// <summary>
		/// Adjust adjusted consumption in Datastore
		/// </summary>
		/// <param name="consumed">resource set consumed</param>
		/// <param name="capacity">resource set capacity</param>
		private void AdjustConsumedDatastore(ResourceSet consumed, ResourceSet capacity)
		{
			// With no untagged datastore total in capacity, consumption is left as it is,
			// including its tagged entries.
			if (capacity.Resources.ContainsKey(ResourceType.Datastore) == false)
			{
				return;
			}

			if (consumed.TaggedDatastores.Count <= 0)
			{
				return;
			}

			// Remove datastore which doesn't appear in the adjusted capacity
			List<string> removeList = new List<string>();
			foreach (string tag in consumed.TaggedDatastores.Keys)
			{
				if (capacity.TaggedDatastores.ContainsKey(tag) == false)
				{
					// not found in capacity
					removeList.Add(tag);
				}
			}

			foreach (string tag in removeList)
			{
				consumed.TaggedDatastores.Remove(tag);
			}
		}

		/// <summary>
		/// Adjust adjusted consumption in LU
		/// </summary>
		/// <param name="consumed">resource set consumed</param>
		/// <param name="capacity">resource set capacity</param>
		private void AdjustConsumedLun(ResourceSet consumed, ResourceSet capacity)
		{
			if (capacity.Luns.Count <= 0)
			{
				return;
			}

			if (consumed.TaggedLuns.Count <= 0)
			{
				return;
			}

			// Remove tags which doesn't appear in the adjusted capacity
			List<string> removedKeyList = new List<string>();
			foreach (string tag in consumed.TaggedLuns.Keys)
			{
				Dictionary<string, long> dic;
				if (!capacity.TaggedLuns.TryGetValue(tag, out dic))
				{
					// Not found in the capacity, add to the remove list
					removedKeyList.Add(tag);
					continue;
				}

				// LUN
				Dictionary<string, long> consumedLuns = consumed.TaggedLuns[tag];
				List<string> removeList = new List<string>();
				foreach (string lun in consumedLuns.Keys)
				{
					if (!dic.ContainsKey(lun))
					{
						// Not found in the capacity, add to the remove list
						removeList.Add(lun);
					}
				}
				foreach (string lun in removeList)
				{
					consumedLuns.Remove(lun);
				}

				// The removed key is also deleted when the LUN does not exist
				if (consumedLuns.Count <= 0)
				{
					removedKeyList.Add(tag);
				}
			}

			foreach (string tag in removedKeyList)
			{
				consumed.TaggedLuns.Remove(tag);
			}
		}

		/// <summary>
		/// Get available count for the specified resource set
		/// </summary>
		/// <param name="rs">Resource set</param>
		/// <param name="notEnoughResources">not enough available resources</param>
		/// <returns>available count</returns>
		public long GetAvailableCount(ResourceSet rs, out List<string> notEnoughResources)
		{
			// long.MaxValue means unlimited. The root pool always returns it, with an empty list
			// of missing resources.
			long availableCount = long.MaxValue;

			// Not enough resources
			notEnoughResources = new List<string>();

			if (IsRoot)
			{
				return availableCount;
			}

			Dictionary<string, long> resources = AdjustedRemaining.GetNameAndValues();
			// The load goes through the same tag adjustment against AdjustedCapacity, so tags unknown to
			// the pool add nothing to it.
			Dictionary<string, long> load = GetAdjustedConsumed(rs).GetNameAndValues();

			long remain, calc;
			foreach (KeyValuePair<string, long> kv in load)
			{
				// Names with zero or negative load are skipped, so they never limit the count and
				// never divide by zero.
				if (kv.Value > 0)
				{
					if (!resources.TryGetValue(kv.Key, out remain))
					{
						remain = 0;
					}
					// Any short resource forces the count to 0, but the loop keeps running so that
					// every short name is collected. A name missing from the remaining set counts
					// as 0 available.
					if (remain < kv.Value)
					{
						availableCount = 0;
						notEnoughResources.Add(kv.Key);
					}
					else if (availableCount > 0)
					{
						// calculate available Count
						calc = remain / kv.Value;
						if (availableCount > calc)
						{
							availableCount = calc;
						}
					}
				}
			}

			return availableCount;
		}

		/// <summary>
		/// Check tag limit value of Datastore
		/// </summary>
		/// <param name="tags">tag list</param>
		/// <param name="increment">value of increment</param>
		/// <returns>is available?</returns>
		public bool CheckTagLimitDatastore(HashSet<string> tags, int increment)
		{
			if (IsRoot)
			{
				return true;
			}

			// With no tags requested, the check passes only if the pool has some untagged
			// datastore capacity.
			if (tags.Count <= 0)
			{
				// no tagged resource only, check ok when no tag
				return !taggedDatastoreOnly;
			}

			Dictionary<string, long> taggedDatastoreRemaining = Remaining.TaggedDatastores;
			if (taggedDatastoreRemaining.Count <= 0)
			{
				// no tagged resource only, check ok when no tag
				return !taggedDatastoreOnly;
			}

			bool tagExists = false;
			long val;
			// Every requested tag that has a limit must have at least increment left. Tags with no
			// limit are ignored, but if none of them match, the check falls back to the untagged
			// rule.
			foreach (string tag in tags)
			{
				if (taggedDatastoreRemaining.TryGetValue(tag, out val))
				{
					tagExists = true;
					if (val < increment)
					{
						return false;
					}
				}
			}

			if (!tagExists)
			{
				return !taggedDatastoreOnly;
			}

			return true;
		}

		/// <summary>
		/// Check tag limit value of Lun
		/// </summary>
		/// <param name="tags">tag list</param>
		/// <param name="unit">unit</param>
		/// <param name="increment">value of increment</param>
		/// <returns>is available?</returns>
		public bool CheckTagLimitLun(HashSet<string> tags, string unit, int increment)
		{
			if (IsRoot)
			{
				return true;
			}

			// Same rules as the datastore check, applied per unit: a unit that exists only through
			// tags needs a matching tag with enough room left.
			if (tags.Count <= 0)
			{
				// no tagged resource only, check ok when no tag
				return !taggedLunOnly.Contains(unit);
			}

			Dictionary<string, Dictionary<string, long>> taggedLunsRemaining = Remaining.TaggedLuns;
			if (taggedLunsRemaining.Count <= 0)
			{
				// no tagged resource only, check ok when no tag
				return !taggedLunOnly.Contains(unit);
			}

			bool tagExists = false;
			Dictionary<string, long> dic;
			long val;
			foreach (string tag in tags)
			{
				if (taggedLunsRemaining.TryGetValue(tag, out dic))
				{
					if (dic.TryGetValue(unit, out val))
					{
						tagExists = true;
						if (val < increment)
						{
							return false;
						}
					}
				}
			}

			if (!tagExists)
			{
				return !taggedLunOnly.Contains(unit);
			}

			return true;
		}

		/// <summary>
		/// Increase limit value for tagged datastore
		/// </summary>
		/// <param name="tags">tags</param>
		/// <param name="value">value</param>
		public void IncreaseLimitTaggedDatastore(HashSet<string> tags, int value)
		{
			// This adjusts the tag limits in Remaining only, never in AdjustedRemaining, and only
			// for tags that already exist there.
			Remaining.AddTaggedDatastoreIfExists(tags, value);
		}

		/// <summary>
		/// Increase limit value for tagged LUN
		/// </summary>
		/// <param name="tags">tags</param>
		/// <param name="unit">unit</param>
		/// <param name="value">value</param>
		public void IncreaseLimitTaggedLun(HashSet<string> tags, string unit, int value)
		{
			Remaining.AddTaggedLunIfExists(tags, unit, value);
		}

		/// <summary>
		/// Decrease limit value for tagged datastore
		/// </summary>
		/// <param name="tags">tags</param>
		/// <param name="value">value</param>
		public void DecreaseLimitTaggedDatastore(HashSet<string> tags, int value)
		{
			// The value is passed negated, so a Decrease with a negative value raises the limit
			// instead.
			Remaining.AddTaggedDatastoreIfExists(tags, -value);
		}

		/// <summary>
		/// Decrease limit value LUN
		/// </summary>
		/// <param name="tags">tags</param>
		/// <param name="unit">unit</param>
		/// <param name="value">value</param>
		public void DecreaseLimitTaggedLun(HashSet<string> tags, string unit, int value)
		{
			Remaining.AddTaggedLunIfExists(tags, unit, -value);
		}

		/// <summary>
		/// Get the resource pool of the same resource
		/// </summary>
		/// <param name="target">target</param>
		/// <returns>resource pool of the same resource</returns>
		public ResourcePool GetResourcePool(ResourcePool target)
		{
			// The first match wins. Null is returned when no pool has the same type, allocation
			// units and allocation condition.
			foreach (ResourcePool rp in Model.ResourcePools)
			{
				if (IsSameResource(rp, target))
				{
					return rp;
				}
			}

			return null;
		}

		/// <summary>
		/// Check whether same resource
		/// </summary>
		/// <param name="rp1">resource pool1</param>
		/// <param name="rp2">resource pool2</param>
		/// <returns>same resource pool</returns>
		private bool IsSameResource(ResourcePool rp1, ResourcePool rp2)
		{
			return rp1.Type == rp2.Type
				&& rp1.AllocationUnits == rp2.AllocationUnits
				&& rp1.AllocationCondition == rp2.AllocationCondition;
		}
	}
}
