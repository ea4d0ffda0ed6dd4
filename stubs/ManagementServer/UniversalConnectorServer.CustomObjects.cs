// Part of the management-server stand-in: the custom objects (TBL_CustomObject, with the policies set on
// them and their relations in TBL_CustomObjectRelation) and the custom properties of elements
// (TBL_CustomProperty).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private static CustomObject WithPolicies(Transaction t, CustomObject customObject)
        {
            customObject.Policies = t.GetDao<Dao.Policy>().EnumerateAssigned(customObject.Identifier).ToArray();
            return customObject;
        }

        private static CustomObject[] CustomObjects(Transaction t)
        {
            return t.GetDao<Dao.CustomObject>().Enumerate().ToList().Select(c => WithPolicies(t, c)).ToArray();
        }

        public CustomObject[] EnumerateCustomObject()
        {
            return Read(CustomObjects);
        }

        public CustomObject[] EnumerateCustomObjectAll()
        {
            return Read(CustomObjects);
        }

        /// <summary>The custom objects of the names given (every one without names).</summary>
        public CustomObject[] FetchCustomObject(FetchCustomObjectSpec spec)
        {
            string[] names = spec == null ? null : spec.Names;
            return Read(t => CustomObjects(t).Where(c => names == null || names.Any(n => string.Equals(n, c.Name, StringComparison.OrdinalIgnoreCase))).ToArray());
        }

        /// <summary>
        /// Creates the custom object that the definition file holds (a custom object as the contract
        /// serializes it), under the name and address (unique id) the spec gives, where it gives them.
        /// </summary>
        public void CreateCustomObject(CreateCustomObjectSpec spec)
        {
            CustomObject customObject;
            try
            {
                customObject = FromXml<CustomObject>(File.ReadAllText(spec.FilePath));
            }
            catch (Exception e)
            {
                if (e is IOException || e is UnauthorizedAccessException || e is System.Runtime.Serialization.SerializationException || e is System.Xml.XmlException)
                {
                    ArgumentException argument = new ArgumentException("The custom object definition cannot be read: " + e.Message);
                    throw new FaultException<ArgumentException>(argument, argument.Message);
                }
                throw;
            }
            if (!string.IsNullOrEmpty(spec.Name))
            {
                customObject.Name = spec.Name;
            }
            if (!string.IsNullOrEmpty(spec.UniqueId))
            {
                customObject.IPAddress = System.Net.IPAddress.Parse(spec.UniqueId);
            }
            Change(t =>
            {
                if (string.IsNullOrEmpty(customObject.Name) || t.GetDao<Dao.CustomObject>().Enumerate().Any(c => string.Equals(c.Name, customObject.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    string message = "A custom object needs a name no other one has: " + customObject.Name;
                    throw new FaultException<ArgumentException>(new ArgumentException(message), message);
                }
                customObject.Identifier = Guid.NewGuid();
                t.GetDao<Dao.CustomObject>().Create(customObject);
            });
        }

        /// <summary>Deletes the custom object of the name with its relations, its policy settings and its custom properties.</summary>
        public void DeleteCustomObject(DeleteCustomObjectSpec spec)
        {
            Change(t =>
            {
                CustomObject customObject = t.GetDao<Dao.CustomObject>().Enumerate().FirstOrDefault(c => string.Equals(c.Name, spec.Name, StringComparison.OrdinalIgnoreCase));
                if (customObject == null)
                {
                    throw NotFound("Custom object", spec.Name);
                }
                Execute(t, "DELETE FROM TBL_PolicyRelation WHERE TargetId = @Id", customObject.Identifier);
                t.GetDao<Dao.CustomProperty>().Delete(t.GetDao<Dao.CustomProperty>().Enumerate(customObject.Identifier));
                t.GetDao<Dao.CustomObject>().Delete(customObject);
            });
        }

        /// <summary>The name of the element of the identifier (a machine, group, rack, disk array or volume, or custom object), or null.</summary>
        private static string ElementName(Transaction t, Guid id)
        {
            Machine machine = t.GetDao<Dao.Machine>().Read(id);
            if (machine != null)
            {
                return machine.Name;
            }
            DiskArray array = t.GetDao<Dao.DiskArray>().Read(id);
            DiskVolume volume = array == null ? t.GetDao<Dao.DiskVolume>().Read(id) : null;
            if (array != null || volume != null)
            {
                return array != null ? array.Name : volume.Name;
            }
            PhysicalGroup group = t.GetDao<Dao.PhysicalGroup>().Read(id);
            if (group != null)
            {
                return group.Name;
            }
            CustomObject customObject = t.GetDao<Dao.CustomObject>().Read(id);
            return customObject == null ? null : customObject.Name;
        }

        /// <summary>The custom object with its relations (TBL_CustomObjectRelation); it keeps no nodes of its own.</summary>
        public CustomObjectDetail QueryCustomObjectDetail(Guid customObjectId)
        {
            return Read(t =>
            {
                CustomObject customObject = t.GetDao<Dao.CustomObject>().Read(customObjectId);
                if (customObject == null)
                {
                    throw NotFound("Custom object", customObjectId);
                }
                List<RelationSetting> relations = new List<RelationSetting>();
                using (SqlCommand command = new SqlCommand("SELECT TargetId, TargetType FROM TBL_CustomObjectRelation WHERE ObjectId = @Id", t.Connection, t.DbTransaction))
                {
                    command.Parameters.AddWithValue("@Id", customObjectId);
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            relations.Add(new RelationSetting
                            {
                                Identifier = reader.GetGuid(0),
                                ParentId = customObjectId,
                                RelationType = reader.IsDBNull(1) ? default(IntegratedTopologyNodeType) : (IntegratedTopologyNodeType)reader.GetInt32(1),
                            });
                        }
                    }
                }
                relations.ForEach(r => r.RelationName = ElementName(t, r.Identifier));
                return new CustomObjectDetail
                {
                    CustomObject = WithPolicies(t, customObject),
                    NodeDetailList = new CustomObjectNodeDetail[0],
                    RelationSetting = relations.ToArray(),
                };
            });
        }

        /// <summary>The custom objects' kinds, each a node holding the nodes of the objects of that kind.</summary>
        public SSCNode[] EnumerateCustomObjectTreeNode()
        {
            return Read(t => t.GetDao<Dao.CustomObject>().Enumerate().ToList().GroupBy(c => c.Type ?? string.Empty).OrderBy(g => g.Key).Select(g => new SSCNode
            {
                Name = g.Key,
                NodeType = NodeType.CustomObjectGroupTop,
                ChildNodes = g.Select(c => new SSCNode { Identifier = c.Identifier, Name = c.Name, NodeType = NodeType.Unknown }).ToArray(),
            }).ToArray());
        }

        /// <summary>A node of a custom object: the stand-in keeps none, so every identifier names none.</summary>
        public CustomObjectNodeDetail QueryCustomObjectNodeDetail(Guid nodeId)
        {
            throw NotFound("Custom object node", nodeId);
        }

        public CustomProperty[] EnumerateCustomProperty(Guid targetId)
        {
            return Read(t => t.GetDao<Dao.CustomProperty>().Enumerate(targetId).ToArray());
        }

        public CustomProperty[] EnumerateCustomPropertyByType(Guid targetId, CustomPropertyType type)
        {
            return Read(t => t.GetDao<Dao.CustomProperty>().Enumerate(targetId).Where(p => p.Type == type).ToArray());
        }

        /// <summary>
        /// Each target named in the list has exactly the properties listed for it (an entry without a
        /// name, as the commands send for a target left with none, adds no property).
        /// </summary>
        public void UpdateCustomProperty(CustomProperty[] customPropertyList)
        {
            Change(t =>
            {
                Dao.CustomProperty dao = t.GetDao<Dao.CustomProperty>();
                foreach (IGrouping<Guid, CustomProperty> target in (customPropertyList ?? new CustomProperty[0]).GroupBy(p => p.TargetId))
                {
                    dao.Delete(dao.Enumerate(target.Key).ToList());
                    foreach (CustomProperty property in target.Where(p => !string.IsNullOrEmpty(p.Name)))
                    {
                        property.Identifier = Guid.NewGuid();
                        property.ExtendedParameters.Clear();
                        dao.Create(property);
                    }
                }
            });
        }
    }
}
