/*
 * Declares the tree node reads: top-level, full and child nodes for a view type, plus separate
 * node lists for custom objects and software.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
namespace WebConsole.Business
{
    /// <summary>The tree node operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface ITreeProviderManager
    {
        /// <summary>
        /// Children are read per view type and target id, so a tree can be expanded one node at a
        /// time.
        /// </summary>
        ZenvoNor.DataAccess.TreeNodeItem[] EnumerateChildTreeNodeItem(ZenvoNor.DataAccess.ViewType viewType, System.Guid targetIdentifier);
        ZenvoNor.UniversalConnector.SSCNode[] EnumerateCustomObjectTreeNode();
        ZenvoNor.UniversalConnector.SSCNode[] EnumerateSoftwareTreeNode();
        ZenvoNor.DataAccess.TreeNodeItem[] EnumerateTreeNodeItemTop(ZenvoNor.DataAccess.ViewType viewType);
        ZenvoNor.DataAccess.TreeNodeItem[] EnumerateTreeNodeItemAll(ZenvoNor.DataAccess.ViewType viewType);
    }
}
