/*
 * Table model for the master VM list shown inside a VMS detail view, with five columns. In order
 * they are name, cost, status, power status and MAC address. It matches MasterVMListTableModel
 * except that the VMS column is dropped, so cost moves to column 1.
 */
using WebConsole.Serialize;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// マスタVMリストのクラスです。
    /// SSCTableModelを継承して、コンバートセルとDbをマスタVMDbに改修します。
    /// </summary>
    class MasterVMListTableModel4VMSDetail : VMListTableModel
    {
        /// <summary>
        /// ｺﾝｽﾄﾗｸﾀ
        /// </summary>
        /// <param name="columnCount">columnCount</param>
        public MasterVMListTableModel4VMSDetail(int columnCount) : base(columnCount) { }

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
                    cell = this.CreateMacCell(detail);
                    break;
                // An index above 4 returns the blank cell created at the start.
                default:
                    break;
            }
            return cell;
        }
    }
}
