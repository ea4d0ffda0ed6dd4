/*
 * Loads summary settings from a table and saves them back. Intervals and periods are stored as
 * whole minutes, and rows are matched by their summary interval.
 */
using System;
using System.Collections;
using System.Data;

namespace MireZa.Performance
{
    /// <summary>
    /// SummarySettingのDB用のモデルへの登録・更新を行うクラス
    /// </summary>
    public class RmDBSummarySettingUtil
    {
        /// <summary>
        /// DB内のサマリ設定情報を取得する。
        /// </summary>                
        public static ArrayList GetSummarySettingFromDB(DataBaseTableAdapter adapter)
        {
            DataTable table = adapter.GetTable();            
            DataRow[] rows = table.Select();
            if (rows == null || rows.Length == 0) return null;

            ArrayList result = new ArrayList();            
            SummarySetting setting;
            foreach (DataRow row in rows)
            {
                setting = new SummarySetting();
                // The columns hold minutes, so a stored 60 becomes a one-hour TimeSpan.
                setting.SummaryInterval = new TimeSpan(0, (int)row["SummaryInterval"], 0);
                setting.SavePeriod = new TimeSpan(0, (int)row["SavePeriod"], 0);
                setting.TableName = (string)row["TableName"];
                result.Add(setting);
            }

            // Sort relies on SummarySetting's own comparison, because ArrayList.Sort needs the
            // elements to be comparable.
            result.Sort();

            return result;
        }

        /// <summary>
        /// サマリ設定情報を複数DBに更新する。
        /// </summary>        
        public static bool UpdateSummarySettingToDB(DataBaseTableAdapter adapter, IList list)
        {
            //サマリ間隔から対象のサマリ設定を判定して保存期間を更新していく。            
            DataTable table = adapter.GetTable();
            foreach (SummarySetting setting in list)
            {
                // A row is found by its interval in minutes. For example, a one-hour interval
                // gives the filter "SummaryInterval=60". A setting with no matching row is
                // skipped, and only SavePeriod is changed.
                DataRow[] rows = table.Select("SummaryInterval=" + setting.SummaryInterval.TotalMinutes);
                if (rows == null || rows.Length == 0) continue;
                
                DataRow row = rows[0];                                
                row["SavePeriod"] = setting.SavePeriod.TotalMinutes;
                // Each matched setting is saved right away. The method returns true even when
                // nothing matched.
                adapter.Update();
            }            
            return true;
        }   

    }
}
