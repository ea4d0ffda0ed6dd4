using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Cmdb = ZenvoNor.ConfigurationManagement.Cmdb;
using DaoModel = ZenvoNor.ConfigurationManagement;
using Model = ZenvoNor.Model;

namespace ZenvoNor.DataAccess
{
    /// <summary>
    /// The policies of the configuration database: a policy is set on managers, groups and custom
    /// objects; each of its settings names an event (ProviderId and EventId) or, with no EventId, a
    /// compound event (in the setting's extended parameters, see CheckCompositEvent), and orders
    /// actions with their parameters. Actions that no setting orders are the action templates.
    /// </summary>
    public class Policy : DataAccessBase<Model.Policy, Model.PolicyCollection>
    {
        /// <summary>Extended parameter keys of a compound event setting.</summary>
        public const string CompositTypeKey = "CompositType";
        public const string ResourceEventsKey = "ResourceEvents";
        public const string CompoundEventsKey = "CompoundEvents";
        public const string HappenedCountKey = "HappenedCount";
        public const string WaitTimeKey = "WaitTime";

        /// <summary>
        /// Which object a String-type parameter of an action stands for (its Parameter names the member).
        /// </summary>
        public enum PolicyParametersTypeString
        {
            String,
            Machine,
            TargetOfMachine,
            ServerDefinition,
            GroupOfMachine,
            Group,
            ParentGroup,
            Manager,
            EventInformation
        }

        /// <summary>
        /// A compound event setting as the analysis reads it: the events looked for in the history,
        /// how they combine, how many must have happened, and how long (seconds) to wait for them.
        /// </summary>
        public class CompoundEventsInfo
        {
            public List<Model.PolicySetting> compoundEvents = new List<Model.PolicySetting>();
            public PolicyEventCompositType compositType = PolicyEventCompositType.None;
            public int happenedCount;
            public int waitTime;
        }

        public static new IEnumerable<Model.Policy> Enumerate()
        {
            return DataAccessBase<Model.Policy, Model.PolicyCollection>.Enumerate();
        }

        /// <summary>The (first) policy set on the manager, or null.</summary>
        public static Model.Policy GetPolicy(Model.Manager manager)
        {
            return Invoke(transaction => transaction.GetDao<DaoModel.Dao.Policy>().EnumerateAssigned(manager.Identifier).FirstOrDefault());
        }

        /// <summary>The policy of the name, or null.</summary>
        public static Model.Policy GetPolicy(string name)
        {
            return Invoke(transaction => transaction.GetDao<DaoModel.Dao.Policy>().Read(name));
        }

        /// <summary>The policies set on the group.</summary>
        public static List<Model.Policy> GetPolicyList(Model.ServerGroup group)
        {
            return Invoke(transaction => transaction.GetDao<DaoModel.Dao.Policy>().EnumerateAssigned(group.Identifier).ToList());
        }

        /// <summary>The policy's settings, each with its actions in their order.</summary>
        public static Dictionary<Model.PolicySetting, PolicyActionOrder[]> EnumerateOrder(Model.Policy policy)
        {
            return Invoke(transaction =>
            {
                var orders = new Dictionary<Model.PolicySetting, PolicyActionOrder[]>();
                foreach (Model.PolicySetting setting in transaction.GetDao<DaoModel.Dao.PolicySetting>().Enumerate(policy))
                {
                    orders.Add(setting, ReadOrders(transaction, transaction.GetDao<DaoModel.Dao.PolicyAction>().Enumerate(setting)));
                }
                return orders;
            });
        }

        /// <summary>Creates the policy with its settings and their actions.</summary>
        public static void Create(Model.Policy policy, Dictionary<Model.PolicySetting, PolicyActionOrder[]> orders)
        {
            Invoke(transaction =>
            {
                transaction.GetDao<DaoModel.Dao.Policy>().Create(policy);
                foreach (KeyValuePair<Model.PolicySetting, PolicyActionOrder[]> pair in orders)
                {
                    pair.Key.PolicyId = policy.Identifier;
                    transaction.GetDao<DaoModel.Dao.PolicySetting>().Create(pair.Key);
                    foreach (PolicyActionOrder order in pair.Value)
                    {
                        WriteOrder(transaction, order);
                        transaction.GetDao<DaoModel.Dao.PolicyAction>().Connect(pair.Key, new[] { order.PolicyAction });
                    }
                }
                transaction.Commit();
                return policy;
            });
        }

        /// <summary>Sets the policy on the target (a manager, group or custom object).</summary>
        public static void Assign(Model.Policy policy, Guid targetId)
        {
            Invoke(transaction =>
            {
                transaction.GetDao<DaoModel.Dao.Policy>().Assign(policy, targetId);
                transaction.Commit();
                return policy;
            });
        }

        /// <summary>Writes the setting and its actions as given (an action not stored yet is added to the setting).</summary>
        public static void UpdateOrder(Model.PolicySetting setting, PolicyActionOrder[] orders)
        {
            Invoke(transaction =>
            {
                transaction.GetDao<DaoModel.Dao.PolicySetting>().Update(setting);
                foreach (PolicyActionOrder order in orders)
                {
                    WriteOrder(transaction, order);
                    transaction.GetDao<DaoModel.Dao.PolicyAction>().Connect(setting, new[] { order.PolicyAction });
                }
                transaction.Commit();
                return setting;
            });
        }

