using System;
using System.Collections.Generic;
using System.Web;
using Spring.Context;
using WebConsole.Plugins;
using WebConsole.Business;
using WebConsole.Perspective.Resource;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;

namespace WebConsole.Perspective.Common
{
    /// <summary>
    /// Base of the perspectives' tree providers: nodes come from the node maker (the container's
    /// "NodeMaker", which knows each node's page), and NodeFilter drops what the provider's
    /// filter hides.
    /// </summary>
    public abstract class SSCTreeNodeProvider : ITreeNodeProvider
    {
        private ITreeNodeFilter treeNodeFilter;

        /// <summary>Hides nodes from the tree; none set hides nothing.</summary>
        public ITreeNodeFilter TreeNodeFilter
        {
            get { return treeNodeFilter; }
            set { treeNodeFilter = value; }
        }

        private SSCTreeNodeMaker nodeMaker;

        /// <summary>The maker set here, else the container's "NodeMaker"; outside a request, or without one, a maker with no pages.</summary>
        public SSCTreeNodeMaker NodeMaker
        {
            get
            {
                if (nodeMaker != null)
                {
                    return nodeMaker;
                }
                IApplicationContext context = HttpContext.Current == null ? null : HttpContext.Current.Application["AppContext"] as IApplicationContext;
                SSCTreeNodeMaker maker = null;
                if (context != null)
                {
                    try
                    {
                        maker = context.GetObject("NodeMaker") as SSCTreeNodeMaker;
                    }
                    catch (System.ArgumentException)
                    {
                    }
                }
                return maker ?? new SSCTreeNodeMaker();
            }
            set { nodeMaker = value; }
        }

        public abstract SSCTree CreateTree();

        /// <summary>
        /// Adds under node the management server's nodes of the view that stand under the fixed
        /// node of nodeType (its id from TreeNodeIdUtility), at every depth.
        /// </summary>
        public void CreateTreeByTreeNode(ViewType viewType, NodeType nodeType, SSCTreeNode node)
        {
            ITreeProviderManager manager = SSCUtility.GetManagerByType(typeof(ITreeProviderManager).Name) as ITreeProviderManager;
            // The fixed node's value is its type, the kind of the rows its page lists (SSCTreeUtil.GetListItemResource).
            node.Value = nodeType;
            if (nodeType == NodeType.SoftwareGroupTop)
            {
                // The software groups are the server's nodes (SSCNode), as the software pages read them.
                foreach (ZenvoNor.UniversalConnector.SSCNode group in manager.EnumerateSoftwareTreeNode() ?? new ZenvoNor.UniversalConnector.SSCNode[0])
                {
                    SSCTreeNode child = NodeMaker.CreateTreeNode(viewType, SoftwareGroupKind);
                    child.id = group.Identifier.ToString("N");
                    child.text = group.Name;
                    child.Value = group;
                    node.Add(child);
                }
                return;
            }
            if (nodeType == NodeType.NetworkGroupTop)
            {
                // The switches, firewalls and load balancers nodes (the resource root's rows name them), each listing its devices;
                // a managed network device stands under the node of its type and opens the page of its kind, its value the device;
                // a discovered one (never registered, or released) is left out, as the lists leave it and the Register page lists it.
                SSCTreeNode switches = CreateFixedNode(viewType, "Switches", ResourceTreeNodeType.Switch, Resources.Messages.TreeNode_Resource_Switch, node);
                SSCTreeNode firewalls = CreateFixedNode(viewType, "Firewalls", ResourceTreeNodeType.Firewall, Resources.Messages.TreeNode_Resource_Firewall, node);
                SSCTreeNode loadBalancers = CreateFixedNode(viewType, "LoadBalancers", ResourceTreeNodeType.LB, Resources.Messages.TreeNode_Resource_LoadBalancer, node);
                INetworkDeviceManager devices = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
                foreach (NetworkDevice device in (devices.EnumerateNetworkDevice() ?? new NetworkDeviceCollection()).FindAll(d => d.ManagedStatus == ManagedStatus.Managed))
                {
                    SSCTreeNode child = NodeMaker.CreateTreeNode(viewType, GetNodeKind(device));
                    child.id = device.Identifier.ToString("N");
                    child.text = device.Name;
                    child.title = device.Description;
                    child.Value = device;
                    (device.Type == NetworkDeviceType.Firewall ? firewalls : device.Type == NetworkDeviceType.LoadBalancer ? loadBalancers : switches).Add(child);
                }
                return;
            }
            AddItems(manager, viewType, manager.EnumerateChildTreeNodeItem(viewType, new Guid(TreeNodeIdUtility.GetNodeIdByType(nodeType))), node);
        }

