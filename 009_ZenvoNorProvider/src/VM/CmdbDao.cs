/*
 * Wraps the dao objects of one Transaction in tables, and runs its own SQL for the relations
 * between models. The constructor takes each dao from the session once and builds its table with
 * this CmdbDao. Every relation statement built by Command runs on the session's connection and
 * database transaction, so it belongs to that transaction. A relation table is named from the
 * runtime type name of the upper model, so Connect, Disconnect and RelatedIds need no mapping.
 * Whether such a table exists is asked of INFORMATION_SCHEMA once per name and then cached for the
 * whole process. The table subclasses add queries that filter rows in memory by an owner, type or
 * template column.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using ZenvoNor.Model;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Provider.VM
{
	/// <summary>
	/// The tables a CMDB controller reads and writes, on its one transaction, and the relations
	/// between models: Connect(lower, upper) relates a model to the one above it (a VM to its VM
	/// server, a VM server's machine to its datacenter, a part to its parts group) in the upper's
	/// relation table, TBL_&lt;Upper&gt;Relation.
	/// </summary>
	internal sealed class CmdbDao
	{
		/// <summary>
		/// Static, so one cache serves every CmdbDao and every thread; it is keyed by model or
		/// table name and holds true when TBL_&lt;name&gt;Relation exists.
		/// </summary>
		private static readonly Dictionary<string, bool> relationTables = new Dictionary<string, bool>();
		/// <summary>
		/// The transaction whose connection and DbTransaction every SQL command here uses.
		/// </summary>
		private readonly Transaction session;

		public CmdbDao(Transaction session)
		{
			this.session = session;
			var machine = session.GetDao<Dao.Machine>();
			Machine = new MachineTable(this, machine);
			var manager = session.GetDao<Dao.Manager>();
			Manager = new ManagerTable(this, manager);
			var physicalGroup = session.GetDao<Dao.PhysicalGroup>();
			PhysicalGroup = new CmdbTable<PhysicalGroup>(this, physicalGroup.Read, physicalGroup.Enumerate, m => physicalGroup.Create(m), m => physicalGroup.Update(m), m => physicalGroup.Delete(m));
			var parts = session.GetDao<Dao.Parts>();
			Parts = new CmdbTable<Parts>(this, parts.Read, parts.Enumerate, m => parts.Create(m), m => parts.Update(m), m => parts.Delete(m));
			var partsGroup = session.GetDao<Dao.PartsGroup>();
			PartsGroup = new PartsGroupTable(this, partsGroup);
			var networkDevice = session.GetDao<Dao.NetworkDevice>();
			NetworkDevice = new CmdbTable<NetworkDevice>(this, networkDevice.Read, networkDevice.Enumerate, m => networkDevice.Create(m), m => networkDevice.Update(m), m => networkDevice.Delete(m));
			// The VLAN table uses the local DeviceVlanDao, not a dao from
			// ConfigurationManagement.Dao.
			var vlan = session.GetDao<DeviceVlanDao>();
			DeviceVlan = new CmdbTable<DeviceVlan>(this, vlan.Read, vlan.Enumerate, m => vlan.Create(m), m => vlan.Update(m), m => vlan.Delete(m));
			var configuration = session.GetDao<Dao.MachineConfiguration>();
			// Configurations name their machine in their MachineId column, and installed software
			// names its target in TargetId, not in a relation table.
			MachineConfiguration = new OwnedTable<MachineConfiguration>(this, configuration.Read, configuration.Enumerate, m => configuration.Create(m), m => configuration.Update(m), m => configuration.Delete(m), m => m.MachineId);
			var software = session.GetDao<Dao.InstalledSoftware>();
			InstalledSoftware = new OwnedTable<InstalledSoftware>(this, software.Read, software.Enumerate, m => software.Create(m), m => software.Update(m), m => software.Delete(m), m => m.TargetId);
			Scenario = new ScenarioTable(this, session.GetDao<Dao.Scenario>());
			var image = session.GetDao<Dao.ScenarioImage>();
			ScenarioImage = new ScenarioImageTable(this, image);
			ServerGroup = new ServerGroupTable(this, session.GetDao<Dao.ServerGroup>(), session.GetDao<Dao.ServerDefinition>());
			var partition = session.GetDao<Dao.DiskPartition>();
			DiskPartition = new CmdbTable<DiskPartition>(this, partition.Read, partition.Enumerate, m => partition.Create(m), m => partition.Update(m), m => partition.Delete(m));
		}

		public MachineTable Machine { get; private set; }
		public ManagerTable Manager { get; private set; }
		public CmdbTable<PhysicalGroup> PhysicalGroup { get; private set; }
		public CmdbTable<Parts> Parts { get; private set; }
		public PartsGroupTable PartsGroup { get; private set; }
		public CmdbTable<NetworkDevice> NetworkDevice { get; private set; }
		public CmdbTable<DeviceVlan> DeviceVlan { get; private set; }
		public OwnedTable<MachineConfiguration> MachineConfiguration { get; private set; }
		public OwnedTable<InstalledSoftware> InstalledSoftware { get; private set; }
		public ScenarioTable Scenario { get; private set; }
		public ScenarioImageTable ScenarioImage { get; private set; }
		public ServerGroupTable ServerGroup { get; private set; }
		public CmdbTable<DiskPartition> DiskPartition { get; private set; }

		public void Connect(ModelBase lower, ModelBase upper)
		{
			// The runtime type name is used, so a model of a derived type would name a different
			// table; for example, a PhysicalGroup upper gives TBL_PhysicalGroupRelation with the
			// column PhysicalGroupId.
			string name = upper.GetType().Name;
			string where = string.Format(" FROM TBL_{0}Relation WHERE {0}Id = @upper AND TargetId = @lower", name);
			// A pair that is already related is left alone, so calling Connect twice still leaves
			// one row.
			if (Convert.ToInt32(Command("SELECT COUNT(*)" + where, upper, lower).ExecuteScalar()) > 0) return;
			// NEWID() and GETDATE() give the row its own id and timestamp on the server.
			Command(string.Format("INSERT INTO TBL_{0}Relation (Identifier, {0}Id, TargetId, LastUpdateDate) VALUES (NEWID(), @upper, @lower, GETDATE())", name), upper, lower).ExecuteNonQuery();
		}

		public void Disconnect(ModelBase lower, ModelBase upper)
		{
			// Removes every row for the pair; a pair that is not related deletes nothing and
			// raises no error.
			Command(string.Format("DELETE FROM TBL_{0}Relation WHERE {0}Id = @upper AND TargetId = @lower", upper.GetType().Name), upper, lower).ExecuteNonQuery();
		}

		/// <summary>The ids of the rows of the table related to the model: below it, or above it.</summary>
		public IEnumerable<Guid> RelatedIds(ModelBase model, string tableName)
		{
			List<Guid> ids = new List<Guid>();
			string name = model.GetType().Name;
			// Below: every TargetId that the model holds in its own relation table, from whatever
			// table those rows come.
			if (HasRelationTable(name)) Read(string.Format("SELECT TargetId FROM TBL_{0}Relation WHERE {0}Id = @upper", name), model, null, ids);
			// Above: the tableName rows that hold the model below them. For example, a Machine
			// with tableName PartsGroup reads PartsGroupId from TBL_PartsGroupRelation where
			// TargetId is the machine. Either half is skipped when its relation table does not
			// exist.
			if (HasRelationTable(tableName)) Read(string.Format("SELECT {0}Id FROM TBL_{0}Relation WHERE TargetId = @lower", tableName), null, model, ids);
			return ids;
		}

		private void Read(string text, ModelBase upper, ModelBase lower, List<Guid> ids)
		{
			// The reader is disposed after the loop; null ids are skipped and the list check keeps
			// each id once, and GetGuid needs column 0 to be a uniqueidentifier.
			using (SqlDataReader reader = Command(text, upper, lower).ExecuteReader())
				while (reader.Read())
					if (!reader.IsDBNull(0) && !ids.Contains(reader.GetGuid(0))) ids.Add(reader.GetGuid(0));
		}

		private bool HasRelationTable(string name)
		{
			// Locked because the static dictionary is shared; the schema query runs inside the
			// lock, so a first lookup holds back other callers until it returns.
			lock (relationTables)
			{
				bool has;
				if (!relationTables.TryGetValue(name, out has))
				{
					// The count of columns is above zero exactly when a table or view of that name
					// exists.
					SqlCommand command = Command("SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @name", null, null);
					command.Parameters.AddWithValue("@name", "TBL_" + name + "Relation");
					// A miss is cached as false too, so a relation table created later is not seen
					// for as long as the process runs.
					relationTables[name] = has = Convert.ToInt32(command.ExecuteScalar()) > 0;
				}
				return has;
			}
		}

		private SqlCommand Command(string text, ModelBase upper, ModelBase lower)
		{
			// SqlClient requires a command to carry the transaction when its connection has one
			// open, so both come from the session.
			SqlCommand command = new SqlCommand(text, session.Connection, session.DbTransaction);
			// Models bind by ElementId; a null side adds no parameter, so text that names @upper
			// or @lower must be given that side.
			if (upper != null) command.Parameters.AddWithValue("@upper", upper.ElementId);
			if (lower != null) command.Parameters.AddWithValue("@lower", lower.ElementId);
			return command;
		}
	}

	/// <summary>TBL_DeviceVlan: the VLANs (port groups) of the virtual switches.</summary>
	internal sealed class DeviceVlanDao : Dao.TableDaoBase<DeviceVlan>
	{
	}

	/// <summary>A table whose rows name their owner in a column of their own (MachineId, TargetId).</summary>
	internal class OwnedTable<TModel> : CmdbTable<TModel>
		where TModel : ModelBase, new()
	{
		private readonly Func<TModel, Guid> owner;

		public OwnedTable(CmdbDao dao, Func<Guid, TModel> read, Func<IEnumerable<TModel>> enumerate,
			Action<TModel> create, Action<TModel> update, Action<TModel> delete, Func<TModel, Guid> owner)
			: base(dao, read, enumerate, create, update, delete)
		{
			this.owner = owner;
		}

		public override IEnumerable<TModel> Enumerate(ModelBase related)
		{
			// Reads every row and keeps those whose owner column equals the related model's
			// ElementId; for example, software with TargetId X is returned for the model whose
			// ElementId is X.
			List<TModel> models = new List<TModel>();
			foreach (TModel model in Enumerate())
				if (owner(model) == related.ElementId) models.Add(model);
			return models;
		}
	}

	internal sealed class MachineTable : CmdbTable<Machine>
	{
		public MachineTable(CmdbDao dao, Dao.Machine machine)
			: base(dao, machine.Read, machine.Enumerate, m => machine.Create(m), m => machine.Update(m), m => machine.Delete(m))
		{
		}

		/// <summary>The MAC addresses of the machine's NICs (in its parts groups).</summary>
		public IEnumerable<string> EnumerateMacAddress(Machine machine)
		{
			List<string> addresses = new List<string>();
			// Walks parts groups of every type and all of their parts; NICs without an address are
			// skipped, and duplicate addresses are kept.
			foreach (PartsGroup group in Dao.PartsGroup.Enumerate(machine))
				foreach (Parts parts in Dao.Parts.Enumerate(group))
					if (parts.Type == PartsType.NIC && !String.IsNullOrEmpty(parts.Address)) addresses.Add(parts.Address);
			return addresses;
		}

		/// <summary>The master VM of the template.</summary>
		public Machine GetMasterMachine(Scenario template)
		{
			// MachineId is the value that CreateTemplate stores from the master VM's Identifier.
			return Read(template.MachineId);
		}

		/// <summary>The replica VMs of the template's image.</summary>
		public IEnumerable<Machine> EnumerateReplicaVM(ScenarioImage image)
		{
			return Enumerate(image);
		}
	}

	internal sealed class ManagerTable : CmdbTable<Manager>
	{
		/// <summary>
		/// Kept to reach the dao's two-argument Update, which carries the password flag.
		/// </summary>
		private readonly Dao.Manager manager;

		public ManagerTable(CmdbDao dao, Dao.Manager manager)
			: base(dao, manager.Read, manager.Enumerate, m => manager.Create(m), m => manager.Update(m), m => manager.Delete(m))
		{
			this.manager = manager;
		}

		public void Update(Manager model, bool updatePassword)
		{
			manager.Update(model, updatePassword);
		}
	}

	internal sealed class PartsGroupTable : CmdbTable<PartsGroup>
	{
		public PartsGroupTable(CmdbDao dao, Dao.PartsGroup partsGroup)
			: base(dao, partsGroup.Read, partsGroup.Enumerate, m => partsGroup.Create(m), m => partsGroup.Update(m), m => partsGroup.Delete(m))
		{
		}

		public IEnumerable<PartsGroup> Enumerate(ModelBase owner, PartsGroupType type)
		{
			List<PartsGroup> groups = new List<PartsGroup>();
			// Filters the owner's related groups in memory by their type.
			foreach (PartsGroup group in Enumerate(owner))
				if (group.Type == type) groups.Add(group);
			return groups;
		}
	}

	internal sealed class ScenarioTable : CmdbTable<Scenario>
	{
		public ScenarioTable(CmdbDao dao, Dao.Scenario scenario)
			: base(dao, scenario.Read, scenario.Enumerate, m => scenario.Create(m), m => scenario.Update(m), m => scenario.Delete(m))
		{
		}

		/// <summary>The template of the image.</summary>
		public Scenario Read(ScenarioImage image)
		{
			return Read(image.ScenarioId);
		}

		/// <summary>The templates whose master VM the machine is.</summary>
		public IEnumerable<Scenario> EnumerateByMasterMachine(Machine machine)
		{
			List<Scenario> scenarios = new List<Scenario>();
			// Scans every template and compares its MachineId with the machine's Identifier, the
			// field that CreateTemplate fills.
			foreach (Scenario scenario in Enumerate())
				if (scenario.MachineId == machine.Identifier) scenarios.Add(scenario);
			return scenarios;
		}

		/// <summary>The templates of the images the machine is a replica VM of.</summary>
		public IEnumerable<Scenario> EnumerateByReplicaVM(Machine machine)
		{
			List<Scenario> scenarios = new List<Scenario>();
			// A machine is not a Scenario, so its images come from the relation lookup; an image
			// whose template cannot be read is skipped, and a template with several such images
			// appears once per image.
			foreach (ScenarioImage image in Dao.ScenarioImage.Enumerate(machine))
			{
				Scenario scenario = Read(image);
				if (scenario != null) scenarios.Add(scenario);
			}
			return scenarios;
		}
	}

	internal sealed class ScenarioImageTable : CmdbTable<ScenarioImage>
	{
		public ScenarioImageTable(CmdbDao dao, Dao.ScenarioImage image)
			: base(dao, image.Read, image.Enumerate, m => image.Create(m), m => image.Update(m), m => image.Delete(m))
		{
		}

		/// <summary>A template's images (their ScenarioId), else the images related to the model.</summary>
		public override IEnumerable<ScenarioImage> Enumerate(ModelBase related)
		{
			// Any model other than a template uses the relation lookup.
			if (!(related is Scenario)) return base.Enumerate(related);
			List<ScenarioImage> images = new List<ScenarioImage>();
			// A template's images are matched by their ScenarioId column over all rows.
			foreach (ScenarioImage image in Enumerate())
				if (image.ScenarioId == related.ElementId) images.Add(image);
			return images;
		}
	}

	internal sealed class ServerGroupTable : CmdbTable<ServerGroup>
	{
		private readonly Dao.ServerDefinition definitions;

		public ServerGroupTable(CmdbDao dao, Dao.ServerGroup group, Dao.ServerDefinition definitions)
			: base(dao, group.Read, group.Enumerate, m => group.Create(m), m => group.Update(m), m => group.Delete(m))
		{
			this.definitions = definitions;
		}

		/// <summary>The group the machine runs in (its server definition's owner), or null.</summary>
		public ServerGroup GetRunning(Machine machine)
		{
			// A machine with no server definition gives null; otherwise the group is read by the
			// definition's OwnerGroupId.
			ServerDefinition definition = definitions.Read(machine);
			return definition == null ? null : Read(definition.OwnerGroupId);
		}
	}
}
