using System;
using System.Collections.Generic;
using Resources;
using WebConsole.Business;
using WebConsole.Perspective.Resource;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// A machine's states as the pages show them (texts of Resources.Messages, images of
    /// Resources.Images), and the machine tables and trees several pages share.
    /// </summary>
    public static partial class MachineUtility
    {
        /// <summary>
        /// The machine's one summary status, the first that holds of: maintenance on, a job
        /// running or waiting, a job aborted, a hardware error, a warning, not yet managed
        /// (discovered), state unknown; else normal.
        /// </summary>
        public static string GetStringMachineSummaryStatus(Machine machine)
        {
            return Messages.ResourceManager.GetString("Text_MachineStatus_" + GetSummaryStatusKey(machine));
        }

        public static string GetMachineSummaryStatusImg(Machine machine)
        {
            return GetImage("Img_MachineStatus_" + GetSummaryStatusKey(machine));
        }

        /// <summary>Every state of the machine that is not normal, as texts joined by ", "; the summary status when none is.</summary>
        public static string GetMachineSummaryStatusTooltip(Machine machine)
        {
            List<string> states = new List<string>();
            if (machine.MaintenanceStatus == MaintenanceStatus.On)
            {
                states.Add(Messages.Text_MachineStatus_Maintenance);
            }
            if (machine.ExecuteStatus == ExecuteStatus.InProcess || machine.ExecuteStatus == ExecuteStatus.Wait)
            {
                states.Add(Messages.Text_MachineStatus_Inprocess);
            }
            else if (machine.ExecuteStatus == ExecuteStatus.Abort)
            {
                states.Add(Messages.Text_MachineStatus_Abort);
            }
            if (machine.SummaryStatus == SummaryStatus.Error)
            {
                states.Add(Messages.Text_MachineStatus_Error);
            }
            else if (machine.SummaryStatus == SummaryStatus.Warning)
            {
                states.Add(Messages.Text_MachineStatus_Warning);
            }
            return states.Count == 0 ? GetStringMachineSummaryStatus(machine) : string.Join(", ", states.ToArray());
        }

        private static string GetSummaryStatusKey(Machine machine)
        {
            if (machine.MaintenanceStatus == MaintenanceStatus.On)
            {
                return "Maintenance";
            }
            if (machine.ExecuteStatus == ExecuteStatus.InProcess || machine.ExecuteStatus == ExecuteStatus.Wait)
            {
                return "Inprocess";
            }
            if (machine.ExecuteStatus == ExecuteStatus.Abort)
            {
                return "Abort";
            }
            if (machine.SummaryStatus == SummaryStatus.Error)
            {
                return "Error";
            }
            if (machine.SummaryStatus == SummaryStatus.Warning)
            {
                return "Warning";
            }
            if (machine.ManagedStatus == ManagedStatus.Discovered || machine.ManagedStatus == ManagedStatus.DiscoveredOnly)
            {
                return "Discovered";
            }
            if (machine.ManagedStatus == ManagedStatus.Unknown)
            {
                return "Unknown";
            }
            return "Normal";
        }

        /// <summary>On, off or suspended; any other power state is unknown.</summary>
        public static string GetPowerStatusOfMachine(Machine machine)
        {
            return Messages.ResourceManager.GetString("Text_PowerStatus_" + GetPowerStatusKey(machine.PowerStatus));
        }

        public static string GetMachinePowerStatusImg(Machine machine)
        {
            return GetImage("Img_PowerStatus_" + GetPowerStatusKey(machine.PowerStatus));
        }

        private static string GetPowerStatusKey(PowerStatus status)
        {
            switch (status)
            {
                case PowerStatus.On:
                    return "On";
                case PowerStatus.Off:
                    return "Off";
                case PowerStatus.Suspend:
                    return "Suspend";
                default:
                    return "Unknown";
            }
        }

        /// <summary>The managed status's text (Text_ManagedStatus_ and its name), else its name.</summary>
        public static string GetManagedStatusOfMachine(ManagedStatus status)
        {
            return Messages.ResourceManager.GetString("Text_ManagedStatus_" + status) ?? status.ToString();
        }

        /// <summary>A virtual machine's, a VM server's, else a physical machine's icon.</summary>
        public static string GetMachineIcon(Machine machine)
        {
            if ((machine.Type & MachineType.VirtualMachine) != 0)
            {
                return GetImage("Img_Machine_VirtualMachine");
            }
            if ((machine.Type & MachineType.VMServer) != 0)
            {
                return GetImage("Img_Machine_VMServer");
            }
            return GetImage("Img_Tree_Machine");
        }

        /// <summary>The used amount of a VM server: the cost of its VMs (VmsTotalCost), "0" when not given.</summary>
        public static string GetVMSMachineUsedAmount(MachineDetail machineDetail)
        {
            string totalCost;
            if (machineDetail.ExtendedParameters != null && machineDetail.ExtendedParameters.TryGetValue("VmsTotalCost", out totalCost))
            {
                return totalCost;
            }
            return "0";
        }

        /// <summary>The disk's kinds that the pages name, joined by ", "; the text for none when it has none of them.</summary>
        public static string GetDiskTypeText(DiskType type)
        {
            List<string> texts = new List<string>();
            foreach (KeyValuePair<DiskType, string> kind in DiskTypeTexts)
            {
                if ((type & kind.Key) == kind.Key)
                {
                    texts.Add(Messages.ResourceManager.GetString(kind.Value));
                }
            }
            return texts.Count == 0 ? Messages.Text_DiskType_None : string.Join(", ", texts.ToArray());
        }

        private static readonly KeyValuePair<DiskType, string>[] DiskTypeTexts =
        {
            new KeyValuePair<DiskType, string>(DiskType.SystemDisk, "Text_DiskType_SystemDisk"),
            new KeyValuePair<DiskType, string>(DiskType.ExtendedDisk, "Text_DiskType_ExtendedDisk"),
            new KeyValuePair<DiskType, string>(DiskType.DataStore, "Text_DiskType_Datastore"),
            new KeyValuePair<DiskType, string>(DiskType.Raw_Physical, "Text_DiskType_RDMPhysics"),
            new KeyValuePair<DiskType, string>(DiskType.Raw_Virtual, "Text_DiskType_RDMVirtual"),
            new KeyValuePair<DiskType, string>(DiskType.Differencing, "Text_DiskType_Differencing"),
            new KeyValuePair<DiskType, string>(DiskType.Independent_RW, "Text_DiskType_Persistent"),
            new KeyValuePair<DiskType, string>(DiskType.Independent_RO, "Text_DiskType_Nonpersistent"),
            new KeyValuePair<DiskType, string>(DiskType.Thin, "Text_DiskType_Thin"),
            new KeyValuePair<DiskType, string>(DiskType.Thick, "Text_DiskType_Thick"),
            new KeyValuePair<DiskType, string>(DiskType.Vvol, "Text_DiskType_Vvol"),
        };

        /// <summary>Machines that may be deleted or registered: one row a machine, its id the row's, shown by pageSize rows.</summary>
        public static SSCTableView InitDeletableMachineListTable(List<MachineDetail> machines, int pageSize)
        {
            return SSCUtility.CreateSSCTableView(CreateMachineListTableModel(machines), pageSize);
        }

        /// <summary>The machines a move takes along, all on one page.</summary>
        public static SSCTableView InitMovedMachineListTable(MachineDetailCollection machines)
        {
            return SSCUtility.CreateSSCTableView(CreateMachineListTableModel(machines), Math.Max(machines.Count, 1));
        }

        /// <summary>Machines one a row (its id the row's), shown by maxRows rows; linkName: each name opens the machine's detail.</summary>
        public static SSCTableView InitMachineListTable(List<MachineDetail> machines, int maxRows, bool linkName)
        {
            return SSCUtility.CreateSSCTableView(CreateMachineListTableModel(machines, linkName), maxRows);
        }

        private static MachineListTableModel CreateMachineListTableModel(List<MachineDetail> machines)
        {
            return CreateMachineListTableModel(machines, false);
        }

        private static MachineListTableModel CreateMachineListTableModel(List<MachineDetail> machines, bool linkName)
        {
            MachineListTableModel model = new MachineListTableModel(linkName);
            List<string> rowIds = new List<string>();
            foreach (MachineDetail machine in machines)
            {
                rowIds.Add(machine.Machine.Identifier.ToString("N"));
            }
            model.SetObjects(machines.ToArray(), rowIds.ToArray());
            return model;
        }

        /// <summary>
        /// The machine groups (resource tree) of the given kinds (PhysicalGroupType names) under
        /// the Machines node, whose id is Guid.Empty; groups of other kinds and machines are left
        /// out with what they hold.
        /// </summary>
        public static SSCTree GetChildMachineTree(string[] groupTypes)
        {
            SSCTreeNode root = new SSCTreeNode();
            root.id = Guid.Empty.ToString("N");
            root.text = Messages.TreeNode_Resource_Machine;
            root.icon = Images.Img_Tree_Machine;
            ITreeProviderManager manager = SSCUtility.GetManagerByType(typeof(ITreeProviderManager).Name) as ITreeProviderManager;
            AddGroups(manager, new List<string>(groupTypes ?? new string[0]), manager.EnumerateChildTreeNodeItem(ZenvoNor.DataAccess.ViewType.ResourceView, new Guid(TreeNodeIdUtility.GetNodeIdByType(NodeType.MachineGroupTop))), root);
            return new SSCTree { rootnode = root };
        }

        private static void AddGroups(ITreeProviderManager manager, List<string> groupTypes, ZenvoNor.DataAccess.TreeNodeItem[] items, SSCTreeNode node)
        {
            foreach (ZenvoNor.DataAccess.TreeNodeItem item in items ?? new ZenvoNor.DataAccess.TreeNodeItem[0])
            {
                // By value: a type's name may be another of its value (UserSetting is also ParentKeyValuePath).
                if (item.PhysicalGroupType == PhysicalGroupType.Unknown || !groupTypes.Exists(name => Enum.Parse(typeof(PhysicalGroupType), name).Equals(item.PhysicalGroupType)))
                {
                    continue;
                }
                SSCTreeNode child = new SSCTreeNode();
                child.id = item.Guid.ToString("N");
                child.text = item.Name;
                child.title = item.Description;
                node.Add(child);
                AddGroups(manager, groupTypes, manager.EnumerateChildTreeNodeItem(ZenvoNor.DataAccess.ViewType.ResourceView, item.Guid), child);
            }
        }

        private static string GetImage(string key)
        {
            return Images.ResourceManager.GetString(key);
        }
    }
}
