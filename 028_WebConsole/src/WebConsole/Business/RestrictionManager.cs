/*
 * Both methods send their arguments to the service client unchanged and return its reply as
 * received. The class keeps no state of its own, so the two calls do not depend on each other and
 * need no order.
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
    /// Forwards the placement restriction operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public class RestrictionManager : AbstractManager, IRestrictionManager
    {
        public ZenvoNor.Model.ServerDefinition[] EnumerateServerDefinitionByRestrictionGroup(System.Guid groupId)
        {
            try
            {
                return WcfClient.EnumerateServerDefinitionByRestrictionGroup(groupId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The service's result comes back typed only as object, so callers must cast or inspect it
        /// themselves. The members array is forwarded as given, including when it is null or empty.
        /// </summary>
        public object SetRestrictionGroup(System.Guid id, System.Guid parentId, string name, System.Guid[] members)
        {
            try
            {
                return WcfClient.SetRestrictionGroup(id, parentId, name, members);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
