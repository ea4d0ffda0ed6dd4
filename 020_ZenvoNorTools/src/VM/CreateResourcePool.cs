using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
	/// <summary>
	/// This is a command class for 'create-resource-pool' command.
	/// </summary>
	[Command("create-resource-pool", Alias = "resourcepool create")]
	[Command("create resourcepool", Alias = "resourcepool create")]
	[Command("resourcepool create", Help = "COMMANDCreateResourcePool", Description = "TargetCreateResourcePool")]
	[CommandConstants(Options = new string[] { keyRoot, keyResource, keyAssign, keyDesc })]
	class CreateResourcePool : CommandBase
	{
		/// <summary>Key word of the option for a new root resource pool.</summary>
		private const string keyRoot = "-root";
		/// <summary>Key word of the option for resources of a new resource pool.</summary>
		private const string keyResource = "-resource";
		/// <summary>Key word of the option for dedicated resource.</summary>
		private const string keyAssign = "-private";
		/// <summary>Key word of the option for description of a new resource pool.</summary>
		private const string keyDesc = "-desc";
		/// <summary>vCPU unit.</summary>
		private const string unitNum = "vpc";
		/// <summary>Frequency unit.</summary>
		private const string unitFreq = "mhz";

		/// <summary>The id of target VMs Group of new resource pool.</summary>
		private Guid vmsGroupId = Guid.Empty;
		/// <summary>The flag of whether new resource pool is root or not.</summary>
		private bool isRoot;
		/// <summary>The id of parent resource pool of new resource pool.</summary>
		private Guid parentPoolId = Guid.Empty;
		/// <summary>The flag of whether parent resource pool is root or not.</summary>
		private bool isParentRoot;
		/// <summary>The id of server group which is given dedicated resource pool.</summary>
		private Guid assignGroupId = Guid.Empty;

		/// <summary>It is stored the newly created configurations.</summary>
		private ResourcePoolCompound resourcePoolCompound = new ResourcePoolCompound();

		/// <summary>
		/// Parse and check command-line parameters.
		/// </summary>
		/// <param name="args">The array of parameters.</param>
		/// <returns>Whether the specified parameters is OK or not.</returns>
		protected override bool ParseParams(string[] args)
		{
			//If the new resource pool is root.
			if (OptionParamTable.ContainsKey(keyRoot))
			{
				this.isRoot = true;
				//If parameter is wrong.
				if (!this.ParseParamsForRootResourcePool())
				{
					return false;
				}
			}
			//If the new resource pool is not root.
			else
			{
				this.isRoot = false;
				//If parameter is wrong.
				if (!this.ParseParamsForSubResourcePool())
				{
					return false;
				}
			}

			//If the dedicated resource is setted.
			if (OptionParamTable.ContainsKey(keyAssign))
			{
				//If duplicate parameter was specified.
				if (OptionParamTable[keyAssign].Length > 1)
				{
					//Error of command parameter-check.
					this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.FormatError
						, "Parameter", keyAssign);
					return false;
				}

				//If a option value is specified.
				if (OptionParamTable[keyAssign].Length == 1)
				{
					int count;
					TreeNodeItem target = Utility.GetTargetTreeNodeItem(ViewType.GroupView, OptionParamTable[keyAssign][0]
						, out count);
					if (target == null)
					{
						this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotFound
							, keyAssign, OptionParamTable[keyAssign][0]);
						return false;
					}

					//Set the specified server group id.
					this.assignGroupId = target.Guid;
				}
				//Set dedicated resource pool type.
				this.resourcePoolCompound.ResourcePoolType = ResourcePoolType.Dedicated;
			}
			else
			{
				//Set resource pool type.
				this.resourcePoolCompound.ResourcePoolType
					= (this.isRoot || this.isParentRoot) ? ResourcePoolType.Normal : ResourcePoolType.Hierarchical;
			}

			//If the description is setted.
			if (OptionParamTable.ContainsKey(keyDesc))
			{
				//If parameter is wrong.
				if (OptionParamTable[keyDesc].Length != 1)
				{
					//Error of command parameter-check.
					this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.FormatError
						, "Parameter", keyDesc);
					return false;
				}
				this.resourcePoolCompound.Description = OptionParamTable[keyDesc][0];
			}

			return true;
		}

		/// <summary>
		/// Parse and check command-line parameters for root resource pool.
		/// </summary>
		/// <returns>Whether the specified parameters is OK or not.</returns>
		private bool ParseParamsForRootResourcePool()
		{
			//If parameter is wrong.
			if (OptionParamTable[keyRoot].Length != 3)
			{
				//Error of command parameter-check.
				this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
				return false;
			}

			//If parameter is wrong.
			if (OptionParamTable.ContainsKey(keyResource))
			{
				//Error of command parameter-check.
				this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
				return false;
			}

			ViewType type;
			//Get the full path of target server.
			string groupName = OptionParamTable[keyRoot][0];
			// Slashes are turned into backslashes so a path can be written either way before it is
			// resolved in the group view.
			string path = Utility.GetFullPath(groupName.Replace('/', '\\'), ViewType.GroupView, out type);
			if (type != ViewType.GroupView || String.IsNullOrEmpty(path))
			{
				//Error of command parameter-check.
				this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError
					, "GroupName", groupName);
				return false;
			}

			int count;
			TreeNodeItem node = Utility.GetTargetTreeNodeItem(ViewType.GroupView, path, out count, true);
			//If target group is not found.
			if (node == null || node.Guid == Guid.Empty)
			{
				//Error of command parameter-check.
				this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotFound
					, "GroupName", groupName);
				return false;
			}

			// Only a general server group that is not tied to a manager or physical grouping can
			// hold a root pool.
			if (node.GroupType == ServerGroupType.VM || node.GroupType == ServerGroupType.Physical)
			{
				//Error of command parameter-check.
				this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.TypeError
					, "GroupType", node.GroupType);
				return false;
			}

			if (node.MachineType != MachineType.Server || node.ManagerType != ManagerType.Nil
				|| node.PhysicalGroupType != PhysicalGroupType.Nil)
			{
				//Error of command parameter-check.
				this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError
					, "GroupName", groupName);
				return false;
			}

			if (node.GroupType != ServerGroupType.General)
			{
				//Error of command parameter-check.
				this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError
					, "GroupName", groupName);
				return false;
			}

			// The group must contain a VM server group somewhere below it, searched at any depth.
			if (!CheckGroupType(node.Guid, ServerGroupType.VMServer))
			{
				//Error of command parameter-check.
				this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError
					, "GroupName", groupName);
				return false;
			}

			//Set the specified server id.
			this.vmsGroupId = node.Guid;

			//Set the specified resource pool name.
			this.resourcePoolCompound.Name = OptionParamTable[keyRoot][1];

			bool isVcpuUnitNum = true;
			// A value with no recognised suffix is taken as a vCPU count, so "8" and "8vpc" mean
			// the same.
			string countValue = OptionParamTable[keyRoot][2].ToLower();
			if (countValue.EndsWith(unitNum))
			{
				// TrimEnd strips any trailing run of the characters 'v', 'p', 'c', not the suffix
				// once, so "8vpc" gives "8" and any digits stay untouched; a value like "cv" would
				// become empty and fail the parse below.
				countValue = countValue.TrimEnd(unitNum.ToCharArray());
			}
			else if (countValue.EndsWith(unitFreq))
			{
				isVcpuUnitNum = false;
				// The same character-set trimming applies here: "2400mhz" gives "2400", and the
				// case was already lowered so "MHz" matches.
				countValue = countValue.TrimEnd(unitFreq.ToCharArray());
			}

			int value;
			// The parsed value is not range-checked, so zero or a negative count reaches the
			// setting as given.
			if (!Int32.TryParse(countValue, out value))
			{
				//Error of command parameter-check.
				this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError
					, "vCPU", countValue);
				return false;
			}
			this.resourcePoolCompound.ResourcePoolSetting = new ResourcePoolSetting();
			this.resourcePoolCompound.ResourcePoolSetting.VcpuAllocationValue = value;
			this.resourcePoolCompound.ResourcePoolSetting.Type = isVcpuUnitNum ? VcpuAllocationType.UnitNum : VcpuAllocationType.Frequency;

			return true;
		}

		/// <summary>
		/// Parse and check command-line parameters for sub-resource pool.
		/// </summary>
		/// <returns>Whether the specified parameters is OK or not.</returns>
		private bool ParseParamsForSubResourcePool()
		{
			//If parameter is wrong.
			if (this.CommandParams.Length != 2)
			{
				//Error of command parameter-check.
				this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
				return false;
			}

			//Get the specified parent resource pool id.
			Dictionary<ResourcePoolCompound, ServerGroup> pools
				= Context.Instance.Proxy.GetResourcePoolByName(this.CommandParams[0]);
			//Search root pool.
			foreach (ResourcePoolCompound compound in pools.Keys)
			{
				this.parentPoolId = compound.Identifier;
				this.isParentRoot = (compound.ParentId == Guid.Empty);
				break;
			}
			//If parent pool is wrong.
			if (this.parentPoolId == Guid.Empty)
			{
				//Error of command parameter-check.
				this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture
					, Resource.NotFound, "ParentResourcePoolName", this.CommandParams[0]);
				return false;
			}

			//Set the specified resource pool name.
			this.resourcePoolCompound.Name = this.CommandParams[1];

			string[] param = null;
			//Resource setting is specified.
			if (OptionParamTable.ContainsKey(keyResource))
			{
				//Get the resource setting parameters.
				param = OptionParamTable[keyResource];
			}
			//Add the list of resources to ResourcePoolCompound object.
			if (!SetResourceInformation(param))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Execute command.
		/// </summary>
		/// <returns>Result of command.</returns>
		protected override string Invoke()
		{
			if (this.isRoot)
			{
				//Create root resource pool.
				Context.Instance.Proxy.CreateResourcePool(this.vmsGroupId, this.resourcePoolCompound, this.assignGroupId);
			}
			else
			{
				//Create sub resource pool.
				Context.Instance.Proxy.CreateSubResourcePool(this.parentPoolId, this.resourcePoolCompound, this.assignGroupId);
			}
			return null;
		}

		/// <summary>
		/// Set the resource information into ResourcePoolCompound.
		/// </summary>
		/// <param name="parameter">Array of resource setting parameters.</param>
		/// <returns>Whether it succeeded in setting the specified parameters into the inner data field.</returns>
		private bool SetResourceInformation(string[] parameter)
		{
			// Over-commit stays off unless the resource list turns it on, which is allowed only
			// when the parent is a root pool.
			this.resourcePoolCompound.OverCommit = false;

			ResourcePool resourcePoolVM = this.NewResourcePool(ResourceType.ComputerSystem);
			ResourcePool resourcePoolVCPU = this.NewResourcePool(ResourceType.Vcpu);
			ResourcePool resourcePoolMemory = this.NewResourcePool(ResourceType.Memory);
			ResourcePool resourcePoolStorage = this.NewResourcePool(ResourceType.LogicalDisk);

			// Storage is added last, so the default pools keep the order VM, vCPU, memory, and
			// then any storage entries follow in the order they were given.
			List<ResourcePool> pools = new List<ResourcePool>();
			pools.Add(resourcePoolVM);
			pools.Add(resourcePoolVCPU);
			pools.Add(resourcePoolMemory);

			// With no -resource option every default pool keeps capacity 0 and stays excluded.
			if (parameter == null)
			{
				pools.Add(resourcePoolStorage);
				this.resourcePoolCompound.ResourcePools = pools.ToArray();
				return true;
			}

			Dictionary<string, string> param = Utility.GetParameterValue(parameter);
			if (param == null)
			{
				return false;
			}

			bool isStorageResource = false;	//Is storage resource set.

			List<ResourcePool> done = new List<ResourcePool>();

			foreach (KeyValuePair<string, string> kvp in param)
			{
				if (String.Equals(kvp.Key, "overcommit", StringComparison.CurrentCultureIgnoreCase))
				{
					//Only for root resource pool.
					if (!this.isParentRoot
						|| !String.Equals(kvp.Value, "on", StringComparison.CurrentCultureIgnoreCase))
					{
						//Error of command parameter-check.
						this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture
							, Resource.InvalidValueError, kvp.Key, kvp.Value);
						return false;
					}
					this.resourcePoolCompound.OverCommit = true;
				}
				#region vmsCount
				else if (String.Equals(kvp.Key, "vm", StringComparison.CurrentCultureIgnoreCase))
				{
					if (!this.CheckResourcePoolDuplication(done, kvp.Key, resourcePoolVM))
					{
						return false;
					}
					if (!this.SetResourcePoolData(resourcePoolVM, kvp.Key, kvp.Value))
					{
						return false;
					}
					done.Add(resourcePoolVM);
				}
				#endregion
				#region vcpu
				else if (String.Equals(kvp.Key, "vcpu", StringComparison.CurrentCultureIgnoreCase))
				{
					if (!this.CheckResourcePoolDuplication(done, kvp.Key, resourcePoolVCPU))
					{
						return false;
					}
					if (!this.SetResourcePoolData(resourcePoolVCPU, kvp.Key, kvp.Value))
					{
						return false;
					}
					done.Add(resourcePoolVCPU);
				}
				#endregion
				#region memory
				else if (String.Equals(kvp.Key, "memory", StringComparison.CurrentCultureIgnoreCase))
				{
					if (!this.CheckResourcePoolDuplication(done, kvp.Key, resourcePoolMemory))
					{
						return false;
					}
					if (!this.SetResourcePoolData(resourcePoolMemory, kvp.Key, kvp.Value))
					{
						return false;
					}
					done.Add(resourcePoolMemory);
				}
				#endregion
				#region datastore
				else if (String.Equals(kvp.Key, "datastore", StringComparison.CurrentCultureIgnoreCase)
					|| String.Equals(kvp.Key, "storage", StringComparison.CurrentCultureIgnoreCase))
				{
					if (!this.CheckResourcePoolDuplication(done, kvp.Key, resourcePoolStorage))
					{
						return false;
					}
					if (!this.SetResourcePoolDatastoreData(resourcePoolStorage, kvp.Key, kvp.Value))
					{
						return false;
					}
					// A given datastore pool replaces the default storage pool; when no storage
					// key is given the excluded default is appended at the end.
					pools.Add(resourcePoolStorage);
					isStorageResource = true;
					done.Add(resourcePoolStorage);
				}
				#endregion
				#region datastore:[Datastore Name]
				else if (Regex.Match(kvp.Key, "^datastore:(.+)$", RegexOptions.IgnoreCase).Success)
				{
					ResourceType type = ResourceType.LogicalDisk;
					string tag = Regex.Match(kvp.Key, "^datastore:(.+)$", RegexOptions.IgnoreCase).Groups[1].Value;
					if (!this.CheckResourcePoolDuplication(done, kvp.Key, type, null, tag))
					{
						return false;
					}
					ResourcePool resourcePool = this.NewResourcePool(type);
					resourcePool.AllocationCondition = tag;
					if (!this.SetResourcePoolDatastoreData(resourcePool, kvp.Key, kvp.Value))
					{
						return false;
					}
					pools.Add(resourcePool);
					isStorageResource = true;
					done.Add(resourcePool);
				}
				#endregion
				#region lun:[Capacity][Unit]
				else if (Regex.Match(kvp.Key, "^lun:([0-9]|[1-9][0-9]+)GB$", RegexOptions.IgnoreCase).Success)
				{
					ResourceType type = ResourceType.StorageVolume;
					string unit = Regex.Match(kvp.Key, "^lun:([0-9]|[1-9][0-9]+)GB$", RegexOptions.IgnoreCase).Groups[1].Value;
					// A plain lun entry counts as a duplicate only of another lun with the same
					// size and no model name.
					if (!this.CheckResourcePoolDuplication(done, kvp.Key, type, unit, null))
					{
						return false;
					}
					ResourcePool resourcePool = this.NewResourcePool(type);
					resourcePool.AllocationUnits = unit;
					if (!this.SetResourcePoolData(resourcePool, kvp.Key, kvp.Value))
					{
						return false;
					}
					pools.Add(resourcePool);
					done.Add(resourcePool);
				}
				#endregion
				#region lun:[Capacity][Unit]:[StorageSystem Model Name]
				else if (Regex.Match(kvp.Key, "^lun:([0-9]|[1-9][0-9]+)GB:(.+)$", RegexOptions.IgnoreCase).Success)
				{
					ResourceType type = ResourceType.StorageVolume;
					Match match = Regex.Match(kvp.Key, "^lun:([0-9]|[1-9][0-9]+)GB:(.+)$", RegexOptions.IgnoreCase);
					string unit = match.Groups[1].Value;
					string tag = match.Groups[2].Value;
					if (!this.CheckResourcePoolDuplication(done, kvp.Key, type, unit, tag))
					{
						return false;
					}
					ResourcePool resourcePool = this.NewResourcePool(type);
					resourcePool.AllocationUnits = unit;
					resourcePool.AllocationCondition = tag;
					if (!this.SetResourcePoolData(resourcePool, kvp.Key, kvp.Value))
					{
						return false;
					}
					pools.Add(resourcePool);
					done.Add(resourcePool);
				}
				#endregion
				else
				{
					//Error of command parameter-check.
					this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError
						, keyResource, kvp.Key);
					return false;
				}
			}

			if (!isStorageResource)
			{
				pools.Add(resourcePoolStorage);
			}
			this.resourcePoolCompound.ResourcePools = pools.ToArray();
			return true;
		}

		/// <summary>
		/// Set the resource capacity to ResourcePool object.
		/// </summary>
		/// <param name="resourcePool">ResourcePool object to set the resource capacity.</param>
		/// <param name="typeString">Resource Type.</param>
		/// <param name="capacityString">The resource capacity.</param>
		/// <returns>Whether it succeeded in setting the specified parameters into the ResourcePool object.</returns>
		private bool SetResourcePoolData(ResourcePool resourcePool, string typeString, string capacityString)
		{
			long capacity;
			// Zero is accepted and marks the pool excluded; negative or non-integer values are
			// rejected.
			if (!Int64.TryParse(capacityString, out capacity) || capacity < 0)
			{
				//Error of command parameter-check.
				this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError
					, typeString, capacityString);
				return false;
			}
			resourcePool.Capacity = capacity;
			resourcePool.Excluded = (resourcePool.Capacity == 0);
			return true;
		}

		/// <summary>
		/// Set the datastore capacity to ResourcePool object.
		/// </summary>
		/// <param name="resourcePool">ResourcePool object to set the resource capacity.</param>
		/// <param name="typeString">Resource Type.</param>
		/// <param name="capacityString">The resource capacity.</param>
		/// <returns>Whether it succeeded in setting the specified parameters into the ResourcePool object.</returns>
		private bool SetResourcePoolDatastoreData(ResourcePool resourcePool, string typeString, string capacityString)
		{
			double capacity;
			// Double.TryParse uses the current culture, so the decimal separator follows the
			// user's locale.
			if (!Double.TryParse(capacityString, out capacity) || capacity < 0)
			{
				//Error of command parameter-check.
				this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError
					, typeString, capacityString);
				return false;
			}
			// The value is scaled by 1024 and rounded down, so 1.5 gives 1536 and 0.0005 gives 0,
			// which makes the pool excluded.
			resourcePool.Capacity = (long)Math.Floor(capacity * 1024);
			resourcePool.Excluded = (resourcePool.Capacity == 0);
			return true;
		}

		/// <summary>
		/// Check the uniqueness of the resource pool.
		/// </summary>
		/// <param name="done">The resource pools which are in use.</param>
		/// <param name="typeString">Resource Type.</param>
		/// <param name="rp">Target resource pool.</param>
		/// <returns>It is whether the resource pool is unique or not .</returns>
		private bool CheckResourcePoolDuplication(List<ResourcePool> done, string typeString
			, ResourcePool rp)
		{
			if (done.Contains(rp))
			{
				//Error of command parameter-check.
				this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify
					, "Parameter", typeString);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Check the uniqueness of the resource pool.
		/// </summary>
		/// <param name="done">The resource pools which are in use.</param>
		/// <param name="typeString">Resource Type.</param>
		/// <param name="type">Resource type.</param>
		/// <param name="unit">Capacity units for pool-constraining conditions.</param>
		/// <param name="tag">Tag for pool-constraining conditions.</param>
		/// <returns>It is whether the resource pool is unique or not .</returns>
		private bool CheckResourcePoolDuplication(List<ResourcePool> done, string typeString
			, ResourceType type, string unit, string tag)
		{
			foreach (ResourcePool rp in done)
			{
				// Units and tags are compared by string equality, so a null unit only matches
				// another null unit.
				if (rp.Type == type && rp.AllocationUnits == unit && rp.AllocationCondition == tag)
				{
					//Error of command parameter-check.
					this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify
						, "Parameter", typeString);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Initialize ResourcePool object.
		/// </summary>
		/// <param name="type">Resource type.</param>
		/// <returns>ResourcePool object.</returns>
		private ResourcePool NewResourcePool(ResourceType type)
		{
			// A new pool starts excluded with zero capacity until a value is parsed for it.
			return new ResourcePool()
			{
				Type = type,
				Capacity = 0,
				Reserved = 0,
				Excluded = true,
				AllocationUnits = null,
				AllocationCondition = null,
			};
		}

		// Walks subgroups depth-first and returns on the first group of the wanted type; one
		// remote call is made per group visited.
		private bool CheckGroupType(Guid groupId, ServerGroupType groupType)
		{
			ServerGroupCollection servers = Context.Instance.Proxy.EnumerateSubgroup(groupId);
			foreach (ServerGroup server in servers)
			{
				if (server.Type == groupType)
				{
					return true;
				}
				else if (CheckGroupType(server.Identifier, groupType))
				{
					return true;
				}
			}
			return false;
		}
	}
}
