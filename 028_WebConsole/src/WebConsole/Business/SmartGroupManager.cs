/*
 * Smart group operations are single calls to the service client. Copy, create, update and delete
 * send their arguments and return nothing, while the two read methods return a condition or the
 * matching machines. A smart group is always described as a PhysicalGroup paired with a
 * SmartGroupCondition under a parent group id, so create and update send all three together. No
 * state is held between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using System.ServiceModel;
using WebConsole.Web.Util;

namespace WebConsole.Business
{
    /// <summary>
    /// Forwards the smart group operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public class SmartGroupManager : AbstractManager, ISmartGroupManager
    {
        /// <summary>
        /// All ids go out in one request, so copying several groups is a single call. The array is
        /// not checked here for duplicates or for being empty.
        /// </summary>
        public void CopySmartGroup(System.Guid[] smartGroupIds)
        {
            try
            {
                WcfClient.CopySmartGroup(smartGroupIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public void CreateSmartGroup(System.Guid parentGroupId, ZenvoNor.Model.PhysicalGroup smartGroup, ZenvoNor.Model.SmartGroupCondition smartGroupCondition)
        {
            try
            {
                WcfClient.CreateSmartGroup(parentGroupId, smartGroup, smartGroupCondition);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public void DeleteSmartGroup(System.Guid smartGroupId)
        {
            try
            {
                WcfClient.DeleteSmartGroup(smartGroupId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>The managed machines below the physical group (all for Guid.Empty) that meet the condition: those a smart group of it would hold.</summary>
        public ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailBySmartSearchAndManagedStatus(System.Guid parentGroupId, ZenvoNor.Model.SmartGroupCondition smartSearch)
        {
            try
            {
                // This is the only method in the file that adds an argument of its own. Because
                // the status is fixed, a caller previewing a condition never sees machines in any
                // other status, whatever the condition says.
                return WcfClient.EnumerateMachineDetailBySmartSearchAndManagedStatus(parentGroupId, smartSearch, ZenvoNor.ManagedStatus.Managed);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.SmartGroupCondition GetSmartGroupCondition(System.Guid smartGroupId)
        {
            try
            {
                return WcfClient.GetSmartGroupCondition(smartGroupId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes the same three pieces as CreateSmartGroup, so an edit resends the parent, the
        /// group and the condition together rather than a partial change.
        /// </summary>
        public void UpdateSmartGroup(System.Guid parentGroupId, ZenvoNor.Model.PhysicalGroup smartGroup, ZenvoNor.Model.SmartGroupCondition smartGroupCondition)
        {
            try
            {
                WcfClient.UpdateSmartGroup(parentGroupId, smartGroup, smartGroupCondition);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
