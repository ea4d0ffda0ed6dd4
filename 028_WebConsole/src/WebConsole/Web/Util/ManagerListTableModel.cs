/*
 * Turns Manager objects into table cells for a four-column list: a name cell with the manager-type
 * image, a localized connection status, the product name and the manager URL. The constructor's
 * isMonitorView flag decides how the name cell links. In the monitor view it links by the GUID
 * that GetLinkTargetGuid picks for the manager type, and types without such a GUID get plain text.
 * Otherwise the link always uses the manager's Identifier. Each of the four columns sets a sort
 * value, the status column numerically and the others by displayed text.
 */
using System;
using WebConsole.Serialize;
using ZenvoNor;
using WebConsole.EntityAdapter;
using WebConsole.Business;
using WebConsole.Web.Util;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;
using Manager = ZenvoNor.Model.Manager;

namespace WebConsole.Web.Util
{
    public class ManagerListTableModel : SSCTableModel
    {
        /// <summary>
        /// 監視対象管理ツールかどうか
        /// </summary>
        private bool isMonitorView;

        /// <summary>
        /// columnCount goes to SSCTableModel unchanged; isMonitorView is fixed for the life of the
        /// model and read for every column-0 cell.
        /// </summary>
        public ManagerListTableModel(int columnCount, bool isMonitorView)
            : base(columnCount)
        {
            this.isMonitorView = isMonitorView;
        }

        /// <summary>
        /// Column:0 管理ツール名 Web Console 1.1より URL や IP address を返します。
        /// Column:1 接続状態
        /// Column:2 製品名 web Console 1.0では"非公開"だが、WebConsole 1.1より返します。
        /// Column:3 URL または IP address
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();
            // obj must be a Manager: any other object gives null here and columns 0 to 3 then
            // throw NullReferenceException, while a column outside 0 to 3 returns the new empty
            // cell unchanged.
            Manager manager = obj as Manager;

            switch (column)
            {
                #region column:0 管理ツール名 Web Console 1.1より URL や IP address を返します。

                case 0:

                    // In the monitor view a Guid.Empty target means no link, so a NetAppStorage
                    // manager, or a host type whose InstalledMachineId is empty, is shown as text
                    // only.
                    Guid tagetGuid = GetLinkTargetGuid(manager);

                    // 監視対象管理ツール処理
                    if (isMonitorView && tagetGuid.Equals(Guid.Empty))
                    {
                        // ファンクション候補にリンクはしない。
                        if (!string.IsNullOrEmpty(manager.HostName))
                        {
                            cell = SSCTableCell.CreateImageTextCell(manager.HostName, ImageManager.GetImageByManagerType(manager.Type), manager.HostName);
                        }
                        else if (manager.IpAddress != null && !string.IsNullOrEmpty(manager.IpAddress.ToString()))
                        {
                            cell = SSCTableCell.CreateImageTextCell(manager.IpAddress.ToString(), ImageManager.GetImageByManagerType(manager.Type), manager.IpAddress.ToString());
                        }
                        else if (manager.Url != null && !string.IsNullOrEmpty(manager.Url.ToString()))
                        {
                            cell = SSCTableCell.CreateImageTextCell(manager.Url.ToString(), ImageManager.GetImageByManagerType(manager.Type), manager.Url.ToString());
                        }
                        else
                        {
                            cell = SSCTableCell.CreateImageTextCell(string.Empty, ImageManager.GetImageByManagerType(manager.Type), string.Empty);
                        }
                    }
                    // 通常処理
                    else
                    {
                        string url = string.Empty;
                        if (isMonitorView)
                        {
                            // The monitor link switches to the "Virtual" perspective and passes
                            // the target GUID in both GUID arguments, while the other branch
                            // ignores the manager type and selects by Identifier.
                            url = SSCUtility.GetChangePerspectiveActionUrlByGuid("Virtual", tagetGuid, tagetGuid);
                        }
                        else
                        {
                            url = SSCUtility.GetActionSelectedUrlByGuid(manager.Identifier);
                        }

                        if (!string.IsNullOrEmpty(manager.HostName))
                        {
                            cell = SSCTableCell.CreateImageLinkCell(manager.HostName, url, ImageManager.GetImageByManagerType(manager.Type), manager.HostName);
                        }
                        else if (manager.IpAddress != null && !string.IsNullOrEmpty(manager.IpAddress.ToString()))
                        {
                            cell = SSCTableCell.CreateImageLinkCell(manager.IpAddress.ToString(), url, ImageManager.GetImageByManagerType(manager.Type), manager.IpAddress.ToString());
                        }
                        else if (manager.Url != null && !string.IsNullOrEmpty(manager.Url.ToString()))
                        {
                            cell = SSCTableCell.CreateImageLinkCell(manager.Url.ToString(), url, ImageManager.GetImageByManagerType(manager.Type), manager.Url.ToString());
                        }
                        else
                        {
                            cell = SSCTableCell.CreateImageLinkCell(string.Empty, url, ImageManager.GetImageByManagerType(manager.Type), string.Empty);
                        }
                    }
                    // Sorting uses the shown label, so the fallback text chosen above is also what
                    // this column sorts on.
                    cell.SetSortValue(cell.text);
                    break;

                #endregion

                #region Column:1 接続状態

                case 1:
                    cell.text = ManagerUtility.GetManagerConnectionStatusText(manager.ConnectionStatus);
                    // Sorted by the enum's integer value rather than the localized text, so the
                    // order does not change with the display language.
                    cell.SetSortValue((int)manager.ConnectionStatus);
                    cell.type = "text";
                    break;

                #endregion

                #region Column:2 製品名 web Console 1.0では"非公開"だが、WebConsole 1.1より返します。

                case 2:
                    if (!string.IsNullOrEmpty(manager.ProductName))
                    {
                        cell = SSCTableCell.CreateTextCell(manager.ProductName);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell(string.Empty);
                    }
                    cell.SetSortValue(cell.text);
                    break;

                #endregion

                #region Column:3 URL または IP address

                case 3:
                    // OriginalString is the URI text as it was given, used instead of
                    // Uri.ToString, which returns a canonical, unescaped form.
                    if (manager.Url != null && manager.Url.OriginalString != null)
                    {
                        cell = SSCTableCell.CreateLinkCell(manager.Url.OriginalString, manager.Url.OriginalString);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell(string.Empty);
                    }
                    cell.SetSortValue(cell.text);
                    break;

                #endregion

                default:
                    break;
            }
            return cell;
        }

        /// <summary>
        /// リンクのターゲットになるGuidを取得する。
        /// 仮想化ソフト、仮想化管理ツールそれぞれから探すための取得処理になっています。
        /// </summary>
        /// <returns></returns>
        private Guid GetLinkTargetGuid(Manager manager)
        {
            // Host types (Esx, XenHost, HyperVHost, KvmHost) link to the machine they are
            // installed on, manager and cluster types to their own Identifier, and every other
            // type gets Guid.Empty, which ConvertToCell treats as no link.
            switch (manager.Type)
            {
                case ManagerType.Esx:
                case ManagerType.XenHost:
                case ManagerType.HyperVHost:
                case ManagerType.KvmHost:
                    return manager.InstalledMachineId;
                case ManagerType.VirtualCenter:
                case ManagerType.XenManager:
                case ManagerType.StandaloneEsxManager:
                case ManagerType.HyperVManager:
                case ManagerType.HyperVCluster:
                case ManagerType.KvmManager:
                    return manager.Identifier;
                default :
                    return Guid.Empty;
            }
        }
    }
}
