/*
 * Exposes policy operations to the web console by forwarding each call, with its arguments
 * unchanged, to the WcfClient inherited from AbstractManager, and returning the service's result
 * as it is. Every method follows one pattern. The service call sits in a try block, and a
 * FaultException from the service is rethrown as an SSCException built from the original fault, so
 * callers deal with one exception type for service faults. No method checks input, caches results
 * or keeps state of its own. Null arrays, empty GUIDs and duplicate entries reach the service
 * untouched, and any required call order is left to the service.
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
    /// <summary>
    /// Declares no fields, so concurrent callers share nothing here beyond the inherited WcfClient.
    /// </summary>
    public class PolicyManager : AbstractManager, IPolicyManager
    {
        public PolicyCollection EnumeratePolicy()
        {
            try
            {
                // The collection the proxy produced goes straight to the caller, with no copy or
                // filtering.
                return WcfClient.EnumeratePolicy();
            }
            catch (FaultException e)
            {
                // Only FaultException is translated. Other channel failures, such as
                // CommunicationException or TimeoutException, propagate without being wrapped.
                throw new SSCException(e);
            }  
        }
        public void UpdatePolicySettingStatus(Guid[] eventIds)
        {
            try
            {
                // An empty or null array is not rejected here; the service decides what either
                // means.
                WcfClient.UpdatePolicySettingStatus(eventIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
        public void CreatePolicy(Policy policy, string templatePolicyName)
        {
            try
            {
                 // The template name travels with the policy; which template applies, or what an
                 // unknown name does, is settled by the service.
                 WcfClient.CreatePolicy(policy,templatePolicyName);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }  
        }
        public Policy QueryPolicy(Guid policyIdentifier)
        {
            try
            {
                // A GUID that matches no policy is not checked here; the result or the fault comes
                // from the service.
                return WcfClient.QueryPolicy(policyIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }   
        }
        public void UpdatePolicy(Policy policy)
        {
            try
            {
                WcfClient.UpdatePolicy(policy);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
        public void DeletePolicy(Policy policy)
        {
            try
            {
                WcfClient.DeletePolicy(policy);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
       
        public Dictionary<PolicySetting, PolicyActionOrder[]> GetPolicyActionOrder(Guid policyIdentifier)
        {
            try
            {
                 // The dictionary returned by the service pairs each PolicySetting with its
                 // ordered action array and is passed on without change.
                 return WcfClient.GetPolicyActionOrder(policyIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
        public PolicyActionOrder[] EnumeratePolicyActionOrder()
        {
            try
            {
                return WcfClient.EnumeratePolicyActionOrder();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
        public void AddPolicyOrder(Guid policyIdentifier, PolicySetting resourceEvent, PolicyActionOrder[] orders)
        {
            try
            {
                // Both the policy identifier and the setting are sent, so the new orders are tied
                // to that setting under the given policy.
                WcfClient.AddPolicyOrder(policyIdentifier,resourceEvent,orders);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
        public void UpdatePolicyOrder(PolicySetting resourceEvent, PolicyActionOrder[] orders)
        {
            try
            {
                // Unlike AddPolicyOrder, no policy identifier is sent; only the setting and its
                // orders reach the service.
                WcfClient.UpdatePolicyOrder(resourceEvent, orders);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
        public void DeletePolicyOrder(Guid[] resourceEventIdentifierList)
        {
            try
            {
                // The identifiers of the settings whose orders are removed are sent as one batch
                // in a single call.
                WcfClient.DeletePolicyOrder(resourceEventIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
        public EventInfo[] EnumerateEventInfoList()
        {
             try
            {
                return WcfClient.EnumerateEventInfoList();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
        public PolicySetting GetCompoundEvents(PolicySetting policyset, string description, EventInfo[] eventlist_a, EventInfo[] eventeist_b, PolicyEventCompositType compositType, int waittime,int happenedCount)
        {
            try
            {
                // All seven arguments keep their declared positions, so eventlist_a reaches the
                // service ahead of eventeist_b; swapping them at the call site swaps what the
                // service receives. The waittime and happenedCount values are sent as given, with
                // no range check.
                return WcfClient.GetCompoundEvents(policyset, description, eventlist_a, eventeist_b, compositType, waittime, happenedCount);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
        public CompoundEventsInfo ConvertCompoundEvents(PolicySetting policyset)
        {
            try
            {
                // This call and ConvertCompoundEventsInfo take the same input but go to two
                // different service operations; any difference in their results comes from the
                // service.
                return WcfClient.ConvertCompoundEvents(policyset);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
        public CompoundEventsInfo ConvertCompoundEventsInfo(PolicySetting policyset)
        {
            try
            {
                return WcfClient.ConvertCompoundEventsInfo(policyset);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public void CopyDefaultPolicyTemplate(string policyName)
        {
            try
            {
                // Only a name is sent, so the service must resolve both the default template and
                // the new policy from it.
                WcfClient.CopyDefaultPolicyTemplate(policyName);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
        public void CopyPolicy(string policyName)
        {
            try
            {
                 WcfClient.CopyPolicy(policyName);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public void UpdatePolicyAction(PolicyActionOrder order)
        {
            try
            {
                 WcfClient.UpdatePolicyAction(order);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string[] GetStandardPolicyNames()
        {
            try
            {
                return WcfClient.GetStandardPolicyNames();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public PolicyCollection EnumeratePolicyOfTarget(Guid TargetId, ElementType type)
        {
            try
            {
                // The target is identified by its GUID together with its ElementType, and both go
                // to the service unchanged.
                return WcfClient.EnumeratePolicyOfTarget(TargetId,type);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
