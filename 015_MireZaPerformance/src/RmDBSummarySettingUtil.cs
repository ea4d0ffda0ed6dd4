/*
 * Loads summary settings from the control table into SummarySetting objects and writes changed
 * save periods back to it. The table stores intervals and periods as whole minutes, which become
 * TimeSpans on reading and minutes again on writing. Rows are matched by their SummaryInterval
 * minutes. OldSavePeriod is set equal to SavePeriod after a load and after each row update, so
 * both start out matching the database.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using Caltetix.RemoteMonitor.CommDataBase;

namespace MireZa.Performance
{
    /// <summary>
    /// DBから集計設定情報を取得、更新を行うクラス
    /// </summary>
    public class RmDBSummarySettingUtil
    {
        /// <summary>
        /// RM_PFM_RECV_CONTROLから、集計設定情報を読み込む。
        /// </summary>
        /// <param name="adapter">テーブルアダプター</param>
        /// <returns>集計設定情報</returns>
        public static ArrayList GetSummarySettingFromDB(DataBaseTableAdapter adapter)
        {
            // 取出し先データセット
            DataTable rmpfmRecvCtlTable = adapter.GetTable();
            // レコードを全て取得
            DataRow[] rmpfmRecvCtlRows = rmpfmRecvCtlTable.Select();

            // 取得できなかった場合は空のArrayListを返却
            if (rmpfmRecvCtlRows == null || rmpfmRecvCtlRows.Length == 0)
            {
                return new ArrayList();
            }

            // 返却する集計設定一覧の一時格納クラス作成
            ArrayList retSetting = new ArrayList();

            foreach (DataRow row in rmpfmRecvCtlRows)
            {
                // Both minute columns are cast to int, so a NULL or non-int value throws. A value
                // of 60 becomes a one-hour interval, and 10080 becomes a seven-day save period.
                SummarySetting summarySetting = new SummarySetting();
                // 集計間隔
                summarySetting.SummaryInterval = new TimeSpan(0, (int)row["SummaryInterval"], 0);
                // 保存期間
                summarySetting.SavePeriod = new TimeSpan(0, (int)row["SavePeriod"], 0);
                summarySetting.OldSavePeriod = summarySetting.SavePeriod;
                // テーブル名
                summarySetting.TableName = (string)row["TableName"];

                // After the loop the list is sorted by SummarySetting's own comparison, so the
                // result order depends on that type, not on table order.
                retSetting.Add(summarySetting);
            }
            // ソートする
            retSetting.Sort();

            return retSetting;
        }

        /// <summary>
        /// DBの集計設定情報と差異があるレコードを更新する。
        /// </summary>
        /// <param name="adapter">テーブルアダプター</param>
        /// <param name="list">集計設定情報の一覧</param>
        /// <returns>更新できたかどうか</returns>
        public static bool UpdateSummarySettingToDB(DataBaseTableAdapter adapter, IList list)
        {
            // 取出し先データセット
            DataTable rmpfmRecvCtlTable = adapter.GetTable();

            // Every element must be a SummarySetting or the foreach cast throws. A setting whose
            // interval has no matching row is skipped without notice.
            foreach (SummarySetting setting in list)
            {
                // 集計間隔のレコード取出しを実施
                DataRow[] rmpfmRecvCtlRows =
                    rmpfmRecvCtlTable.Select("SummaryInterval=" + setting.SummaryInterval.TotalMinutes);

                // The filter is built from TotalMinutes, so a 60-minute interval selects
                // SummaryInterval=60. Only the first matching row is changed.
                if (rmpfmRecvCtlRows != null && rmpfmRecvCtlRows.Length != 0)
                {
                    // 取出したレコードの設定時間を保存時間に変更
                    DataRow row = rmpfmRecvCtlRows[0];
                    // Update runs once per matched setting, and OldSavePeriod advances only after
                    // it returns. If Update throws, OldSavePeriod keeps its previous value.
                    row["SavePeriod"] = setting.SavePeriod.TotalMinutes;

                    // 変更を反映
                    adapter.Update();
                    setting.OldSavePeriod = setting.SavePeriod;
                }
            }

            // The only return value is true. A failure surfaces as an exception from the adapter
            // instead.
            return true;
        }
    }
}
