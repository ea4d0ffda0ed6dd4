/*
 * Tests note the names and rows they make, and DeleteNoted finds those rows in the database,
 * follows each down to what it holds, and deletes them all in one transaction. Note adds to two
 * static lists that one lock guards. DeleteNoted takes and empties both lists under that lock, so
 * notes from tests running at the same time wait for it. The search grows one list of (table, id)
 * pairs breadth first. The deletes then walk that list backwards, so each row goes after the rows
 * found under it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Tests
{
    /// <summary>
    /// Deletes the rows of pvminf that tests made, through the Dao classes: the groups, machines, managers,
    /// datacenters, disk arrays and partitions, software, network devices and jobs whose names hold a token the tests
    /// noted, or that the tests noted by table and id, and what hangs under them (sub-groups, hosts with their addresses and their machines,
    /// a relation's targets, the managers installed on a machine, its profile, OS services and jobs, a manager's arrays, an array's pools,
    /// controllers with their HBAs, ports and volumes with their partitions), with the relations and tags that name any of them.
    /// </summary>
    internal static class MadeRows
    {
        /// <summary>
        /// Name tokens noted by tests. The lock on this list also guards Rows.
        /// </summary>
        private static readonly List<string> Tokens = new List<string>();

        /// <summary>
        /// Rows noted by table suffix and identifier, for rows whose names hold no token. They seed
        /// the search of DeleteNoted as they are.
        /// </summary>
        private static readonly List<KeyValuePair<string, Guid>> Rows = new List<KeyValuePair<string, Guid>>();

        /// <summary>
        /// Tables searched by name. An entry without a colon means its Name column. "Table:Column"
        /// names another column, so "Manager:HostName" searches the HostName column of TBL_Manager.
        /// </summary>
        private static readonly string[] Named = { "ServerGroup", "Machine", "Manager:HostName", "PhysicalGroup", "DiskArray", "DiskPartition", "Scenario", "NetworkDevice", "EventHistory:TargetInformation" };

        /// <summary>
        /// Tables that each have a TBL_&lt;X&gt;Relation with &lt;X&gt;Id and TargetId columns.
        /// Their targets are followed, and their relations are deleted from both sides before any
        /// row goes.
        /// </summary>
        private static readonly string[] Related = { "Manager", "PhysicalGroup", "Machine", "DiskPartition" };

        /// <summary>Notes a token of the names a test gives its rows (its own Guid), for DeleteNoted.</summary>
        public static void Note(string token)
        {
            lock (Tokens) Tokens.Add(token);
        }

        /// <summary>Notes a row of TBL_&lt;table&gt; that a test made (one its name does not tell), for DeleteNoted.</summary>
        public static void Note(string table, Guid id)
        {
            // Locks Tokens, not Rows, so a single lock orders both lists against DeleteNoted.
            lock (Tokens) Rows.Add(new KeyValuePair<string, Guid>(table, id));
        }

        /// <summary>
        /// Finds, expands and deletes everything noted so far, then commits once. Both lists are
        /// emptied at the start, so each note is handled by one call only.
        /// </summary>
        public static void DeleteNoted()
        {
            lock (Tokens)
            {
                string[] tokens = Tokens.ToArray();
                Tokens.Clear();
                // Suppress keeps any ambient transaction of the calling test out of this one, so
                // the commit below stands on its own.
                using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
                using (Transaction t = Cmdb.Default.GetTransaction())
                {
                    // The search list starts from the rows noted by id. Pairs found by name and by
                    // following are appended to it.
                    var found = new List<KeyValuePair<string, Guid>>(Rows);
                    Rows.Clear();
                    // Runs one SELECT of identifiers with @p bound to value, and appends each
                    // (table, id) pair not yet in found. That check stops a row reached twice from
                    // being listed or followed twice, for example a host found from its machine
                    // and the machine found from its host.
                    Action<string, string, object> find = (table, where, value) =>
                    {
                        using (var command = new SqlCommand("SELECT Identifier FROM TBL_" + table + " WHERE " + where, t.Connection, t.DbTransaction))
                        {
                            command.Parameters.AddWithValue("@p", value);
                            using (SqlDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    var row = new KeyValuePair<string, Guid>(table, reader.GetGuid(0));
                                    if (!found.Contains(row)) found.Add(row);
                                }
                            }
                        }
                    };
                    foreach (string token in tokens)
                    {
                        foreach (string named in Named)
                        {
                            // Appending ":Name" and splitting gives the table and its column.
                            // "ServerGroup" becomes [ServerGroup, Name], and "Manager:HostName"
                            // becomes [Manager, HostName, Name], of which column[1] is HostName.
                            string[] column = (named + ":Name").Split(':');
                            // The token is matched anywhere in the column, so for the token abc a
                            // name such as "web-abc-1" is found.
                            find(column[0], column[1] + " LIKE @p", "%" + token + "%");
                        }
                    }
                    // found.Count is read on every pass, so rows that find appends while this loop
                    // runs are expanded in their turn. The loop ends once no new pair turns up.
                    for (int i = 0; i < found.Count; i++)
                    {
                        Guid id = found[i].Value;
                        switch (found[i].Key)
                        {
                            case "ServerGroup": find("ServerGroup", "ParentGroupId = @p", id); find("ServerDefinition", "OwnerGroupId = @p", id); break;
                            // A host finds its machine through its own MachineId column, while a
                            // machine finds its hosts the other way. Contains keeps the two from
                            // finding each other again and again.
                            case "ServerDefinition": find("Machine", "Identifier IN (SELECT MachineId FROM TBL_ServerDefinition WHERE Identifier = @p)", id); find("IpAddressDefinition", "ServerDefinitionId = @p", id); break;
                            case "Machine": find("Manager", "InstalledMachineId = @p", id); find("ServerDefinition", "MachineId = @p", id); find("InstalledSoftware", "TargetId = @p", id);
                                find("DiskPartition", "Identifier IN (SELECT DiskPartitionId FROM TBL_DiskPartitionRelation WHERE TargetId = @p)", id);
                                find("MachineProfile", "TargetId = @p", id); find("EventHistory", "TargetId = @p", id); find("OsServiceSetting", "MachineId = @p", id); break;
                            case "Manager": find("DiskArray", "Identifier IN (SELECT TargetId FROM TBL_ManagerRelation WHERE ManagerId = @p)", id); break;
                            case "DiskArray": find("StoragePool", "DiskArrayId = @p", id); find("DiskVolume", "DiskArrayId = @p", id);
                                find("DiskController", "DiskArrayId = @p", id); find("DevicePort", "ParentId = @p", id); break;
                            case "DiskVolume": find("DiskPartition", "DiskVolumeId = @p", id); break;
                            // Only Parts whose Identifier does not appear as a PartsId in
                            // TBL_PartsRelation are taken.
                            case "DiskController": find("Parts", "Identifier IN (SELECT TargetId FROM TBL_DiskControllerRelation WHERE DiskControllerId = @p) AND Identifier NOT IN (SELECT PartsId FROM TBL_PartsRelation)", id); break;
                            case "Scenario": find("ScenarioImage", "ScenarioId = @p", id); break;
                        }
                        // The targets of a Related row are looked up in each of five tables. An id
                        // comes back only from the table that holds it.
                        if (Array.IndexOf(Related, found[i].Key) >= 0)
                        {
                            foreach (string target in new[] { "PhysicalGroup", "Machine", "DiskPartition", "NetworkDevice", "Parts" })
                            {
                                find(target, string.Format("Identifier IN (SELECT TargetId FROM TBL_{0}Relation WHERE {0}Id = @p)", found[i].Key), id);
                            }
                        }
                    }
                    // The lowest first: each after what it holds.
                    for (int i = found.Count - 1; i >= 0; i--)
                    {
                        Guid id = found[i].Value;
                        // Every Related relation table is cleared of the id on both sides,
                        // whatever the row's own table, before the row itself is deleted.
                        foreach (string relation in Related)
                        {
                            using (var command = new SqlCommand(string.Format("DELETE FROM TBL_{0}Relation WHERE {0}Id = @p OR TargetId = @p", relation), t.Connection, t.DbTransaction))
                            {
                                command.Parameters.AddWithValue("@p", id);
                                command.ExecuteNonQuery();
                            }
                        }
                        // Tags are deleted by the row's id for every row, whatever its table.
                        t.GetDao<Dao.Tag>().Delete(id);
                        switch (found[i].Key)
                        {
                            // These four go through Delete<T>, which reads the model first. The
                            // others are deleted by id.
                            case "ServerGroup": Delete(t.GetDao<Dao.ServerGroup>(), id); break;
                            case "ServerDefinition": Delete(t.GetDao<Dao.ServerDefinition>(), id); break;
                            case "Machine": Delete(t.GetDao<Dao.Machine>(), id); break;
                            case "InstalledSoftware": Delete(t.GetDao<Dao.InstalledSoftware>(), id); break;
                            case "Manager": t.GetDao<Dao.Manager>().Delete(id); break;
                            case "PhysicalGroup": t.GetDao<Dao.PhysicalGroup>().Delete(id); break;
                            case "DiskArray": t.GetDao<Dao.DiskArray>().Delete(id); break;
                            case "StoragePool": t.GetDao<Dao.StoragePool>().Delete(id); break;
                            case "DiskVolume": t.GetDao<Dao.DiskVolume>().Delete(id); break;
                            case "DiskController": t.GetDao<Dao.DiskController>().Delete(id); break;
                            case "DevicePort": t.GetDao<Dao.DevicePort>().Delete(id); break;
                            case "DiskPartition": t.GetDao<Dao.DiskPartition>().Delete(id); break;
                            case "Scenario": t.GetDao<Dao.Scenario>().Delete(id); break;
                            case "ScenarioImage": t.GetDao<Dao.ScenarioImage>().Delete(id); break;
                            case "NetworkDevice": t.GetDao<Dao.NetworkDevice>().Delete(id); break;
                            case "Parts": t.GetDao<Dao.Parts>().Delete(id); break;
                            case "MachineProfile": t.GetDao<Dao.MachineProfile>().Delete(id); break;
                            case "EventHistory": t.GetDao<Dao.EventHistory>().Delete(id); break;
                            case "OsServiceSetting": t.GetDao<Dao.OsServiceSetting>().Delete(id); break;
                            case "IpAddressDefinition": t.GetDao<Dao.IpAddressDefinition>().Delete(id); break;
                        }
                    }
                    // Nothing is committed until every delete has run.
                    t.Commit();
                }
            }
        }

        /// <summary>
        /// Reads the model so the DAO can delete it by model. A row already gone reads as null and
        /// is skipped.
        /// </summary>
        private static void Delete<T>(Dao.ElementDaoBase<T> dao, Guid id) where T : Model.ModelBase
        {
            T model = dao.Read(id);
            if (model != null) dao.Delete(model);
        }
    }
}
