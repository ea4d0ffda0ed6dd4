/*
 * Passes each hypervisor-manager call straight to WcfClient, which this class uses without
 * declaring, and returns the service's result untouched. All eight methods share one try/catch
 * shape. A new method has to repeat that shape to keep the same exception contract for callers.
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
    /// Forwards the hypervisor manager (linked manager) operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public class LinkManagerManager : AbstractManager, ILinkManagerManager
    {
        public string CollectAll()
        {
            try
            {
                return WcfClient.CollectAll();
            }
            catch (FaultException e)
            {
                // e is handed to the SSCException constructor; a TimeoutException, or a
                // CommunicationException that is not a FaultException, is not caught here.
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The id list goes to the service as given; nothing here checks for null, empty or
        /// repeated ids.
        /// </summary>
        public string CollectManager(System.Guid[] managerIdentifierList)
        {
            try
            {
                return WcfClient.CollectManager(managerIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes the manager object and its identifier as separate arguments.
        /// </summary>
        public string CreateManager(ZenvoNor.Model.Manager manager, System.Guid managerIdentifier)
        {
            try
            {
                return WcfClient.CreateManager(manager, managerIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns the service's string for the delete rather than void.
        /// </summary>
        public string DeleteManager(System.Guid managerIdentifier)
        {
            try
            {
                return WcfClient.DeleteManager(managerIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns an array, unlike EnumerateManager and EnumerateManagerByType, which return a
        /// ManagerCollection.
        /// </summary>
        public ZenvoNor.Model.Manager[] EnumerateFailureManager()
        {
            try
            {
                return WcfClient.EnumerateFailureManager();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.ManagerCollection EnumerateManager()
        {
            try
            {
                return WcfClient.EnumerateManager();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Filtering by ManagerType happens on the service side.
        /// </summary>
        public ZenvoNor.Model.ManagerCollection EnumerateManagerByType(ZenvoNor.ManagerType managerType)
        {
            try
            {
                return WcfClient.EnumerateManagerByType(managerType);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.Manager QueryManager(System.Guid managerIdentifier)
        {
            try
            {
                return WcfClient.QueryManager(managerIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
