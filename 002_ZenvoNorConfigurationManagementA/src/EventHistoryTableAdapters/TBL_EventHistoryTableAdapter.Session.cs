/*
 * Gives the TBL_EventHistory adapter its connection, its data adapter and a table of twenty SQL
 * commands, all built together on the first read of CommandCollection and then reused. The reads
 * select rows by job, event, identifier or time window. The windowed reads either take the newest
 * @Count rows and return them in ascending order, or list the whole window in ascending or
 * descending order. InsertAndGetId, DeleteById and the update at position 19 each write a single
 * row. Every command runs on the one connection that Connection settles on at its first read.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ZenvoNor.ConfigurationManagement.Adapter.EventHistoryTableAdapters
{
    /// <summary>
    /// The designer half of the EventHistory adapter: the connection, the data adapter, the command
    /// collection, the constructors. A QueryIndex is the position of its query in the
    /// command collection.
    /// </summary>
    internal partial class TBL_EventHistoryTableAdapter
    {
        private const int QueryIndex_GetDataByJobNumber = 10;
        private const int QueryIndex_GetDataByTimeAndCountForAcceptDate = 11;
        private const int QueryIndex_GetDataByTimeAndCountForJobUpdateDate = 12;
        private const int QueryIndex_GetDataByTimeAndCountLatestJob = 13;
        private const int QueryIndex_GetDataByTimeAndJobUpdateDate = 14;
        private const int QueryIndex_GetDataByTimeAndJobUpdateDateInDescending = 15;
        private const int QueryIndex_GetDataByTimeForAcceptDate = 16;
        private const int QueryIndex_GetDataByTimeForAcceptDateInDescending = 17;
        /// <summary>
        /// The write commands sit apart from the reads: delete at 1, insert at 18 and update at 19,
        /// matching the slots that InitCommandCollection fills.
        /// </summary>
        private const int QueryIndex_UpdateById = 19;
        private const int QueryIndex_DeleteById = 1;
        private const int QueryIndex_InsertAndGetId = 18;

        private SqlDataAdapter _adapter;
        private SqlConnection _connection;
        private SqlCommand[] _commandCollection;
        private bool _clearBeforeFill;
        private bool disposed;

        public TBL_EventHistoryTableAdapter()
        {
            ClearBeforeFill = true;
        }

        private SqlDataAdapter Adapter
        {
            get
            {
                if (_adapter == null)
                {
                    // Built with empty column lists; the update command, when there is one, gets
                    // the shared connection.
                    _adapter = CreateDataAdapter("TBL_EventHistory", new string[0], new string[0]);
                    if (_adapter.UpdateCommand != null)
                    {
                        _adapter.UpdateCommand.Connection = Connection;
                    }
                }
                return _adapter;
            }
        }

        internal SqlConnection Connection
        {
            get
            {
                if (_connection == null)
                {
                    // Settled on the first read: the session's connection when there is a session,
                    // otherwise a new one from the pvminfConnectionString setting.
                    _connection = m_Session != null ? m_Session.Connection : new SqlConnection(Properties.Settings.Default.pvminfConnectionString);
                }
                return _connection;
            }
        }

        /// <summary>Writes a new entry; the values in the order of the insert's columns. Gives the new identifier.</summary>
        public virtual object InsertAndGetId(params object[] values)
        {
            // The insert ends in OUTPUT Inserted.Identifier, so ExecuteScalar returns the new
            // row's identifier as the first column of the first result row. Thirty values are
            // expected, with EventNumber first and LastUpdateDate last.
            return Utility.GetCommand(CommandCollection[QueryIndex_InsertAndGetId], values).ExecuteScalar();
        }

        public virtual int DeleteById(Guid Identifier)
        {
            // Returns the number of rows removed, or 0 when no row has that identifier.
            return Utility.GetCommandById(CommandCollection[QueryIndex_DeleteById], Identifier).ExecuteNonQuery();
        }

        protected SqlCommand[] CommandCollection
        {
            get
            {
                if (_commandCollection == null)
                {
                    // The first read builds all twenty commands at once.
                    InitCommandCollection();
                }
                return _commandCollection;
            }
        }

        public bool ClearBeforeFill
        {
            get { return _clearBeforeFill; }
            set { _clearBeforeFill = value; }
        }

        private void InitCommandCollection()
        {
            // Positions 0 to 19, and every one is filled below.
            _commandCollection = new SqlCommand[20];
            // The whole table, with the oldest accepted row first.
            _commandCollection[0] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory ORDER BY AcceptDate", Connection);
            _commandCollection[QueryIndex_DeleteById] = CreateParameterizedCommand("DELETE FROM TBL_EventHistory WHERE (Identifier = @Identifier)", Connection);
            // Returns every row except the newest @Count by AcceptDate. With 10 rows and @Count 3
            // this gives the 7 oldest in ascending order; with @Count 0 it gives every row.
            _commandCollection[2] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (Identifier NOT IN (SELECT TOP (@Count) Identifier FROM TBL_EventHistory ORDER BY AcceptDate DESC)) ORDER BY AcceptDate", Connection);
            // Returns the newest @Count rows in ascending order: with @Count 3, the subquery picks
            // the three latest, and the outer ORDER BY puts the earliest of those first.
            _commandCollection[3] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (Identifier IN (SELECT TOP (@Count) Identifier FROM TBL_EventHistory ORDER BY AcceptDate DESC)) ORDER BY AcceptDate", Connection);
            // Rows with no JobUpdateDate are left out before the newest @Count are taken, and the
            // result is ordered by JobUpdateDate.
            _commandCollection[4] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (Identifier IN (SELECT TOP (@Count) Identifier FROM TBL_EventHistory WHERE JobUpdateDate IS NOT NULL ORDER BY JobUpdateDate DESC)) ORDER BY JobUpdateDate", Connection);
            // Only rows that have a JobNumber count toward @Count.
            _commandCollection[5] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (Identifier IN (SELECT TOP (@Count) Identifier FROM TBL_EventHistory WHERE JobNumber IS NOT NULL ORDER BY AcceptDate DESC)) ORDER BY AcceptDate", Connection);
            _commandCollection[6] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (EventNumber = @EventNumber) ORDER BY AcceptDate", Connection);
            _commandCollection[7] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (EventType = @EventType) AND (EventIndex = @EventIndex)", Connection);
            _commandCollection[8] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (Identifier = @Identifier)", Connection);
            _commandCollection[9] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (JobNumber IS NOT NULL) ORDER BY AcceptDate", Connection);
            _commandCollection[QueryIndex_GetDataByJobNumber] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (JobNumber = @JobNumber) ORDER BY AcceptDate", Connection);
            // Both bounds are strict, so a row accepted exactly at @PastDate or @NowDate is left
            // out. Example: with @Count 2 and three rows inside the window at times t1 < t2 < t3,
            // the result is t2 then t3.
            _commandCollection[QueryIndex_GetDataByTimeAndCountForAcceptDate] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (Identifier IN (SELECT TOP (@Count) Identifier FROM TBL_EventHistory WHERE (AcceptDate > @PastDate) AND (AcceptDate < @NowDate) ORDER BY AcceptDate DESC)) ORDER BY AcceptDate", Connection);
            _commandCollection[QueryIndex_GetDataByTimeAndCountForJobUpdateDate] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (Identifier IN (SELECT TOP (@Count) Identifier FROM TBL_EventHistory WHERE (JobUpdateDate > @PastDate) AND (JobUpdateDate < @NowDate) ORDER BY JobUpdateDate DESC)) ORDER BY JobUpdateDate", Connection);
            _commandCollection[QueryIndex_GetDataByTimeAndCountLatestJob] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (Identifier IN (SELECT TOP (@Count) Identifier FROM TBL_EventHistory WHERE (AcceptDate > @PastDate) AND (AcceptDate < @NowDate) AND (JobNumber IS NOT NULL) ORDER BY AcceptDate DESC)) ORDER BY AcceptDate", Connection);
            // Returns every row in the JobUpdateDate window with no count limit; a row whose
            // JobUpdateDate is null never satisfies the comparison.
            _commandCollection[QueryIndex_GetDataByTimeAndJobUpdateDate] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (JobUpdateDate > @PastDate) AND (JobUpdateDate < @NowDate) ORDER BY JobUpdateDate", Connection);
            // Uses the same strict window under the parameter names @MinDate and @MaxDate, and
            // returns the newest first.
            _commandCollection[QueryIndex_GetDataByTimeAndJobUpdateDateInDescending] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (JobUpdateDate > @MinDate) AND (JobUpdateDate < @MaxDate) ORDER BY JobUpdateDate DESC", Connection);
            _commandCollection[QueryIndex_GetDataByTimeForAcceptDate] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (AcceptDate > @PastDate) AND (AcceptDate < @NowDate) ORDER BY AcceptDate", Connection);
            // Gives the AcceptDate window in descending order, again with both bounds excluded.
            _commandCollection[QueryIndex_GetDataByTimeForAcceptDateInDescending] = CreateParameterizedCommand("SELECT * FROM TBL_EventHistory WHERE (AcceptDate > @MinDate) AND (AcceptDate < @MaxDate) ORDER BY AcceptDate DESC", Connection);
            // Writes 30 columns and returns the generated Identifier through OUTPUT; the values
            // passed to InsertAndGetId follow this parameter order.
            _commandCollection[QueryIndex_InsertAndGetId] = CreateParameterizedCommand("INSERT INTO TBL_EventHistory (EventNumber, EventType, EventIndex, TargetId, TargetInformation, Uuid, ProviderId, ProviderType, DetailId, EventCategory, AlertType, Severity, ProviderName, OwningName, Resulted, Message, JobNumber, JobIndexNumber, JobSubIndexNumber, Situation, JobStatus, OccurredDate, AcceptDate, JobUpdateDate, CertificationNumber, RoleKey, Confirmed, TargetIPAddress, ThreadId, LastUpdateDate) OUTPUT Inserted.Identifier VALUES (@EventNumber, @EventType, @EventIndex, @TargetId, @TargetInformation, @Uuid, @ProviderId, @ProviderType, @DetailId, @EventCategory, @AlertType, @Severity, @ProviderName, @OwningName, @Resulted, @Message, @JobNumber, @JobIndexNumber, @JobSubIndexNumber, @Situation, @JobStatus, @OccurredDate, @AcceptDate, @JobUpdateDate, @CertificationNumber, @RoleKey, @Confirmed, @TargetIPAddress, @ThreadId, @LastUpdateDate)", Connection);
            // Overwrites all 30 columns of the row whose Identifier matches, and returns no rows.
            _commandCollection[QueryIndex_UpdateById] = CreateParameterizedCommand("UPDATE TBL_EventHistory SET EventNumber = @EventNumber, EventType = @EventType, EventIndex = @EventIndex, TargetId = @TargetId, TargetInformation = @TargetInformation, Uuid = @Uuid, ProviderId = @ProviderId, ProviderType = @ProviderType, DetailId = @DetailId, EventCategory = @EventCategory, AlertType = @AlertType, Severity = @Severity, ProviderName = @ProviderName, OwningName = @OwningName, Resulted = @Resulted, Message = @Message, JobNumber = @JobNumber, JobIndexNumber = @JobIndexNumber, JobSubIndexNumber = @JobSubIndexNumber, Situation = @Situation, JobStatus = @JobStatus, OccurredDate = @OccurredDate, AcceptDate = @AcceptDate, JobUpdateDate = @JobUpdateDate, CertificationNumber = @CertificationNumber, RoleKey = @RoleKey, Confirmed = @Confirmed, TargetIPAddress = @TargetIPAddress, ThreadId = @ThreadId, LastUpdateDate = @LastUpdateDate WHERE (Identifier = @Identifier)", Connection);
        }
    }
}
