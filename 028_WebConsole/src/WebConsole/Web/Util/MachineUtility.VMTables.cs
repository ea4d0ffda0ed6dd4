using System;
using System.Collections.Generic;
using WebConsole.Serialize;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>The VM, VM server and template tables of the virtual pages, one row an object (its id the row's).</summary>
    public static partial class MachineUtility
    {
        /// <summary>Running VMs: name, VM server, cost, status, power, IP, MAC.</summary>
        public static SSCTableView CreateRunningVMListTable(VirtualMachineDetailCollection vms, int maxRows)
        {
            return CreateVMListTable(new RunningVMListTableModel(7), vms, maxRows);
        }

        /// <summary>Unused VMs: name, VM server, cost, status, power, MAC, managed status.</summary>
        public static SSCTableView CreateUnusedVMListTable(VirtualMachineDetailCollection vms, int maxRows)
        {
            return CreateVMListTable(new UnusedVMListTableModel(7), vms, maxRows);
        }

        /// <summary>Master VMs (the VMs templates are made from).</summary>
        public static SSCTableView CreateMasterVMListTable(VirtualMachineDetailCollection vms, int maxRows)
        {
            return CreateVMListTable(new MasterVMListTableModel(6), vms, maxRows);
        }

        private static SSCTableView CreateVMListTable(SSCTableModel model, VirtualMachineDetailCollection vms, int maxRows)
        {
            vms = vms ?? new VirtualMachineDetailCollection();
            List<string> rowIds = new List<string>();
            foreach (VirtualMachineDetail vm in vms)
            {
                rowIds.Add(vm.VM.Machine.Identifier.ToString("N"));
            }
            model.SetObjects(vms.ToArray(), rowIds.ToArray());
            return SSCUtility.CreateSSCTableView(model, maxRows);
        }

        /// <summary>Templates (with their VM server's column when displayVMS), opened from the page fromPage under the parent.</summary>
        public static SSCTableView CreateTemplateListTableView(SoftwareDetail[] templates, bool displayVMS, int maxRows, string fromPage, Guid parentId)
        {
            templates = templates ?? new SoftwareDetail[0];
            TemplateListTableModel model = new TemplateListTableModel(displayVMS ? 6 : 5, displayVMS, fromPage, parentId);
            model.SetObjects(templates, Array.ConvertAll(templates, t => t.Identifier.ToString("N")));
            return SSCUtility.CreateSSCTableView(model, maxRows);
        }

        /// <summary>VM servers with their connection status, on the default page size.</summary>
        public static SSCTableView CreateVMServerListTableIncludeConnectionStatusColumn(MachineDetailCollection vmServers)
        {
            vmServers = vmServers ?? new MachineDetailCollection();
            VMServerListTableModelIncludeConnectionStatus model = new VMServerListTableModelIncludeConnectionStatus(7);
            model.SetObjects(vmServers.ToArray(), vmServers.ConvertAll(m => m.Machine.Identifier.ToString("N")).ToArray());
            return SSCUtility.CreateSSCTableView(model);
        }

        /// <summary>
        /// The virtual machines among the machines, each with its VM server: [0] those running in a group,
        /// [1] the unused ones (masters, listed by DispatchVirtualMachineBySubType, in neither).
        /// </summary>
        public static VirtualMachineDetailCollection[] DispatchVirtualMachine(MachineDetailCollection machines)
        {
            VirtualMachineDetailCollection running = new VirtualMachineDetailCollection();
            VirtualMachineDetailCollection unused = new VirtualMachineDetailCollection();
            foreach (VirtualMachineDetail vm in PairWithVMServers(machines))
            {
                if ((vm.VM.Machine.MachineSubType & MachineSubType.Master) == 0)
                {
                    (vm.VM.ServerGroupId != Guid.Empty ? running : unused).Add(vm);
                }
            }
            return new VirtualMachineDetailCollection[] { running, unused };
        }

        /// <summary>The virtual machines among the machines of the sub type, each with its VM server.</summary>
        public static VirtualMachineDetailCollection DispatchVirtualMachineBySubType(MachineDetailCollection machines, MachineSubType subType)
        {
            VirtualMachineDetailCollection vms = new VirtualMachineDetailCollection();
            foreach (VirtualMachineDetail vm in PairWithVMServers(machines))
            {
                if ((vm.VM.Machine.MachineSubType & subType) != 0)
                {
                    vms.Add(vm);
                }
            }
            return vms;
        }

        private static VirtualMachineDetailCollection PairWithVMServers(MachineDetailCollection machines)
        {
            IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            VirtualMachineDetailCollection vms = new VirtualMachineDetailCollection();
            foreach (MachineDetail detail in machines ?? new MachineDetailCollection())
            {
                if (detail.Machine != null && (detail.Machine.Type & MachineType.VirtualMachine) != 0)
                {
                    vms.Add(new VirtualMachineDetail { VM = detail, VMS = manager.GetVMServerMachineByVMMachineId(detail.Machine.Identifier) });
                }
            }
            return vms;
        }
    }
}
