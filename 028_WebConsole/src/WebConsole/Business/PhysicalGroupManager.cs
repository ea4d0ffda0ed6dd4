/*
 * Each method passes its arguments unchanged to the WcfClient call of the same name and returns
 * that call's result, if any. Physical groups are therefore created, read, updated and deleted by
 * the service, not here. No state is kept between calls, so they may come in any order.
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
    /// Forwards the physical group (rack) and resource operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public class PhysicalGroupManager : AbstractManager, IPhysicalGroupManager
    {
        /// <summary>
        /// Takes the group object plus a manager identifier and a group identifier as separate
        /// arguments. UpdateResource takes the same three in the same order, so the two are called
        /// alike.
        /// </summary>
        public void CreateResource(ZenvoNor.Model.PhysicalGroup physicalGroup, System.Guid managerIdentifier, System.Guid physicalGroupIdentifier)
        {
            try
            {
                WcfClient.CreateResource(physicalGroup, managerIdentifier, physicalGroupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Deletes one group by identifier and returns nothing; only an exception signals failure.
        /// </summary>
        public void DeleteResource(System.Guid physicalGroupIdentifier)
        {
            try
            {
                WcfClient.DeleteResource(physicalGroupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Keyed by a machine identifier rather than a group identifier, and returns a collection
        /// instead of a single group.
        /// </summary>
        public ZenvoNor.Model.PhysicalGroupCollection EnumerateResourceByMachineId(System.Guid machineIdentifier)
        {
            try
            {
                return WcfClient.EnumerateResourceByMachineId(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns the group the service reports as the parent of the given one, passed back
        /// unchanged.
        /// </summary>
        public ZenvoNor.Model.PhysicalGroup GetParentResourceByPhysicalGroupId(System.Guid physicalGroupIdentifier)
        {
            try
            {
                return WcfClient.GetParentResourceByPhysicalGroupId(physicalGroupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.PhysicalGroup QueryResource(System.Guid physicalGroupIdentifier)
        {
            try
            {
                return WcfClient.QueryResource(physicalGroupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public void UpdateResource(ZenvoNor.Model.PhysicalGroup physicalGroup, System.Guid managerIdentifier, System.Guid physicalGroupIdentifier)
        {
            try
            {
                WcfClient.UpdateResource(physicalGroup, managerIdentifier, physicalGroupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
