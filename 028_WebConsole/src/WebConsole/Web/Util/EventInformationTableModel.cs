/*
 * Turns EventHistory records into table cells for the event list. Column 0 holds the event number,
 * column 1 the local occurrence time and column 2 the message. Each cell also gets a sort value.
 */
using System;
using WebConsole.Serialize;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// イベント情報リストのクラスです。
    /// SSCTableModelを継承して、コンバートセルとDbを追加・改修します。
    /// </summary>
    public class EventInformationTableModel : SSCTableModel
    {
        #region コンストラクタ

        /// <summary>
        /// カラム数を指定する。
        /// </summary>
        /// <param name="columnCount">カラム数</param>
        public EventInformationTableModel(int columnCount)
            : base(columnCount)
        {
        }

        #endregion

        #region メソッド

        /// <summary>
        /// オブジェクトをコンバートセルします。
        /// </summary>
        /// <param name="obj">変更前オブジェクト</param>
        /// <param name="column">Columnカウント</param>
        /// <returns>コンバートセル</returns>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();
            // The as cast gives null when obj is not an EventHistory.
            ZenvoNor.Model.EventHistory detail = obj as ZenvoNor.Model.EventHistory;

            // A column outside 0 to 2 returns the empty SSCTableCell created above.
            switch (column)
            {
                case 0:
                    cell = SSCTableCell.CreateTextCell(detail.EventNumber);
                    cell.SetSortValue(detail.EventNumber);
                    break;
                case 1:
                    DateTime occDate = detail.OccurredDate;
                    // ToLocalTime converts using the server's time zone. A value whose Kind is
                    // Local is left unchanged, and one with Unspecified Kind is treated as UTC.
                    DateTime viewDate = occDate.ToLocalTime();
                    cell = SSCTableCell.CreateDateTimeCell(viewDate);
                    // Sorting uses the tick count rather than the formatted text, so rows sort in
                    // time order whatever the display format is.
                    cell.SetSortValue((object)viewDate.Ticks);
                    break;
                case 2:
                    cell = SSCTableCell.CreateTextCell(detail.Message);
                    // The "breakword" CSS class is set only on the message column.
                    cell.css = "breakword";
                    cell.SetSortValue(detail.Message);
                    break;
            }
            return cell;
        }

        #endregion
    }
}
