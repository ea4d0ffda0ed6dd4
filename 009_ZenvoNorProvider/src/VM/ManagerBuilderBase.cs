using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>
	/// The builders of managers (VM managers, VM servers): a manager is one row of the managers'
	/// table, matched by its type and host name, and its lower structures are held by each kind of
	/// manager itself (datacenters, virtual switches, VMs), so the common steps below add none.
	/// </summary>
	internal abstract class ManagerBuilderBase<TStructure, TUpperModel> : StructureBuilderBase<Manager, TStructure, TUpperModel>
		where TStructure : StructureBase<Manager>
		where TUpperModel : ModelBase, new()
	{
		protected override void CreateEntity(Manager model)
		{
			Cmdb.Dao.Manager.Create(model);
		}

		protected override void DeleteEntity(Manager model)
		{
			Cmdb.Dao.Manager.Delete(model);
		}

		protected override bool ExistsEntity(Manager model)
		{
			return Cmdb.Dao.Manager.Read(model.Identifier) != null;
		}

		/// <summary>
		/// Takes over what the collection found that differs from the stored row, where the stored row
		/// is still what this run read (nobody changed it meanwhile); a manager becomes managed, never unmanaged.
		/// </summary>
		protected override bool UpdateEntity(Manager target, Manager update)
		{
			Manager current = Cmdb.Dao.Manager.Read(target.Identifier);
			if (current == null) return false;

			bool changed = RefreshExtendedParameters(current, update);
			if (current.HostName == target.HostName && !IsEmpty(update.HostName) && current.HostName != update.HostName)
			{
				current.HostName = update.HostName;
				changed = true;
			}
			if (current.ProductName == target.ProductName && !IsEmpty(update.ProductName) && current.ProductName != update.ProductName)
			{
				current.ProductName = update.ProductName;
				changed = true;
			}
			if (current.Version == target.Version && !IsEmpty(update.Version) && current.Version != update.Version)
			{
				current.Version = update.Version;
				changed = true;
			}
			if (current.InstalledMachineId == Guid.Empty && update.InstalledMachineId != Guid.Empty)
			{
				current.InstalledMachineId = update.InstalledMachineId;
				changed = true;
			}
			if (current.ManagedStatus != ManagedStatus.Managed && update.ManagedStatus == ManagedStatus.Managed)
			{
				current.ManagedStatus = ManagedStatus.Managed;
				changed = true;
			}
			if (changed) Cmdb.Dao.Manager.Update(current);
			return changed;
		}

		protected void SetLowerStructuresCommon(Manager model, TStructure structure)
		{
		}

		protected void ScanCreateLowerStructuresCommon(TStructure create)
		{
		}

		protected void ScanUpdateLowerStructuresCommon(TStructure target, TStructure update)
		{
		}

		protected void CreateLowerStructuresCommon(TStructure create)
		{
		}

		protected void DeleteLowerStructuresCommon(TStructure target)
		{
		}

		protected void UpdateLowerStructuresCommon(TStructure target, TStructure update)
		{
		}

		public override bool IsSameForCreate(Manager m, TStructure s)
		{
			base.IsSameForCreate(m, s);
			return IsSame(m, s.Model);
		}

		public override bool IsSameForCreate(TStructure s1, TStructure s2)
		{
			base.IsSameForCreate(s1, s2);
			return IsSame(s1.Model, s2.Model);
		}

		public override bool IsSameForUpdate(TStructure s1, TStructure s2)
		{
			base.IsSameForUpdate(s1, s2);
			return IsSame(s1.Model, s2.Model);
		}

		private bool IsSame(Manager m1, Manager m2)
		{
			return m1.Type == m2.Type && !IsEmpty(m1.HostName) && String.Equals(m1.HostName, m2.HostName, StringComparison.OrdinalIgnoreCase);
		}

		protected override IEnumerable<Manager> EnumerateExisting()
		{
			return Cmdb.Dao.Manager.Enumerate();
		}
	}
}
