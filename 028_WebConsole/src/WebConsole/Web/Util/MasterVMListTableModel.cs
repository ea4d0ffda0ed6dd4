/*
 * Table model for the master VM list, with six columns. In order they are name, VMS, cost, status,
 * power status and MAC address. Each cell comes from a Create…Cell helper inherited from
 * VMListTableModel.
 */
using WebConsole.Serialize;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// マスタVMリストのクラスです。
    /// SSCTableModelを継承して、コンバートセルとDbをマスタVMDbに改修します。
    /// </summary>
    class MasterVMListTableModel : VMListTableModel
    {
        /// <summary>
        /// ｺﾝｽﾄﾗｸﾀ
        /// </summary>
        /// <param name="columnCount">columnCount</param>
        public MasterVMListTableModel(int columnCount) : base(columnCount) { }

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
            // detail is null when obj is not a VirtualMachineDetail, and it is passed to the
            // helper in that state.
            VirtualMachineDetail detail = obj as VirtualMachineDetail;
            switch (column)
            {
                case 0:
                    cell = this.CreateNameCell(detail);
                    break;
                case 1:
                    // Column 1 shows the VMS cell. The VMS-detail variant of this list leaves that
                    // column out.
                    cell = this.CreateVMSCell(detail);
                    break;
                case 2:
                    cell = this.CreateCostCell(detail);
                    break;
                case 3:
                    cell = this.CreateStatusCell(detail);
                    break;
                case 4:
                    cell = this.CreatePowerStatusCell(detail);
                    break;
                case 5:
                    cell = this.CreateMacCell(detail);
                    break;
                // Any other column index returns the blank SSCTableCell created at the start, not
                // null.
                default:
                    break;
            }
            return cell;
        }
    }
}
