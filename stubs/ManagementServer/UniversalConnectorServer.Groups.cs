// Part of the management-server stand-in: the operation groups (TBL_ServerGroup), their copies, and their nodes with their hosts.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private static ServerGroup ReadGroup(Transaction t, Guid id)
        {
            ServerGroup group = t.GetDao<Dao.ServerGroup>().Read(id);
            if (group == null)
            {
                throw NotFound("Group", id);
            }
            return group;
        }

        private static void CheckName(Transaction t, ServerGroup group)
        {
            if (string.IsNullOrEmpty(group.Name))
            {
                throw new FaultException<ArgumentException>(new ArgumentException("A group needs a name."), "A group needs a name.");
            }
            if (t.GetDao<Dao.ServerGroup>().Enumerate().Any(g => g.ParentGroupId == group.ParentGroupId && g.Identifier != group.Identifier && string.Equals(g.Name, group.Name, StringComparison.OrdinalIgnoreCase)))
            {
                string message = "A group of that name already exists there: " + group.Name;
                throw new FaultException<ArgumentException>(new ArgumentException(message), message);
            }
        }

        /// <summary>Stores the group under the identifier the caller gave it (the Dao assigns a new one), else the Dao's.</summary>
        private static void CreateGroup(Transaction t, ServerGroup group)
        {
            Guid given = group.Identifier;
            t.GetDao<Dao.ServerGroup>().Create(group);
            if (given != Guid.Empty && given != group.Identifier)
            {
                KeepIdentifier(t, "ServerGroup", group.Identifier, given);
                group.Identifier = given;
            }
        }

        /// <summary>Gives the row of TBL_&lt;table&gt; (and its extended parameters) the identifier the caller chose.</summary>
        private static void KeepIdentifier(Transaction t, string table, Guid assigned, Guid given)
        {
            foreach (string text in new[] { "UPDATE TBL_{0} SET Identifier = @Given WHERE Identifier = @Assigned", "UPDATE TBL_ExtendedParameter SET TargetId = @Given WHERE TargetId = @Assigned" })
            {
                using (SqlCommand command = new SqlCommand(string.Format(text, table), t.Connection, t.DbTransaction))
                {
                    command.Parameters.AddWithValue("@Given", given);
                    command.Parameters.AddWithValue("@Assigned", assigned);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Creates the group under its parent (a top group when ParentGroupId is empty); the name is unique among its siblings.</summary>
        public void CreateGroup(ServerGroup serverGroup)
        {
            Change(t =>
            {
                if (serverGroup.ParentGroupId != Guid.Empty)
                {
                    ReadGroup(t, serverGroup.ParentGroupId);
                }
                CheckName(t, serverGroup);
                CreateGroup(t, serverGroup);
            });
        }

        /// <summary>Creates the group and, below it, its default model.</summary>
        public void CreateGroupAndModel(ServerGroup group, ServerGroup defaultModel)
        {
            Change(t =>
            {
                CheckName(t, group);
                CreateGroup(t, group);
                if (defaultModel != null)
                {
                    defaultModel.ParentGroupId = group.Identifier;
                    CreateGroup(t, defaultModel);
                }
            });
        }

        /// <summary>Writes the group; its default password stays unless updatePassword.</summary>
        public void UpdateGroup(ServerGroup serverGroup, bool updatePassword)
        {
            Change(t =>
            {
                ServerGroup stored = ReadGroup(t, serverGroup.Identifier);
                if (!updatePassword)
                {
                    serverGroup.DefaultPassword = stored.DefaultPassword;
                }
                CheckName(t, serverGroup);
                t.GetDao<Dao.ServerGroup>().Update(serverGroup);
            });
        }

        /// <summary>
        /// Deletes the group with its models (its sub-groups of a machine type), their monitoring and host profiles and the
        /// settings of their policies on them; one that still holds
        /// other groups or hosts is in use and stays.
        /// </summary>
        public void DeleteGroup(Guid serverGroupIdentifier)
        {
            Change(t =>
            {
                Dao.ServerGroup dao = t.GetDao<Dao.ServerGroup>();
                ServerGroup group = ReadGroup(t, serverGroupIdentifier);
                List<ServerGroup> children = dao.Enumerate(group).ToList();
                List<ServerGroup> models = children.Where(g => g.Type == ServerGroupType.Physical || g.Type == ServerGroupType.VM || g.Type == ServerGroupType.VMServer).ToList();
                if (children.Count > models.Count || t.GetDao<Dao.ServerDefinition>().Enumerate(group).Any())
                {
                    string message = string.Format("The group {0} still holds groups or hosts.", group.Name);
                    throw new FaultException<ExecuteException>(new ExecuteException { Message = message }, message);
                }
                foreach (ServerGroup deleted in models.Concat(new[] { group }))
                {
                    for (MonitoringProfile profile; (profile = t.GetDao<Dao.MonitoringProfile>().ReadByTargetId(deleted.Identifier)) != null; )
                    {
                        t.GetDao<Dao.MonitoringProfile>().Delete(profile);
                    }
                    CustomProfile hostProfile = t.GetDao<Dao.CustomProfile>().ReadByTargetId(deleted.Identifier);
                    if (hostProfile != null)
                    {
                        t.GetDao<Dao.CustomProfile>().Delete(hostProfile.Identifier);
                    }
                    Execute(t, "DELETE FROM TBL_PolicyRelation WHERE TargetId = @Id", deleted.Identifier);
                    dao.Delete(deleted);
                }
            });
        }

        /// <summary>The group; none for no group (the empty id of a page's "not assigning" model entry).</summary>
        public ServerGroup QueryGroup(Guid serverGroupIdentifier)
        {
            return serverGroupIdentifier == Guid.Empty ? null : Read(t => ReadGroup(t, serverGroupIdentifier));
        }

        /// <summary>The group at the path ("Top\Sub\...", "/" also separates) of the group view.</summary>
        public ServerGroup QueryGroupByPath(ViewType viewType, string groupPath)
        {
            if (viewType != ViewType.GroupView)
            {
                throw Unserved("QueryGroupByPath outside the group view");
            }
            return Read(t =>
            {
                List<ServerGroup> groups = t.GetDao<Dao.ServerGroup>().Enumerate().ToList();
                ServerGroup current = null;
                foreach (string name in (groupPath ?? string.Empty).Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Guid parent = current == null ? Guid.Empty : current.Identifier;
                    current = groups.FirstOrDefault(g => g.ParentGroupId == parent && string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (current == null)
                    {
                        break;
                    }
                }
                if (current == null)
                {
                    throw NotFound("Group", groupPath);
                }
                return current;
            });
        }

        public ServerGroupCollection EnumerateSubgroup(Guid serverGroupIdentifier)
        {
            return Read(t =>
            {
                ServerGroupCollection groups = new ServerGroupCollection();
                // A host (its profile tab asks as a group's does) holds no groups.
                if (t.GetDao<Dao.ServerDefinition>().Read(serverGroupIdentifier) == null)
                {
                    groups.AddRange(t.GetDao<Dao.ServerGroup>().Enumerate(ReadGroup(t, serverGroupIdentifier)));
                }
                return groups;
            });
        }

        public ServerGroupCollection EnumerateGroupTop()
        {
            ServerGroupCollection groups = new ServerGroupCollection();
            groups.AddRange(Read(t => t.GetDao<Dao.ServerGroup>().Enumerate().Where(g => g.ParentGroupId == Guid.Empty).ToList()));
            return groups;
        }

        public string GetGroupFullPath(Guid serverGroupIdentifier)
        {
            return Read(t => t.GetDao<Dao.ServerGroup>().GetFullPath(ReadGroup(t, serverGroupIdentifier)));
        }

        /// <summary>The parent group, or null for a top group.</summary>
        public ServerGroup GetParentGroup(Guid serverGroupIdentifier)
        {
            return Read(t =>
            {
                ServerGroup group = ReadGroup(t, serverGroupIdentifier);
                return group.ParentGroupId == Guid.Empty ? null : ReadGroup(t, group.ParentGroupId);
            });
        }

        public ReadOnlyCollection<GroupInfo> GetGroupList()
        {
            return Read(t => t.GetDao<Dao.ServerGroup>().Enumerate()
                .Select(g => new GroupInfo { Identifier = g.Identifier, Name = t.GetDao<Dao.ServerGroup>().GetFullPath(g) }).ToList().AsReadOnly());
        }

        /// <summary>The group's node, its groups and hosts below it; a host is a dependency's end, so only a host's node is enabled.</summary>
        private static SSCNode GroupAndHostNode(ServerGroup group, List<ServerGroup> groups, List<ServerDefinition> hosts, string[] path)
        {
            string[] fullPath = path.Concat(new[] { group.Name }).ToArray();
            List<SSCNode> children = groups.Where(g => g.ParentGroupId == group.Identifier).Select(g => GroupAndHostNode(g, groups, hosts, fullPath)).ToList();
            children.AddRange(hosts.Where(h => h.OwnerGroupId == group.Identifier).Select(h => new SSCNode
            {
                Identifier = h.Identifier, ParentId = group.Identifier, Name = h.HostName, IsEnable = true,
                FullPath = fullPath.Concat(new[] { h.HostName }).ToArray(), NodePath = string.Join("\\", fullPath) + "\\" + h.HostName,
                NodeStatus = NodeStatus.Normal, ChildNodes = new SSCNode[0],
            }));
            return new SSCNode
            {
                Identifier = group.Identifier, ParentId = group.ParentGroupId, Name = group.Name, IsEnable = false,
                FullPath = fullPath, NodePath = string.Join("\\", fullPath), NodeStatus = NodeStatus.Normal, ChildNodes = children.ToArray(),
            };
        }

        /// <summary>The group view's top groups, each with its groups and hosts below it.</summary>
        public SSCNode[] EnumerateGroupAndHost()
        {
            return Read(t =>
            {
                List<ServerGroup> groups = t.GetDao<Dao.ServerGroup>().Enumerate().ToList();
                List<ServerDefinition> hosts = t.GetDao<Dao.ServerDefinition>().Enumerate().ToList();
                return groups.Where(g => g.ParentGroupId == Guid.Empty).Select(g => GroupAndHostNode(g, groups, hosts, new string[0])).ToArray();
            });
        }

        /// <summary>Copies the group, with the groups (models) below it, beside it under the name given; answers the copy's identifier.</summary>
        public Guid CopyGroupWithName(Guid serverGroupId, string destinationName)
        {
            Guid copyId = Guid.Empty;
            Change(t =>
            {
                ServerGroup source = ReadGroup(t, serverGroupId);
                List<ServerGroup> groups = t.GetDao<Dao.ServerGroup>().Enumerate().ToList();
                Func<ServerGroup, Guid, string, Guid> copy = null;
                copy = (group, parentId, name) =>
                {
                    ServerGroup created = new ServerGroup();
                    created.Copy(group);
                    created.Identifier = Guid.NewGuid();
                    created.ParentGroupId = parentId;
                    created.Name = name;
                    CheckName(t, created);
                    CreateGroup(t, created);
                    foreach (ServerGroup child in groups.Where(g => g.ParentGroupId == group.Identifier))
                    {
                        copy(child, created.Identifier, child.Name);
                    }
                    return created.Identifier;
                };
                copyId = copy(source, source.ParentGroupId, destinationName);
            });
            return copyId;
        }

        /// <summary>Copies the group under the name "Copy of" its name.</summary>
        public Guid CopyGroup(Guid serverGroupId)
        {
            return CopyGroupWithName(serverGroupId, "Copy of " + QueryGroup(serverGroupId).Name);
        }
    }
}
