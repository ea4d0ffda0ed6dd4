/*
 * Table model for the unused-VM list in a VMS detail view, with six columns. In order they are
 * name, cost, status, power status, MAC address and managed status. Cells come from inherited
 * VMListTableModel helpers.
 */
using WebConsole.Serialize;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// 未使用VMリストのクラスです。
    /// SSCTableModelを継承して、コンバートセルとDbを追加・改修します。
    /// </summary>
    class UnusedVMListTableModel4VMSDetail : VMListTableModel
    {
        /// <summary>
        /// ｺﾝｽﾄﾗｸﾀ
        /// </summary>
        /// <param name="columnCount">columnCount</param>
        public UnusedVMListTableModel4VMSDetail(int columnCount) : base(columnCount) { }

        //==========method==========//
        /// <summary>
        /// オブジェクトをコンバートセルします。
        /// </summary>
        /// <param name="obj">変更前オブジェクト</param>
        /// <param name="column">Columnカウント</param>
        /// <returns>コンバートセル</returns>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            // Unlike the other VM list models, this one starts from null, so an index outside 0 to
            // 5 returns null rather than a blank cell.
            SSCTableCell cell = null;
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
                    cell = this.CreateMacCell(detail);
                    break;
                case 5:
                    // Column 5, the managed-status cell, appears only in this variant.
                    cell = this.CreateManagedStatusCell(detail);
                    break;
                default:
                    break;
            }

            return cell;
        }
    }
}
