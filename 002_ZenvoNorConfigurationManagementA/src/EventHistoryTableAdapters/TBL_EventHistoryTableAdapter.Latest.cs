/*
 * Reads the newest event history rows from TBL_EventHistory, limited to a caller-given count and
 * optionally narrowed by an AcceptDate window, by having a JobNumber, or by a list of
 * TargetInformation values. Most overloads build SQL text with a StringBuilder: an inner TOP
 * subquery picks the identifiers of the newest rows, and an outer SELECT fetches those rows again
 * in ascending AcceptDate order. Two overloads instead run prebuilt commands from
 * CommandCollection. CreateWhereInParameters attaches its named parameters to the same command
 * before the text is built. Every method hands its command to Utility.EnumerateModel, which maps
 * rows through ModelReader.EventHistory together with ExtendedParameterDao.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Model;
namespace ZenvoNor.ConfigurationManagement.Adapter.EventHistoryTableAdapters
{
    internal partial class TBL_EventHistoryTableAdapter : ElementTableAdapterBase<Model.EventHistory>, IElementTableAdapter<Model.EventHistory>
    {
        /// <summary>
        /// 履歴を検査実施日時で降順に並べた中から、引数で指定された件数分を取得する。
        /// </summary>
        internal IEnumerable<Model.EventHistory> EnumerateByAcceptDate(int count, List<string> targetInformationList)
        {
            // The command is created first because CreateWhereInParameters adds its parameters to
            // it, and the names it returns must match the ones that later appear in CommandText.
            var command = Utility.CreateQuery(Session);
            // This is null when the list is null or empty, and then no TargetInformation filter is
            // added.
            var whereInStringBuilder = CreateWhereInParameters(command, targetInformationList);

            var queryBuilder = new StringBuilder();
            queryBuilder.AppendFormat("SELECT * ");
            queryBuilder.AppendFormat("FROM TBL_EventHistory ");
            queryBuilder.AppendFormat("WHERE (Identifier IN ");
            // The inner query keeps only the identifiers of the newest count rows, and the outer
            // query loads the full rows. For example, with count 3 and rows at 8:00, 9:00, 10:00
            // and 11:00, it keeps 9:00 to 11:00.
            queryBuilder.AppendFormat("(SELECT TOP ({0}) Identifier ", count);
            queryBuilder.AppendFormat("FROM TBL_EventHistory ");

            if (whereInStringBuilder != null)
            {
                // The filter is inside the subquery, so TOP counts only the matching rows and not
                // the whole table.
                queryBuilder.AppendFormat("WHERE TargetInformation IN {0} ", whereInStringBuilder);
            }

            queryBuilder.AppendFormat("ORDER BY AcceptDate DESC)) ");
            // The outer ordering is ascending, so the 9:00, 10:00, 11:00 example is returned
            // oldest first.
            queryBuilder.AppendFormat("ORDER BY AcceptDate");

            command.CommandText = queryBuilder.ToString();

            return Utility.EnumerateModel(
                 (reader, epDao) => ModelReader.EventHistory(reader, epDao)
                 , command, ExtendedParameterDao);
        }

        /// <summary>
        /// 履歴を検査実施日時で降順に並べた中から、現在日時と指定された日時間でのデータを、引数で指定された件数分を取得する。
        /// </summary>
        internal IEnumerable<Model.EventHistory> EnumerateByAcceptDate(DateTime nowDateTime, DateTime pastDateTime, int count, List<string> targetInformationList)
        {
            var command = Utility.CreateQuery(Session);
            var whereInStringBuilder = CreateWhereInParameters(command, targetInformationList);

            var queryBuilder = new StringBuilder();
            queryBuilder.AppendFormat("SELECT * ");
            queryBuilder.AppendFormat("FROM TBL_EventHistory ");
            queryBuilder.AppendFormat("WHERE (Identifier IN ");
            queryBuilder.AppendFormat("(SELECT TOP ({0}) Identifier ", count);
            queryBuilder.AppendFormat("FROM TBL_EventHistory ");
            // Both bounds are strict, so rows exactly at pastDateTime or nowDateTime are excluded.
            // The invariant culture and explicit pattern keep the text independent of the current
            // culture; a time of 3:04:05.6 is written as 03:04:05.600.
            queryBuilder.AppendFormat(CultureInfo.InvariantCulture, "WHERE (AcceptDate > '{0:yyyy-MM-ddTHH:mm:ss.fff}') AND (AcceptDate < '{1:yyyy-MM-ddTHH:mm:ss.fff}') ", pastDateTime, nowDateTime);

            if (whereInStringBuilder != null)
            {
                // AND is used here because the date condition has already opened the WHERE clause.
                queryBuilder.AppendFormat("AND TargetInformation IN {0} ", whereInStringBuilder);
            }

            queryBuilder.AppendFormat("ORDER BY AcceptDate DESC)) ");
            queryBuilder.AppendFormat("ORDER BY AcceptDate");

            command.CommandText = queryBuilder.ToString();

            return Utility.EnumerateModel(
                 (reader, epDao) => ModelReader.EventHistory(reader, epDao)
                 , command, ExtendedParameterDao);
        }

        /// <summary>
        /// ジョブに紐づく履歴から、現在実施日時で降順に並べた中から、指定された件数分を取得する。
        /// </summary>
        internal IEnumerable<Model.EventHistory> EnumerateLatestJob(int count)
        {
            // This runs the prebuilt command at index 5, with count as its only argument value;
            // its SQL text is not composed in this method.
            SqlCommand command = Utility.GetCommand(this.CommandCollection[(5)], new object[] { count });
            return Utility.EnumerateModel(
                (reader, epDao) => ModelReader.EventHistory(reader, epDao),
                command, ExtendedParameterDao);
        }

        /// <summary>
        /// ジョブに紐づく履歴から、現在実施日時で降順に並べた中から、指定された件数分を取得する。
        /// </summary>
        internal IEnumerable<Model.EventHistory> EnumerateLatestJob(int count ,List<string> targetInformationList)
        {
            var command = Utility.CreateQuery(Session);
            var whereInStringBuilder = CreateWhereInParameters(command, targetInformationList);

            var queryBuilder = new StringBuilder();
            queryBuilder.AppendFormat("SELECT * ");
            queryBuilder.AppendFormat("FROM TBL_EventHistory ");
            queryBuilder.AppendFormat("WHERE (Identifier IN ");
            queryBuilder.AppendFormat("(SELECT TOP ({0}) Identifier ", count);
            queryBuilder.AppendFormat("FROM TBL_EventHistory ");
            // Rows without a job number are removed before TOP applies, so count refers only to
            // job-linked rows.
            queryBuilder.AppendFormat("WHERE JobNumber IS NOT NULL ");
            if (whereInStringBuilder != null) 
            {
                queryBuilder.AppendFormat("AND TargetInformation IN {0} ", whereInStringBuilder);
            }
            queryBuilder.AppendFormat("ORDER BY AcceptDate DESC)) ");
            queryBuilder.AppendFormat("ORDER BY AcceptDate");

            command.CommandText = queryBuilder.ToString();

            return Utility.EnumerateModel(
                (reader, epDao) => ModelReader.EventHistory(reader, epDao),
                command, ExtendedParameterDao);
        }

        /// <summary>
        /// ジョブに紐づく履歴から、現在実施日時で降順に並べた中から、引数で指定された件数分を取得する(現在日時と指定された日時間でのデータ)。
        /// </summary>
        internal IEnumerable<Model.EventHistory> EnumerateLatestJob(DateTime nowDateTime, DateTime pastDateTime, int count)
        {
            // The argument values are passed in the order count, past time, now time, and both
            // times are converted by Utility.ConvertDate before binding.
            SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTimeAndCountLatestJob], new object[] { count, Utility.ConvertDate(pastDateTime), Utility.ConvertDate(nowDateTime) });
            return Utility.EnumerateModel(
                (reader, epDao) => ModelReader.EventHistory(reader, epDao),
                command, ExtendedParameterDao);
        }

        /// <summary>
        /// ジョブに紐づく履歴から、現在実施日時で降順に並べた中から、引数で指定された件数分を取得する(現在日時と指定された日時間でのデータ)。
        /// </summary>
        internal IEnumerable<Model.EventHistory> EnumerateLatestJob(DateTime nowDateTime, DateTime pastDateTime, int count, List<string> targetInformationList)
        {
            var command = Utility.CreateQuery(Session);
            var whereInStringBuilder = CreateWhereInParameters(command, targetInformationList);

            var queryBuilder = new StringBuilder();
            queryBuilder.AppendFormat("SELECT * ");
            queryBuilder.AppendFormat("FROM TBL_EventHistory ");
            queryBuilder.AppendFormat("WHERE (Identifier IN ");
            queryBuilder.AppendFormat("(SELECT TOP ({0}) Identifier ", count);
            queryBuilder.AppendFormat("FROM TBL_EventHistory ");
            queryBuilder.AppendFormat(CultureInfo.InvariantCulture, "WHERE (AcceptDate > '{0:yyyy-MM-ddTHH:mm:ss.fff}') AND (AcceptDate < '{1:yyyy-MM-ddTHH:mm:ss.fff}') ", pastDateTime, nowDateTime);
            // The job condition joins the date window inside the same subquery, so all filters
            // apply before TOP selects the newest rows.
            queryBuilder.AppendFormat("AND JobNumber IS NOT NULL ");
            if (whereInStringBuilder != null)
            {
                queryBuilder.AppendFormat("AND TargetInformation IN {0} ", whereInStringBuilder);
            }
            queryBuilder.AppendFormat("ORDER BY AcceptDate DESC)) ");
            queryBuilder.AppendFormat("ORDER BY AcceptDate");

            command.CommandText = queryBuilder.ToString();

            return Utility.EnumerateModel(
              (reader, epDao) => ModelReader.EventHistory(reader, epDao),
              command, ExtendedParameterDao);
        }

        /// <summary>
        /// 引数で指定したターゲットに紐づく履歴を時系列で新しいものから指定件数列挙する。
        /// </summary>
        internal IEnumerable<Model.EventHistory> EnumerateByTargetId(Guid targetId, int count)
        {
            var command = Utility.CreateQuery(Session);
            var query = new StringBuilder();
            // Unlike the other methods, there is no outer re-select here, so the rows come back
            // newest first.
            query.AppendFormat("SELECT TOP ({0}) * FROM TBL_EventHistory ", count);
            // The Guid is written into the text in its default string form, enclosed in quotes.
            query.AppendFormat("WHERE TargetId = '{0}' ", targetId);
            // EventIndex breaks ties between rows with equal AcceptDate, so the order among them
            // is stable and the highest index comes first.
            query.AppendFormat("ORDER BY AcceptDate DESC, EventIndex DESC");

            command.CommandText = query.ToString();

            return Utility.EnumerateModel(
              (reader, epDao) => ModelReader.EventHistory(reader, epDao),
              command, ExtendedParameterDao);
        }

        private static string CreateWhereInParameters(IDbCommand command, List<string> values)
        {
            if (values == null || values.Count == 0)
            {
                return null;
            }

            var names = new List<string>();
            for (int i = 0; i < values.Count; i++)
            {
                var parameter = command.CreateParameter();
                // The index suffix keeps the names unique within the command; calling this twice
                // on one command would add duplicate names.
                parameter.ParameterName = "@TargetInformation" + i;
                // A null entry in the list is sent as DBNull rather than as a null reference.
                parameter.Value = (object)values[i] ?? DBNull.Value;
                command.Parameters.Add(parameter);
                names.Add(parameter.ParameterName);
            }
            // The returned text holds only parameter names, and the values travel in
            // command.Parameters.
            return "(" + string.Join(", ", names) + ")";
        }
    }
}
