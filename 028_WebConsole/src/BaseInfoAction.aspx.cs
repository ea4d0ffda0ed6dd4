/*
 * Answers a request for one virtual machine's basic information with a JSON object written to the
 * response. Page_Load reads the machine id from the vmsId parameter and adds a navigation path. It
 * then asks the machine manager for a standard-scope summary. On failure it reports the error and
 * stops; on success it adds an update timestamp and a table built from the summary.
 * InitBaseInfoTable wraps the summary in the nested BaseInfoTableModel, whose ConvertToRows turns
 * it into seven label/value rows, taking labels and number formats from shared messages and from
 * the page's local resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;

using ZenvoNor;
using ZenvoNor.Model;

using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Serialize.Json;
using WebConsole.Web.Util;
using log4net;

public partial class BaseInfoAction : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(BaseInfoAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name)
            as IMachineManager;
        Guid machineId = SSCUtility.StringToGuid(Request["vmsId"]);

        // 节点路径
        serializerData.Add("nodepath", SSCUtility.GetNodepath(
            SSCUtility.GuidToString(machineId),
            GetLocalResourceObject("Text_VMPerformance_Info") as string,
            "javascript:return void(0);"));

        // 取得机器概要信息
        MachineSummary summary = new MachineSummary();
        // If the summary query throws, the JSON answer gets isSuccess set to false and a localized
        // message. It also gets an inner message: the inner exception's text when there is one,
        // otherwise a generic resource text. The return keeps the table out of that answer; the
        // success path never adds isSuccess at all.
        try
        {
            summary = manager.GetMachineSummary(machineId, MachineSummaryScope.Standard);
        }
        catch (Exception ex)
        {
            serializerData.Add("isSuccess", false);
            serializerData.Add("ExceptionMessage", GetLocalResourceObject("Text_Failed_GetBasicInfo") as string);
            if (ex.InnerException != null)
            {
                serializerData.Add("InnerExceptionMessage", ex.InnerException.Message);
            }
            else
            {
                serializerData.Add("InnerExceptionMessage", Resources.Messages.Text_GetSummary_Failed);
            }
            Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
            return;
        }
        if (summary.QuickStats != null)
        {
            // An unset DateTime equals new DateTime(), midnight of 1 January in year 1. That value
            // is treated as missing and the current UTC time is reported instead, the same
            // fallback used when QuickStats is null.
            DateTime defaultTime = new DateTime();
            if (!defaultTime.Equals(summary.QuickStats.GetTime))
                serializerData.Add("summaryInfoTableUpdate", summary.QuickStats.GetTime);
            else
                serializerData.Add("summaryInfoTableUpdate", DateTime.Now.ToUniversalTime());
        }
        else
        {
            serializerData.Add("summaryInfoTableUpdate", DateTime.Now.ToUniversalTime());
        }
        // The summary is still a valid object here, so the table is built even when most of its
        // parts are null; each row then blanks its own value.
        serializerData.Add("summaryInfoTable", InitBaseInfoTable(summary));
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// 初始化基本信息表格.
    /// </summary>
    private SSCObjectTableView InitBaseInfoTable(MachineSummary baseInfo)
    {
        // The model keeps a reference to the page so its rows can read the page's local resources
        // for labels and number formats.
        BaseInfoTableModel tableModel = new BaseInfoTableModel(this);
        tableModel.SetObject(baseInfo);

        return new SSCObjectTableView
        {
            tableModel = tableModel
        };
    }

    /// <summary>
    /// Table model for one machine summary. Its page field is the only state, set once in the
    /// constructor and read by ConvertToRows for resource strings.
    /// </summary>
    private class BaseInfoTableModel : SSCObjectTableModel
    {
        private SSCPage page;

        public BaseInfoTableModel(SSCPage page)
        {
            this.page = page;
        }

        /// <summary>
        /// Convert to rows.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            // Any object other than a MachineSummary, including null, yields null rather than an
            // empty row array.
            if (obj is MachineSummary)
            {
                MachineSummary summary = obj as MachineSummary;
                List<SSCTableCell> cells = new List<SSCTableCell>();
                List<SSCTableRow> rows = new List<SSCTableRow>();
                // The three format strings are read once up front and reused by the CPU, memory
                // size and memory usage rows below.
                string formatMhz = page.GetLocalResourceObject("Text_Format_F0_MHz") as string;
                string formatF0 = page.GetLocalResourceObject("Text_Format_F0") as string;
                string formatMB = page.GetLocalResourceObject("Text_Format_F0_MB") as string;

                // name 虚拟服务器名称
                SSCTableCell cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_Name);
                // Only the name row sets column widths, 30% for the label and 70% for the value.
                cell.width = "30%";
                cells.Add(cell);
                SSCTableCell cell2 = SSCTableCell.CreateTextCell(summary.MachineBasic.Name);
                cell2.width = "70%";
                cells.Add(cell2);
                // The same cells list is reused for every row; CreateSSCTableRow takes the cells
                // added since the row before and empties the list, so reordering these steps
                // changes what each row contains.
                SSCTableRow row = WebConsole.Web.Util.SSCUtility.CreateSSCTableRow(cells);
                rows.Add(row);

                // electric state 电源状态
                cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_PowerStatus);
                cells.Add(cell);
                // The power cell is derived from both the operating system status and the power
                // status, not from power status alone.
                cell = MachineUtility.CreateMachinePowerStatusCell(summary.MachineBasic.OperatingSystemStatus, summary.MachineBasic.PowerStatus);
                cells.Add(cell);
                row = WebConsole.Web.Util.SSCUtility.CreateSSCTableRow(cells);
                rows.Add(row);

                // 处理器
                cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_Processor);
                cells.Add(cell);
                // Missing CPU information leaves the value cell empty but keeps the row, so the
                // table always has the same seven rows in the same order.
                if (summary.PhysicalCpu == null)
                {
                    cell = SSCTableCell.CreateTextCell("");
                }
                else
                {
                    cell = SSCTableCell.CreateTextCell(GetStringofProcessor(summary));
                }
                cells.Add(cell);
                row = WebConsole.Web.Util.SSCUtility.CreateSSCTableRow(cells);
                rows.Add(row);

                // cpu 使用率
                cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_CPUUsage);
                cells.Add(cell);
                // A null QuickStats or NaN in either the percentage or the MHz figure blanks the
                // cell. Otherwise Convert.ToInt32 rounds the percentage half to even, so 42.5
                // becomes 42 and 43.5 becomes 44, and the MHz figure fills formatMhz.
                if (summary.QuickStats == null ||
                    float.IsNaN(summary.QuickStats.CpuUsage) ||
                    float.IsNaN(summary.QuickStats.CpuUsageMHz))
                {
                    cell = SSCTableCell.CreateTextCell("");
                }
                else
                {
                    cell = SSCTableCell.CreateProgressCell(Convert.ToInt32(summary.QuickStats.CpuUsage), 200,
                        String.Format(formatMhz, summary.QuickStats.CpuUsageMHz), "#0f0");
                }
                cells.Add(cell);
                row = WebConsole.Web.Util.SSCUtility.CreateSSCTableRow(cells);
                rows.Add(row);

                // 内存大小
                cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_MemorySize);
                cells.Add(cell);
                if (summary.Memory == null)
                {
                    cell = SSCTableCell.CreateTextCell("");
                }
                else
                {
                    // The memory size row shows VirtualQuantity through the page's MB format; a
                    // null Memory part gives an empty cell instead.
                    cell = SSCTableCell.CreateTextCell(
                        string.Format(formatMB, summary.Memory.VirtualQuantity));
                }
                cells.Add(cell);
                row = WebConsole.Web.Util.SSCUtility.CreateSSCTableRow(cells);
                rows.Add(row);

                // 内存 使用率
                cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_MemoryUsage);
                cells.Add(cell);
                // Same NaN rule as the CPU row, but the percentage is passed as text formatted
                // with formatF0. The megabytes use a fixed two-decimal pattern, so 1536.5 shows as
                // 1536.50MB, with the decimal mark following the current culture.
                if (summary.QuickStats == null ||
                    float.IsNaN(summary.QuickStats.MemoryUsage) ||
                    float.IsNaN(summary.QuickStats.MemoryUsageMB))
                {
                    cell = SSCTableCell.CreateTextCell("");
                }
                else
                {
                    cell = SSCTableCell.CreateProgressCell(string.Format(formatF0,
                        summary.QuickStats.MemoryUsage), 200, String.Format("{0:F2}MB", summary.QuickStats.MemoryUsageMB), "#0f0");
                }
                cells.Add(cell);
                row = WebConsole.Web.Util.SSCUtility.CreateSSCTableRow(cells);
                rows.Add(row);

                // boot time 启动时间或者上次开机时间
                string label_boottime = page.GetLocalResourceObject("Text_BootTime") as string;
                string label_laststart = page.GetLocalResourceObject("Text_LastStartTime") as string;
                // The boot time row is built as a whole by CreateBoottimeRow, not through the
                // shared cells list.
                rows.Add(CreateBoottimeRow(summary.MachineBasic, label_boottime, label_laststart));

                return rows.ToArray();
            }

            return null;
        }

        // 创建启动时间或者上次开机时间一行
        private SSCTableRow CreateBoottimeRow(MachineBasic machinebasic, string label_boottime, string label_laststart)
        {
            // Fills a fresh two-cell row directly, so it does not touch the cells list used by the
            // other rows.
            SSCTableRow row = new SSCTableRow(2);
            // A positive Uptime means the machine is running, so the boot-time label is shown with
            // text that GetBootTime derives from the uptime. Otherwise a BootTime other than
            // DateTime.MinValue is shown under the last-start label. With neither, the boot-time
            // label gets an empty value.
            if (machinebasic.Uptime.Ticks > 0)
            {
                // 开机状态
                row.cells[0] = SSCTableCell.CreateTextCell(label_boottime);
                row.cells[1] = SSCTableCell.CreateTextCell(
                    SSCUtility.GetBootTime(machinebasic.Uptime));
            }
            else if (machinebasic.BootTime != DateTime.MinValue)
            {
                // 关机状态
                row.cells[0] = SSCTableCell.CreateTextCell(label_laststart);
                row.cells[1] = SSCTableCell.CreateDateTimeCell(machinebasic.BootTime);
            }
            else
            {
                row.cells[0] = SSCTableCell.CreateTextCell(label_boottime);
                row.cells[1] = SSCTableCell.CreateTextCell(string.Empty);
            }
            return row;
        }

        private string GetStringofProcessor(MachineSummary summary)
        {
            int maxClockSpeed = summary.PhysicalCpu.MaxClockSpeed;
            // The clock speed is compared with a unit read from the Resource configuration
            // section, 1000 by default. With that default, 2400 reaches the G format as 2.4, while
            // 800 goes to the M format unchanged.
            int CustomValue = CustomConfigManager.Instance.GetIntValue("Resource", "Machine.Detail.Processor_Size_Unit", 1000);
            string strClockspeed = "";
            string strResult = "";
            if (maxClockSpeed >= CustomValue)
            {
                strClockspeed = string.Format(Resources.Messages.Text_ProcessorDescFormat_G, (double)maxClockSpeed / CustomValue);
            }
            else
            {
                strClockspeed = string.Format(Resources.Messages.Text_ProcessorDescFormat_M, maxClockSpeed);
            }

            // When thread and socket counts are both nonzero the three-argument format is used.
            // With only threads, the count comes first and the speed second. With only sockets,
            // the count joined with the socket label comes first. When both are zero the result
            // stays an empty string.
            if (summary.PhysicalCpu.NumThreads != 0 && summary.PhysicalCpu.NumSockets != 0)
            {
                strResult = string.Format(Resources.Messages.Text_String_CPU_3Params, strClockspeed, summary.PhysicalCpu.NumThreads, summary.PhysicalCpu.NumSockets);
            }
            else if (summary.PhysicalCpu.NumThreads != 0)
            {
                strResult = string.Format(Resources.Messages.Text_String_CPU_2Params, summary.PhysicalCpu.NumThreads, strClockspeed);
            }
            else if (summary.PhysicalCpu.NumSockets != 0)
            {
                strResult = string.Format(Resources.Messages.Text_String_CPU_2Params, summary.PhysicalCpu.NumSockets + " " + Resources.Messages.Text_Socket, strClockspeed);
            }
            return strResult;

        }

    }
}
