using System;
using System.Collections;
using System.Collections.Generic;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>The machine lists of the resource view with their tag clouds: every managed machine, a rack's or user group's machines, a smart group's.</summary>
    public static partial class TagCloudUtility
    {
        /// <summary>The machines of the node; the answer gets the cloud of their tags (none selected).</summary>
        public static List<MachineDetail> GetMachineList(Guid id, Hashtable serializerData, NodeType nodeType)
        {
            nodeType = ResolveNodeType(id, nodeType);
            serializerData[TAGCLOUD_ID] = CreateTagCloud(GetMachineTagCloudCluster(id, nodeType), new string[0]);
            return EnumerateMachines(id, nodeType);
        }

        /// <summary>The type of the physical group of the id.</summary>
        public static PhysicalGroupType GetPhysicalGroupType(Guid id)
        {
            IPhysicalGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IPhysicalGroupManager).Name) as IPhysicalGroupManager;
            return groupManager.QueryResource(id).Type;
        }

        /// <summary>A physical group's node told by its type (a smart group, else a rack or user group); other kinds as given.</summary>
        private static NodeType ResolveNodeType(Guid id, NodeType nodeType)
        {
            if (nodeType != NodeType.unKnow)
            {
                return nodeType;
            }
            return GetPhysicalGroupType(id) == PhysicalGroupType.SmartGroup ? NodeType.resourceSmartGroup : NodeType.resourceGroupNode;
        }

        private static TagCloudCluster GetMachineTagCloudCluster(Guid id, NodeType nodeType)
        {
            IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            switch (nodeType)
            {
                case NodeType.resourceGroupNode:
                    return machineManager.GetTagCloudClusterByPhysicalGroupId(id);
                case NodeType.resourceSmartGroup:
                    return machineManager.GetTagCloudClusterBySmartGroupIdAndManagedStatus(id, ManagedStatus.Managed);
                default:
                    return machineManager.GetTagCloudClusterByManagedStatus(ManagedStatus.Managed);
            }
        }

        private static List<MachineDetail> EnumerateMachines(Guid id, NodeType nodeType)
        {
            IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            switch (nodeType)
            {
                case NodeType.resourceGroupNode:
                    return new List<MachineDetail>(machineManager.EnumerateMachineDetailByPhysicalGroupId(id));
                case NodeType.resourceSmartGroup:
                    return new List<MachineDetail>(machineManager.EnumerateMachineDetailBySmartGroupIdAndManagedStatus(id, ManagedStatus.Managed));
                default:
                    return new List<MachineDetail>(machineManager.EnumerateMachineDetailByManagedStatus(ManagedStatus.Managed));
            }
        }
    }
}
