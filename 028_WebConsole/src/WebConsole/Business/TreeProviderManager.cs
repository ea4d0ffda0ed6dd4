/*
 * Wraps the service's navigation-tree reads for the web console. Each method calls the inherited
 * WcfClient once, passing its arguments unchanged, and returns the array the service sends back,
 * with no caching, filtering or null handling here. Node items come per view type in three ways:
 * the top level, all of them, or the children of one target. The software and custom-object trees
 * come back as SSCNode arrays instead. No method depends on another, so they can be called in any
 * order.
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
    /// Forwards the tree node operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public class TreeProviderManager : AbstractManager, ITreeProviderManager
    {
        /// <summary>
        /// Returns the children of one target Guid within a view type. Whatever the service
        /// returns, null included, reaches the caller unchanged.
        /// </summary>
        public ZenvoNor.DataAccess.TreeNodeItem[] EnumerateChildTreeNodeItem(ZenvoNor.DataAccess.ViewType viewType, System.Guid targetIdentifier)
        {
            try
            {
                return WcfClient.EnumerateChildTreeNodeItem(viewType, targetIdentifier);
            }
            catch (FaultException e)
            {
                // A typed FaultException<T> derives from FaultException, so it is caught here too.
                // A timeout or communication error without a fault is not caught and reaches the
                // caller as its original type.
                throw new SSCException(e);
            }
        }

        public ZenvoNor.UniversalConnector.SSCNode[] EnumerateCustomObjectTreeNode()
        {
            try
            {
                return WcfClient.EnumerateCustomObjectTreeNode();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.UniversalConnector.SSCNode[] EnumerateSoftwareTreeNode()
        {
            try
            {
                return WcfClient.EnumerateSoftwareTreeNode();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.DataAccess.TreeNodeItem[] EnumerateTreeNodeItemAll(ZenvoNor.DataAccess.ViewType viewType)
        {
            try
            {
                return WcfClient.EnumerateTreeNodeItemAll(viewType);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.DataAccess.TreeNodeItem[] EnumerateTreeNodeItemTop(ZenvoNor.DataAccess.ViewType viewType)
        {
            try
            {
                return WcfClient.EnumerateTreeNodeItemTop(viewType);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