        /// <summary>A fixed node of the kind (its page from NodeUrls) under parent, its id that of its type (TreeNodeIdUtility).</summary>
        private SSCTreeNode CreateFixedNode(ViewType viewType, string kind, ResourceTreeNodeType type, string text, SSCTreeNode parent)
        {
            SSCTreeNode node = NodeMaker.CreateTreeNode(viewType, kind);
            node.id = TreeNodeIdUtility.GetNodeIdByType(type);
            node.text = text;
            parent.Add(node);
            return node;
        }

        /// <summary>
        /// Adds under node the management server's nodes of the view, at every depth: the whole
        /// view in one call, each item under its parent (the top ones under node).
        /// </summary>
        protected void CreateTreeByView(ViewType viewType, SSCTreeNode node)
        {
            ITreeProviderManager manager = SSCUtility.GetManagerByType(typeof(ITreeProviderManager).Name) as ITreeProviderManager;
            Dictionary<Guid, List<TreeNodeItem>> children = new Dictionary<Guid, List<TreeNodeItem>>();
            foreach (TreeNodeItem item in manager.EnumerateTreeNodeItemAll(viewType) ?? new TreeNodeItem[0])
            {
                List<TreeNodeItem> siblings;
                if (!children.TryGetValue(item.ParentId, out siblings))
                {
                    children[item.ParentId] = siblings = new List<TreeNodeItem>();
                }
                siblings.Add(item);
            }
            AddChildren(viewType, children, Guid.Empty, node);
        }

        private void AddChildren(ViewType viewType, Dictionary<Guid, List<TreeNodeItem>> children, Guid parentId, SSCTreeNode node)
        {
            List<TreeNodeItem> items;
            if (!children.TryGetValue(parentId, out items))
            {
                return;
            }
            foreach (TreeNodeItem item in items)
            {
                SSCTreeNode child = CreateItemNode(viewType, item);
                node.Add(child);
                AddChildren(viewType, children, item.Guid, child);
            }
        }

        private SSCTreeNode CreateItemNode(ViewType viewType, TreeNodeItem item)
        {
            SSCTreeNode child = NodeMaker.CreateTreeNode(viewType, GetNodeKind(item));
            child.id = item.Guid.ToString("N");
            child.text = item.Name;
            child.title = item.Description;
            child.Value = item;
            return child;
        }

        private void AddItems(ITreeProviderManager manager, ViewType viewType, TreeNodeItem[] items, SSCTreeNode node)
        {
            foreach (TreeNodeItem item in items ?? new TreeNodeItem[0])
            {
                SSCTreeNode child = CreateItemNode(viewType, item);
                node.Add(child);
                if (item.GroupType != ServerGroupType.Unknown || item.PhysicalGroupType != PhysicalGroupType.Unknown || item.ManagerType != ManagerType.Unknown
                    || (item.MachineType & MachineType.VMServer) != 0)
                {
                    // Another machine or a device holds no node: only groups, managers and VM servers (their VMs) are asked for theirs.
                    AddItems(manager, viewType, manager.EnumerateChildTreeNodeItem(viewType, item.Guid), child);
                }
            }
        }

        /// <summary>The kind of a software group's node (its value an SSCNode).</summary>
        public const string SoftwareGroupKind = "SoftwareGroup";

        /// <summary>
        /// The kind of page an item opens: a disk array (under the storage node), a category, another
        /// group, a physical group, a virtualization manager, a VM server, else a machine.
        /// </summary>
        public static string GetNodeKind(TreeNodeItem item)
        {
            if (item.ParentId == new Guid(TreeNodeIdUtility.GetNodeIdByType(NodeType.StorageGroupTop)))
            {
                return "DiskArray";
            }
            if (item.GroupType == ServerGroupType.Category)
            {
                return "Category";
            }
            if (item.GroupType != ServerGroupType.Unknown)
            {
                return "Group";
            }
            if (item.PhysicalGroupType != 0)
            {
                return "PhysicalGroup";
            }
            if (item.ManagerType != 0)
            {
                return "Manager";
            }
            return (item.MachineType & MachineType.VMServer) != 0 ? "VMServer" : "Machine";
        }

        /// <summary>The kind of page a network device opens: a load balancer's, else a switch's.</summary>
        public static string GetNodeKind(NetworkDevice device)
        {
            return device.Type == NetworkDeviceType.LoadBalancer ? "LoadBalancer" : "Switch";
        }

        /// <summary>Removes from under node every node the filter hides, at any depth.</summary>
        protected void NodeFilter(SSCTreeNode node)
        {
            if (treeNodeFilter == null || node == null || node.children == null)
            {
                return;
            }
            foreach (SSCTreeNode child in new List<object>(ToList(node.children)).ConvertAll(c => (SSCTreeNode)c))
            {
                if (treeNodeFilter.IsFiltered(child))
                {
                    node.Remove(child);
                }
                else
                {
                    NodeFilter(child);
                }
            }
        }

        private static List<object> ToList(System.Collections.IList items)
        {
            List<object> list = new List<object>();
            foreach (object item in items)
            {
                list.Add(item);
            }
            return list;
        }
    }
}
