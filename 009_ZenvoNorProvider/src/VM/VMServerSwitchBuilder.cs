/*
 * Keeps a VM server's virtual switches, which are stored as network devices and linked to a
 * Manager upper through Connect and Disconnect. During create, an incoming switch is never matched
 * with an existing one. During update, switches pair by an equal non-empty name, and then the
 * model name (when given) and the type are copied.
 */
using System;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>The virtual switches (network devices) of a VM server, matched by name.</summary>
	internal sealed class VMServerSwitchBuilder : StructureBuilderBase<NetworkDevice, VMServerSwitchStructure, Manager>
	{
		public override VMServerSwitchStructure ReadStructure(NetworkDevice model)
		{
			return model == null ? null : new VMServerSwitchStructure(model);
		}

		protected override void CreateEntity(NetworkDevice model)
		{
			Cmdb.Dao.NetworkDevice.Create(model);
		}

		protected override void DeleteEntity(NetworkDevice model)
		{
			Cmdb.Dao.NetworkDevice.Delete(model);
		}

		protected override bool ExistsEntity(NetworkDevice model)
		{
			return Cmdb.Dao.NetworkDevice.Read(model.Identifier) != null;
		}

		protected override bool UpdateEntity(NetworkDevice target, NetworkDevice update)
		{
			NetworkDevice current = Cmdb.Dao.NetworkDevice.Read(target.Identifier);
			if (current == null) return false;
			bool changed = RefreshExtendedParameters(current, update);
			// An empty ModelName keeps the stored value, while Type is copied whenever it differs,
			// with no empty check.
			if (current.ModelName != update.ModelName && !IsEmpty(update.ModelName)) { current.ModelName = update.ModelName; changed = true; }
			if (current.Type != update.Type) { current.Type = update.Type; changed = true; }
			if (changed) Cmdb.Dao.NetworkDevice.Update(current);
			return changed;
		}

		protected override void ConnectToUpper(VMServerSwitchStructure target, Manager upper)
		{
			Cmdb.Dao.Connect(target.Model, upper);
		}

		protected override void DisconnectFromUpper(VMServerSwitchStructure target, Manager upper)
		{
			Cmdb.Dao.Disconnect(target.Model, upper);
		}

		public override bool IsSameForCreate(VMServerSwitchStructure s1, VMServerSwitchStructure s2)
		{
			base.IsSameForCreate(s1, s2);
			// The base result is ignored, and no two switches count as the same during create.
			return false;
		}

		public override bool IsSameForUpdate(VMServerSwitchStructure s1, VMServerSwitchStructure s2)
		{
			base.IsSameForUpdate(s1, s2);
			// Switches with empty names never match one another.
			return !IsEmpty(s1.Model.Name) && s1.Model.Name == s2.Model.Name;
		}
	}
}
