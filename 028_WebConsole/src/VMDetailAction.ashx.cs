/*
 * Serves the virtual machine detail screen. Each request names a machine by "id" and a command by
 * "action", Page_Load runs the matching branch, and whatever that branch put into a Hashtable is
 * written back as JSON. The "show" branch gathers the machine, its view paths and its access
 * history, then hands them to the nested table models, which turn one Machine into label/value
 * rows or, for disks, one cell per column. The other branches send a one-element GUID array to a
 * machine, VM or group manager to change power, management or maintenance state, to delete the
 * machine, or to report whether it can be exported. The page's methods look up each manager by
 * interface name through SSCUtility at the point of use rather than keeping it in a field.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using System.Web;
using System.Web.SessionState;
using ZenvoNor;
using WebConsole.Web.Util;
using WebConsole.Serialize;
using WebConsole.Business;
using log4net;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;
using Machine = ZenvoNor.Model.Machine;

public partial class Virtual_Action_VMDetailAction : global::SSCPage, IRequiresSessionState
{
    /// <summary>
    /// Static log4net logger named with the class's short type name, shared by every request this
    /// page type handles.
    /// </summary>
    private static ILog logger = LogManager.GetLogger(typeof(Virtual_Action_VMDetailAction).Name);

    /// <summary>
    /// Entry point for every request. It parses "id" once as a GUID and dispatches on "action".
    /// Each branch only fills serializerData, and the single Response.Write at the end serializes
    /// it. An action that matches no case, or a command branch that adds no keys, still answers
    /// with the JSON of an empty Hashtable. An exception thrown inside a branch, such as the
    /// validation failures in Maintenance and Ignore, leaves this method before anything is
    /// written.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Each key added here becomes a property name in the JSON object sent back. Hashtable.Add
        // throws on a duplicate key, so every branch adds each of its keys exactly once.
        Hashtable serializerData = new Hashtable();
        // Parsed once and passed to most branches. Several helpers below (InitNodepath,
        // GetVirtualDiskList, deleteCurrentVM) read Request["id"] again themselves instead of
        // taking this value.
        Guid currentVMId = SSCUtility.StringToGuid(Request["id"]);
        string action = Request["action"];
        switch (action)
        {
            // Builds everything the detail screen needs in one response: the navigation node path,
            // the basic and operating info tables, screenshot settings, two flags for managed and
            // maintenance state, and the disk list.
            case "show":
                serializerData.Add("nodepath", InitNodepath());
                Machine currentMachine = GetCurrentVM(currentVMId);
                IMachineManager dmanager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
                // Maps each view type to the machine's display path in that view. The table models
                // read only the ResourceView and GroupView entries, and show an empty value when
                // an entry is absent.
                Dictionary<ViewType, string> path = dmanager.GetMachineViewPath(SSCUtility.StringToGuid(Request["id"]));
                bool isHistoryOnlyOne = false;
                // isHistoryOnlyOne comes back through the out parameter together with the history
                // detail. It later decides whether the operating table drops its last reconstruct
                // time row.
                MachineAccessHistoryDetail detail = MachineUtility.GetMachineAccessHistoryDetail(currentVMId, out isHistoryOnlyOne);
                serializerData.Add("vmbasicinfotable", InitBasicInfoTable(currentMachine, path));
                serializerData.Add("vmoperatinginfotable", InitOperatingInfoTable(currentMachine, path, detail, isHistoryOnlyOne));
                serializerData.Add("vmscreenshotinfo", InitVmScreenshotInfo(currentMachine));
                // Both flags are sent as plain booleans computed from the machine loaded above, so
                // the client gets true/false without having to interpret the enum values itself.
                serializerData.Add("isvmmanaged", ManagedStatus.Managed == currentMachine.ManagedStatus);
                serializerData.Add("ismaintenanceon", MaintenanceStatus.On == currentMachine.MaintenanceStatus);
                serializerData.Add("virtualdisklisttable", InitVirtualDiskListTable(GetVirtualDiskList()));
                break;
            // The returned value is the host server's GUID in "N" format, or null when no host
            // record was found. The client receives it under "vmserverid".
            case "delete":
                serializerData.Add("vmserverid", deleteCurrentVM());
                break;
            case "startup":
                StartupCurrentVM(currentVMId);
                break;
            case "restart":
                RestartCurrentVM(currentVMId);
                break;
            case "suspend":
                SuspendCurrentVM(currentVMId);
                break;
            case "shutdown":
                ShutdownCurrentVM(currentVMId);
                break;
            case "managed":
                ManagedCurrentVM(currentVMId);
                break;
            case "unmanaged":
                UnmanagedCurrentVM(currentVMId);
                break;
            case "poweron":
                PowerOnCurrentVM(currentVMId);
                break;
            case "poweroff":
                PowerOffCurrentVM(currentVMId);
                break;
            case "reset":
                ResetCurrentVM(currentVMId);
                break;
            case "jobreset":
                JobReset(currentVMId);
                break;
            case "errorreset":
                ErrorReset(currentVMId);
                break;
            case "maintenance":
                Maintenance(currentVMId);
                break;
            case "ignore":
                Ignore(currentVMId);
                break;
            case "checkfiletype":
                CheckFileType(currentVMId, serializerData);
                break;
            // Echoes the request id and actionType back next to the looked-up name, so one answer
            // carries both the result and the command context it belongs to.
            case "getSscAppMachineName":
                serializerData.Add("SscAppName", MachineUtility.GetMachineNameByMachineIdTypeSscApp(new string[] { Request["id"] }));
                serializerData.Add("Sscid", Request["id"]);
                serializerData.Add("actionType", Request["actionType"]);
                break;
            case "eventinfo":
                // Reads the machine from "machineid" rather than "id".
                Guid vmServerId = SSCUtility.StringToGuid(Request["machineid"]);
                var sType = StatusType.None;
                // The comparison is exact and case-sensitive. Only "HardwareStatus" selects
                // hardware events; any other value, a missing one included, falls through to
                // power-status events.
                if (Request["statustype"] == "HardwareStatus")
                {
                    sType = StatusType.HardwareStatus;
                }
                else
                {
                    sType = StatusType.PowerStatus;
                }
                serializerData.Add("eventinfotable", MachineUtility.InitEventInfoTable(vmServerId, sType));
                break;
        }

        // The only output of the request. Every branch reaches this line unless it throws.
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// Resolves the navigation node path from the raw "id" string rather than from the parsed GUID.
    /// </summary>
    private SSCMenu InitNodepath()
    {
        return SSCUtility.GetNodepath(Request["id"]);
    }

    /// <summary>
    /// 获得当前虚拟机对象或null
    /// </summary>
    /// <returns>虚拟机对象</returns>
    private Machine GetCurrentVM(Guid VMId)
    {
        Machine machine = null;
        // The manager is resolved by interface name on each call. The "as" cast yields null rather
        // than throwing if the registered object does not implement IMachineManager.
        IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        machine = manager.QueryMachine(VMId);

        return machine;
    }

    /// <summary>
    /// Returns string values only, because the dictionary goes to the client as-is. "enabled"
    /// defaults to "true" when the Common section has no Console.EnableScreenshot setting.
    /// "authorized" is the bool from CheckScreenAuthority rendered as "True" or "False".
    /// "supported" depends on the machine type. The three timing and size settings fall back to an
    /// empty string when unset.
    /// </summary>
    public Dictionary<string, string> InitVmScreenshotInfo(Machine vm)
    {
        IUserManager userManager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
        CustomConfigManager config = CustomConfigManager.Instance;
        Dictionary<string, string> info = new Dictionary<string, string>();
        info["enabled"] = config.GetStringValue("Common", "Console.EnableScreenshot", "true");
        info["authorized"] = userManager.CheckScreenAuthority(vm.Identifier).ToString();
        // MachineType is tested as a flag set, one masked bit per test. A type carrying any of the
        // four hypervisor flags, alone or combined with other bits, counts as supported; for
        // example, VMware plus another flag still yields "true".
        if ((vm.Type & MachineType.VMware) == MachineType.VMware
            || (vm.Type & MachineType.HyperV) == MachineType.HyperV
            || (vm.Type & MachineType.Kvm) == MachineType.Kvm
            || (vm.Type & MachineType.Xen) == MachineType.Xen)
        {
            info["supported"] = "true";
        }
        else
        {
            info["supported"] = "false";
        }
        info["delayTime"] = config.GetStringValue("Common", "Console.Screenshot.DelayTime", "");
        info["refreshInterval"] = config.GetStringValue("Common", "Console.Screenshot.RefreshInterval", "");
        info["popupWidth"] = config.GetStringValue("Common", "Console.Screenshot.PopupWidth", "");
        return info;
    }

    private SSCObjectTableView InitBasicInfoTable(Machine machine, Dictionary<ViewType, string> fullPath)
    {
        // The page is passed in so the model can read page-local resource strings for its labels.
        // fullPath supplies the resource view path shown in the second row.
        BaseInfoTableModel tableModel = new BaseInfoTableModel(this, fullPath);
        // SetObject hands the machine to the model, whose ConvertToRows override below produces
        // the label/value rows.
        tableModel.SetObject(machine);

        return new SSCObjectTableView { tableModel = tableModel };
    }

    private SSCObjectTableView InitOperatingInfoTable(Machine machine, Dictionary<ViewType, string> fullPath, MachineAccessHistoryDetail machineHistoryDetail, bool isOnlyOne)
    {
        // Same pattern as the basic table. The history detail and the isOnlyOne flag are passed on
        // because they decide the uptime and time rows at the end of the table.
        OperatingInfoTableModel tableModel = new OperatingInfoTableModel(this, fullPath, machineHistoryDetail, isOnlyOne);
        tableModel.SetObject(machine);

        return new SSCObjectTableView { tableModel = tableModel };
    }

    /// <summary>
    /// 虚拟机的Disk列表(获取Size的值，Usage的值以及文件类型)
    /// </summary>
    /// <returns>虚拟磁盘基本信息列表</returns>
    public SSCTableView InitVirtualDiskListTable(List<DiskPartition> virtualDiskList)
    {
        SSCTableView tableView = new SSCTableView();
        // Four columns, matching cases 0 to 3 in VirtualDiskListTableModel.ConvertToCell: name,
        // usage, size and type.
        SSCTableModel tableModel = new VirtualDiskListTableModel(4);

        // Each DiskPartition in the list becomes one row of the table.
        tableModel.SetObjects(virtualDiskList.ToArray());

        return SSCUtility.CreateSSCTableView(tableModel);
    }


    /// <summary>
    /// 虚拟机的Disk列表(获取Size的值，Usage的值以及文件类型)
    /// </summary>
    /// <returns>虚拟磁盘基本信息列表</returns>
    private List<DiskPartition> GetVirtualDiskList()
    {
        IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        // Reads the machine id from the raw "id" request value again. The true argument is passed
        // to the manager unchanged.
        return manager.EnumerateDiskPartitionByVirtualMachineId(SSCUtility.StringToGuid(Request["id"]), true);
    }

    /// <summary>
    /// 删除选中虚拟机(选择是否一并删除磁盘)
    /// </summary>
    private string deleteCurrentVM()
    {
        // Stays null unless a host record with a machine is found, so the response may carry a
        // null "vmserverid".
        string result = null;
        IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        Guid vmId = SSCUtility.StringToGuid(Request["id"]);
        // The host is looked up before DeleteVirtualMachine runs, so its id can still be returned
        // with the response.
        MachineDetail detail = manager.GetVMServerMachineByVMMachineId(vmId);
        if (detail != null && detail.Machine != null)
        {
            Guid otherside = detail.Machine.Identifier;
            // "N" format gives 32 hex digits with no hyphens or braces.
            result = otherside.ToString("N");
        }
        // bool.Parse accepts only "true" or "false" in any letter case, with surrounding
        // whitespace allowed. A missing value throws ArgumentNullException and any other text
        // throws FormatException. Either way the exception is raised before the delete call, so
        // nothing is deleted.
        bool isdeleteDisk = bool.Parse(Request["deletedisk"]);
        // DeleteVirtualMachine takes an array of ids; this page always sends exactly one.
        manager.DeleteVirtualMachine(new Guid[] { vmId }, isdeleteDisk);

        return result;
    }

    /// <summary>
    /// 更新资源树的资源
    /// </summary>
    private void UpdateResourceInfo()
    {
        // Asks the VM manager to collect resource data for the tree node named by the raw "id".
        // The single TreeNodeItem is wrapped in an array because CollectResource takes a set of
        // nodes.
        IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        var nodeids = new TreeNodeItem[] { SSCUtility.GetTreeNodeItemByNodeId(Request["id"]) };
        manager.CollectResource(nodeids);
    }

    /// <summary>
    /// 启动选中虚拟机
    /// </summary>
    /// <param name="VMId">虚拟机Id</param>
    private void StartupCurrentVM(Guid VMId)
    {
        // All the power commands below share one shape: resolve IMachineManager by name and send a
        // one-element id array, so one request acts on exactly one machine and returns no data.
        IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        manager.StartupMachine(new Guid[] { VMId });
    }

    /// <summary>
    /// 重新启动选中虚拟机
    /// </summary>
    /// <param name="VMId"></param>
    private void RestartCurrentVM(Guid VMId)
    {
        IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // Restart goes through RebootMachine, a separate manager call from the ResetMachine used
        // by the "reset" action.
        manager.RebootMachine(new Guid[] { VMId });
    }

    /// <summary>
    /// 挂起选中虚拟机
    /// </summary>
    /// <param name="VMId">虚拟机Id</param>
    private void SuspendCurrentVM(Guid VMId)
    {
        IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // Suspend is its own manager call, distinct from the shutdown and power-off paths.
        manager.SuspendMachine(new Guid[] { VMId });
    }

    /// <summary>
    /// 正常关闭选中虚拟机
    /// </summary>
    /// <param name="VMId"></param>
    private void ShutdownCurrentVM(Guid VMId)
    {
        IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // ShutdownMachine is used here, while the "poweroff" action calls PowerOffMachine instead.
        manager.ShutdownMachine(new Guid[] { VMId });
    }

    /// <summary>
    /// 管理选中虚拟机
    /// </summary>
    /// <param name="VMId">虚拟机Id</param>
    private void ManagedCurrentVM(Guid VMId)
    {
        IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // Managing and unmanaging differ only in the target status: Managed here, Discovered in
        // UnmanagedCurrentVM. Guid.Empty is passed as the second argument in both.
        manager.ChangeMachinesManagedStatus(new Guid[] { VMId }, Guid.Empty, ManagedStatus.Managed);
    }

    /// <summary>
    /// 非管理选中虚拟机
    /// </summary>
    /// <param name="VMId">虚拟机Id</param>
    private void UnmanagedCurrentVM(Guid VMId)
    {
        IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // Unmanaging sets the status to Discovered; no separate "unmanaged" value is used.
        manager.ChangeMachinesManagedStatus(new Guid[] { VMId }, Guid.Empty, ManagedStatus.Discovered);
    }

    /// <summary>
    /// 打开选中虚拟机的电源
    /// </summary>
    /// <param name="VMId"></param>
    private void PowerOnCurrentVM(Guid VMId)
    {
        IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // Power-on, power-off and reset each map to their own IMachineManager call with the same
        // single-id array.
        manager.PowerOnMachine(new Guid[] { VMId });
    }

    /// <summary>
    /// 关闭选中虚拟机的电源
    /// </summary>
    /// <param name="VMId"></param>
    private void PowerOffCurrentVM(Guid VMId)
    {
        IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // PowerOffMachine, as opposed to ShutdownMachine in the "shutdown" branch.
        manager.PowerOffMachine(new Guid[] { VMId });
    }

    /// <summary>
    /// 复位选中虚拟机的电源
    /// </summary>
    /// <param name="VMId"></param>
    private void ResetCurrentVM(Guid VMId)
    {
        IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // ResetMachine, as opposed to RebootMachine in the "restart" branch.
        manager.ResetMachine(new Guid[] { VMId });
    }

    /// <summary>
    /// Jobステータスのリセット操作 (Job状态Reset操作)
    /// </summary>
    /// <param name="VMId"></param>
    private void JobReset(Guid VMId)
    {
        // Job and hardware resets go through IGroupManager rather than IMachineManager, still with
        // a one-element id array.
        IGroupManager manager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        manager.ResetExecuteStatus(new Guid[] { VMId });

    }

    /// <summary>
    /// ハードウエアステータスのリセット操作 (硬件状态的Reset操作)
    /// </summary>
    /// <param name="VMId"></param>
    private void ErrorReset(Guid VMId)
    {
        IGroupManager manager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // Same manager and shape as JobReset, but resets the hardware status instead of the
        // execute status.
        manager.ResetHardwareStatus(new Guid[] { VMId });
    }

    /// <summary>
    /// メンテナンス登録 (登录维护)
    /// </summary>
    /// <param name="VMId"></param>
    private void Maintenance(Guid VMId)
    {
        IGroupManager manager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // Validation runs before any change. If ValidateSelectedMachineStatus rejects the switch
        // to On, SSCWebException is thrown with the same-mode message, SetMaintenanceMode is never
        // called, and Page_Load writes no JSON.
        if (MachineUtility.ValidateSelectedMachineStatus(new Guid[] { VMId }, MaintenanceStatus.On))
        {
            manager.SetMaintenanceMode(new Guid[] { VMId }, MaintenanceStatus.On);
        }
        else
        {
            throw new SSCWebException(Resources.Messages.Msg_Error_InvalidateSelect_SameMode);
        }
    }

    /// <summary>
    /// メンテナンス解除 (解除维护)
    /// </summary>
    /// <param name="VMId"></param>
    private void Ignore(Guid VMId)
    {
        IGroupManager manager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // Mirror of Maintenance with MaintenanceStatus.Off: the same validation, the same
        // exception, and the same manager call.
        if (MachineUtility.ValidateSelectedMachineStatus(new Guid[] { VMId }, MaintenanceStatus.Off))
        {
            manager.SetMaintenanceMode(new Guid[] { VMId }, MaintenanceStatus.Off);
        }
        else
        {
            throw new SSCWebException(Resources.Messages.Msg_Error_InvalidateSelect_SameMode);
        }
    }

    /// <summary>
    /// Adds "canexportvm" only when a host record is found. Otherwise the response has no such key
    /// at all rather than "false". The value is the string "true" or "false", not a boolean.
    /// </summary>
    private void CheckFileType(Guid currentVMId, Hashtable serializerData)
    {
        IVMManager vMManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        MachineDetail vmMachineDetail = vMManager.GetVMServerMachineByVMMachineId(currentVMId);

        if (vmMachineDetail != null)
        {
            IProfileManager dataManager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;
            // The available formats are looked up by the host record's ElementId, not by the
            // virtual machine's own id.
            VirtualMachineFormat[] vmFormat = dataManager.GetVirtualMachineForamt(vmMachineDetail.ElementId);

            // An empty array means no format is available. For example, 0 entries gives "false",
            // while 1 or more gives "true".
            if (vmFormat.Length == 0)
            {
                serializerData.Add("canexportvm", "false");
            }
            else
            {
                serializerData.Add("canexportvm", "true");
            }
        }
    }

    /// <summary>
    /// 表示虚拟机基本信息的类
    /// </summary>
    private class BaseInfoTableModel : SSCObjectTableModel
    {
        /// <summary>
        /// Kept so labels can be read from the page's local resources through
        /// GetLocalResourceObject.
        /// </summary>
        private SSCPage page;
        /// <summary>
        /// Resolved once, when the model is constructed. It is used only for the OS name row.
        /// </summary>
        private IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
        /// <summary>
        /// The empty default is replaced by the constructor argument.
        /// </summary>
        private Dictionary<ViewType, string> fullPath = new Dictionary<ViewType, string>();

        public BaseInfoTableModel(SSCPage page, Dictionary<ViewType, string> fullPath)
        {
            this.page = page;
            this.fullPath = fullPath;
        }

        /// <summary>
        /// Returns 17 rows for a Machine and null for anything else. Each row is built by adding
        /// two cells, label then value, to rowList0 and then calling CreateSSCTableRow. The same
        /// list object is reused for every row, with exactly two cells added before each call. Row
        /// order: name, resource path, configuration file, cost value, CPU count, CPU share,
        /// reservation and limit, memory size, share, reservation and limit, NIC count, OS name,
        /// then three deploy-history rows.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            if (obj is Machine)
            {
                Machine machine = obj as Machine;
                if (machine != null)
                {
                    List<SSCTableCell> rowList0 = new List<SSCTableCell>();

                    SSCTableCell cell0 = SSCTableCell.CreateTextCell(Resources.Messages.Text_VMName);
                    // Widths are set only on the first row's cells: 33% for the label and 67% for
                    // the value.
                    cell0.width = "33%";
                    rowList0.Add(cell0);
                    SSCTableCell cell1 = SSCTableCell.CreateTextCell(machine.Name);
                    cell1.width = "67%";
                    rowList0.Add(cell1);
                    SSCTableRow row0 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell2 = SSCTableCell.CreateTextCell(Resources.Messages.Text_Resource_Path);
                    rowList0.Add(cell2);
                    SSCTableCell cell3 = null;
                    // The path becomes a link to the Resource perspective only when the machine
                    // has a non-empty id. The link text is the ResourceView path, or empty when
                    // fullPath lacks that entry. An empty id gives plain empty text instead.
                    if (machine.Identifier != Guid.Empty)
                    {
                        string result = "";

                        if(fullPath.ContainsKey(ViewType.ResourceView))
                        {
                            result = fullPath[ViewType.ResourceView];
                        }
                        
                        cell3 = SSCTableCell.CreateLinkCell(result, SSCUtility.GetChangePerspectiveActionUrlByGuid("Resource", machine.Identifier, machine.Identifier));
                    }
                    else
                    {
                        cell3 = SSCTableCell.CreateTextCell(string.Empty);
                    }
                    rowList0.Add(cell3);
                    SSCTableRow row1 = SSCUtility.CreateSSCTableRow(rowList0);

                    // Labels read through page.GetLocalResourceObject come from the page's local
                    // resources and are cast to string. The others come from the shared
                    // Resources.Messages.
                    SSCTableCell cell4 = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_ConfigFile"));
                    rowList0.Add(cell4);
                    SSCTableCell cell5 = null;
                    // A null configuration path is shown as empty text.
                    if (machine.Path != null)
                    {
                        cell5 = SSCTableCell.CreateTextCell(machine.Path);
                    }
                    else
                    {
                        cell5 = SSCTableCell.CreateTextCell(string.Empty);
                    }
                    rowList0.Add(cell5);
                    SSCTableRow row2 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell6 = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_CostValue"));
                    rowList0.Add(cell6);
                    // Shown as a plain integer. The capacity variable is reused below to hold the
                    // NIC count.
                    int capacity = machine.Capacity;
                    SSCTableCell cell7 = SSCTableCell.CreateTextCell(capacity.ToString());
                    rowList0.Add(cell7);
                    SSCTableRow row3 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell8 = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_CPUNumber"));
                    rowList0.Add(cell8);
                    PartsCollection parts0 = null;
                    IPartsManager partsManager = SSCUtility.GetManagerByType(typeof(IPartsManager).Name) as IPartsManager;
                    // CPU values come from the first processor part only. Its Quantity is the CPU
                    // count, and its ShareValue, Reservation and Limit fill the next three rows.
                    // Reservation and limit are formatted with Text_ProcessorDescFormat_M. When
                    // there is no processor part, all four value cells are empty.
                    parts0 = partsManager.EnumeratePartsByMachineIdAndType(machine.Identifier, PartsType.Processor);
                    SSCTableCell cell9 = null;
                    // cell10 to cell12 are filled together with the CPU count but added later, as
                    // the values of the share, reservation and limit rows.
                    SSCTableCell cell10 = null;
                    SSCTableCell cell11 = null;
                    SSCTableCell cell12 = null;
                    if (parts0 != null && parts0.Count > 0)
                    {
                        int quantity = parts0[0].Quantity;
                        cell9 = SSCTableCell.CreateTextCell(quantity.ToString());
                        if (parts0[0].ShareValue != null)
                        {
                            cell10 = SSCTableCell.CreateTextCell(parts0[0].ShareValue);
                        }
                        else
                        {
                            cell10 = SSCTableCell.CreateTextCell(string.Empty);
                        }
                        string reservation = string.Format(Resources.Messages.Text_ProcessorDescFormat_M, parts0[0].Reservation);
                        cell11 = SSCTableCell.CreateTextCell(reservation);
                        string limit = string.Format(Resources.Messages.Text_ProcessorDescFormat_M, parts0[0].Limit);
                        cell12 = SSCTableCell.CreateTextCell(limit);
                    }
                    else
                    {
                        cell9 = SSCTableCell.CreateTextCell(string.Empty);
                        cell10 = SSCTableCell.CreateTextCell(string.Empty);
                        cell11 = SSCTableCell.CreateTextCell(string.Empty);
                        cell12 = SSCTableCell.CreateTextCell(string.Empty);
                    }
                    // Only the count goes into this row; the other three processor cells follow in
                    // their own rows.
                    rowList0.Add(cell9);
                    SSCTableRow row4 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell13 = SSCTableCell.CreateTextCell(Resources.Messages.Text_CPUShare);
                    rowList0.Add(cell13);
                    rowList0.Add(cell10);
                    SSCTableRow row5 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell14 = SSCTableCell.CreateTextCell(Resources.Messages.Text_CPUReservation);
                    rowList0.Add(cell14);
                    rowList0.Add(cell11);
                    SSCTableRow row6 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell15 = SSCTableCell.CreateTextCell(Resources.Messages.Text_CPULimit);
                    rowList0.Add(cell15);
                    rowList0.Add(cell12);
                    SSCTableRow row7 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell16 = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_MemorySize"));
                    rowList0.Add(cell16);
                    PartsCollection parts1 = null;
                    // Unlike the CPU, the memory size sums Spec over every memory part; for
                    // example, parts with Spec 2048 and 1024 give 3072 before formatting with
                    // Text_MemorySizeFormat_M. Share, reservation and limit come from the first
                    // part only.
                    parts1 = partsManager.EnumeratePartsByMachineIdAndType(machine.Identifier, PartsType.Memory);
                    SSCTableCell cell17 = null;
                    SSCTableCell cell18 = null;
                    SSCTableCell cell19 = null;
                    SSCTableCell cell20 = null;
                    if (parts1 != null && parts1.Count > 0)
                    {
                        int memorySize = 0;
                        foreach (Parts parts in parts1)
                        {
                            // Summed as int across all memory parts of the machine.
                            memorySize += parts.Spec;
                        }

                        // A total of 0 or less skips the format string and shows a bare "0".
                        string memorySizeFormat = "0";
                        if (memorySize > 0)
                        {
                            memorySizeFormat = string.Format(Resources.Messages.Text_MemorySizeFormat_M, memorySize);
                        }
                        cell17 = SSCTableCell.CreateTextCell(memorySizeFormat);
                        // A memory ShareValue of exactly "0" is shown as empty, just like null.
                        // The processor share has no such check.
                        if (parts1[0].ShareValue != null && !parts1[0].ShareValue.Equals("0"))
                        {
                            cell18 = SSCTableCell.CreateTextCell(parts1[0].ShareValue);
                        }
                        else
                        {
                            cell18 = SSCTableCell.CreateTextCell(string.Empty);
                        }

                        string reservationSizeFormat = string.Format(Resources.Messages.Text_MemorySizeFormat_M, parts1[0].Reservation);
                        cell19 = SSCTableCell.CreateTextCell(reservationSizeFormat);

                        string limitSizeFormat = string.Format(Resources.Messages.Text_MemorySizeFormat_M, parts1[0].Limit);
                        cell20 = SSCTableCell.CreateTextCell(limitSizeFormat);
                    }
                    else
                    {
                        cell17 = SSCTableCell.CreateTextCell(string.Empty);
                        cell18 = SSCTableCell.CreateTextCell(string.Empty);
                        cell19 = SSCTableCell.CreateTextCell(string.Empty);
                        cell20 = SSCTableCell.CreateTextCell(string.Empty);
                    }
                    rowList0.Add(cell17);
                    SSCTableRow row8 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell21 = SSCTableCell.CreateTextCell(Resources.Messages.Text_MemoryShare);
                    rowList0.Add(cell21);
                    rowList0.Add(cell18);
                    SSCTableRow row9 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell22 = SSCTableCell.CreateTextCell(Resources.Messages.Text_MemoryReservation);
                    rowList0.Add(cell22);
                    rowList0.Add(cell19);
                    SSCTableRow row10 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell23 = SSCTableCell.CreateTextCell(Resources.Messages.Text_MemoryLimit);
                    rowList0.Add(cell23);
                    rowList0.Add(cell20);
                    SSCTableRow row11 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell24 = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_NICNumber"));
                    rowList0.Add(cell24);
                    SSCTableCell cell25 = null;
                    PartsCollection parts2 = null;
                    parts2 = partsManager.EnumeratePartsByMachineIdAndType(machine.Identifier, PartsType.Nic);
                    // When the NIC collection is present its Count is shown, so a machine with no
                    // NICs displays "0". A null collection leaves the cell empty.
                    if (parts2 != null && parts2.Count >= 0)
                    {
                        capacity = parts2.Count;
                        cell25 = SSCTableCell.CreateTextCell(capacity.ToString());
                    }
                    else
                    {
                        cell25 = SSCTableCell.CreateTextCell(string.Empty);
                    }
                    rowList0.Add(cell25);
                    SSCTableRow row12 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell26 = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_OSName"));
                    rowList0.Add(cell26);
                    string osName = null;
                    // The OS name comes from the VM manager; null is shown as empty text.
                    osName = vmManager.GetOSNameByMachineId(machine.Identifier);
                    SSCTableCell cell27 = null;
                    if (osName != null)
                    {
                        cell27 = SSCTableCell.CreateTextCell(osName);
                    }
                    else
                    {
                        cell27 = SSCTableCell.CreateTextCell(string.Empty);
                    }
                    rowList0.Add(cell27);
                    SSCTableRow row13 = SSCUtility.CreateSSCTableRow(rowList0);

                    // The history may be null. Each of the three rows built from it then shows an
                    // empty value instead of throwing.
                    DeployHistory deployHistory = MachineUtility.GetTemplateDeployHistoryByMachineId(machine.Identifier);
                    return new SSCTableRow[] { row0, row1, row2, row3, row4, row5, row6, row7, row8, row9, row10, row11, row12, row13, CreateCreateTypeRow(deployHistory), CreateSourceImageRow(deployHistory), CreateCreateDateRow(deployHistory), };
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// The creation type is the software type text that ScenarioUtility derives from the deploy
        /// history's scenario type.
        /// </summary>
        private SSCTableRow CreateCreateTypeRow(DeployHistory deployHistory)
        {
            List<SSCTableCell> list = new List<SSCTableCell>();
            SSCTableCell c1 = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_CreateType"));
            SSCTableCell c2 = null;
            if (deployHistory == null)
            {
                c2 = SSCTableCell.CreateTextCell(string.Empty);
            }
            else
            {
                string softwareType = ScenarioUtility.GetSoftwareType(deployHistory.ScenarioType);
                c2 = SSCTableCell.CreateTextCell(softwareType);
            }
            list.Add(c1);
            list.Add(c2);
            return SSCUtility.CreateSSCTableRow(list);
        }

        private SSCTableRow CreateSourceImageRow(DeployHistory deployHistory)
        {
            List<SSCTableCell> list = new List<SSCTableCell>();
            SSCTableCell c1 = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_SourceImage"));
            SSCTableCell c2 = null;
            // Both the history and its image name must be non-null for the name to be shown.
            if ((deployHistory != null) && (deployHistory.ScenarioImageName != null))
            {
                c2 = SSCTableCell.CreateTextCell(deployHistory.ScenarioImageName);
            }
            else
            {
                c2 = SSCTableCell.CreateTextCell(string.Empty);
            }
            list.Add(c1);
            list.Add(c2);
            return SSCUtility.CreateSSCTableRow(list);
        }

        private SSCTableRow CreateCreateDateRow(DeployHistory deployHistory)
        {
            List<SSCTableCell> list = new List<SSCTableCell>();
            // This label comes from Resources.Messages, unlike the other two deploy rows, which
            // use page-local resources.
            SSCTableCell c1 = SSCTableCell.CreateTextCell(Resources.Messages.Text_CreateDate);
            SSCTableCell c2 = null;
            if (deployHistory == null)
            {
                c2 = SSCTableCell.CreateTextCell(string.Empty);
            }
            else
            {
                // The deploy date goes through CreateDateTimeCell, so it is rendered as a date
                // cell rather than as raw text.
                c2 = SSCTableCell.CreateDateTimeCell(deployHistory.DeployDate);
            }

            list.Add(c1);
            list.Add(c2);
            return SSCUtility.CreateSSCTableRow(list);
        }
    }

    /// <summary>
    /// 虚拟机操作表格的显示
    /// </summary>
    private class OperatingInfoTableModel : SSCObjectTableModel
    {
        private SSCPage page;
        /// <summary>
        /// May be null. The uptime, cumulative-time and service-time rows check it and fall back to
        /// empty text.
        /// </summary>
        private MachineAccessHistoryDetail machineHistoryDetail;
        /// <summary>
        /// When true, the last reconstruct time row is left out of the result.
        /// </summary>
        private bool isOnlyOne;
        private Dictionary<ViewType, string> fullPath = new Dictionary<ViewType, string>();

        public OperatingInfoTableModel(SSCPage page, Dictionary<ViewType, string> fullPath, MachineAccessHistoryDetail machineHistoryDetail, bool isOnlyOne)
        {
            this.page = page;
            this.fullPath = fullPath;
            this.machineHistoryDetail = machineHistoryDetail;
            this.isOnlyOne = isOnlyOne;
        }

        /// <summary>
        /// Builds 17 rows, then places them in a display order that differs from the build order.
        /// One row per NIC is inserted after the 12 status rows, and the time rows come last.
        /// Returns null for anything that is not a Machine.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            if (obj is Machine)
            {
                Machine machine = obj as Machine;
                if (machine != null)
                {
                    List<SSCTableCell> rowList0 = new List<SSCTableCell>();

                    SSCTableCell cell0 = SSCTableCell.CreateTextCell(Resources.Messages.Text_HostName);
                    // Widths are set only on the first row's cells: 47% for the label and 53% for
                    // the value.
                    cell0.width = "47%";
                    rowList0.Add(cell0);
                    IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
                    // The detail and the server definition are fetched once here and shared by the
                    // host name, running group and OS type rows.
                    MachineDetail detail = manager.GetMachineDetailByMachineId(machine.Identifier);
                    ServerDefinition serverDefinition = manager.GetServerDefinitionByMachineId(machine.Identifier);
                    SSCTableCell cell1 = null;
                    // The host name is a link only when a detail record exists and its host name
                    // is non-empty; the link target comes from MachineUtility.
                    if (detail != null && !string.IsNullOrEmpty(detail.HostName))
                    { cell1 = SSCTableCell.CreateLinkCell(detail.HostName, MachineUtility.GetHosNametLinkHref(detail, serverDefinition)); }
                    else
                    { cell1 = SSCTableCell.CreateTextCell(string.Empty); }
                    cell1.width = "53%";
                    rowList0.Add(cell1);
                    SSCTableRow row0 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell2 = SSCTableCell.CreateTextCell(Resources.Messages.Text_RunningGroup);
                    rowList0.Add(cell2);

                    string result = "";

                    if (fullPath.ContainsKey(ViewType.GroupView))
                    {
                        result = fullPath[ViewType.GroupView];
                    }
                    SSCTableCell cell3 = null;

                    // The running group link needs three things: a non-empty GroupView path, a
                    // detail record, and a non-empty OwnerGroupId. It opens the Operating
                    // perspective for that group id.
                    if (!string.IsNullOrEmpty(result) && detail != null && detail.OwnerGroupId != Guid.Empty)
                    { cell3 = SSCTableCell.CreateLinkCell(result, SSCUtility.GetChangePerspectiveActionUrlByGuid("Operating", detail.OwnerGroupId, detail.OwnerGroupId)); }
                    else
                    { cell3 = SSCTableCell.CreateTextCell(string.Empty); }

                    rowList0.Add(cell3);

                    SSCTableRow row1 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell4 = SSCTableCell.CreateTextCell(Resources.Messages.Text_OSType);
                    rowList0.Add(cell4);
                    SSCTableCell cell5 = null;
                    // The OS type text is derived from the server definition's OperatingSystem
                    // value, and is empty when there is no definition.
                    if (serverDefinition != null)
                    { cell5 = SSCTableCell.CreateTextCell(MachineUtility.GetOperatingSystem(serverDefinition.OperatingSystem)); }
                    else
                    { cell5 = SSCTableCell.CreateTextCell(string.Empty); }
                    rowList0.Add(cell5);
                    SSCTableRow row2 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell6 = SSCTableCell.CreateTextCell(Resources.Messages.Text_OSStatus);
                    rowList0.Add(cell6);
                    // In each status cell built with CreateImageTextCell here, the first and third
                    // arguments receive the same status string and the second an image chosen by
                    // MachineUtility.
                    SSCTableCell cell7 = SSCTableCell.CreateImageTextCell(MachineUtility.GetOperatingSystemStatusOfMachine(machine.OperatingSystemStatus), MachineUtility.GetOperatingSystemStatusOfMachineImgForDetail(machine.OperatingSystemStatus), MachineUtility.GetOperatingSystemStatusOfMachine(machine.OperatingSystemStatus));
                    rowList0.Add(cell7);
                    SSCTableRow row3 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell8 = SSCTableCell.CreateTextCell(Resources.Messages.Text_SummaryStatus);
                    rowList0.Add(cell8);
                    SSCTableCell cell9 = SSCTableCell.CreateImageTextCell(MachineUtility.GetStringMachineSummaryStatus(machine), MachineUtility.GetStringMachineSummaryStatusImg(machine), MachineUtility.GetStringMachineSummaryStatus(machine));
                    rowList0.Add(cell9);
                    SSCTableRow row4 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell10 = SSCTableCell.CreateTextCell(Resources.Messages.Text_ExecuteStatus);
                    rowList0.Add(cell10);
                    SSCTableCell cell11 = null;
                    // Only an aborted execute status becomes a clickable link. It calls the client
                    // script openCauseEvent with the machine id in "N" format and 'ExecuteStatus'.
                    // Every other status is a plain image-text cell.
                    if (machine.ExecuteStatus == ExecuteStatus.Abort)
                    {
                        string link = "javascript:openCauseEvent('" + machine.Identifier.ToString("N") + "','ExecuteStatus')";
                        cell11 = SSCTableCell.CreateImageLinkCell(MachineUtility.GetExecuteStatusOfMachine(machine.ExecuteStatus), link, MachineUtility.GetExecuteStatusOfMachineImg(machine), MachineUtility.GetExecuteStatusOfMachine(machine.ExecuteStatus));
                    }
                    else
                    {
                        cell11 = SSCTableCell.CreateImageTextCell(MachineUtility.GetExecuteStatusOfMachine(machine.ExecuteStatus), MachineUtility.GetExecuteStatusOfMachineImg(machine), MachineUtility.GetExecuteStatusOfMachine(machine.ExecuteStatus));
                    }
                    rowList0.Add(cell11);
                    SSCTableRow row5 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell12 = SSCTableCell.CreateTextCell(Resources.Messages.Text_RunningStatus);
                    rowList0.Add(cell12);
                    SSCTableCell cell13 = SSCTableCell.CreateImageTextCell(MachineUtility.GetRunningStatusOfMachine(machine.RunningStatus), MachineUtility.GetRunningStatusOfMachineImg(machine), MachineUtility.GetRunningStatusOfMachine(machine.RunningStatus));
                    rowList0.Add(cell13);
                    SSCTableRow row6 = SSCUtility.CreateSSCTableRow(rowList0);

                    // The cells of the power status row are produced by
                    // MachineUtility.CreatePowerStatusCellList from rowList0, the machine and the
                    // history detail, rather than being added here.
                    SSCTableRow row7 = SSCUtility.CreateSSCTableRow(MachineUtility.CreatePowerStatusCellList(rowList0, machine, machineHistoryDetail));

                    SSCTableCell cell16 = SSCTableCell.CreateTextCell(Resources.Messages.Text_HardwareStatus);
                    rowList0.Add(cell16);

                    // Read from the Virtual section with a default of "true". The ToLower
                    // comparison means "TRUE" or "True" also count. Any other value shows every
                    // hardware status as a plain image-text cell.
                    string configValue = CustomConfigManager.Instance.GetStringValue("Virtual", "MachineDetail.UpdateHarewareStatustrue", "true");
                    SSCTableCell cell17 = null;
                    if (configValue.ToLower() == "true")
                    {
                        // The Reserved5 sub-status flag together with a Ready hardware status
                        // shows "-" instead of the status. This check comes before the
                        // Degraded/Faulted case.
                        if ((machine.ManagedSubStatus & ManagedSubStatus.Reserved5) == ManagedSubStatus.Reserved5
                       && machine.HardwareStatus == HardwareStatus.Ready)
                        {
                            cell17 = SSCTableCell.CreateTextCell("-");
                        }
                        else if (machine.HardwareStatus == HardwareStatus.Degraded || machine.HardwareStatus == HardwareStatus.Faulted)
                        {
                            // Degraded or Faulted becomes a link to openCauseEvent with
                            // 'HardwareStatus', the same string the "eventinfo" action compares
                            // its statustype against.
                            string link = "javascript:openCauseEvent('" + machine.Identifier.ToString("N") + "','HardwareStatus')";
                            cell17 = SSCTableCell.CreateImageLinkCell(MachineUtility.GetHardwareStatusOfMachine(machine.HardwareStatus), link, MachineUtility.GetHardwareStatusOfMachineImg(machine), MachineUtility.GetHardwareStatusOfMachine(machine.HardwareStatus));
                        }
                        else
                        {
                            cell17 = SSCTableCell.CreateImageTextCell(MachineUtility.GetHardwareStatusOfMachine(machine.HardwareStatus), MachineUtility.GetHardwareStatusOfMachineImg(machine), MachineUtility.GetHardwareStatusOfMachine(machine.HardwareStatus));
                        }
                    }
                    else
                    {
                        cell17 = SSCTableCell.CreateImageTextCell(MachineUtility.GetHardwareStatusOfMachine(machine.HardwareStatus), MachineUtility.GetHardwareStatusOfMachineImg(machine), MachineUtility.GetHardwareStatusOfMachine(machine.HardwareStatus));
                    }

                    // The status detail link is always present, whatever branch built cell17.
                    string detailstatuslink = "javascript:openStatusDetailPage('" + machine.Identifier.ToString("N") + "')";

                    SSCTableCell cell18 = SSCTableCell.CreateLinkCell(Resources.Messages.Symbol_LeftParentheses + Resources.Messages.Link_StatusDetail + Resources.Messages.Symbol_RightParentheses, detailstatuslink);

                    // The Reserved4 sub-status flag only adds the "hardWareStatusColor" CSS class
                    // to the detail link; the link itself does not change.
                    if ((machine.ManagedSubStatus & ManagedSubStatus.Reserved4) == ManagedSubStatus.Reserved4)
                    {
                        cell18.css = "hardWareStatusColor";
                    }

                    // The value side of the hardware row is a container holding three cells: the
                    // status, a five-space spacer, and the status-detail link. The row therefore
                    // still has one label cell and one value cell.
                    SSCTableCell valueCell = new SSCTableCell();
                    valueCell.type = "container";
                    SSCTableCell c = SSCTableCell.CreateTextCell("     ");
                    valueCell.cells = new SSCTableCell[] { cell17, c, cell18 };
                    rowList0.Add(valueCell);
                    SSCTableRow row8 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell19 = SSCTableCell.CreateTextCell(Resources.Messages.Text_PolicyStatus);
                    rowList0.Add(cell19);
                    SSCTableCell cell20 = SSCTableCell.CreateImageTextCell(MachineUtility.GetEventPolicyStatusOfMachine(machine.EventPolicyStatus), MachineUtility.GetEventPolicyStatusOfMachineImg(machine), MachineUtility.GetEventPolicyStatusOfMachine(machine.EventPolicyStatus));
                    rowList0.Add(cell20);
                    SSCTableRow row9 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell21 = SSCTableCell.CreateTextCell(Resources.Messages.Text_MaintenanceStatus);
                    rowList0.Add(cell21);
                    SSCTableCell cell22 = SSCTableCell.CreateImageTextCell(MachineUtility.GetMaintenanceStatusOfMachine(machine.MaintenanceStatus), MachineUtility.GetMaintenanceStatusOfMachineImg(machine), MachineUtility.GetMaintenanceStatusOfMachine(machine.MaintenanceStatus));
                    rowList0.Add(cell22);
                    SSCTableRow row10 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell23 = SSCTableCell.CreateTextCell(Resources.Messages.Text_ManagementStatus);
                    rowList0.Add(cell23);
                    SSCTableCell cell24 = SSCTableCell.CreateImageTextCell(MachineUtility.GetManagedStatusOfMachine(machine.ManagedStatus, machine.ManagedSubStatus), MachineUtility.GetManagedStatusOfMachineImg(machine), MachineUtility.GetLostAndDeletePendingTooltip(machine.ManagedStatus, machine.ManagedSubStatus));
                    rowList0.Add(cell24);
                    SSCTableRow row11 = SSCUtility.CreateSSCTableRow(rowList0);

                    PartsCollection nics = null;
                    IPartsManager partsManager = SSCUtility.GetManagerByType(typeof(IPartsManager).Name) as IPartsManager;
                    nics = partsManager.EnumeratePartsByMachineIdAndType(machine.Identifier, PartsType.Nic);
                    // The NICs are sorted with SSCComparison.VirtualNIC, so the labels NIC1, NIC2
                    // and so on follow that order.
                    nics.Sort(new Comparison<Parts>(SSCComparison.VirtualNIC));
                    // Stays 0 for an empty collection, which leaves no NIC rows.
                    int nicNum = 0;
                    if (nics != null && nics.Count > 0)
                    {
                        nicNum = nics.Count;
                    }

                    SSCTableCell cell25 = SSCTableCell.CreateTextCell(Resources.Messages.Text_Virtual_StartTime);
                    rowList0.Add(cell25);
                    SSCTableCell cell26 = null;
                    // Uptime is shown only when the machine is powered on and the history has a
                    // PowerOn time; otherwise the cell is empty.
                    if (machine != null && machine.PowerStatus == PowerStatus.On
                        && machineHistoryDetail != null
                        && machineHistoryDetail.MachineAccessHistory != null
                        && machineHistoryDetail.MachineAccessHistory.PowerOn != null)
                    {
                        // Ticks are 100 ns, so 600,000,000 ticks make one minute, and integer
                        // division truncates. For example, a PowerOn 90.5 minutes ago gives
                        // 54,300,000,000 ticks, which becomes 90. The ticks are subtracted
                        // directly, without regard to DateTime.Kind.
                        cell26 = SSCTableCell.CreateTextCell(SSCUtility.GetBootTimeFromMinute((DateTime.UtcNow.Ticks - machineHistoryDetail.MachineAccessHistory.PowerOn.Value.Ticks) / 600000000L));
                    }
                    else
                    {
                        cell26 = SSCTableCell.CreateTextCell("");
                    }
                    rowList0.Add(cell26);
                    SSCTableRow row12 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell27 = SSCTableCell.CreateTextCell(Resources.Messages.Text_Vitrual_StartCumulativeOnTime);
                    rowList0.Add(cell27);
                    SSCTableCell cell28 = null;
                    if (machineHistoryDetail != null && machineHistoryDetail.MachineAccessHistory != null)
                    {
                        // The stored minutes become a TimeSpan before formatting; for example,
                        // 1500 minutes is 1 day and 1 hour, passed to GetBootTime.
                        cell28 = SSCTableCell.CreateTextCell(SSCUtility.GetBootTime(TimeSpan.FromMinutes((double)machineHistoryDetail.MachineAccessHistory.TotalPowerOnMinutes)));
                    }
                    else
                    {
                        cell28 = SSCTableCell.CreateTextCell("");
                    }
                    rowList0.Add(cell28);
                    SSCTableRow row13 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell29 = SSCTableCell.CreateTextCell(Resources.Messages.Text_LastReconstructTime);
                    rowList0.Add(cell29);
                    SSCTableCell cell30 = null;
                    if (machineHistoryDetail != null && machineHistoryDetail.MachineAccessHistory != null)
                    {
                        // Builds the last reconstruct time row (row14) from RevisionStart. It is
                        // left out of the result when isOnlyOne is true.
                        cell30 = SSCTableCell.CreateDateTimeCell(machineHistoryDetail.MachineAccessHistory.RevisionStart);

                    }
                    else
                    {
                        cell30 = SSCTableCell.CreateTextCell("");
                    }
                    rowList0.Add(cell30);
                    SSCTableRow row14 = SSCUtility.CreateSSCTableRow(rowList0);



                    SSCTableCell cell31 = SSCTableCell.CreateTextCell(Resources.Messages.Text_SubStartTime);
                    rowList0.Add(cell31);
                    SSCTableCell cell32 = null;
                    if (machineHistoryDetail != null && machineHistoryDetail.MachineAccessHistory != null)
                    {
                        // Service start time; when isOnlyOne is true it moves up one slot.
                        cell32 = SSCTableCell.CreateDateTimeCell(machineHistoryDetail.MachineAccessHistory.ServiceStart);

                    }
                    else
                    {
                        cell32 = SSCTableCell.CreateTextCell("");
                    }
                    rowList0.Add(cell32);
                    SSCTableRow row15 = SSCUtility.CreateSSCTableRow(rowList0);

                    SSCTableCell cell33 = SSCTableCell.CreateTextCell(Resources.Messages.Text_SubFinishTime);
                    rowList0.Add(cell33);
                    SSCTableCell cell34 = null;
                    if (machineHistoryDetail != null && machineHistoryDetail.MachineAccessHistory != null)
                    {
                        // Service end time; it is always the last row of the table.
                        cell34 = SSCTableCell.CreateDateTimeCell(machineHistoryDetail.MachineAccessHistory.ServiceEnd);
                    }
                    else
                    {
                        cell34 = SSCTableCell.CreateTextCell("");
                    }
                    rowList0.Add(cell34);
                    SSCTableRow row16 = SSCUtility.CreateSSCTableRow(rowList0);

                    // Slot count is 12 status rows, plus nicNum NIC rows, plus 5 time rows, which
                    // is 17 + nicNum; for example, 2 NICs give 19. Dropping the reconstruct row
                    // when isOnlyOne is true gives 16 + nicNum, so 18 in the same example.
                    SSCTableRow[] rows = new SSCTableRow[16 + nicNum + 1];

                    if (isOnlyOne)
                    {
                        rows = new SSCTableRow[15 + nicNum + 1];
                    }

                    // Display order: host, group, OS type, summary, power, running, OS status,
                    // hardware, execute, policy, maintenance, management.
                    rows[0] = row0;
                    rows[1] = row1;
                    rows[2] = row2;
                    rows[3] = row4;
                    rows[4] = row7;
                    rows[5] = row6;
                    rows[6] = row3;
                    rows[7] = row8;
                    rows[8] = row5;
                    rows[9] = row9;
                    rows[10] = row10;
                    rows[11] = row11;

                    // NIC rows reuse rowList0 like every other row, and fill slots 12 through 11 +
                    // nicNum.
                    for (int i = 0; i < nicNum; i++)
                    {
                        SSCTableCell cell35 = SSCTableCell.CreateTextCell((string)page.GetLocalResourceObject("Text_NIC") + (i + 1));
                        rowList0.Add(cell35);

                        // Produces the name, the address in parentheses, three spaces, then the
                        // connected device, for example "nic0 (addr)   dev".
                        string nicinfo = string.Format("{0} ({1})   {2}", nics[i].Name, nics[i].Address, nics[i].ConnectedDevice);
                        SSCTableCell cell36 = SSCTableCell.CreateImageTextCell(nicinfo, MachineUtility.GetNICStatusOfMachineImg(nics[i]), MachineUtility.GetNICStatusOfMachine(nics[i]));
                        rowList0.Add(cell36);
                        rows[12 + i] = SSCUtility.CreateSSCTableRow(rowList0);
                    }
                    // After the NICs come the uptime and cumulative power-on rows, at 12 + nicNum
                    // and 13 + nicNum.
                    rows[12 + nicNum] = row12;
                    rows[13 + nicNum] = row13;
                    // With isOnlyOne, the service start and end rows shift up one slot so that the
                    // last index is 15 + nicNum, matching the shorter array.
                    if (isOnlyOne)
                    {
                        rows[14 + nicNum] = row15;
                        rows[15 + nicNum] = row16;
                    }
                    else
                    {
                        rows[14 + nicNum] = row14;
                        rows[15 + nicNum] = row15;
                        rows[16 + nicNum] = row16;
                    }

                    return rows;

                }
                return null;
            }
            return null;
        }
    }

    /// <summary>
    /// 表示磁盘信息列表的类
    /// </summary>
    private class VirtualDiskListTableModel : SSCTableModel
    {
        /// <summary>
        /// The column count is passed straight to the base model; this page uses 4.
        /// </summary>
        public VirtualDiskListTableModel(int columnCount) : base(columnCount) { }

        /// <summary>
        /// Returns one cell per column for a DiskPartition. A column outside 0 to 3 leaves the cell
        /// null, and any object that is not a DiskPartition also gives null.
        /// </summary>
        public override SSCTableCell ConvertToCell(Object obj, int column)
        {
            if (obj is DiskPartition)
            {
                SSCTableCell cell = null;
                DiskPartition partition = obj as DiskPartition;
                if (partition != null)
                {
                    switch (column)
                    {
                        case 0:
                            cell = SSCTableCell.CreateTextCell(partition.Name);
                            cell.title = partition.Name;
                            // Sorting uses the displayed name text.
                            cell.SetSortValue(cell.text);
                            break;
                        case 1:
                            // A negative usage means no value. It is shown as Symbol_None, sorts
                            // as -1 so it falls below every real value, and is right-aligned to
                            // line up with the number cells.
                            if (partition.Usage < 0)
                            {
                                cell = SSCTableCell.CreateTextCell(Resources.Messages.Symbol_None);
                                cell.SetSortValue(-1);
                                cell.css = "right";
                            }
                            else
                            {
                                // Divided by 1024.0 and shown with two decimals: 1536 becomes
                                // "1.50", and 100 becomes "0.10" (0.0977 rounded). The sort value
                                // is the unrounded double. "F2" uses the current culture's decimal
                                // separator.
                                double Usage = partition.Usage / 1024.0;
                                cell = SSCTableCell.CreateNumberCell(Usage.ToString("F2"));
                                cell.SetSortValue(Usage);
                            }
                            break;
                        case 2:
                            if (partition.Size < 0)
                            {
                                cell = SSCTableCell.CreateTextCell(Resources.Messages.Symbol_None);
                                cell.SetSortValue(-1);
                                cell.css = "right";
                            }
                            else
                            {
                                // Same rule as usage: divided by 1024.0, two decimals in the text,
                                // and the unrounded value for sorting.
                                double Size = partition.Size / 1024.0;
                                cell = SSCTableCell.CreateNumberCell(Size.ToString("F2"));
                                cell.SetSortValue(Size);
                            }
                            break;
                        case 3:
                            string typei = "";
                            // An ISO file system overrides the partition type. Every other
                            // partition gets its type text from MachineUtility.GetDiskTypeText.
                            if (partition.FileSystem == FileSystemType.Iso)
                            {
                                typei = "ISO";
                            }
                            else
                            {
                                typei = MachineUtility.GetDiskTypeText(partition.Type);
                            }
                            // The same string is passed as both arguments, and sorting uses that
                            // text.
                            cell = SSCTableCell.CreateTextCell(typei, typei);
                            cell.SetSortValue(cell.text);
                            break;
                    }
                    return cell;
                }
                return null;
            }
            return null;
        }

    }
}
