// Part of the management-server stand-in: the operations it serves, on the configuration database
// pvminf through the Dao layer of ZenvoNor.ConfigurationManagement (the files UniversalConnectorServer.*.cs).
using System;
using System.Data.SqlClient;
using System.ServiceModel;
using ZenvoNor.ConfigurationManagement;

namespace ManagementServer
{
    /// <summary>
    /// The served operations of IUniversalConnectorServer: each public method stands for the
    /// operation of the same name and signature (ServiceType joins them), reads and writes the
    /// configuration database in one unit of work and commits what it changed.
    /// </summary>
    public partial class UniversalConnectorServer
    {
        /// <summary>The fault of an operation the stand-in does not serve.</summary>
        protected static Exception Unserved(string operation)
        {
            return new FaultException(string.Format("The management-server stand-in does not serve {0}.", operation));
        }

        /// <summary>The fault of an argument that names nothing (callers catch it as FaultException&lt;ArgumentException&gt;).</summary>
        protected static Exception NotFound(string what, object name)
        {
            ArgumentException argument = new ArgumentException(string.Format("{0} was not found: {1}", what, name));
            return new FaultException<ArgumentException>(argument, argument.Message);
        }

        /// <summary>
        /// Relates the row of TBL_&lt;table&gt; to its owner through the column that names it, which
        /// the Dao does not write because the model carries no such member (a profile's TargetId,
        /// an address definition's ServerDefinitionId).
        /// </summary>
        protected static void Relate(Transaction t, string table, string column, Guid ownerId, Guid id)
        {
            using (SqlCommand command = new SqlCommand(string.Format("UPDATE TBL_{0} SET [{1}] = @OwnerId WHERE Identifier = @Identifier", table, column), t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@OwnerId", ownerId);
                command.Parameters.AddWithValue("@Identifier", id);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Records a job the stand-in accepted (it commands no machine) as finished in the job
        /// history (TBL_EventHistory), numbered after the last, with its one step (TBL_EventAction, the operation, succeeded)
        /// and its entry in the operation log (TBL_ManagementLogHistory), and answers its number.
        /// </summary>
        protected static string RecordJob(Transaction t, string job, Guid targetId, string targetInformation)
        {
            DateTime now = DateTime.Now;
            string number = string.Format("JOB-{0:yyyyMMddHHmmssfff}-{1}", now, Guid.NewGuid().ToString("N").Substring(0, 6));
            int index;
            // The job's index number (by which EnumerateLogHistoryByJobNumber names it) follows the last one given.
            using (SqlCommand command = new SqlCommand("SELECT COALESCE(MAX(JobIndexNumber), 0) + 1 FROM TBL_EventHistory", t.Connection, t.DbTransaction))
            {
                index = Convert.ToInt32(command.ExecuteScalar());
            }
            t.GetDao<ZenvoNor.ConfigurationManagement.Dao.EventHistory>().Create(new ZenvoNor.Model.EventHistory
            {
                EventNumber = number, JobNumber = number, JobIndexNumber = index, TargetId = targetId, TargetInformation = targetInformation, Message = job,
                Situation = ZenvoNor.EventHistorySituation.Completed.ToString(), AcceptDate = now, JobUpdateDate = now, OccurredDate = now,
                // Finished: its severity Success, as the event tables read it (0 Unknown ... 8 Success, 9 Error).
                Severity = 8,
            });
            t.GetDao<ZenvoNor.ConfigurationManagement.Dao.EventAction>().Create(new ZenvoNor.Model.EventAction
            {
                EventNumber = number, JobNumber = number, Summary = job, ActionStatus = ZenvoNor.EventActionStatus.Success, StartDate = now, EndDate = now,
            });
            t.GetDao<ZenvoNor.ConfigurationManagement.Dao.ManagementLogHistory>().Create(new ZenvoNor.Model.ManagementLogHistory
            {
                EntryDate = now, JobNumber = number, EventIndividualNumber = number, TargetId = targetId, TargetInformation = targetInformation,
                LogLevel = ZenvoNor.EventHistoryLevel.Information.ToString(), Message = job + ": " + ZenvoNor.EventHistorySituation.Completed,
            });
            return number;
        }

        /// <summary>Runs a read in its own unit of work.</summary>
        protected static T Read<T>(Func<Transaction, T> read)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return read(transaction);
            }
        }

        /// <summary>Runs a change in its own unit of work and commits it.</summary>
        protected static void Change(Action<Transaction> change)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                change(transaction);
                transaction.Commit();
            }
        }
    }
}
