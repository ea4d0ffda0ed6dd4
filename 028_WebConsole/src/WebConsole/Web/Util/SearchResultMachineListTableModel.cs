/*
 * Turns MachineDetail search results into table cells for the search-result dialog, with seven
 * columns. In order they are machine name, summary status, power status, address, owner group,
 * host name and IP address. Input that is not a MachineDetail, or whose Machine is null, gets a
 * null cell instead of an empty one. Status and power columns show a plain text cell when the
 * value equals the localized "unknown" text, and an image-plus-text cell otherwise. Link columns
 * fall back to an empty href when an id is missing. Every cell's sort value is its displayed
 * string.
 */
using System;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// 物理マシン情報のリストテーブルモデルです。
    /// 仮想マシン情報検索結果ダイアログ画面で使用します。
    /// </summary>
    public class SearchResultMachineListTableModel : SSCTableModel
    {
        /// <summary>
        /// カラム数を指定する。
        /// </summary>
        /// <param name="columnCount">カラム数</param>
        public SearchResultMachineListTableModel(int columnCount) : base(columnCount)
        {
        }

        /// <summary>
        /// Returns null for unusable input. For a column index above 6 it returns the blank cell
        /// from the start.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();

            if (obj is MachineDetail)
            {
                MachineDetail detail = obj as MachineDetail;
                if (detail != null && detail.Machine != null)
                {
                    switch (column)
                    {
                        case 0:
                            string machineImgUrl = MachineUtility.GetMachineIcon(detail.Machine);
                            string machineLinkUrl = String.Empty;
                            // Only a machine whose ManagedStatus is Managed gets a resource-view
                            // link. For any other status the link URL stays String.Empty, while
                            // the icon and name are still shown.
                            if (detail.Machine.ManagedStatus == ManagedStatus.Managed)
                            {
                                machineLinkUrl = SSCUtility.GetChangePerspectiveActionUrlByGuid("Resource", detail.Machine.Identifier, detail.Machine.Identifier);
                            }
                            cell = SSCTableCell.CreateImageLinkCell(detail.Machine.Name, machineLinkUrl, machineImgUrl, detail.Machine.Name);
                            // cell.text holds the machine name here, so rows sort by name.
                            cell.SetSortValue(cell.text);
                            break;

                        case 1:
                            string status = MachineUtility.GetStringMachineSummaryStatus(detail.Machine);

                            // The comparison is against the localized resource string. An unknown
                            // status is therefore caught only when MachineUtility returns exactly
                            // that text.
                            if (status.Equals(Resources.Messages.Text_MachineStatus_Unknown))
                            {
                                cell = SSCTableCell.CreateTextCell(status);
                            }
                            else
                            {
                                string imgUrl = MachineUtility.GetMachineSummaryStatusImg(detail.Machine);
                                string imgTitle = MachineUtility.GetMachineSummaryStatusTooltip(detail.Machine);
                                // The tooltip text is passed twice, once for each of the last two
                                // arguments.
                                cell = SSCTableCell.CreateImageTextCell(
                                    status, 
                                    imgUrl, 
                                    imgTitle, 
                                    imgTitle);
                            }

                            cell.SetSortValue(status);

                            break;

                        case 2:
                            string powerStatus = MachineUtility.GetPowerStatusOfMachine(detail.Machine);

                            // This works the same way as the status column, but the power cell
                            // gets only the status text besides the image URL.
                            if (powerStatus.Equals(Resources.Messages.Text_PowerStatus_Unknown))
                            {
                                cell = SSCTableCell.CreateTextCell(powerStatus);
                            }
                            else
                            {
                                string imgUrl = MachineUtility.GetMachinePowerStatusImg(detail.Machine);

                                cell = SSCTableCell.CreateImageTextCell(
                                    powerStatus,
                                    imgUrl,
                                    powerStatus);
                            }

                            cell.SetSortValue(powerStatus);
                            break;

                        case 3:
                            cell.type = "text";
                            // A null address is shown as an empty string, so the sort value is
                            // never null.
                            if (detail.Address != null)
                            {
                                cell.text = detail.Address;
                            }
                            else
                            {
                                cell.text = string.Empty;
                            }
                            cell.SetSortValue(cell.text);
                            break;

                        case 4:
                            // The owner-group cell becomes a link only when a group name exists.
                            // With a name but an empty group id, it is still typed "link" but its
                            // href is empty.
                            if (!string.IsNullOrEmpty(detail.OwnerGroupName))
                            {
                                cell.type = "link";
                                cell.text = detail.OwnerGroupName;
                                if (detail.OwnerGroupId != Guid.Empty)
                                {
                                    cell.href = SSCUtility.GetChangePerspectiveActionUrlByGuid("Operating", detail.OwnerGroupId, detail.OwnerGroupId);
                                }
                                else
                                {
                                    cell.href = string.Empty;
                                }
                            }
                            else
                            {
                                cell.type = "text";
                                cell.text = string.Empty;
                            }
                            cell.SetSortValue(cell.text);
                            break;

                        case 5:
                            if (!string.IsNullOrEmpty(detail.HostName))
                            {
                                cell.type = "link";
                                cell.text = detail.HostName;

                                string serverId = "";
                                // The server id is read from ExtendedParameters under
                                // "ServerDefinitionIdentifier". When the key is absent serverId
                                // stays "", and no link target is built.
                                if (detail.ExtendedParameters.ContainsKey("ServerDefinitionIdentifier"))
                                {
                                    serverId = detail.ExtendedParameters["ServerDefinitionIdentifier"];
                                }

                                // A host link needs both a non-empty owner group id and a server
                                // id, because the script call opens the host under that group.
                                if (detail.OwnerGroupId != Guid.Empty && !string.IsNullOrEmpty(serverId))
                                {
                                    string perspective = "Operating";
                                    string groupId = detail.OwnerGroupId.ToString("N");

                                    // For group id g (in "N" form) and server id s, the href
                                    // becomes
                                    // javascript:changePerspectiveAndOpenDetailView('Operating','g',
                                    // openHostDetailView, true, {hostId:'s', groupId:'g'}).
                                    cell.href = "javascript:changePerspectiveAndOpenDetailView('" + perspective +
                                        "','" + groupId + "', openHostDetailView, true" +
                                        ", {hostId:'" + serverId + "', groupId:'" + groupId + "'})";
                                }else{
                                    cell.href = string.Empty;
                                }
                            }
                            else
                            {
                                cell.type = "text";
                                cell.text = string.Empty;
                            }
                            cell.SetSortValue(cell.text);                           
                            break;

                        case 6:
                            cell.type = "text";
                            if (detail.IpAddress != null)
                            {
                                // IpAddress is turned into text with ToString. A null address
                                // becomes an empty string.
                                cell.text = detail.IpAddress.ToString();
                            }
                            else
                            {
                                cell.text = string.Empty;
                            }
                            cell.SetSortValue(cell.text);
                            break;
                    }
                }
                else
                {
                    // A MachineDetail whose Machine is null yields no cell at all.
                    return null;
                }
            }
            else
            {
                // An object of any other type also yields null.
                return null;
            }
            return cell;
        }
    }
}