        public static PolicyActionOrder[] EnumerateTemplateOrder()
        {
            return Invoke(transaction => ReadOrders(transaction, transaction.GetDao<DaoModel.Dao.PolicyAction>().EnumerateTemplate()));
        }

        /// <summary>Whether no other action template has the action's description.</summary>
        public static bool IsUnique(Model.PolicyAction action)
        {
            return Invoke(transaction => !transaction.GetDao<DaoModel.Dao.PolicyAction>().EnumerateTemplate()
                .Any(t => t.Identifier != action.Identifier && t.Description == action.Description));
        }

        public static void CreateTemplateOrder(PolicyActionOrder order)
        {
            UpdateTemplateOrder(order);
        }

        public static void UpdateTemplateOrder(PolicyActionOrder order)
        {
            Invoke(transaction =>
            {
                WriteOrder(transaction, order);
                transaction.Commit();
                return order;
            });
        }

        public static void DeleteTemplateOrder(PolicyActionOrder order)
        {
            Invoke(transaction =>
            {
                var parameters = transaction.GetDao<DaoModel.Dao.PolicyParameters>();
                foreach (Model.PolicyParameters parameter in parameters.Enumerate(order.PolicyAction).ToList())
                {
                    parameters.Delete(parameter.Identifier);
                }
                transaction.GetDao<DaoModel.Dao.PolicyAction>().Delete(order.PolicyAction.Identifier);
                transaction.Commit();
                return order;
            });
        }

        /// <summary>
        /// The compound event of a setting (its extended parameters: CompositType None/And/Or,
        /// ResourceEvents and CompoundEvents as "ProviderId|EventId" joined by ";", HappenedCount,
        /// WaitTime in seconds) when the event is one of those that start it; else one with no
        /// compound events.
        /// </summary>
        public static CompoundEventsInfo CheckCompositEvent(Model.PolicySetting resourceEvent, Dictionary<string, string> extendedParameters)
        {
            CompoundEventsInfo info = new CompoundEventsInfo();
            string type;
            if (extendedParameters == null || !extendedParameters.TryGetValue(CompositTypeKey, out type)) { return info; }
            if (!ParseEvents(extendedParameters, ResourceEventsKey).Any(e => e.ProviderId == resourceEvent.ProviderId && e.EventId == resourceEvent.EventId))
            {
                return info;
            }
            info.compositType = (PolicyEventCompositType)Enum.Parse(typeof(PolicyEventCompositType), type, true);
            info.compoundEvents = ParseEvents(extendedParameters, CompoundEventsKey);
            info.happenedCount = ParseInt(extendedParameters, HappenedCountKey);
            info.waitTime = ParseInt(extendedParameters, WaitTimeKey);
            return info;
        }

        private static List<Model.PolicySetting> ParseEvents(Dictionary<string, string> extendedParameters, string key)
        {
            string text;
            List<Model.PolicySetting> events = new List<Model.PolicySetting>();
            if (!extendedParameters.TryGetValue(key, out text) || string.IsNullOrEmpty(text)) { return events; }
            foreach (string item in text.Split(';'))
            {
                string[] pair = item.Split(new[] { '|' }, 2);
                events.Add(new Model.PolicySetting() { ProviderId = pair[0], EventId = pair.Length > 1 ? pair[1] : null });
            }
            return events;
        }

        private static int ParseInt(Dictionary<string, string> extendedParameters, string key)
        {
            string text;
            return extendedParameters.TryGetValue(key, out text) ? Convert.ToInt32(text, CultureInfo.InvariantCulture) : 0;
        }

        private static PolicyActionOrder[] ReadOrders(DaoModel.Transaction transaction, IEnumerable<Model.PolicyAction> actions)
        {
            var parameters = transaction.GetDao<DaoModel.Dao.PolicyParameters>();
            return actions.OrderBy(a => a.ActionIndex).Select(a => new PolicyActionOrder()
            {
                PolicyAction = a,
                Parameters = new Model.PolicyParametersCollection(parameters.Enumerate(a).OrderBy(p => p.ParameterIndex).ThenBy(p => p.SubIndex))
            }).ToArray();
        }

        /// <summary>Creates or updates the action and its parameters.</summary>
        private static void WriteOrder(DaoModel.Transaction transaction, PolicyActionOrder order)
        {
            var actions = transaction.GetDao<DaoModel.Dao.PolicyAction>();
            if (order.PolicyAction.Identifier == Guid.Empty || actions.Read(order.PolicyAction.Identifier) == null) { actions.Create(order.PolicyAction); }
            else { actions.Update(order.PolicyAction); }
            var parameters = transaction.GetDao<DaoModel.Dao.PolicyParameters>();
            foreach (Model.PolicyParameters parameter in order.Parameters)
            {
                if (parameter.Identifier == Guid.Empty || parameters.Read(parameter.Identifier) == null) { parameters.Create(parameter); }
                else { parameters.Update(parameter); }
            }
            parameters.Connect(order.PolicyAction, order.Parameters);
        }

        private static T Invoke<T>(Func<DaoModel.Transaction, T> work)
        {
            return (T)TryInvoke(ModifyCommand(delegate()
            {
                using (DaoModel.Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    return work(transaction);
                }
            }));
        }
    }
}
