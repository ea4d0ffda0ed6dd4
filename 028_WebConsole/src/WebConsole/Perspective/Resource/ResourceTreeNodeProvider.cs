/*
 * Builds the resource view tree. The root holds group nodes for machines, storage, network
 * devices, custom objects when any exist, software, and profiles with three fixed child nodes.
 * Each group takes its id from TreeNodeIdUtility and its label from the Messages resources. The
 * inherited CreateTreeByTreeNode fills the machine, storage, network, custom object and software
 * groups with their contents. NodeFilter runs last on the finished root, so hiding applies to
 * every node, including the filled subtrees.
 */
using ZenvoNor.DataAccess;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Business;
using ZenvoNor.UniversalConnector;
using WebConsole.Web.Util;
using WebConsole.Business.AssetManagement;

namespace WebConsole.Perspective.Resource
{
    #region ResourceTreeNodeProvider
    
    public class ResourceTreeNodeProvider : WebConsole.Perspective.Common.SSCTreeNodeProvider
    {
        #region ITreeNodeProvider Members

        public override SSCTree CreateTree()
        {
            //Create Root TreeNode
            SSCTreeNode treeNode = NodeMaker.CreateTreeNode(ViewType.ResourceView, "Root");
            // Ids come from TreeNodeIdUtility for fixed numbers, so each group keeps the same id
            // every time the tree is built.
            treeNode.id = TreeNodeIdUtility.GetNodeIdByType(0);
            treeNode.text = Resources.Messages.TreeNode_Resource_Root;

            //Create Maching TreeNode
            SSCTreeNode machineTopNode = NodeMaker.CreateTreeNode(ViewType.ResourceView, "Machines");
            machineTopNode.id = TreeNodeIdUtility.GetNodeIdByType(1);
            machineTopNode.text = Resources.Messages.TreeNode_Resource_Machine;
            // Groups are attached to the root in this order: machines, storage, network devices,
            // custom objects, software, profiles.
            treeNode.Add(machineTopNode);
            CreateTreeByTreeNode(ViewType.ResourceView, NodeType.MachineGroupTop, machineTopNode);

            //Create Storage TreeNode
            SSCTreeNode storageTopNode = NodeMaker.CreateTreeNode(ViewType.ResourceView, "Storage");
            storageTopNode.id = TreeNodeIdUtility.GetNodeIdByType(2);
            storageTopNode.text = Resources.Messages.TreeNode_Resource_Storage;
            treeNode.Add(storageTopNode);
            CreateTreeByTreeNode(ViewType.ResourceView, NodeType.StorageGroupTop, storageTopNode);

            //Create NetworkDevice TreeNode
            SSCTreeNode networkDeviceTopNode = NodeMaker.CreateTreeNode(ViewType.ResourceView, "NetworkDevice");
            networkDeviceTopNode.id = TreeNodeIdUtility.GetNodeIdByType(9);
            networkDeviceTopNode.text = Resources.Messages.TreeNode_Resource_NetworkDevice;
            treeNode.Add(networkDeviceTopNode);
            CreateTreeByTreeNode(ViewType.ResourceView, NodeType.NetworkGroupTop, networkDeviceTopNode);

            //Create CustomObject TreeNode
            ITreeProviderManager treeProviderManager = (WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(ITreeProviderManager).Name) as ITreeProviderManager);
            // This list is only checked for entries; when it is null or empty, no custom object
            // group is added to the root.
            ZenvoNor.UniversalConnector.SSCNode[] objectTypes = treeProviderManager.EnumerateCustomObjectTreeNode();
            if (objectTypes != null && objectTypes.Length > 0)
            {
                SSCTreeNode customObjectTopNode = NodeMaker.CreateTreeNode(ViewType.ResourceView, "CustomObjectGroupTop");
                customObjectTopNode.id = TreeNodeIdUtility.GetNodeIdByType(21);
                customObjectTopNode.text = Resources.Messages.TreeNode_Resource_Device;
                treeNode.Add(customObjectTopNode);
                CreateTreeByTreeNode(ViewType.ResourceView, NodeType.CustomObjectGroupTop, customObjectTopNode);
            }

            // Create Software TreeNode
            SSCTreeNode softwareTopNode = NodeMaker.CreateTreeNode(ViewType.ResourceView, "Software");
            softwareTopNode.id = TreeNodeIdUtility.GetNodeIdByType(5);
            softwareTopNode.text = Resources.Messages.TreeNode_Resource_Software;
            // The software group is attached here but its contents are filled only after the
            // profile nodes are built, just before filtering.
            treeNode.Add(softwareTopNode);

            // Create Profile TreeNode
            SSCTreeNode profileTopNode = NodeMaker.CreateTreeNode(ViewType.ResourceView, "Profile");
            profileTopNode.id = TreeNodeIdUtility.GetNodeIdByType(13);
            profileTopNode.text = Resources.Messages.TreeNode_Resource_Profile;
            treeNode.Add(profileTopNode);

            // Create MachineProfile TreeNode
            SSCTreeNode machineProfileNode = NodeMaker.CreateTreeNode(ViewType.ResourceView, "MachineProfile");
            machineProfileNode.id = TreeNodeIdUtility.GetNodeIdByType(14);
            machineProfileNode.text = Resources.Messages.TreeNode_Resource_MachineProfile;
            // The profile children are fixed nodes; no contents are loaded for them here.
            profileTopNode.Add(machineProfileNode);

            // Create HostProfile TreeNode
            SSCTreeNode hostProfileNode = NodeMaker.CreateTreeNode(ViewType.ResourceView, "HostProfile");
            hostProfileNode.id = TreeNodeIdUtility.GetNodeIdByType(15);
            hostProfileNode.text = Resources.Messages.TreeNode_Resource_HostProfile;
            profileTopNode.Add(hostProfileNode);

            // Create MonitorProfile TreeNode
            SSCTreeNode monitorProfileNode = NodeMaker.CreateTreeNode(ViewType.ResourceView, "MonitorProfile");
            monitorProfileNode.id = TreeNodeIdUtility.GetNodeIdByType(17);
            monitorProfileNode.text = Resources.Messages.TreeNode_Resource_MonitorProfile;
            profileTopNode.Add(monitorProfileNode);

            CreateTreeByTreeNode(ViewType.ResourceView, NodeType.SoftwareGroupTop, softwareTopNode);

            //NodeFilter
            NodeFilter(treeNode);
            return new SSCTree { rootnode = treeNode };
        }

        #endregion
    }
    #endregion
}
