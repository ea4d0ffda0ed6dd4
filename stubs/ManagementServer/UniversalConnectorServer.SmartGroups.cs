// Part of the management-server stand-in: the smart groups, physical groups of the type SmartGroup
// (TBL_PhysicalGroup) under a group of the operations view or a physical group of the resource view
// (TBL_PhysicalGroupRelation, none at the view's top), each keeping its view and its condition among
// its extended parameters; the machines (resource view) or hosts (operations view) its condition
// selects; their export to and import from a file of this machine.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private const string SmartGroupViewKey = "View";
        private const string SmartGroupConditionKey = "SmartGroupCondition";

        /// <summary>A smart group with its view ("operations" or "resource"), parent (Guid.Empty at the top) and path.</summary>
        private sealed class SmartGroupEntry
        {
            public PhysicalGroup Group;
            public string View;
            public Guid ParentId;
            public string ParentPath;

            public string Path
            {
                get { return ParentPath + "\\" + Group.Name; }
            }

            public SmartGroupCondition Condition
            {
                get
                {
                    string xml;
                    return Group.ExtendedParameters.TryGetValue(SmartGroupConditionKey, out xml) && !string.IsNullOrEmpty(xml) ? FromXml<SmartGroupCondition>(xml) : null;
                }
            }
        }

        private static Exception SmartGroupRefused(string message)
        {
            return new FaultException<ArgumentException>(new ArgumentException(message), message);
        }

        /// <summary>The view and the names of a path "view:\name\name" ("/" also separates).</summary>
        private static string SplitSmartGroupPath(string path, out List<string> names)
        {
            string[] parts = (path ?? string.Empty).Split(new[] { ':' }, 2);
            string view = parts.Length == 2 ? parts[0].Trim().ToLowerInvariant() : string.Empty;
            if (view != "operations" && view != "resource")
            {
                throw SmartGroupRefused("The path names no view of smart groups: " + path);
            }
            names = parts[1].Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            return view;
        }

        private static string JoinSmartGroupPath(string view, IEnumerable<string> names)
        {
            return view + ":" + string.Concat(names.Select(n => "\\" + n).ToArray());
        }

        /// <summary>Whether the path is the prefix path or lies under it (ignoring case).</summary>
        private static bool IsUnder(string path, string prefix)
        {
            return string.Equals(path, prefix, StringComparison.OrdinalIgnoreCase)
                || path.StartsWith(prefix.TrimEnd('\\') + "\\", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The path of a group of the view: a server group's path, or a physical group's through its parents.</summary>
        private static List<string> ParentNames(Transaction t, string view, Guid parentId, Dictionary<Guid, Guid> physicalParents)
        {
            List<string> names = new List<string>();
            if (view == "operations" && parentId != Guid.Empty && t.GetDao<Dao.ServerGroup>().Read(parentId) != null)
            {
                names.AddRange((t.GetDao<Dao.ServerGroup>().GetFullPath(ReadGroup(t, parentId)) ?? string.Empty).Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries));
                return names;
            }
            for (Guid id = parentId; id != Guid.Empty; id = physicalParents.ContainsKey(id) ? physicalParents[id] : Guid.Empty)
            {
                PhysicalGroup group = t.GetDao<Dao.PhysicalGroup>().Read(id);
                if (group == null)
                {
                    break;
                }
                names.Insert(0, group.Name);
            }
            return names;
        }

        private static List<SmartGroupEntry> SmartGroups(Transaction t)
        {
            Dictionary<Guid, Guid> parents = new Dictionary<Guid, Guid>();
            foreach (KeyValuePair<Guid, Guid> relation in Relations(t, "PhysicalGroup"))
            {
                parents[relation.Value] = relation.Key;
            }
            List<SmartGroupEntry> entries = new List<SmartGroupEntry>();
            foreach (PhysicalGroup group in t.GetDao<Dao.PhysicalGroup>().Enumerate().Where(g => g.Type == PhysicalGroupType.SmartGroup).ToList())
            {
                string view;
                group.ExtendedParameters.TryGetValue(SmartGroupViewKey, out view);
                SmartGroupEntry entry = new SmartGroupEntry { Group = group, View = view ?? "resource" };
                entry.ParentId = parents.ContainsKey(group.Identifier) ? parents[group.Identifier] : Guid.Empty;
                entry.ParentPath = JoinSmartGroupPath(entry.View, ParentNames(t, entry.View, entry.ParentId, parents));
                entries.Add(entry);
            }
            return entries;
        }

        private static SmartGroupEntry FindSmartGroup(Transaction t, string path)
        {
            List<string> names;
            string normal = JoinSmartGroupPath(SplitSmartGroupPath(path, out names), names);
            return SmartGroups(t).FirstOrDefault(e => string.Equals(e.Path, normal, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The group of the view at the path (Guid.Empty for the view's top); a smart group may hold others.</summary>
        private static Guid FindSmartGroupParent(Transaction t, string view, List<string> names)
        {
            if (names.Count == 0)
            {
                return Guid.Empty;
            }
            string path = JoinSmartGroupPath(view, names);
            SmartGroupEntry smart = SmartGroups(t).FirstOrDefault(e => string.Equals(e.Path, path, StringComparison.OrdinalIgnoreCase));
            if (smart != null)
            {
                return smart.Group.Identifier;
            }
            if (view == "operations")
            {
                List<ServerGroup> groups = t.GetDao<Dao.ServerGroup>().Enumerate().ToList();
                ServerGroup current = null;
                foreach (string name in names)
                {
                    Guid parent = current == null ? Guid.Empty : current.Identifier;
                    current = groups.FirstOrDefault(g => g.ParentGroupId == parent && string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (current == null)
                    {
                        throw NotFound("Group", path);
                    }
                }
                return current.Identifier;
            }
            Dictionary<Guid, Guid> parents = new Dictionary<Guid, Guid>();
            foreach (KeyValuePair<Guid, Guid> relation in Relations(t, "PhysicalGroup"))
            {
                parents[relation.Value] = relation.Key;
            }
            Guid found = Guid.Empty;
            foreach (string name in names)
            {
                Guid parent = found;
                PhysicalGroup group = t.GetDao<Dao.PhysicalGroup>().Enumerate().FirstOrDefault(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase)
                    && (parents.ContainsKey(g.Identifier) ? parents[g.Identifier] : Guid.Empty) == parent);
                if (group == null)
                {
                    throw NotFound("Group", path);
                }
                found = group.Identifier;
            }
            return found;
        }

        /// <summary>Stores a new smart group with its view and condition under the parent (TBL_PhysicalGroupRelation).</summary>
        private static void CreateSmartGroupUnder(Transaction t, string view, Guid parentId, PhysicalGroup smartGroup, SmartGroupCondition condition)
        {
            if (string.IsNullOrEmpty(smartGroup.Name) || SmartGroups(t).Any(e => e.View == view && e.ParentId == parentId && string.Equals(e.Group.Name, smartGroup.Name, StringComparison.OrdinalIgnoreCase)))
            {
                throw SmartGroupRefused("A smart group needs a name no other one has there: " + smartGroup.Name);
            }
            smartGroup.Type = PhysicalGroupType.SmartGroup;
            smartGroup.NodeType = NodeType.SmartGroup;
            smartGroup.ExtendedParameters[SmartGroupViewKey] = view;
            smartGroup.ExtendedParameters[SmartGroupConditionKey] = condition == null ? null : ToXml(condition);
            t.GetDao<Dao.PhysicalGroup>().Create(smartGroup);
            if (parentId != Guid.Empty)
            {
                using (SqlCommand command = new SqlCommand("INSERT INTO TBL_PhysicalGroupRelation (Identifier, PhysicalGroupId, TargetId, LastUpdateDate) VALUES (@Identifier, @ParentId, @TargetId, @Date)", t.Connection, t.DbTransaction))
                {
                    command.Parameters.AddWithValue("@Identifier", Guid.NewGuid());
                    command.Parameters.AddWithValue("@ParentId", parentId);
                    command.Parameters.AddWithValue("@TargetId", smartGroup.Identifier);
                    command.Parameters.AddWithValue("@Date", DateTime.Now);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Deletes the smart group with its relations to its parent and its children.</summary>
        private static void DeleteSmartGroupRow(Transaction t, Guid id)
        {
            using (SqlCommand command = new SqlCommand("DELETE FROM TBL_PhysicalGroupRelation WHERE TargetId = @Id", t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@Id", id);
                command.ExecuteNonQuery();
            }
            t.GetDao<Dao.PhysicalGroup>().Delete(id);
        }

        private static T ParseName<T>(string name, string what)
        {
            try
            {
                return (T)Enum.Parse(typeof(T), name, true);
            }
            catch (ArgumentException)
            {
                throw SmartGroupRefused(string.Format("{0} is no {1}.", name, what));
            }
        }

        /// <summary>
        /// Creates the smart group at the path with the condition; with a join (And, Or), a smart group
        /// already at the path takes the condition joined to its own.
        /// </summary>
        public void CreateSmartGroupEx(string smartGroupPath, string join, string target, string formula, string[] values)
        {
            // The names as ssc shows them: "BeginsWith" for BeginWith, "WarningOrCritical" for a sensor's Warning.
            ConditionTargetType targetType = ParseName<ConditionTargetType>(target, "condition target");
            string value = string.Join(",", values ?? new string[0]);
            if (targetType == ConditionTargetType.SensorCurrentStatus && string.Equals(value, "WarningOrCritical", StringComparison.OrdinalIgnoreCase))
            {
                value = SensorStatus.Warning.ToString();
            }
            SmartGroupCondition condition = new SmartGroupCondition
            {
                Identifier = Guid.NewGuid(),
                TargetType = targetType,
                FormulaType = string.Equals(formula, "BeginsWith", StringComparison.OrdinalIgnoreCase) ? ConditionFormulaType.BeginWith : ParseName<ConditionFormulaType>(formula, "condition formula"),
                FormulaValue = value,
                JoinType = ConditionJoinType.None,
                ConditionList = new SmartGroupCondition[0],
            };
            ConditionJoinType joinType = string.IsNullOrEmpty(join) ? ConditionJoinType.None : ParseName<ConditionJoinType>(join, "condition join");
            Change(t =>
            {
                List<string> names;
                string view = SplitSmartGroupPath(smartGroupPath, out names);
                if (names.Count == 0)
                {
                    throw SmartGroupRefused("The path names no smart group: " + smartGroupPath);
                }
                SmartGroupEntry existing = FindSmartGroup(t, smartGroupPath);
                if (existing != null && joinType != ConditionJoinType.None)
                {
                    SmartGroupCondition current = existing.Condition;
                    SmartGroupCondition joined = current != null && current.JoinType == joinType
                        ? current
                        : new SmartGroupCondition { Identifier = Guid.NewGuid(), JoinType = joinType, ConditionList = current == null ? new SmartGroupCondition[0] : new[] { current } };
                    joined.ConditionList = (joined.ConditionList ?? new SmartGroupCondition[0]).Concat(new[] { condition }).ToArray();
                    existing.Group.ExtendedParameters[SmartGroupConditionKey] = ToXml(joined);
                    t.GetDao<Dao.PhysicalGroup>().Update(existing.Group);
                    return;
                }
                string name = names[names.Count - 1];
                names.RemoveAt(names.Count - 1);
                CreateSmartGroupUnder(t, view, FindSmartGroupParent(t, view, names), new PhysicalGroup { Identifier = Guid.NewGuid(), Name = name, NodeCapability = NodeCapability.ModifySupported }, condition);
            });
        }

        /// <summary>The view of a smart group under the parent: a group of the operations view, else the resource view.</summary>
        private static string ViewOfParent(Transaction t, Guid parentGroupId)
        {
            return parentGroupId != Guid.Empty && t.GetDao<Dao.ServerGroup>().Read(parentGroupId) != null ? "operations" : "resource";
        }

        /// <summary>Creates the smart group with its condition under the parent (the resource view's top when empty).</summary>
        public void CreateSmartGroup(Guid parentGroupId, PhysicalGroup smartGroup, SmartGroupCondition smartGroupCondition)
        {
            Change(t =>
            {
                smartGroup.Identifier = smartGroup.Identifier == Guid.Empty ? Guid.NewGuid() : smartGroup.Identifier;
                CreateSmartGroupUnder(t, ViewOfParent(t, parentGroupId), parentGroupId, smartGroup, smartGroupCondition);
            });
        }

        /// <summary>Writes the smart group's name, description and condition.</summary>
        public void UpdateSmartGroup(Guid parentGroupId, PhysicalGroup smartGroup, SmartGroupCondition smartGroupCondition)
        {
            Change(t =>
            {
                SmartGroupEntry entry = SmartGroups(t).FirstOrDefault(e => e.Group.Identifier == smartGroup.Identifier);
                if (entry == null)
                {
                    throw NotFound("Smart group", smartGroup.Identifier);
                }
                if (SmartGroups(t).Any(e => e.Group.Identifier != smartGroup.Identifier && e.View == entry.View && e.ParentId == entry.ParentId && string.Equals(e.Group.Name, smartGroup.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    throw SmartGroupRefused("A smart group needs a name no other one has there: " + smartGroup.Name);
                }
                entry.Group.Name = smartGroup.Name;
                entry.Group.Description = smartGroup.Description;
                entry.Group.ExtendedParameters[SmartGroupConditionKey] = smartGroupCondition == null ? null : ToXml(smartGroupCondition);
                t.GetDao<Dao.PhysicalGroup>().Update(entry.Group);
            });
        }

        /// <summary>Copies each smart group beside itself, with its condition, under a name of its own.</summary>
        public void CopySmartGroup(Guid[] smartGroupIds)
        {
            Change(t =>
            {
                foreach (Guid id in smartGroupIds ?? new Guid[0])
                {
                    List<SmartGroupEntry> entries = SmartGroups(t);
                    SmartGroupEntry source = entries.FirstOrDefault(e => e.Group.Identifier == id);
                    if (source == null)
                    {
                        throw NotFound("Smart group", id);
                    }
                    List<string> used = entries.Where(e => e.View == source.View && e.ParentId == source.ParentId).Select(e => e.Group.Name).ToList();
                    PhysicalGroup copy = new PhysicalGroup { Identifier = Guid.NewGuid(), Name = CopyName(source.Group.Name, used), Description = source.Group.Description, NodeCapability = source.Group.NodeCapability };
                    CreateSmartGroupUnder(t, source.View, source.ParentId, copy, source.Condition);
                }
            });
        }

        public void DeleteSmartGroup(Guid smartGroupId)
        {
            Change(t =>
            {
                if (!SmartGroups(t).Any(e => e.Group.Identifier == smartGroupId))
                {
                    throw NotFound("Smart group", smartGroupId);
                }
                DeleteSmartGroupRow(t, smartGroupId);
            });
        }

        /// <summary>Deletes the smart group at the path (with isLump, every smart group at or under it).</summary>
        public void DeleteSmartGroupEx(string groupPath, bool isLump)
        {
            Change(t =>
            {
                List<string> names;
                string path = JoinSmartGroupPath(SplitSmartGroupPath(groupPath, out names), names);
                List<SmartGroupEntry> targets = SmartGroups(t).Where(e => isLump ? IsUnder(e.Path, path) : string.Equals(e.Path, path, StringComparison.OrdinalIgnoreCase)).ToList();
                if (targets.Count == 0)
                {
                    throw NotFound("Smart group", groupPath);
                }
                targets.ForEach(e => DeleteSmartGroupRow(t, e.Group.Identifier));
            });
        }

        /// <summary>The smart groups at or under the path, each with its condition and its parent's path.</summary>
        public SmartGroupDetail[] EnumerateSmartGroup(string groupPath)
        {
            return Read(t =>
            {
                List<string> names;
                string path = JoinSmartGroupPath(SplitSmartGroupPath(groupPath, out names), names);
                return SmartGroups(t).Where(e => IsUnder(e.Path, path)).Select(e =>
                {
                    SmartGroupCondition condition = e.Condition;
                    e.Group.ExtendedParameters.Remove(SmartGroupConditionKey);
                    return new SmartGroupDetail { Group = e.Group, ParentPath = e.ParentPath, Condition = condition };
                }).ToArray();
            });
        }

        /// <summary>Whether the value meets the condition's formula (its values separated by ",").</summary>
        private static bool Meets(SmartGroupCondition condition, string value)
        {
            string[] values = (condition.FormulaValue ?? string.Empty).Split(',');
            string first = values[0];
            value = value ?? string.Empty;
            DateTime date, limit;
            switch (condition.FormulaType)
            {
                case ConditionFormulaType.Equal: return string.Equals(value, first, StringComparison.OrdinalIgnoreCase);
                case ConditionFormulaType.NotEqual: return !string.Equals(value, first, StringComparison.OrdinalIgnoreCase);
                case ConditionFormulaType.GreaterEqual: return DateTime.TryParse(value, out date) && DateTime.TryParse(first, out limit) ? date >= limit : string.Compare(value, first, StringComparison.OrdinalIgnoreCase) >= 0;
                case ConditionFormulaType.LessEqual: return DateTime.TryParse(value, out date) && DateTime.TryParse(first, out limit) ? date <= limit : string.Compare(value, first, StringComparison.OrdinalIgnoreCase) <= 0;
                case ConditionFormulaType.BeginWith: return value.StartsWith(first, StringComparison.OrdinalIgnoreCase);
                case ConditionFormulaType.EndsWith: return value.EndsWith(first, StringComparison.OrdinalIgnoreCase);
                case ConditionFormulaType.Match: return value.IndexOf(first, StringComparison.OrdinalIgnoreCase) >= 0;
                case ConditionFormulaType.NotMatch: return value.IndexOf(first, StringComparison.OrdinalIgnoreCase) < 0;
                case ConditionFormulaType.Any: return values.Any(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase));
                case ConditionFormulaType.NotAny: return !values.Any(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase));
                case ConditionFormulaType.Empty: return value.Length == 0;
                default: return value.Length > 0;
            }
        }

        /// <summary>Whether the machine meets the condition: its name, or its hardware status as the sensors' status; it keeps no service dates.</summary>
        private static bool Selects(SmartGroupCondition condition, Machine machine)
        {
            if (condition == null)
            {
                return false;
            }
            if (condition.JoinType != ConditionJoinType.None)
            {
                SmartGroupCondition[] list = condition.ConditionList ?? new SmartGroupCondition[0];
                return condition.JoinType == ConditionJoinType.And ? list.All(c => Selects(c, machine)) : list.Any(c => Selects(c, machine));
            }
            switch (condition.TargetType)
            {
                case ConditionTargetType.MachineName: return Meets(condition, machine.Name);
                case ConditionTargetType.SensorCurrentStatus: return Meets(condition, machine.HardwareStatus.ToString());
                default: return Meets(condition, null);
            }
        }

        /// <summary>The machines of the resource view (those that are no VMs) that the smart group's condition selects.</summary>
        public Guid[] EnumerateMachineIdBySmartGroupPath(string groupPath, string smartGroupPath)
        {
            return Read(t =>
            {
                SmartGroupEntry entry = FindSmartGroup(t, smartGroupPath);
                if (entry == null)
                {
                    throw NotFound("Smart group", smartGroupPath);
                }
                SmartGroupCondition condition = entry.Condition;
                return t.GetDao<Dao.Machine>().Enumerate().Where(m => (m.Type & MachineType.VirtualMachine) == 0 && Selects(condition, m)).Select(m => m.Identifier).ToArray();
            });
        }

        /// <summary>The hosts of the operations view whose running machine the smart group's condition selects.</summary>
        public Guid[] EnumerateHostIdBySmartGroupPath(string groupPath, string smartGroupPath)
        {
            return Read(t =>
            {
                SmartGroupEntry entry = FindSmartGroup(t, smartGroupPath);
                if (entry == null)
                {
                    throw NotFound("Smart group", smartGroupPath);
                }
                SmartGroupCondition condition = entry.Condition;
                List<Guid> hosts = new List<Guid>();
                foreach (ServerDefinition host in t.GetDao<Dao.ServerDefinition>().Enumerate().ToList())
                {
                    Machine machine = t.GetDao<Dao.Machine>().Read(host);
                    if (machine != null && Selects(condition, machine))
                    {
                        hosts.Add(host.Identifier);
                    }
                }
                return hosts.ToArray();
            });
        }

        /// <summary>Writes the smart groups at or under the path, with their paths below it, to the file.</summary>
        public void ExportSmartGroup(string fileName, string groupPath)
        {
            SmartGroupDetail[] details = EnumerateSmartGroup(groupPath);
            List<string> names;
            string path = JoinSmartGroupPath(SplitSmartGroupPath(groupPath, out names), names);
            foreach (SmartGroupDetail detail in details)
            {
                detail.ParentPath = detail.ParentPath.Length > path.Length ? detail.ParentPath.Substring(path.Length) : string.Empty;
                detail.Group.ExtendedParameters.Remove(SmartGroupViewKey);
            }
            File.WriteAllText(fileName, ToXml(details));
        }

        /// <summary>Creates the smart groups of the file under the path, each at its path below it.</summary>
        public void ImportSmartGroup(string fileName, string groupPath)
        {
            SmartGroupDetail[] details;
            try
            {
                details = FromXml<SmartGroupDetail[]>(File.ReadAllText(fileName));
            }
            catch (Exception e)
            {
                if (e is IOException || e is UnauthorizedAccessException || e is System.Runtime.Serialization.SerializationException || e is System.Xml.XmlException)
                {
                    throw SmartGroupRefused("The smart groups cannot be read: " + e.Message);
                }
                throw;
            }
            Change(t =>
            {
                List<string> names;
                string view = SplitSmartGroupPath(groupPath, out names);
                foreach (SmartGroupDetail detail in details.OrderBy(d => (d.ParentPath ?? string.Empty).Length))
                {
                    List<string> parent = names.Concat((detail.ParentPath ?? string.Empty).Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries)).ToList();
                    PhysicalGroup group = detail.Group;
                    group.Identifier = Guid.NewGuid();
                    CreateSmartGroupUnder(t, view, FindSmartGroupParent(t, view, parent), group, detail.Condition);
                }
            });
        }
    }
}
