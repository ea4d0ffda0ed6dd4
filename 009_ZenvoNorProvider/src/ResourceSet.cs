namespace ZenvoNor.Provider
{
	using System;
	using System.Collections.Generic;
	using System.Text;

	using ZenvoNor.Model;

	/// <summary>
	/// A set of resource amounts of a resource pool (capacity, reserved, consumed, used): counts per
	/// resource type, the untagged datastore total, datastore amounts per tag, and LUN counts per
	/// allocation unit, untagged and per tag. Each amount is named as the pool's resource is named
	/// (GetResourceName).
	/// </summary>
	public class ResourceSet
	{
		public Dictionary<ResourceType, long> Resources { get; private set; }
		public Dictionary<string, long> TaggedDatastores { get; private set; }
		public Dictionary<string, long> Luns { get; private set; }
		public Dictionary<string, Dictionary<string, long>> TaggedLuns { get; private set; }

		public ResourceSet()
		{
			Resources = new Dictionary<ResourceType, long>();
			TaggedDatastores = new Dictionary<string, long>();
			Luns = new Dictionary<string, long>();
			TaggedLuns = new Dictionary<string, Dictionary<string, long>>();
		}

		public ResourceSet(ResourceSet source)
			: this()
		{
			Add(source);
		}

		/// <summary>
		/// What one VM made from the machine profile consumes: the VM, its CPUs (as vCPUs, and their
		/// count as given under CpuNumberFactor), its memory and its disks on datastores.
		/// </summary>
		public ResourceSet(MachineProfile profile)
			: this()
		{
			AddVM(1);
			if (profile.CpuProfile != null && profile.CpuProfile.VirtualQuantity > 0)
			{
				AddVcpu(profile.CpuProfile.VirtualQuantity);
				AddResource(ResourceType.CpuNumberFactor, profile.CpuProfile.VirtualQuantity);
			}
			if (profile.MemoryProfile != null && profile.MemoryProfile.VirtualQuantity > 0) AddMemory(profile.MemoryProfile.VirtualQuantity);
			if (profile.StorageProfiles == null) return;
			foreach (StorageProfile disk in profile.StorageProfiles)
				if (disk.Size > 0 && (disk.DiskType & DiskType.Raw) != DiskType.Raw) AddDatastore(disk.Size);
		}

		/// <summary>
		/// The name of a pool's resource: its type, a LUN's allocation unit in parentheses and a tag
		/// (allocation condition) in brackets; null for a type a pool does not hold.
		/// </summary>
		public static string GetResourceName(ResourcePool rp)
		{
			string name = GetTypeName(rp.Type);
			if (name == null) return null;
			if (rp.Type == ResourceType.Lun && !String.IsNullOrEmpty(rp.AllocationUnits)) name += "(" + rp.AllocationUnits + ")";
			if (!String.IsNullOrEmpty(rp.AllocationCondition)) name += "[" + rp.AllocationCondition + "]";
			return name;
		}

		private static string GetTypeName(ResourceType type)
		{
			switch (type)
			{
				case ResourceType.VM: return "VM";
				case ResourceType.Server: return "Server";
				case ResourceType.Vcpu: return "vCPU";
				case ResourceType.Cpu: return "CPU";
				case ResourceType.Memory: return "Memory";
				case ResourceType.Datastore: return "Datastore";
				case ResourceType.Lun: return "LUN";
			}
			return null;
		}

		public void Add(ResourceSet rs)
		{
			if (rs == null) return;
			foreach (KeyValuePair<ResourceType, long> kv in rs.Resources) AddResource(kv.Key, kv.Value);
			foreach (KeyValuePair<string, long> kv in rs.TaggedDatastores) AddTaggedDatastore(kv.Key, kv.Value);
			foreach (KeyValuePair<string, long> kv in rs.Luns) AddLun(kv.Key, kv.Value);
			foreach (KeyValuePair<string, Dictionary<string, long>> tag in rs.TaggedLuns)
				foreach (KeyValuePair<string, long> kv in tag.Value) AddTaggedLun(tag.Key, kv.Key, kv.Value);
		}

		/// <summary>
		/// Subtracts the amounts this set holds; an amount it does not hold (no limit) stays absent.
		/// </summary>
		public void Subtract(ResourceSet rs)
		{
			if (rs == null) return;
			foreach (KeyValuePair<ResourceType, long> kv in rs.Resources)
				if (Resources.ContainsKey(kv.Key)) Resources[kv.Key] -= kv.Value;
			foreach (KeyValuePair<string, long> kv in rs.TaggedDatastores)
				if (TaggedDatastores.ContainsKey(kv.Key)) TaggedDatastores[kv.Key] -= kv.Value;
			foreach (KeyValuePair<string, long> kv in rs.Luns)
				if (Luns.ContainsKey(kv.Key)) Luns[kv.Key] -= kv.Value;
			foreach (KeyValuePair<string, Dictionary<string, long>> tag in rs.TaggedLuns)
			{
				Dictionary<string, long> dic;
				if (!TaggedLuns.TryGetValue(tag.Key, out dic)) continue;
				foreach (KeyValuePair<string, long> kv in tag.Value)
					if (dic.ContainsKey(kv.Key)) dic[kv.Key] -= kv.Value;
			}
		}

		public void AddResourcePool(ResourcePool rp, long value)
		{
			if (rp.Type == ResourceType.Datastore && !String.IsNullOrEmpty(rp.AllocationCondition))
				AddTaggedDatastore(rp.AllocationCondition, value);
			else if (rp.Type == ResourceType.Lun && !String.IsNullOrEmpty(rp.AllocationCondition))
				AddTaggedLun(rp.AllocationCondition, rp.AllocationUnits ?? String.Empty, value);
			else if (rp.Type == ResourceType.Lun)
				AddLun(rp.AllocationUnits ?? String.Empty, value);
			else
				AddResource(rp.Type, value);
		}

		public void RemoveResourcePool(ResourcePool rp)
		{
			if (rp.Type == ResourceType.Datastore && !String.IsNullOrEmpty(rp.AllocationCondition))
				TaggedDatastores.Remove(rp.AllocationCondition);
			else if (rp.Type == ResourceType.Lun && !String.IsNullOrEmpty(rp.AllocationCondition))
			{
				Dictionary<string, long> dic;
				if (TaggedLuns.TryGetValue(rp.AllocationCondition, out dic)) dic.Remove(rp.AllocationUnits ?? String.Empty);
			}
			else if (rp.Type == ResourceType.Lun)
				Luns.Remove(rp.AllocationUnits ?? String.Empty);
			else
				Resources.Remove(rp.Type);
		}

		public bool TryGetValue(ResourcePool rp, out long value)
		{
			value = 0;
			if (rp.Type == ResourceType.Datastore && !String.IsNullOrEmpty(rp.AllocationCondition))
				return TaggedDatastores.TryGetValue(rp.AllocationCondition, out value);
			if (rp.Type == ResourceType.Lun && !String.IsNullOrEmpty(rp.AllocationCondition))
			{
				Dictionary<string, long> dic;
				return TaggedLuns.TryGetValue(rp.AllocationCondition, out dic) && dic.TryGetValue(rp.AllocationUnits ?? String.Empty, out value);
			}
			if (rp.Type == ResourceType.Lun)
				return Luns.TryGetValue(rp.AllocationUnits ?? String.Empty, out value);
			return Resources.TryGetValue(rp.Type, out value);
		}

		public long GetResource(ResourcePool rp)
		{
			long value;
			return TryGetValue(rp, out value) ? value : 0;
		}

		public long GetResource(ResourceType type)
		{
			long value;
			return Resources.TryGetValue(type, out value) ? value : 0;
		}

		/// <summary>
		/// How many times the load fits in this set: for each named amount the load needs, this set's
		/// amount (none counts as 0) divided by it, the least of them; 0 when the load needs nothing.
		/// </summary>
		public long Divide(ResourceSet load)
		{
			Dictionary<string, long> amounts = GetNameAndValues();
			long count = long.MaxValue;
			foreach (KeyValuePair<string, long> kv in load.GetNameAndValues())
			{
				if (kv.Value <= 0) continue;
				long amount;
				amounts.TryGetValue(kv.Key, out amount);
				count = Math.Min(count, Math.Max(0, amount) / kv.Value);
			}
			return count == long.MaxValue ? 0 : count;
		}

		public void AddVM(long value) { AddResource(ResourceType.VM, value); }
		public void AddVcpu(long value) { AddResource(ResourceType.Vcpu, value); }
		public void AddMemory(long value) { AddResource(ResourceType.Memory, value); }
		public void AddDatastore(long value) { AddResource(ResourceType.Datastore, value); }

		public long GetDatastore()
		{
			long value;
			return Resources.TryGetValue(ResourceType.Datastore, out value) ? value : 0;
		}

		public void AddTaggedDatastore(string tag, long value)
		{
			long old;
			TaggedDatastores[tag] = TaggedDatastores.TryGetValue(tag, out old) ? old + value : value;
		}

		public long GetTaggedDatastore(string tag)
		{
			long value;
			return TaggedDatastores.TryGetValue(tag, out value) ? value : 0;
		}

		public void AddLun(string unit, long value)
		{
			long old;
			Luns[unit] = Luns.TryGetValue(unit, out old) ? old + value : value;
		}

		public void AddTaggedLun(string tag, string unit, long value)
		{
			Dictionary<string, long> dic;
			if (!TaggedLuns.TryGetValue(tag, out dic)) TaggedLuns[tag] = dic = new Dictionary<string, long>();
			long old;
			dic[unit] = dic.TryGetValue(unit, out old) ? old + value : value;
		}

		/// <summary>
		/// Counts one LUN in its allocation unit, untagged and under each of its tags.
		/// </summary>
		public void AddLun(DiskPartition lun, List<string> tags, int lunSizeRange)
		{
			string unit = ResourceUtility.GetAllocationUnit(lun, lunSizeRange);
			AddLun(unit, 1);
			if (tags == null) return;
			foreach (string tag in tags) AddTaggedLun(tag, unit, 1);
		}

		/// <summary>
		/// The LUN count of an allocation unit, untagged when the tag is empty.
		/// </summary>
		public long GetLun(string tag, string unit)
		{
			long value;
			if (String.IsNullOrEmpty(tag)) return Luns.TryGetValue(unit, out value) ? value : 0;
			Dictionary<string, long> dic;
			return TaggedLuns.TryGetValue(tag, out dic) && dic.TryGetValue(unit, out value) ? value : 0;
		}

		public void AddTaggedDatastoreIfExists(HashSet<string> tags, int value)
		{
			foreach (string tag in tags)
				if (TaggedDatastores.ContainsKey(tag)) TaggedDatastores[tag] += value;
		}

		public void AddTaggedLunIfExists(HashSet<string> tags, string unit, int value)
		{
			Dictionary<string, long> dic;
			foreach (string tag in tags)
				if (TaggedLuns.TryGetValue(tag, out dic) && dic.ContainsKey(unit)) dic[unit] += value;
		}

		/// <summary>
		/// Every amount under its resource name.
		/// </summary>
		public Dictionary<string, long> GetNameAndValues()
		{
			Dictionary<string, long> values = new Dictionary<string, long>();
			ResourcePool rp = new ResourcePool();
			foreach (KeyValuePair<ResourceType, long> kv in Resources)
			{
				string name = GetTypeName(kv.Key);
				if (name != null) values[name] = kv.Value;
			}
			rp.Type = ResourceType.Datastore;
			foreach (KeyValuePair<string, long> kv in TaggedDatastores)
			{
				rp.AllocationCondition = kv.Key;
				values[GetResourceName(rp)] = kv.Value;
			}
			rp.Type = ResourceType.Lun;
			rp.AllocationCondition = null;
			foreach (KeyValuePair<string, long> kv in Luns)
			{
				rp.AllocationUnits = kv.Key;
				values[GetResourceName(rp)] = kv.Value;
			}
			foreach (KeyValuePair<string, Dictionary<string, long>> tag in TaggedLuns)
			{
				rp.AllocationCondition = tag.Key;
				foreach (KeyValuePair<string, long> kv in tag.Value)
				{
					rp.AllocationUnits = kv.Key;
					values[GetResourceName(rp)] = kv.Value;
				}
			}
			return values;
		}

		private void AddResource(ResourceType type, long value)
		{
			long old;
			Resources[type] = Resources.TryGetValue(type, out old) ? old + value : value;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("{");
			foreach (KeyValuePair<string, long> kv in GetNameAndValues())
			{
				if (sb.Length > 1) sb.Append(", ");
				sb.Append(kv.Key).Append('=').Append(kv.Value);
			}
			return sb.Append('}').ToString();
		}
	}
}
