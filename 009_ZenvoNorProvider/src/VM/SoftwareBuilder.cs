/*
 * Keeps the single operating-system record of a machine. Every created record is forced to the
 * System type and is tied to the machine by its TargetId field, which is set and saved in
 * ConnectToUpper. For update, any two structures count as the same, so incoming data overwrites
 * the stored name and version. For create, two structures match only when they share a non-empty
 * TargetId.
 */
using System;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>The operating system of a machine (installed software of the type System, one a machine, TargetId the machine).</summary>
	internal sealed class SoftwareBuilder : StructureBuilderBase<InstalledSoftware, SoftwareStructure, Machine>
	{
		public override SoftwareStructure ReadStructure(InstalledSoftware model)
		{
			return model == null ? null : new SoftwareStructure(model);
		}

		protected override void CreateEntity(InstalledSoftware model)
		{
			model.Type = SoftwareType.System;
			Cmdb.Dao.InstalledSoftware.Create(model);
		}

		protected override void DeleteEntity(InstalledSoftware model)
		{
			Cmdb.Dao.InstalledSoftware.Delete(model);
		}

		protected override bool ExistsEntity(InstalledSoftware model)
		{
			return Cmdb.Dao.InstalledSoftware.Read(model.Identifier) != null;
		}

		protected override bool UpdateEntity(InstalledSoftware target, InstalledSoftware update)
		{
			InstalledSoftware current = Cmdb.Dao.InstalledSoftware.Read(target.Identifier);
			if (current == null) return false;
			bool changed = RefreshExtendedParameters(current, update);
			// An empty name or version in the update keeps the stored value.
			if (current.Name != update.Name && !IsEmpty(update.Name)) { current.Name = update.Name; changed = true; }
			if (current.Version != update.Version && !IsEmpty(update.Version)) { current.Version = update.Version; changed = true; }
			if (changed) Cmdb.Dao.InstalledSoftware.Update(current);
			return changed;
		}

		protected override void ConnectToUpper(SoftwareStructure target, Machine upper)
		{
			target.Model.TargetId = upper.Identifier;
			// Linking to the machine means setting TargetId and saving the record; no connection
			// is created.
			Cmdb.Dao.InstalledSoftware.Update(target.Model);
		}

		public override bool IsSameForCreate(SoftwareStructure s1, SoftwareStructure s2)
		{
			base.IsSameForCreate(s1, s2);
			// An unassigned TargetId (Guid.Empty) never matches, so software that is not yet tied
			// to a machine is not taken as already existing.
			return s1.Model.TargetId != Guid.Empty && s1.Model.TargetId == s2.Model.TargetId;
		}

		public override bool IsSameForUpdate(SoftwareStructure s1, SoftwareStructure s2)
		{
			base.IsSameForUpdate(s1, s2);
			// The base result is ignored; the stored and incoming operating systems always pair
			// up.
			return true;
		}
	}
}
