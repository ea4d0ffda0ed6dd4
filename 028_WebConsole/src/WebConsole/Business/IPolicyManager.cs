/*
 * Declares the policy contract: policies, their settings with ordered actions, compound events
 * built from event lists, and copies from templates or existing policies. Settings map to arrays
 * of PolicyActionOrder, and these arrays are read, added, updated and deleted as a unit.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.DataAccess;
using System.ServiceModel;
using WebConsole.Web.Util;
using ZenvoNor.Model;
using ZenvoNor.CloudDataAccess.DataAccess;
using ZenvoNor;
using ZenvoNor.UniversalConnector;
using Policy = ZenvoNor.Model.Policy;

namespace WebConsole.Business
{
    /// <summary>The operations of PolicyManager that the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface IPolicyManager
    {
        PolicyCollection EnumeratePolicy();
        void UpdatePolicySettingStatus(Guid[] eventIds);
        void CreatePolicy(Policy policy, string templatePolicyName);
        Policy QueryPolicy(Guid policyIdentifier);
        void UpdatePolicy(Policy policy);
        /// <summary>
        /// Takes the whole Policy, while QueryPolicy takes only its id.
        /// </summary>
        void DeletePolicy(Policy policy);
        Dictionary<PolicySetting, PolicyActionOrder[]> GetPolicyActionOrder(Guid policyIdentifier);
        PolicyActionOrder[] EnumeratePolicyActionOrder();
        /// <summary>
        /// AddPolicyOrder needs the owning policy id. UpdatePolicyOrder does not take one and
        /// receives only the setting and its orders.
        /// </summary>
        void AddPolicyOrder(Guid policyIdentifier, PolicySetting resourceEvent, PolicyActionOrder[] orders);
        void UpdatePolicyOrder(PolicySetting resourceEvent, PolicyActionOrder[] orders);
        void DeletePolicyOrder(Guid[] resourceEventIdentifierList);
        EventInfo[] EnumerateEventInfoList();
        /// <summary>
        /// Builds a compound event for policyset from two EventInfo lists, the way they combine, a
        /// wait time and an occurrence count.
        /// </summary>
        PolicySetting GetCompoundEvents(PolicySetting policyset, string description, EventInfo[] eventlist_a, EventInfo[] eventeist_b, PolicyEventCompositType compositType, int waittime,int happenedCount);
        CompoundEventsInfo ConvertCompoundEvents(PolicySetting policyset);
        /// <summary>
        /// Shares its signature and return type with ConvertCompoundEvents, so only the name
        /// decides which one is called.
        /// </summary>
        CompoundEventsInfo ConvertCompoundEventsInfo(PolicySetting policyset);
        void CopyDefaultPolicyTemplate(string policyName);
        void CopyPolicy(string policyName);
        void UpdatePolicyAction(PolicyActionOrder order);
        string[] GetStandardPolicyNames();
        PolicyCollection EnumeratePolicyOfTarget(Guid TargetId, ElementType type);
    }
}
