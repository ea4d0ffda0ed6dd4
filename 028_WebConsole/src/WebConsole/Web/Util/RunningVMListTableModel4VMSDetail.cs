/*
 * Table model for the running-VM list in a VMS detail view, with six columns. In order they are
 * name, cost, status, power status, IP address and MAC address. Cells come from inherited
 * VMListTableModel helpers.
 */
using WebConsole.Serialize;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// 稼動中VMリストのクラスです。
    /// SSCTableModelを継承して、コンバートセルとDbを追加・改修します。
    /// </summary>
    class RunningVMListTableModel4VMSDetail : VMListTableModel
    {
        /// <summary>
        /// ｺﾝｽﾄﾗｸﾀ
        /// </summary>
        /// <param name="columnCount">columnCount</param>
        public RunningVMListTableModel4VMSDetail(int columnCount) : base(columnCount) { }

        //==========method==========//
        /// <summary>
        /// オブジェクトをコンバートセルします。
        /// </summary>
        /// <param name="obj">変更前オブジェクト</param>
        /// <param name="column">Columnカウント</param>
        /// <returns>コンバートセル</returns>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();
            // detail is null when obj is not a VirtualMachineDetail.
            VirtualMachineDetail detail = obj as VirtualMachineDetail;
            switch (column)
            {
                case 0:
                    cell = this.CreateNameCell(detail);
                    break;
                case 1:
                    cell = this.CreateCostCell(detail);
                    break;
                case 2:
                    cell = this.CreateStatusCell(detail);
                    break;
                case 3:
                    cell = this.CreatePowerStatusCell(detail);
                    break;
                case 4:
                    // Column 4 is the IP address. This list is the only VMS-detail VM list here
                    // that shows it, and it puts MAC in column 5.
                    cell = this.CreateIPCell(detail);
                    break;
                case 5:
                    cell = this.CreateMacCell(detail);
                    break;
                // An index outside 0 to 5 returns the blank cell created at the start.
                default:
                    break;
            }
            return cell;
        }
    }
}
