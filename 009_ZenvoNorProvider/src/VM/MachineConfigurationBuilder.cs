/*
 * Keeps a machine's configuration records in step with incoming ones. For update, two
 * configurations are the same when their type and name are equal, and then only Data is copied
 * across. The link to the machine is the MachineId field itself, saved through an update instead
 * of a connection.
 */
using System;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>The configurations of a machine (MachineId the machine), matched by type and name.</summary>
	internal sealed class MachineConfigurationBuilder : StructureBuilderBase<MachineConfiguration, MachineConfigurationStructure, Machine>
	{
		public override MachineConfigurationStructure ReadStructure(MachineConfiguration model)
		{
			return model == null ? null : new MachineConfigurationStructure(model);
		}

		protected override void CreateEntity(MachineConfiguration model)
		{
			Cmdb.Dao.MachineConfiguration.Create(model);
		}

		protected override void DeleteEntity(MachineConfiguration model)
		{
			Cmdb.Dao.MachineConfiguration.Delete(model);
		}

		protected override bool ExistsEntity(MachineConfiguration model)
		{
			return Cmdb.Dao.MachineConfiguration.Read(model.Identifier) != null;
		}

		protected override bool UpdateEntity(MachineConfiguration target, MachineConfiguration update)
		{
			MachineConfiguration current = Cmdb.Dao.MachineConfiguration.Read(target.Identifier);
			// Returns false without writing when the record is gone or its Data is unchanged.
			if (current == null || current.Data == update.Data) return false;
			current.Data = update.Data;
			Cmdb.Dao.MachineConfiguration.Update(current);
			return true;
		}

		protected override void ConnectToUpper(MachineConfigurationStructure target, Machine upper)
		{
			// Linking to the machine means setting MachineId and saving the record; no connection
			// is created.
			target.Model.MachineId = upper.Identifier;
			Cmdb.Dao.MachineConfiguration.Update(target.Model);
		}

		public override bool IsSameForUpdate(MachineConfigurationStructure s1, MachineConfigurationStructure s2)
		{
			base.IsSameForUpdate(s1, s2);
			// Name comparison is exact and allows empty names, so two unnamed configurations of
			// the same type match.
			return s1.Model.Type == s2.Model.Type && s1.Model.Name == s2.Model.Name;
		}
	}
}
