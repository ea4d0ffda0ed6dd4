using System;
using System.Collections.Generic;
using System.ServiceModel;
using log4net;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using WebConsole.Web.Util;
using CustomObject = ZenvoNor.Model.CustomObject;

namespace WebConsole.Business
{
    /// <summary>CustomObjectManager manager class of custom object use cases.</summary>
    public class CustomObjectManager :
        AbstractManager, ICustomObjectManager
    {
        /// <summary>
        /// Enumerate custom object.
        /// </summary>
        public IEnumerable<CustomObject> EnumerateCustomObject()
        {
            try
            {
                return WcfClient.EnumerateCustomObject();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Queries the custom object detail.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public CustomObjectDetail QueryCustomObjectDetail(Guid id)
        {
            try
            {
                return WcfClient.QueryCustomObjectDetail(id);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Queries the custom object node detail.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public CustomObjectNodeDetail QueryCustomObjectNodeDetail(Guid id)
        {
            try
            {
                return WcfClient.QueryCustomObjectNodeDetail(id);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Resets the object hardware status.
        /// </summary>
        /// <param name="targetIds">The target ids.</param>
        public string ResetObjectHardwareStatus(Guid[] targetIds, ElementType type)
        {
            try
            {
                return WcfClient.ResetObjectHardwareStatus(targetIds, type);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
