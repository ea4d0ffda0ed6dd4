/*
 * Runs maintenance queries against TBL_MachineAccessHistory and TBL_ComputerSystemProfile through
 * commands created on the adapter's Session, and each method builds its own SQL text. Every
 * selection splits rows by whether DeleteMachine is NULL, chosen by the availableFlag argument.
 * The id-list methods copy the caller's list and send it in slices of at most 5000 quoted GUIDs
 * per IN clause, one statement per slice. EnumerateNoSharedMachineProfile must run while the
 * chosen history rows still exist, because it counts them to find profiles that only those rows
 * reference. The Set*Counts methods write a single count into a MachineHistorySummary.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using System.Data;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Model;


namespace ZenvoNor.ConfigurationManagement.Adapter.MachineAccessHistoryTableAdapters
{
    using MachineAccessHistory = ZenvoNor.Model.MachineAccessHistory;
    internal partial class TBL_MachineAccessHistoryTableAdapter : ElementTableAdapterBase<MachineAccessHistory>, IElementTableAdapter<MachineAccessHistory>
    {

        #region [EnumerateLatestMachineAccessHistory]メソッド

        /// <summary>
        /// 同じMachineIdの最新の履歴のIdentifierを返す
        /// </summary>
        /// <param name="availableFlag"></param>
        /// <returns>Identifierリスト</returns>
        internal List<Guid> EnumerateLatestMachineAccessHistory(bool availableFlag)
        {
            // Filled from the first column of each result row. NULL values are skipped, so the
            // list may be empty but is never null.
            List<Guid> EnumerateIds = new List<Guid>();
            SqlCommand command = Utility.CreateQuery(Session);

            //Sq L文の作成
            StringBuilder sql = new StringBuilder();
            //WITH句にて最新のMachingIdをMaxRevisionと一緒に取得する
            sql.AppendFormat("WITH LatestMachineAccessHistory AS ");
            sql.AppendFormat("( ");
            // The CTE keeps one row per MachineId with its highest Revision among the rows passing
            // the DeleteMachine filter. For example, a machine with revisions 1, 2 and 3 gives
            // MaxRevision 3.
            sql.AppendFormat("SELECT MachineId, MAX(Revision) AS MaxRevision ");
            sql.AppendFormat("FROM TBL_MachineAccessHistory ");
            //DeleteMachineの条件を入れる
            if (availableFlag)
            {
                // A true flag keeps rows whose DeleteMachine is NULL, and false keeps rows where
                // it is set. A machine with no row passing the filter is absent from the CTE, so
                // none of its rows are returned.
                sql.AppendFormat("WHERE DeleteMachine IS NULL ");
            }
            else
            {
                sql.AppendFormat("WHERE DeleteMachine IS NOT NULL ");
            }
            sql.AppendFormat("GROUP BY MachineId ");
            sql.AppendFormat(") ");
            // DISTINCT collapses repeated identifiers from the join. If several rows of one
            // machine share the maximum revision, each of their identifiers is returned.
            sql.AppendFormat("SELECT DISTINCT ");
            sql.AppendFormat("Identifier ");
            sql.AppendFormat("FROM ");
            sql.AppendFormat("TBL_MachineAccessHistory AS MachineAccessHistory ");
            sql.AppendFormat("INNER JOIN LatestMachineAccessHistory AS History ON ");
            sql.AppendFormat("MachineAccessHistory.MachineId = History.MachineId ");
            // The outer query does not repeat the DeleteMachine condition, so rows are matched on
            // MachineId and Revision only.
            sql.AppendFormat("WHERE ");
            sql.AppendFormat("MachineAccessHistory.Revision = History.MaxRevision");
            command.CommandText = sql.ToString();

            using (SqlDataReader reader = Utility.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    // Column 0 is Identifier, and GetGuid needs it to be a uniqueidentifier value.
                    if (!reader.IsDBNull(0))
                    {
                        EnumerateIds.Add(reader.GetGuid(0));
                    }
                }
            }
            return EnumerateIds;
        }
        #endregion


        #region [DeleteMachineAccessHistory]メソッド
        /// <summary>
        /// 機器アクセス履歴の削除
        /// </summary>
        /// <param name="ids">機器アクセス履歴Id</param>
        /// <param name="availableFlag">利用中の機器か否か</param>
        internal void DeleteMachineAccessHistory(List<Guid> ids, bool availableFlag)
        {
            //引数による条件分岐
            Utility.ThrowNullException(Utility.GetMethodName(), ids, "list");
            // Works on a copy because the batching loop removes processed ids with RemoveRange,
            // which leaves the caller's list unchanged.
            List<Guid> historyIds = new List<Guid>();
            foreach (Guid historyId in ids) historyIds.Add(historyId);
            // An empty list sends no statement, which also avoids building an empty IN () clause
            // that SQL Server would reject.
            if (historyIds.Count == 0)
            {
                return;
            }

            string id;
            //SQL文
            StringBuilder queryCommand;

            //IN 句が 5000個を超えたら IN　句を分割する
            const int STANDARD_COUNT = 5000;
            int count = 0;
            int countL = 1;

            // countL is the number of batches, ceil(Count / 5000). For example, 12001 ids give
            // 12001 / 5000 = 2 with remainder 1, so 3 batches of 5000, 5000 and 2001. Lists of up
            // to 5000 ids, including exactly 5000, stay at one batch.
            if (historyIds.Count > STANDARD_COUNT)
            {
                countL = historyIds.Count / STANDARD_COUNT;
                if ((historyIds.Count % STANDARD_COUNT) != 0)
                {
                    countL++;
                }
            }

            //削除したい対象物の一覧表をだんだんと削っていく
            for (int i = 0; i < countL; i++)
            {
                // The batch size is the remaining count capped at 5000, so the array holds exactly
                // the ids sent in this statement.
                count = historyIds.Count;
                if (count > STANDARD_COUNT) count = STANDARD_COUNT;
                string[] arrayId = new string[count];

                int j = 0;
                foreach (Guid umId in historyIds)
                {
                    // Each GUID is written in its default hyphenated form inside single quotes,
                    // making a string literal that SQL Server converts to compare with Identifier.
                    arrayId[j] = "'" + umId.ToString() + "'";
                    j++;
                    // Stops at 5000 so a longer remaining list does not overrun the array; the
                    // first 5000 remaining ids form this batch.
                    if (j == STANDARD_COUNT) break;
                }
                // Produces text such as ('guid1','guid2'), which is appended as is to the
                // statement.
                id = string.Format("({0})", string.Join(",", arrayId));

                queryCommand = new StringBuilder();
                queryCommand.AppendFormat("DELETE FROM TBL_MachineAccessHistory ");
                queryCommand.AppendFormat("WHERE Identifier IN {0} ", id);
                // Only rows that also match the DeleteMachine state chosen by availableFlag are
                // deleted. A listed id whose row is in the other state stays.
                if (availableFlag)
                {
                    queryCommand.AppendFormat("AND DeleteMachine IS NULL ");
                }
                else
                {
                    queryCommand.AppendFormat("AND DeleteMachine IS NOT NULL ");
                }

                // A new command runs for each batch, so each DELETE is a separate statement. This
                // method does not undo batches already run if a later one throws.
                using (var nonQuery = Utility.CreateQuery(Session))
                {
                    nonQuery.CommandText = queryCommand.ToString();
                    nonQuery.ExecuteNonQuery();
                }

                //だんだんと削っていく
                if (historyIds.Count > STANDARD_COUNT) historyIds.RemoveRange(0, STANDARD_COUNT);
            }
        }
        #endregion

        #region [EnumerateNoSharedMachineProfile]メソッド

        /// <summary>
        /// 様々な機器登録IDに共有されていないマシンプロファイルIDを返す
        /// </summary>
        /// <param name="ids">機器アクセス履歴Id</param>
        /// <param name="availableFlag">利用中の機器か否か</param>
        internal List<Guid> EnumerateNoSharedMachineProfile(List<Guid> ids, bool availableFlag)
        {
            //引数による条件分岐
            Utility.ThrowNullException(Utility.GetMethodName(), ids, "list");
            // Collects profile ids from every batch. It is returned empty when ids is empty.
            List<Guid> noSharedIds = new List<Guid>();
            // Copied so RemoveRange below does not alter the caller's list.
            List<Guid> historyIds = new List<Guid>();
            foreach (Guid id in ids) historyIds.Add(id);
            if (historyIds.Count == 0)
            {
                return noSharedIds;
            }
            string id1;
            SqlCommand command;
            StringBuilder sql;
            SqlDataReader reader;

            //IN 句が 5000個を超えたら IN　句を分割する
            const int STANDARD_COUNT = 5000;
            int count = 0;
            int countL = 1;
            // Same batch count as the delete methods: ceil(Count / 5000), so 5001 ids give 2
            // batches.
            if (historyIds.Count > STANDARD_COUNT)
            {
                countL = historyIds.Count / STANDARD_COUNT;
                if ((historyIds.Count % STANDARD_COUNT) != 0)
                {
                    countL++;
                }
            }
            //削除したい対象物の一覧表をだんだんと削っていく
            for (int i = 0; i < countL; i++)
            {
                count = historyIds.Count;
                if (count > STANDARD_COUNT) count = STANDARD_COUNT;
                string[] arrayId = new string[count];

                int j = 0;
                foreach (Guid umId in historyIds)
                {
                    arrayId[j] = "'" + umId.ToString() + "'";
                    j++;
                    if (j == STANDARD_COUNT) break;
                }
                id1 = string.Format("({0})", string.Join(",", arrayId));

                command = Utility.CreateQuery(Session);

                //SQL文の作成
                sql = new StringBuilder();
                //WITH句にて同じ機器プロファイルIDが何種類か使われているか
                sql.AppendFormat("WITH NoSharedMachineProfile AS ");
                sql.AppendFormat("( ");
                // For each MachineProfileId, ProfileCount is how many of this batch's history rows
                // in the chosen DeleteMachine state reference it.
                sql.AppendFormat("SELECT DISTINCT MachineProfileId, COUNT(MachineProfileId) AS ProfileCount ");
                sql.AppendFormat("FROM TBL_MachineAccessHistory ");
                sql.AppendFormat("WHERE Identifier IN {0} ", id1);
                //利用中機器か否か
                if (availableFlag)
                {
                    sql.AppendFormat("AND DeleteMachine IS NULL ");
                }
                else
                {
                    sql.AppendFormat("AND DeleteMachine IS NOT NULL ");
                }
                sql.AppendFormat("GROUP BY MachineProfileId ");
                sql.AppendFormat(") ");

                sql.AppendFormat("SELECT DISTINCT MachineAccessHistory.MachineProfileId ");
                sql.AppendFormat("FROM ");
                sql.AppendFormat("TBL_MachineAccessHistory AS MachineAccessHistory ");
                sql.AppendFormat("INNER JOIN NoSharedMachineProfile AS NoSharedProfile ON ");
                sql.AppendFormat("MachineAccessHistory.MachineProfileId = NoSharedProfile.MachineProfileId ");
                // The outer query counts every row of the table that references the profile, with
                // no id or DeleteMachine filter. It keeps the profile only when that total equals
                // ProfileCount. Example: a profile on 3 rows, 2 of them in the batch, gives 3
                // against 2 and is dropped. If all 3 are in the batch, it is returned.
                sql.AppendFormat("GROUP BY MachineAccessHistory.MachineProfileId, NoSharedProfile.ProfileCount ");
                sql.AppendFormat("Having COUNT(MachineAccessHistory.MachineProfileId) = NoSharedProfile.ProfileCount");
                command.CommandText = sql.ToString();

                // reader is reassigned for each batch, and using disposes each one before the next
                // batch's query runs.
                using (reader = Utility.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            noSharedIds.Add(reader.GetGuid(0));
                        }
                    }
                }
                //だんだんと削っていく
                if (historyIds.Count > STANDARD_COUNT) historyIds.RemoveRange(0, STANDARD_COUNT);
            }
            return noSharedIds;
        }
        #endregion

        #region [DeleteMachineProfile]メソッド
        /// <summary>
        /// マシンプロファイルの削除
        /// </summary>
        /// <param name="ids">機器アクセス履歴Id</param>
        internal void DeleteMachineProfile(List<Guid> ids)
        {
            //引数による条件分岐
            Utility.ThrowNullException(Utility.GetMethodName(), ids, "list");
            // Copied so batch removal leaves the caller's list intact. These ids are matched
            // against TBL_ComputerSystemProfile.Identifier, for example the profile ids that
            // EnumerateNoSharedMachineProfile returns.
            List<Guid> profileIds = new List<Guid>();             
            foreach (Guid profileId in ids) profileIds.Add(profileId);
            if (profileIds.Count == 0)
            {
                return;
            }

            string id1;
            //SQL文
            StringBuilder queryCommand;

            //IN句が 5000個を超えたら INを分割
            const int STANDARD_COUNT = 5000;
            int count = 0;
            int countL = 1;
            // Batch count is ceil(Count / 5000), the same as the other id-list methods.
            if (profileIds.Count > STANDARD_COUNT)
            {
                countL = profileIds.Count / STANDARD_COUNT;
                if ((profileIds.Count % STANDARD_COUNT) != 0)
                {
                    countL++;
                }
            }
            //削除したい対象物の一覧表をだんだんと削っていく
            for (int i = 0; i < countL; i++)
            {
                count = profileIds.Count;
                if (count > STANDARD_COUNT) count = STANDARD_COUNT;
                string[] arrayId = new string[count];

                int j = 0;
                foreach (Guid umId in profileIds)
                {
                    arrayId[j] = "'" + umId.ToString() + "'";
                    j++;
                    if (j == STANDARD_COUNT) break;
                }
                id1 = string.Format("({0})", string.Join(",", arrayId));

                queryCommand = new StringBuilder();
                // No DeleteMachine condition applies here: every listed profile row is deleted,
                // whatever history rows still reference it.
                queryCommand.AppendFormat("DELETE FROM TBL_ComputerSystemProfile ");
                queryCommand.AppendFormat("WHERE Identifier IN {0}",id1);

                // One command per batch, each executed as its own DELETE.
                using (var nonQuery = Utility.CreateQuery(Session))
                {
                    nonQuery.CommandText = queryCommand.ToString();
                    nonQuery.ExecuteNonQuery();
                }

                //だんだんと削っていく
                if (profileIds.Count > STANDARD_COUNT) profileIds.RemoveRange(0, STANDARD_COUNT);
            }
        }
        #endregion


        // 以下 追加メソッド

        #region  [EnumerateNotAvailableMachine]メソッド
        /// <summary>
        /// 削除ステータスの値がNULLでないTBL_Machineのレコードを返す
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<MachineAccessHistory> EnumerateNotAvailableMachine()
        {
            // Each row is mapped through ModelReader.MachineAccessHistory, with the
            // extended-parameter DAO handed to EnumerateModel.
            var reader = new Utility.ReadByReader<MachineAccessHistory>((SqlDataReader dataReader, ExtendedParameter epDao) => ModelReader.MachineAccessHistory(dataReader, epDao));
            // Uses a prebuilt command from CommandCollection, picked by
            // QueryIndex_GetDataByNotAvailableMachine, instead of SQL built here.
            var command = CommandCollection[QueryIndex_GetDataByNotAvailableMachine];
            return Utility.EnumerateModel(reader, command, ExtendedParameterDao);
        }
        #endregion

        #region [DeleteNotAvailable]メソッド
        /// <summary>
        /// 削除ステータスの値がNULLでないTBL_Machineのレコードを一括削除する
        /// </summary>
        /// <returns></returns>
        internal void DeleteNotAvailable()
        {
            // Hands the bulk delete to DeleteByNotAvailableMachine.
            DeleteByNotAvailableMachine();
        }
        #endregion

        #region [EnumerateByHistoryIds]メソッド
        /// <summary>
        /// 機器アクセス履歴IDのリストに合致するTBL_MachineAccessHistoryのレコードを返す
        /// </summary>
        /// <param name="historyIds">機器アクセス履歴IDリスト</param>
        /// <returns></returns>
        internal IEnumerable<MachineAccessHistory> EnumerateByHistoryIds(List<Guid> historyIds)
        {
            // As an iterator, this body does not run until enumeration starts, so a null list
            // throws only on the first MoveNext. An empty list yields nothing.
            if (historyIds.Count == 0)
            {
                yield break;
            }

            // Copied so RemoveRange below leaves the caller's list unchanged.
            List<Guid> historyId = new List<Guid>();
            foreach (Guid id in historyIds) historyId.Add(id);

            const int STANDARD_COUNT = 5000;   //IN 句が 5000 個を超えたら IN　句を分割する
            int count = 0;
            int countL = 1;

            //WHERE文で使われている IN句が5000 個を超えた場合の分割された数
            if (historyId.Count > STANDARD_COUNT)
            {
                countL = historyId.Count / STANDARD_COUNT;
                if ((historyId.Count % STANDARD_COUNT) != 0)
                {
                    countL++;
                }
            }
            //検索したい対象物の一覧表をだんだんと削っていく
            for (int i = 0; i < countL; i++)
            {
                //1つのWHERE文で使われる IN句の数を数える
                count = historyId.Count;
                if (count > STANDARD_COUNT) count = STANDARD_COUNT;
                string[] array = new string[count];

                int j = 0;
                foreach (Guid id in historyId)
                {
                    array[j] = "'" + id.ToString() + "'";
                    j++;
                    if (j == STANDARD_COUNT) break;
                }
                string id1 = string.Format("({0})", string.Join(",", array));

                //SQL文の命令
                var command = Utility.CreateQuery(Session);
                var queryCommand = new StringBuilder();
                queryCommand.AppendFormat("SELECT * ");
                queryCommand.AppendFormat("FROM TBL_MachineAccessHistory ");
                queryCommand.AppendFormat("WHERE Identifier IN {0} ", id1);

                command.CommandText = queryCommand.ToString();

                // The reader stays open between yields, so the caller handles each item while a
                // reader on Session is still open. The next batch's query starts only after this
                // reader is disposed. Stopping enumeration early disposes it through the
                // iterator's cleanup.
                using (SqlDataReader reader = Utility.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // Passes null as the extended parameter, unlike
                        // EnumerateNotAvailableMachine.
                        yield return ModelReader.MachineAccessHistory(reader, null);
                    }
                }
                //検索したい対象物の一覧表をだんだんと削っていく
                if (historyId.Count > STANDARD_COUNT) historyId.RemoveRange(0, STANDARD_COUNT);
            }  //forの終了
        }
        #endregion

        #region [SetMachineCounts]メソッド
        /// <summary>
        /// 機器数を返す
        /// </summary>
        /// <param name="historySummary">MachineHistorySummaryインスタンス</param>
        /// <param name="availableFlag">利用中の機器か否か</param>
        internal void SetMachineCounts(MachineHistorySummary historySummary,bool availableFlag)
        {
            // Counts distinct MachineId values among rows in the chosen DeleteMachine state.
            SqlCommand command = Utility.CreateQuery(Session);

            //SQL文の作成
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("SELECT COUNT(DISTINCT MachineId)AS MachineCounts ");
            sql.AppendFormat("FROM TBL_MachineAccessHistory ");

            if (availableFlag)
            {
                sql.AppendFormat("WHERE DeleteMachine IS NULL");
            }
            else
            {
                sql.AppendFormat("WHERE DeleteMachine IS NOT NULL");
            }
            command.CommandText = sql.ToString();

            using (SqlDataReader reader = Utility.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    if (!reader.IsDBNull(0))
                    {
                        // The flag picks the target: Available when DeleteMachine IS NULL,
                        // Unavailable otherwise. SetHistoryCounts and SetProfileCounts write the
                        // same two properties, so a summary shared between them keeps only the
                        // last count written for each flag.
                        if (availableFlag)
                        {
                            historySummary.Available = reader.GetInt32(0);
                        }
                        else
                        {
                            historySummary.Unavailable = reader.GetInt32(0);
                        }
                    }
                }
            }
        }
        #endregion

        #region [SetHistoryCounts]メソッド
        /// <summary>
        /// 履歴数を返す
        /// </summary>
        /// <param name="historySummary">MachineHistorySummaryインスタンス</param>
        /// <param name="availableFlag">利用中の機器か否か</param>
        internal void SetHistoryCounts(MachineHistorySummary historySummary,bool availableFlag)
        {
            SqlCommand command = Utility.CreateQuery(Session);

            //SQL文の作成
            StringBuilder sql = new StringBuilder();
            // Counts distinct history rows by Identifier, not machines.
            sql.AppendFormat("SELECT COUNT(DISTINCT Identifier)AS HistoryCounts ");
            sql.AppendFormat("FROM TBL_MachineAccessHistory ");

            if (availableFlag)
            {
                sql.AppendFormat("WHERE DeleteMachine IS NULL");
            }
            else
            {
                sql.AppendFormat("WHERE DeleteMachine IS NOT NULL");
            }
            command.CommandText = sql.ToString();

            using (SqlDataReader reader = Utility.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    if (!reader.IsDBNull(0))
                    {
                        if (availableFlag)
                        {
                            historySummary.Available = reader.GetInt32(0);
                        }
                        else
                        {
                            historySummary.Unavailable = reader.GetInt32(0);
                        }
                    }
                }
            }
        }
        #endregion

        #region [SetProfileCounts]メソッド
        /// <summary>
        /// マシンプロファイル数を返す
        /// </summary>
        /// <param name="historySummary">MachineHistorySummaryインスタンス</param>
        /// <param name="availableFlag">利用中の機器か否か</param>
        internal void SetProfileCounts(MachineHistorySummary historySummary,bool availableFlag)
        {
            SqlCommand command = Utility.CreateQuery(Session);

            //SQL文の作成
            StringBuilder sql = new StringBuilder();
            // Counts profile rows that exist in TBL_ComputerSystemProfile and are referenced by at
            // least one history row in the chosen state. Referenced profile ids with no profile
            // row are not counted.
            sql.AppendFormat("SELECT COUNT(DISTINCT Identifier) AS ProfileCounts ");
            sql.AppendFormat("FROM TBL_ComputerSystemProfile ");
            sql.AppendFormat("WHERE Identifier IN ");
            sql.AppendFormat("( ");
            // Each profile counts once, however many history rows reference it.
            sql.AppendFormat("SELECT DISTINCT MachineProfileId ");
            sql.AppendFormat("FROM TBL_MachineAccessHistory ");
            if (availableFlag)
            {
                sql.AppendFormat("WHERE DeleteMachine IS NULL ");
            }
            else
            {
                sql.AppendFormat("WHERE DeleteMachine IS NOT NULL ");
            }
            sql.AppendFormat(")");

            command.CommandText = sql.ToString();

            using (SqlDataReader reader = Utility.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    if (!reader.IsDBNull(0))
                    {
                        if (availableFlag)
                        {
                            historySummary.Available = reader.GetInt32(0);
                        }
                        else
                        {
                            historySummary.Unavailable = reader.GetInt32(0);
                        }
                    }
                }
            }

        }
        #endregion

        #region [EnumerateNotLatestMachineAccessHistory]メソッド

        /// <summary>
        /// Revisionがその機器の一番最新のものではないIdentifierを返す
        /// </summary>
        /// <returns>Identifierリスト</returns>
        internal List<Guid> EnumerateNotLatestMachineAccessHistory(bool availableFlag)
        {
            List<Guid> EnumerateIds = new List<Guid>();
            SqlCommand command = Utility.CreateQuery(Session);

            //SQL文の作成
            StringBuilder sql = new StringBuilder();
            //WITH句にて最新のMachingIdをMaxRevisionと一緒に取得する
            sql.AppendFormat("WITH LatestMachineAccessHistory AS ");
            sql.AppendFormat("( ");
            // Same CTE as EnumerateLatestMachineAccessHistory. The two methods differ only in the
            // final comparison, so for one flag their results together cover every
            // non-NULL-revision row of the machines in the CTE.
            sql.AppendFormat("SELECT MachineId, MAX(Revision) AS MaxRevision ");
            sql.AppendFormat("FROM TBL_MachineAccessHistory ");
            //DeleteMachineの条件を入れる
            if (availableFlag)
            {
                sql.AppendFormat("WHERE DeleteMachine IS NULL ");
            }
            else
            {
                sql.AppendFormat("WHERE DeleteMachine IS NOT NULL ");
            }
            sql.AppendFormat("GROUP BY MachineId ");
            sql.AppendFormat(") ");
            sql.AppendFormat("SELECT DISTINCT ");
            sql.AppendFormat("Identifier ");
            sql.AppendFormat("FROM ");
            sql.AppendFormat("TBL_MachineAccessHistory AS MachineAccessHistory ");
            sql.AppendFormat("INNER JOIN LatestMachineAccessHistory AS History ON ");
            sql.AppendFormat("MachineAccessHistory.MachineId = History.MachineId ");
            // With revisions 1, 2 and 3 for one machine, the identifiers of revisions 1 and 2 are
            // returned.
            sql.AppendFormat("WHERE ");
            //同じMachineIdの最新のMaxRevisionとRevisionが異なっているものを引いてくる
            sql.AppendFormat("MachineAccessHistory.Revision <> History.MaxRevision");
            command.CommandText = sql.ToString();

            using (SqlDataReader reader = Utility.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    if (!reader.IsDBNull(0))
                    {
                        //機器アクセス履歴Id
                        EnumerateIds.Add(reader.GetGuid(0));
                    }
                }
            }
            return EnumerateIds;
        }
        #endregion


    } //クラスの終了
}
