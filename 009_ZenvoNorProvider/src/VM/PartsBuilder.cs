/*
 * Synchronises the parts of a machine's parts group with incoming ones, linking each part to the
 * group through Connect and Disconnect. Matching compares type first, then the address ignoring
 * case whenever either side has one, and the name only when both addresses are empty. Updates copy
 * only fields that carry a value, except Location, which is always taken. The helpers let other
 * builders pick out HBAs and mark a primary part.
 */
using System;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>
	/// The parts of a machine's hardware inventory (parts group). A part is matched by its type and
	/// address (NIC MAC, HBA WWN), else by its type and name. The primary NIC has the location "1";
	/// HBAs without an address are not the collection's.
	/// </summary>
	internal sealed class PartsBuilder : StructureBuilderBase<Parts, PartsStructure, PartsGroup>
	{
		private const string PrimaryLocation = "1";

		public bool IsTargetHba(Parts parts)
		{
			// An HBA with an empty address is not a target, and parts of any other type never are.
			return parts.Type == PartsType.Hba && !IsEmpty(parts.Address);
		}

		public bool IsPrimary(Parts parts)
		{
			return parts.Location == PrimaryLocation;
		}

		public void MakePrimary(Parts parts)
		{
			parts.Location = PrimaryLocation;
		}

		public override PartsStructure ReadStructure(Parts model)
		{
			return model == null ? null : new PartsStructure(model);
		}

		protected override void CreateEntity(Parts model)
		{
			Cmdb.Dao.Parts.Create(model);
		}

		protected override void DeleteEntity(Parts model)
		{
			Cmdb.Dao.Parts.Delete(model);
		}

		protected override bool ExistsEntity(Parts model)
		{
			return Cmdb.Dao.Parts.Read(model.Identifier) != null;
		}

		protected override bool UpdateEntity(Parts target, Parts update)
		{
			Parts current = Cmdb.Dao.Parts.Read(target.Identifier);
			if (current == null) return false;
			bool changed = RefreshExtendedParameters(current, update);
			// An empty name, address, product or version, or a Quantity or Spec of zero or less,
			// in the update leaves the stored value unchanged.
			if (current.Name != update.Name && !IsEmpty(update.Name)) { current.Name = update.Name; changed = true; }
			if (current.Address != update.Address && !IsEmpty(update.Address)) { current.Address = update.Address; changed = true; }
			// Location is copied even when empty, so an update without the primary mark clears it.
			if (current.Location != update.Location) { current.Location = update.Location; changed = true; }
			if (current.Quantity != update.Quantity && update.Quantity > 0) { current.Quantity = update.Quantity; changed = true; }
			if (current.Spec != update.Spec && update.Spec > 0) { current.Spec = update.Spec; changed = true; }
			if (current.Product != update.Product && !IsEmpty(update.Product)) { current.Product = update.Product; changed = true; }
			if (current.Version != update.Version && !IsEmpty(update.Version)) { current.Version = update.Version; changed = true; }
			if (changed) Cmdb.Dao.Parts.Update(current);
			return changed;
		}

		protected override void ConnectToUpper(PartsStructure target, PartsGroup upper)
		{
			Cmdb.Dao.Connect(target.Model, upper);
		}

		protected override void DisconnectFromUpper(PartsStructure target, PartsGroup upper)
		{
			Cmdb.Dao.Disconnect(target.Model, upper);
		}

		public override bool IsSameForCreate(PartsStructure s1, PartsStructure s2)
		{
			base.IsSameForCreate(s1, s2);
			return IsSame(s1.Model, s2.Model);
		}

		public override bool IsSameForUpdate(PartsStructure s1, PartsStructure s2)
		{
			base.IsSameForUpdate(s1, s2);
			return IsSame(s1.Model, s2.Model);
		}

		private bool IsSame(Parts p1, Parts p2)
		{
			if (p1.Type != p2.Type) return false;
			// Example: a NIC with "aa:bb" and a NIC with "AA:BB" match. A NIC with "aa:bb" and a
			// NIC with no address do not match, even if their names are equal.
			if (!IsEmpty(p1.Address) || !IsEmpty(p2.Address)) return String.Equals(p1.Address, p2.Address, StringComparison.OrdinalIgnoreCase);
			return p1.Name == p2.Name;
		}
	}
}
