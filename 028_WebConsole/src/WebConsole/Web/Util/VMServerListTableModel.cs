/*
 * Turns MachineDetail records for VM servers into table cells, with six columns. In order they are
 * name, summary status, power status, used capacity, IP address and VM count. Null is returned for
 * any object that is not a MachineDetail or that has no Machine. Each column builds its cell and
 * returns at once, so an index above 5 falls through to a blank cell. CreateUsedCapacityCell is
 * protected so that the connection-status subclass can reuse it. Values the model itself does not
 * hold are read from ExtendedParameters with a presence check.
 */
using System;
using System.Collections.Generic;
using WebConsole.Serialize;
using WebConsole.Business;
using ZenvoNor.Model;
using ZenvoNor;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// VMサーバのリストを取得する
    /// </summary>
    internal class VMServerListTableModel : SSCTableModel
    {
        /// <summary>
        /// カラム数を指定する。
        /// </summary>
        /// <param name="columnCount">カラム数</param>
        public VMServerListTableModel(int columnCount)
            : base(columnCount)
        {
        }

        /// <summary>
        /// オブジェクトを、SSCTableCell に変換する
        /// </summary>
        /// <param name="obj">変換元のオブジェクト</param>
        /// <param name="column">カラム番号</param>
        /// <returns>SSCTableCell</returns>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = null;
            // These three guards return null, so callers must handle a missing cell for bad input.
            if (!(obj is MachineDetail)) return cell;
            MachineDetail machineDetail = obj as MachineDetail;
            if (machineDetail == null) return cell;
            if (machineDetail.Machine == null) return cell;
            // A fresh cell is created only once the input has passed every guard.
            cell = new SSCTableCell();
            Dictionary<string, string> extendParameters = machineDetail.ExtendedParameters;
            switch (column)
            {
                #region マシン名

                case 0:
                    cell.type = "imageText";
                    // true.ToString() produces the string "True", which is stored as the flag
                    // value.
                    cell.isTextOnRight = true.ToString();
                    cell.alt = machineDetail.Machine.Name;
                    cell.src = MachineUtility.GetMachineIcon(machineDetail.Machine);
                    // Clicking the name switches to the "Virtual" perspective for this machine's
                    // Identifier. The same id is passed for both GUID arguments.
                    cell.onclick = SSCUtility.GetChangePerspectiveActionUrlByGuid("Virtual", machineDetail.Machine.Identifier, machineDetail.Machine.Identifier);
                    cell.css = "link";
                    cell.text = machineDetail.Machine.Name;
                    cell.SetSortValue(cell.text);
                    return cell;

                #endregion マシン名

                #region サマリステータス

                case 1:
                    string status = MachineUtility.GetStringMachineSummaryStatus(machineDetail.Machine);
                    // A status equal to the localized unknown text gets a plain text cell. Any
                    // other status gets an image, and its tooltip fills both title arguments.
                    if (status.Equals(Resources.Messages.Text_MachineStatus_Unknown))
                    {
                        cell = SSCTableCell.CreateTextCell(status);
                    }
                    else
                    {
                        string imgUrl = MachineUtility.GetMachineSummaryStatusImg(machineDetail.Machine);
                        string imgTitle = MachineUtility.GetMachineSummaryStatusTooltip(machineDetail.Machine);
                        cell = SSCTableCell.CreateImageTextCell(status, imgUrl, imgTitle, imgTitle);
                    }
                    // Rows sort by the status text, not by the image.
                    cell.SetSortValue(status);
                    return cell;

                #endregion サマリステータス

                #region 電源

                case 2:
                    string powerStatus = MachineUtility.GetPowerStatusOfMachine(machineDetail.Machine);
                    if (powerStatus.Equals(Resources.Messages.Text_PowerStatus_Unknown))
                    {
                        cell = SSCTableCell.CreateTextCell(powerStatus);
                    }
                    else
                    {
                        string imgUrl = MachineUtility.GetMachinePowerStatusImg(machineDetail.Machine);
                        cell = SSCTableCell.CreateImageTextCell(powerStatus, imgUrl, powerStatus);
                    }
                    cell.SetSortValue(powerStatus);
                    return cell;

                #endregion 電源

                #region 使用容量
                case 3:
                    // Used capacity is built by the shared helper below.
                    cell = CreateUsedCapacityCell(machineDetail);
                    return cell;
                #endregion
                #region IPアドレス

                case 4:
                    cell.type = "text";
                    if (machineDetail.IpAddress != null)
                    {
                        cell.text = machineDetail.IpAddress.ToString();
                    }
                    else
                    {
                        cell.text = string.Empty;
                    }
                    cell.SetSortValue(cell.text);
                    return cell;

                #endregion IPアドレス

                #region VM数

                case 5:
                    cell.type = "text";
                    cell.text = string.Empty;
                    // When there is no ExtendedParameters or no "VmCount" key, the cell stays
                    // empty. Otherwise the raw string is shown right-aligned and sorted as text.
                    if (extendParameters != null && extendParameters.ContainsKey("VmCount"))
                    {
                        cell.text = extendParameters["VmCount"];
                    }
                    cell.css = "right";
                    cell.SetSortValue(cell.text);
                    return cell;


                #endregion VM数
            }
            // Reached only for an index outside 0 to 5. It returns a blank cell.
            return cell;
        }
        /// <summary>
        /// 使用容量列を生成する。
        /// 使用容量：物理リソースの消費量 (vmsTotalCost)
        /// </summary>
        /// <param name="machineDetail"></param>
        /// <returns></returns>
        protected SSCTableCell CreateUsedCapacityCell(MachineDetail machineDetail)
        {
            // Defaults to "0" when "VmsTotalCost" is missing.
            string totalCost = "0";
            Dictionary<string, string> extendParameters = machineDetail.ExtendedParameters;
            if (extendParameters != null && extendParameters.ContainsKey("VmsTotalCost"))
            {
                totalCost = extendParameters["VmsTotalCost"];
            }
            // The text reads used over capacity as given. For example, VmsTotalCost "30" with
            // Capacity 120 shows "30/120".
            string cell_text = string.Format("{0}/{1}", totalCost, machineDetail.Machine.Capacity);
            SSCTableCell cell = SSCTableCell.CreateTextCell(cell_text);

            string alt = "0.00";
            double temp_totalCost;
            // If the string does not parse, temp_totalCost is 0, so the ratio becomes 0.
            double.TryParse(totalCost, out temp_totalCost);
            // When capacity is 0 or negative, the division is skipped and the sort value stays
            // "0.00".
            if (machineDetail.Machine.Capacity > 0)
            {
                // The ratio is formatted with "F". For example, 30 / 120 gives 0.25, which is
                // stored as "0.25".
                alt = (temp_totalCost / machineDetail.Machine.Capacity).ToString("F");
            }
            // The sort value is this ratio string, not the "used/capacity" text.
            cell.SetSortValue(alt);
            cell.css = "right";
            return cell;
        }
    }
}
