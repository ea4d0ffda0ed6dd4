/*
 * Each public method makes one WcfClient call of the same name, passes its arguments unchanged and
 * returns that call's result, if it has one. Callers therefore get the service's own
 * ManagementServerInformation objects. The class keeps no fields, so the four operations are
 * independent and need no order. Only FaultException is caught, and it is handed to the
 * SSCException constructor.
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
    /// Forwards the management server operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public class ManagementServerManager : AbstractManager, IManagementServerManager
    {
        public void CollectManagementServerInformation()
        {
            try
            {
                WcfClient.CollectManagementServerInformation();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The whole name array goes in one call and nothing comes back. A caller learns of failure
        /// only through an exception and gets no result per name.
        /// </summary>
        public void DeleteManagementServer(string[] managementServerNameList)
        {
            try
            {
                WcfClient.DeleteManagementServer(managementServerNameList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.UniversalConnector.ManagementServerInformation[] EnumerateManagementServer()
        {
            try
            {
                return WcfClient.EnumerateManagementServer();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// updatePassword travels beside the information object rather than inside it, so the same
        /// object can be sent with either flag.
        /// </summary>
        public void UpdateManagementServer(ZenvoNor.UniversalConnector.ManagementServerInformation managementServerInformation, bool updatePassword)
        {
            try
            {
                WcfClient.UpdateManagementServer(managementServerInformation, updatePassword);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
