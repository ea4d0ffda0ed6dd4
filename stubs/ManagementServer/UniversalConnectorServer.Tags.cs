// Part of the management-server stand-in: the tags (keywords) of hosts, machines, disk volumes and
// storage pools (TBL_Tag, one row per keyword), and the machine search.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The element's keywords joined by ",".</summary>
        private static string GetTags(Guid targetId)
        {
            return Read(t => string.Join(",", t.GetDao<Dao.Tag>().Enumerate(targetId).Select(g => g.Keyword).ToArray()));
        }

        /// <summary>The keywords of the elements (TBL_Tag), each with the elements that carry it, read in one query.</summary>
        private static TagCloudCluster TagCloud(Transaction t, List<Guid> ids)
        {
            Dictionary<string, List<Guid>> tags = new Dictionary<string, List<Guid>>();
            if (ids.Count > 0)
            {
                using (SqlCommand command = new SqlCommand(string.Empty, t.Connection, t.DbTransaction))
                {
                    for (int i = 0; i < ids.Count; i++)
                    {
                        command.Parameters.AddWithValue("@Id" + i, ids[i]);
                    }
                    command.CommandText = "SELECT Keyword, TargetId FROM TBL_Tag WHERE TargetId IN ("
                        + string.Join(", ", Enumerable.Range(0, ids.Count).Select(i => "@Id" + i).ToArray()) + ")";
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string keyword = reader.GetString(0);
                            if (!tags.ContainsKey(keyword))
                            {
                                tags[keyword] = new List<Guid>();
                            }
                            tags[keyword].Add(reader.GetGuid(1));
                        }
                    }
                }
            }
            return new TagCloudCluster { Elements = tags.ToDictionary(tag => tag.Key, tag => tag.Value.ToArray()) };
        }

        /// <summary>Replaces the element's keywords with those of the tag (split at ",").</summary>
        private static void SetTags(Transaction t, Guid targetId, string tag)
        {
            Dao.Tag dao = t.GetDao<Dao.Tag>();
            dao.Delete(targetId);
            foreach (string keyword in (tag ?? string.Empty).Split(',').Select(k => k.Trim()).Where(k => k.Length > 0).Distinct())
            {
                Tag created = new Tag { Keyword = keyword };
                dao.Create(created);
                Relate(t, "Tag", "TargetId", targetId, created.Identifier);
            }
        }

        public string GetTagByHostId(Guid hostIdentifier)
        {
            return GetTags(hostIdentifier);
        }

        public void SetTagByHostId(Guid hostIdentifier, string tag)
        {
            Change(t => SetTags(t, ReadHost(t, hostIdentifier).Identifier, tag));
        }

        public string GetTagByMachineId(Guid machineIdentifier)
        {
            return GetTags(machineIdentifier);
        }

        public void SetTagByMachineId(Guid machineIdentifier, string tag)
        {
            Change(t => SetTags(t, ReadMachine(t, machineIdentifier).Identifier, tag));
        }

        public void SetTagByDiskVolumeId(Guid diskVolumeId, string tag)
        {
            Change(t =>
            {
                if (t.GetDao<Dao.DiskVolume>().Read(diskVolumeId) == null)
                {
                    throw NotFound("Disk volume", diskVolumeId);
                }
                SetTags(t, diskVolumeId, tag);
            });
        }

        public void SetTagByStoragePoolId(Guid storagePoolId, string tag)
        {
            Change(t =>
            {
                if (t.GetDao<Dao.StoragePool>().Read(storagePoolId) == null)
                {
                    throw NotFound("Storage pool", storagePoolId);
                }
                SetTags(t, storagePoolId, tag);
            });
        }

        /// <summary>
        /// The machines whose name, unit name, serial number, host name, address or tag holds the
        /// text (ignoring case); only those that run as a host when isRunningMachine.
        /// </summary>
        public MachineDetailCollection Search(string searchString, bool isRunningMachine)
        {
            string text = searchString ?? string.Empty;
            Func<string, bool> holds = value => value != null && value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
            MachineDetailCollection found = new MachineDetailCollection();
            found.AddRange(EnumerateMachineDetail().Where(d => (!isRunningMachine || d.HostName != null)
                && (holds(d.Machine.Name) || holds(d.Machine.UnitName) || holds(d.Machine.SerialNo) || holds(d.HostName) || holds(d.Address) || holds(GetTags(d.Identifier)))));
            return found;
        }
    }
}
