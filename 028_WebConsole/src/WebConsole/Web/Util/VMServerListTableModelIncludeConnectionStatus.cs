/*
 * Uses the VMServerListTableModel layout with an extra VM-manager connection-status column at
 * index 3. Capacity, IP address and VM count move to columns 4, 5 and 6. The name cell also gets a
 * title. The same guards return null for input that is not a MachineDetail or that has no Machine.
 * Used capacity comes from the inherited CreateUsedCapacityCell.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;
using WebConsole.Serialize;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// VMサーバのリストを取得する
    /// VM管理ソフトとの接続状態を返します。
    /// </summary>
    internal class VMServerListTableModelIncludeConnectionStatus : VMServerListTableModel
    {
        /// <summary>
        /// カラム数を指定する。
        /// </summary>
        /// <param name="columnCount">カラム数</param>
        public VMServerListTableModelIncludeConnectionStatus(int columnCount)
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
            // null is returned when obj is not a MachineDetail or has no Machine.
            SSCTableCell cell = null;
            if (!(obj is MachineDetail)) return cell;
            MachineDetail machineDetail = obj as MachineDetail;
            if (machineDetail == null) return cell;
            if (machineDetail.Machine == null) return cell;
            // A cell is allocated only after the guards pass.
            cell = new SSCTableCell();
            Dictionary<string, string> extendParameters = machineDetail.ExtendedParameters;
            switch (column)
            {
                #region マシン名

                case 0:
                    cell.type = "imageText";
                    cell.isTextOnRight = true.ToString();
                    cell.alt = machineDetail.Machine.Name;
                    // Unlike the base model, the name cell also sets title to the machine name.
                    cell.title = machineDetail.Machine.Name;
                    cell.src = MachineUtility.GetMachineIcon(machineDetail.Machine);
                    cell.onclick = SSCUtility.GetChangePerspectiveActionUrlByGuid("Virtual", machineDetail.Machine.Identifier, machineDetail.Machine.Identifier);
                    cell.css = "link";
                    cell.text = machineDetail.Machine.Name;
                    cell.SetSortValue(cell.text);
                    return cell;

                #endregion マシン名

                #region サマリステータス

                case 1:
                    string status = MachineUtility.GetStringMachineSummaryStatus(machineDetail.Machine);
                    // The unknown status is detected by matching the localized text, and such a
                    // status gets no image.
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
                    cell.SetSortValue(status);
                    return cell;

                #endregion サマリステータス

                #region 電源

                case 2:
                    string powerStatus = MachineUtility.GetPowerStatusOfMachine(machineDetail.Machine);
                    // The same rule applies to power status: the unknown value is shown as plain
                    // text only.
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

                #region 接続状態

                case 3:
                    // statusCode stays null when ExtendedParameters is null or has no
                    // "VmsConnectionStatus" key. It is passed to ManagerUtility as null in that
                    // case.
                    string statusCode = null;
                    if (machineDetail.ExtendedParameters != null && machineDetail.ExtendedParameters.ContainsKey("VmsConnectionStatus"))
                    {
                        statusCode = machineDetail.ExtendedParameters["VmsConnectionStatus"];
                    }
                    // The displayed text and the sort value both come from the same status code.
                    cell.text = ManagerUtility.GetManagerConnectionStatusText(statusCode);
                    // The sort value is the integer value of the connection status, so the column
                    // sorts by that number, not alphabetically by text.
                    cell.SetSortValue((int)ManagerUtility.GetManagerConnectionStatus(statusCode));
                    cell.type = "text";
                    return cell;
                #endregion
                #region 使用容量
                case 4:
                    // The inherited helper gives "used/capacity" text with the ratio as the sort
                    // value.
                    cell = CreateUsedCapacityCell(machineDetail);
                    return cell;
                #endregion
                #region IPアドレス

                case 5:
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

                case 6:
                    cell.type = "text";
                    cell.text = string.Empty;
                    // The VM count is shown as raw text, or as empty when the key is missing.
                    if (extendParameters != null && extendParameters.ContainsKey("VmCount"))
                    {
                        cell.text = extendParameters["VmCount"];
                    }
                    cell.css = "right";
                    cell.SetSortValue(cell.text);
                    return cell;


                #endregion VM数
            }
            // Reached only for an index above 6. It returns a blank cell.
            return cell;
        }
    }
}
