// Part of the management-server stand-in: the policies (TBL_Policy), their event settings and the
// actions each orders (TBL_PolicySetting, TBL_PolicyAction, TBL_PolicyParameters and their relations)
// through the DataAccess facade Policy, the targets they are set on (TBL_PolicyRelation), the action
// templates, and the policies' export to and import from a file of this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Policies = ZenvoNor.DataAccess.Policy;
using Policy = ZenvoNor.Model.Policy;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private static Policy ReadPolicy(Transaction t, Guid id)
        {
            Policy policy = t.GetDao<Dao.Policy>().Read(id);
            if (policy == null)
            {
                throw NotFound("Policy", id);
            }
            return policy;
        }

        private static Exception PolicyRefused(string message)
        {
            return new FaultException<ArgumentException>(new ArgumentException(message), message);
        }

        /// <summary>A copy of the orders that is stored as new rows (every identifier cleared).</summary>
        private static Dictionary<PolicySetting, PolicyActionOrder[]> NewOrders(IEnumerable<KeyValuePair<PolicySetting, PolicyActionOrder[]>> orders)
        {
            Dictionary<PolicySetting, PolicyActionOrder[]> copy = new Dictionary<PolicySetting, PolicyActionOrder[]>();
            foreach (KeyValuePair<PolicySetting, PolicyActionOrder[]> pair in orders)
            {
                pair.Key.Identifier = Guid.Empty;
                foreach (PolicyActionOrder order in pair.Value ?? new PolicyActionOrder[0])
                {
                    order.PolicyAction.Identifier = Guid.Empty;
                    order.Parameters.ForEach(p => p.Identifier = Guid.Empty);
                }
                copy.Add(pair.Key, pair.Value ?? new PolicyActionOrder[0]);
            }
            return copy;
        }

        /// <summary>Deletes the setting with the actions it orders and their parameters.</summary>
        private static void DeletePolicySetting(Transaction t, PolicySetting setting)
        {
            foreach (PolicyAction action in t.GetDao<Dao.PolicyAction>().Enumerate(setting).ToList())
            {
                Dao.PolicyParameters parameters = t.GetDao<Dao.PolicyParameters>();
                parameters.Delete(parameters.Enumerate(action).ToList());
                t.GetDao<Dao.PolicyAction>().Delete(action.Identifier);
            }
            t.GetDao<Dao.PolicySetting>().Delete(setting.Identifier);
        }

        public PolicyCollection EnumeratePolicy()
        {
            PolicyCollection policies = new PolicyCollection();
            policies.AddRange(Policies.Enumerate());
            return policies;
        }

        public Policy QueryPolicy(Guid policyIdentifier)
        {
            return Read(t => ReadPolicy(t, policyIdentifier));
        }

        /// <summary>Creates the policy, with the events and actions of the template policy when one is named.</summary>
        public void CreatePolicy(Policy policy, string templatePolicyName)
        {
            if (string.IsNullOrEmpty(policy.Name) || Policies.GetPolicy(policy.Name) != null)
            {
                throw PolicyRefused("A policy needs a name no other one has: " + policy.Name);
            }
            Dictionary<PolicySetting, PolicyActionOrder[]> orders = new Dictionary<PolicySetting, PolicyActionOrder[]>();
            if (!string.IsNullOrEmpty(templatePolicyName))
            {
                Policy template = Policies.GetPolicy(templatePolicyName);
                if (template == null)
                {
                    throw NotFound("Policy", templatePolicyName);
                }
                orders = NewOrders(Policies.EnumerateOrder(template));
            }
            Policies.Create(policy, orders);
        }

        /// <summary>The name with the smallest number "(n)" after it that no other name in use has.</summary>
        private static string CopyName(string name, ICollection<string> used)
        {
            for (int number = 1; ; number++)
            {
                string copy = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}({1})", name, number);
                if (!used.Contains(copy, StringComparer.OrdinalIgnoreCase))
                {
                    return copy;
                }
            }
        }

        /// <summary>Copies the policy with its events and actions under a name of its own.</summary>
        public void CopyPolicy(string policyName)
        {
            Policy source = Policies.GetPolicy(policyName);
            if (source == null)
            {
                throw NotFound("Policy", policyName);
            }
            Policy copy = new Policy { Name = CopyName(source.Name, Policies.Enumerate().Select(p => p.Name).ToList()), Description = source.Description, Type = source.Type };
            foreach (KeyValuePair<string, string> parameter in source.ExtendedParameters)
            {
                copy.ExtendedParameters[parameter.Key] = parameter.Value;
            }
            Policies.Create(copy, NewOrders(Policies.EnumerateOrder(source)));
        }

        public void UpdatePolicy(Policy policy)
        {
            Change(t =>
            {
                ReadPolicy(t, policy.Identifier);
                if (t.GetDao<Dao.Policy>().Enumerate().Any(p => p.Identifier != policy.Identifier && p.Name == policy.Name))
                {
                    throw PolicyRefused("A policy of that name exists already: " + policy.Name);
                }
                t.GetDao<Dao.Policy>().Update(policy);
            });
        }

        /// <summary>Deletes the policy with its events, their actions, and its settings on targets.</summary>
        public void DeletePolicy(Policy policy)
        {
            Change(t =>
            {
                Policy stored = ReadPolicy(t, policy.Identifier);
                foreach (PolicySetting setting in t.GetDao<Dao.PolicySetting>().Enumerate(stored).ToList())
                {
                    DeletePolicySetting(t, setting);
                }
                t.GetDao<Dao.Policy>().Delete(stored.Identifier);
            });
        }

        public Dictionary<PolicySetting, PolicyActionOrder[]> GetPolicyActionOrder(Guid policyIdentifier)
        {
            return Policies.EnumerateOrder(Read(t => ReadPolicy(t, policyIdentifier)));
        }

        /// <summary>Adds the event setting with its actions to the policy.</summary>
        public void AddPolicyOrder(Guid policyIdentifier, PolicySetting policySetting, PolicyActionOrder[] orders)
        {
            Change(t =>
            {
                policySetting.PolicyId = ReadPolicy(t, policyIdentifier).Identifier;
                policySetting.Identifier = Guid.Empty;
                t.GetDao<Dao.PolicySetting>().Create(policySetting);
            });
            Policies.UpdateOrder(policySetting, orders ?? new PolicyActionOrder[0]);
        }

        public void UpdatePolicyOrder(PolicySetting policySetting, PolicyActionOrder[] orders)
        {
            Read(t =>
            {
                if (t.GetDao<Dao.PolicySetting>().Read(policySetting.Identifier) == null)
                {
                    throw NotFound("Policy event", policySetting.Identifier);
                }
                return policySetting;
            });
            Policies.UpdateOrder(policySetting, orders ?? new PolicyActionOrder[0]);
        }

        /// <summary>Deletes the event settings with their actions.</summary>
        public void DeletePolicyOrder(Guid[] resourceEventIdentifierList)
        {
            Change(t =>
            {
                foreach (Guid id in resourceEventIdentifierList ?? new Guid[0])
                {
                    PolicySetting setting = t.GetDao<Dao.PolicySetting>().Read(id);
                    if (setting == null)
                    {
                        throw NotFound("Policy event", id);
                    }
                    DeletePolicySetting(t, setting);
                }
            });
        }

        public PolicyCollection EnumeratePolicyOfGroup(Guid groupIdentifier)
        {
            PolicyCollection policies = new PolicyCollection();
            policies.AddRange(Read(t => t.GetDao<Dao.Policy>().EnumerateAssigned(ReadGroup(t, groupIdentifier).Identifier).ToList()));
            return policies;
        }

        public PolicyCollection EnumeratePolicyOfTarget(Guid targetId, ElementType type)
        {
            PolicyCollection policies = new PolicyCollection();
            policies.AddRange(Read(t => t.GetDao<Dao.Policy>().EnumerateAssigned(targetId).ToList()));
            return policies;
        }

        /// <summary>Writes the group and sets on it exactly the policies named (none when the list is empty).</summary>
        public void UpdateServerGroupAndPolicies(ServerGroupPolicyDetail serverGroupPolicyDetail)
        {
            ServerGroup group = serverGroupPolicyDetail.ServerGroup;
            UpdateGroup(group, false);
            Change(t =>
            {
                List<Policy> policies = new List<Policy>();
                foreach (string name in serverGroupPolicyDetail.PolicyNameList ?? new string[0])
                {
                    Policy policy = t.GetDao<Dao.Policy>().Read(name);
                    if (policy == null)
                    {
                        throw NotFound("Policy", name);
                    }
                    policies.Add(policy);
                }
                using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("DELETE FROM TBL_PolicyRelation WHERE TargetId = @Target", t.Connection, t.DbTransaction))
                {
                    command.Parameters.AddWithValue("@Target", group.Identifier);
                    command.ExecuteNonQuery();
                }
                policies.ForEach(p => t.GetDao<Dao.Policy>().Assign(p, group.Identifier));
            });
        }

        /// <summary>The action templates (the actions no event setting orders).</summary>
        public PolicyActionOrder[] EnumeratePolicyActionOrder()
        {
            return Policies.EnumerateTemplateOrder();
        }

        /// <summary>Writes the action and its parameters.</summary>
        public void UpdatePolicyAction(PolicyActionOrder order)
        {
            Read(t =>
            {
                if (t.GetDao<Dao.PolicyAction>().Read(order.PolicyAction.Identifier) == null)
                {
                    throw NotFound("Policy action", order.PolicyAction.Identifier);
                }
                return order;
            });
            Policies.UpdateTemplateOrder(order);
        }

        /// <summary>The standard policies: the policy templates of the configuration folder (policy\template\&lt;name&gt;.xml).</summary>
        public string[] GetStandardPolicyNames()
        {
            DirectoryInfo folder = new DirectoryInfo(Path.Combine(Path.Combine(ZenvoNor.Utility.GetConfDirectoryPath(), "policy"), "template"));
            return folder.Exists ? folder.GetFiles("*.xml").Select(f => Path.GetFileNameWithoutExtension(f.Name)).OrderBy(n => n).ToArray() : new string[0];
        }

        /// <summary>Writes the named policies, each with its events and their actions, to the file.</summary>
        public void ExportPolicyToXml(string[] policyNames, string exportFileName)
        {
            List<KeyValuePair<Policy, KeyValuePair<PolicySetting, PolicyActionOrder[]>[]>> export = new List<KeyValuePair<Policy, KeyValuePair<PolicySetting, PolicyActionOrder[]>[]>>();
            foreach (string name in policyNames ?? new string[0])
            {
                Policy policy = Policies.GetPolicy(name);
                if (policy == null)
                {
                    throw NotFound("Policy", name);
                }
                export.Add(new KeyValuePair<Policy, KeyValuePair<PolicySetting, PolicyActionOrder[]>[]>(policy, Policies.EnumerateOrder(policy).ToArray()));
            }
            File.WriteAllText(exportFileName, ToXml(export));
        }

        /// <summary>Creates the policies of the file with their events and actions; a name in use refuses the whole file.</summary>
        public void ImportPolicyFromXml(string importFileName)
        {
            List<KeyValuePair<Policy, KeyValuePair<PolicySetting, PolicyActionOrder[]>[]>> import;
            try
            {
                import = FromXml<List<KeyValuePair<Policy, KeyValuePair<PolicySetting, PolicyActionOrder[]>[]>>>(File.ReadAllText(importFileName));
            }
            catch (Exception e)
            {
                if (e is IOException || e is UnauthorizedAccessException || e is System.Runtime.Serialization.SerializationException || e is System.Xml.XmlException)
                {
                    throw PolicyRefused("The policies cannot be read: " + e.Message);
                }
                throw;
            }
            foreach (KeyValuePair<Policy, KeyValuePair<PolicySetting, PolicyActionOrder[]>[]> pair in import)
            {
                if (string.IsNullOrEmpty(pair.Key.Name) || Policies.GetPolicy(pair.Key.Name) != null)
                {
                    throw PolicyRefused("A policy of that name exists already: " + pair.Key.Name);
                }
            }
            foreach (KeyValuePair<Policy, KeyValuePair<PolicySetting, PolicyActionOrder[]>[]> pair in import)
            {
                pair.Key.Identifier = Guid.Empty;
                Policies.Create(pair.Key, NewOrders(pair.Value));
            }
        }
    }
}
