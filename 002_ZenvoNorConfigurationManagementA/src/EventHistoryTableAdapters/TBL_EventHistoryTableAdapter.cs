/*
 * Maps EventHistory model objects to and from rows of TBL_EventHistory over SqlClient, on top of
 * the shared base adapter whose command collection, session and reader helpers it uses. Writes go
 * through Create, Update and Delete: Create and Update flatten the model into the positional
 * argument lists of InsertAndGetId and UpdateById. Reads either run a prepared command picked by
 * index from CommandCollection or build SQL text with a StringBuilder. Each read hands its command
 * to Utility.ReadModel or Utility.EnumerateModel with a delegate that turns each reader row into a
 * model through ModelReader.EventHistory. Commands join the caller's Transaction only when the
 * adapter is built through the session constructor.
 */
using System;
using System.Data.SqlClient;
using System.Text;

namespace ZenvoNor.ConfigurationManagement.Adapter.EventHistoryTableAdapters
{
    internal partial class TBL_EventHistoryTableAdapter : ElementTableAdapterBase<ZenvoNor.Model.EventHistory>, IElementTableAdapter<ZenvoNor.Model.EventHistory>
    {
        /// <summary>
        /// Runs the prepared UpdateById command and returns the row count from ExecuteNonQuery.
        /// Values are assigned by position, so argument order must match the command's parameter
        /// order exactly: EventNumber goes to parameter 0 and Identifier to parameter 30. Each
        /// string that is null and each nullable that has no value is sent as DBNull, so the column
        /// becomes SQL NULL instead of keeping its old value. The connection is opened only if it
        /// is not already open, and it is closed again only if it started out Closed.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, false)]
        public virtual int UpdateById(string EventNumber, global::System.Nullable<int> EventType, global::System.Nullable<int> EventIndex, global::System.Nullable<System.Guid> TargetId, string TargetInformation, global::System.Nullable<System.Guid> Uuid, string ProviderId, global::System.Nullable<int> ProviderType, string DetailId, global::System.Nullable<int> EventCategory, global::System.Nullable<int> AlertType, global::System.Nullable<int> Severity, string ProviderName, string OwningName, global::System.Nullable<int> Resulted, string Message, string JobNumber, global::System.Nullable<int> JobIndexNumber, global::System.Nullable<int> JobSubIndexNumber, string Situation, global::System.Nullable<int> JobStatus, global::System.Nullable<System.DateTime> OccurredDate, global::System.Nullable<System.DateTime> AcceptDate, global::System.Nullable<System.DateTime> JobUpdateDate, string CertificationNumber, string RoleKey, global::System.Nullable<bool> Confirmed, string TargetIPAddress, string ThreadId, global::System.Nullable<System.DateTime> LastUpdateDate, global::System.Guid Identifier)
        {
            // The same command object is reused on every call, so each of the 31 parameter values
            // below must be overwritten every time or it would keep the value from the previous
            // call.
            global::System.Data.SqlClient.SqlCommand command = this.CommandCollection[QueryIndex_UpdateById];
            if ((EventNumber == null))
            {
                command.Parameters[0].Value = global::System.DBNull.Value;
            }
            else
            {
                command.Parameters[0].Value = ((string)(EventNumber));
            }
            if ((EventType.HasValue == true))
            {
                command.Parameters[1].Value = ((int)(EventType.Value));
            }
            else
            {
                command.Parameters[1].Value = global::System.DBNull.Value;
            }
            if ((EventIndex.HasValue == true))
            {
                command.Parameters[2].Value = ((int)(EventIndex.Value));
            }
            else
            {
                command.Parameters[2].Value = global::System.DBNull.Value;
            }
            if ((TargetId.HasValue == true))
            {
                command.Parameters[3].Value = ((System.Guid)(TargetId.Value));
            }
            else
            {
                command.Parameters[3].Value = global::System.DBNull.Value;
            }
            if ((TargetInformation == null))
            {
                command.Parameters[4].Value = global::System.DBNull.Value;
            }
            else
            {
                command.Parameters[4].Value = ((string)(TargetInformation));
            }
            if ((Uuid.HasValue == true))
            {
                command.Parameters[5].Value = ((System.Guid)(Uuid.Value));
            }
            else
            {
                command.Parameters[5].Value = global::System.DBNull.Value;
            }
            if ((ProviderId == null))
            {
                command.Parameters[6].Value = global::System.DBNull.Value;
            }
            else
            {
                command.Parameters[6].Value = ((string)(ProviderId));
            }
            if ((ProviderType.HasValue == true))
            {
                command.Parameters[7].Value = ((int)(ProviderType.Value));
            }
            else
            {
                command.Parameters[7].Value = global::System.DBNull.Value;
            }
            if ((DetailId == null))
            {
                command.Parameters[8].Value = global::System.DBNull.Value;
            }
            else
            {
                command.Parameters[8].Value = ((string)(DetailId));
            }
            if ((EventCategory.HasValue == true))
            {
                command.Parameters[9].Value = ((int)(EventCategory.Value));
            }
            else
            {
                command.Parameters[9].Value = global::System.DBNull.Value;
            }
            if ((AlertType.HasValue == true))
            {
                command.Parameters[10].Value = ((int)(AlertType.Value));
            }
            else
            {
                command.Parameters[10].Value = global::System.DBNull.Value;
            }
            if ((Severity.HasValue == true))
            {
                command.Parameters[11].Value = ((int)(Severity.Value));
            }
            else
            {
                command.Parameters[11].Value = global::System.DBNull.Value;
            }
            if ((ProviderName == null))
            {
                command.Parameters[12].Value = global::System.DBNull.Value;
            }
            else
            {
                command.Parameters[12].Value = ((string)(ProviderName));
            }
            if ((OwningName == null))
            {
                command.Parameters[13].Value = global::System.DBNull.Value;
            }
            else
            {
                command.Parameters[13].Value = ((string)(OwningName));
            }
            if ((Resulted.HasValue == true))
            {
                command.Parameters[14].Value = ((int)(Resulted.Value));
            }
            else
            {
                command.Parameters[14].Value = global::System.DBNull.Value;
            }
            if ((Message == null))
            {
                command.Parameters[15].Value = global::System.DBNull.Value;
            }
            else
            {
                command.Parameters[15].Value = ((string)(Message));
            }
            if ((JobNumber == null))
            {
                command.Parameters[16].Value = global::System.DBNull.Value;
            }
            else
            {
                command.Parameters[16].Value = ((string)(JobNumber));
            }
            if ((JobIndexNumber.HasValue == true))
            {
                command.Parameters[17].Value = ((int)(JobIndexNumber.Value));
            }
            else
            {
                command.Parameters[17].Value = global::System.DBNull.Value;
            }
            if ((JobSubIndexNumber.HasValue == true))
            {
                command.Parameters[18].Value = ((int)(JobSubIndexNumber.Value));
            }
            else
            {
                command.Parameters[18].Value = global::System.DBNull.Value;
            }
            if ((Situation == null))
            {
                command.Parameters[19].Value = global::System.DBNull.Value;
            }
            else
            {
                command.Parameters[19].Value = ((string)(Situation));
            }
            if ((JobStatus.HasValue == true))
            {
                command.Parameters[20].Value = ((int)(JobStatus.Value));
            }
            else
            {
                command.Parameters[20].Value = global::System.DBNull.Value;
            }
            if ((OccurredDate.HasValue == true))
            {
                command.Parameters[21].Value = ((System.DateTime)(OccurredDate.Value));
            }
            else
            {
                command.Parameters[21].Value = global::System.DBNull.Value;
            }
            if ((AcceptDate.HasValue == true))
            {
                command.Parameters[22].Value = ((System.DateTime)(AcceptDate.Value));
            }
            else
            {
                command.Parameters[22].Value = global::System.DBNull.Value;
            }
            if ((JobUpdateDate.HasValue == true))
            {
                command.Parameters[23].Value = ((System.DateTime)(JobUpdateDate.Value));
            }
            else
            {
                command.Parameters[23].Value = global::System.DBNull.Value;
            }
            if ((CertificationNumber == null))
            {
                command.Parameters[24].Value = global::System.DBNull.Value;
            }
            else
            {
                command.Parameters[24].Value = ((string)(CertificationNumber));
            }
            if ((RoleKey == null))
            {
                command.Parameters[25].Value = global::System.DBNull.Value;
            }
            else
            {
                command.Parameters[25].Value = ((string)(RoleKey));
            }
            if ((Confirmed.HasValue == true))
            {
                command.Parameters[26].Value = ((bool)(Confirmed.Value));
            }
            else
            {
                command.Parameters[26].Value = global::System.DBNull.Value;
            }
            if ((TargetIPAddress == null))
            {
                command.Parameters[27].Value = global::System.DBNull.Value;
            }
            else
            {
                command.Parameters[27].Value = ((string)(TargetIPAddress));
            }
            if ((ThreadId == null))
            {
                command.Parameters[28].Value = global::System.DBNull.Value;
            }
            else
            {
                command.Parameters[28].Value = ((string)(ThreadId));
            }
            if ((LastUpdateDate.HasValue == true))
            {
                command.Parameters[29].Value = ((System.DateTime)(LastUpdateDate.Value));
            }
            else
            {
                command.Parameters[29].Value = global::System.DBNull.Value;
            }
            // Identifier is the only argument that is not nullable and is always sent as a value,
            // never DBNull.
            command.Parameters[30].Value = ((System.Guid)(Identifier));
            // The state is saved before any Open call so the finally block can tell a connection
            // this method opened from one the caller or session already had open.
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            // Tests the Open flag bitwise, so a connection that is open but also in another state
            // (for example Executing or Fetching) is not opened a second time.
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open))
            {
                command.Connection.Open();
            }
            int returnValue;
            try
            {
                returnValue = command.ExecuteNonQuery();
            }
            finally
            {
                // Closes only a connection this method opened itself. A connection that was
                // already open, such as one shared by a session, stays open for the caller. This
                // also happens when ExecuteNonQuery throws.
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed))
                {
                    command.Connection.Close();
                }
            }
            // A result of 0 means the statement changed no row. Update passes this value on
            // unchanged.
            return returnValue;
        }

        /// <summary>
        /// Constructor for work done inside a Transaction. The chained parameterless constructor
        /// runs first and builds Adapter and CommandCollection, which the next two lines need.
        /// </summary>
        internal TBL_EventHistoryTableAdapter(
            Transaction session) 
            : this()
        {
            this.m_Session = session;
            // Passes the session to the data adapter and to every prepared command, so both the
            // prepared queries and UpdateById run under it.
            SetSessionToCommand(session, this.Adapter, this.CommandCollection);
            // The table name is taken from the first table mapping. The adapter must therefore
            // have at least one mapping, or the indexer throws.
            this.m_TableName = this.Adapter.TableMappings[0].DataSetTable;
        }

        /// <summary>
        /// The disposed flag makes a second Dispose call do nothing, so the adapter, connection and
        /// commands are released only once. DisposeTableAdapter runs before base.Dispose, and the
        /// flag is set last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ((this.disposed == false))
            {
                DisposeTableAdapter(this.Adapter, this.Connection, this.CommandCollection);
                base.Dispose(disposing);
                this.disposed = true;
            }
        }

        /// <summary>
        /// ひとつのEventHistoryオブジェクトをデータベースに投入します
        /// </summary>
        /// <param name="model">格納するEventHistoryのインスタンス</param>
        public int Create(ZenvoNor.Model.EventHistory model)
        {
            // The value returned by InsertAndGetId is cast to Guid and written back into
            // model.Identifier, so the caller's object carries the key afterwards. Enum-typed
            // fields are cast to int?. The three dates go through Utility.ConvertDate.
            // TargetIPAddress is stored as its ToString text, or null. ThreadId and LastUpdateDate
            // ignore the model and are set from the current thread and DateTime.Now (local time)
            // on every insert.
            model.Identifier = (Guid)this.InsertAndGetId(
                model.EventNumber,
                (int?)model.EventType,
                model.EventIndex,
                model.TargetId,
                model.TargetInformation,
                model.Uuid,
                model.ProviderId,
                (int?)model.ProviderType,
                model.DetailId,
                (int?)model.EventCategory,
                model.AlertType,
                model.Severity,
                model.ProviderName,
                model.OwningName,
                model.Resulted,
                model.Message,
                model.JobNumber,
                model.JobIndexNumber,
                model.JobSubIndexNumber,
                model.Situation,
                (int?)model.JobStatus,
                Utility.ConvertDate(model.OccurredDate),
                Utility.ConvertDate(model.AcceptDate),
                Utility.ConvertDate(model.JobUpdateDate),
                model.CertificationNumber,
                model.RoleKey,
                model.Confirmed,
                (model.TargetIPAddress == null) ? null : model.TargetIPAddress.ToString(),
                Utility.GetThreadID(),
                DateTime.Now);
            // Returns the constant 1 without looking at any count from the insert. The method's
            // result shows only that InsertAndGetId returned without throwing.
            return 1;
        }

        /// <summary>
        /// ひとつのEventHistoryオブジェクトでデータベースを更新します
        /// </summary>
        /// <param name="model">更新するEventHistoryのインスタンス</param>
        public int Update(ZenvoNor.Model.EventHistory model)
        {
            // Uses the same argument mapping as Create, plus model.Identifier to pick the row. As
            // in Create, ThreadId and LastUpdateDate are overwritten with the current thread and
            // local time instead of the model's own values. Returns the row count from UpdateById.
            return this.UpdateById(
                model.EventNumber,
                (int?)model.EventType,
                model.EventIndex,
                model.TargetId,
                model.TargetInformation,
                model.Uuid,
                model.ProviderId,
                (int?)model.ProviderType,
                model.DetailId,
                (int?)model.EventCategory,
                model.AlertType,
                model.Severity,
                model.ProviderName,
                model.OwningName,
                model.Resulted,
                model.Message,
                model.JobNumber,
                model.JobIndexNumber,
                model.JobSubIndexNumber,
                model.Situation,
                (int?)model.JobStatus,
                Utility.ConvertDate(model.OccurredDate),
                Utility.ConvertDate(model.AcceptDate),
                Utility.ConvertDate(model.JobUpdateDate),
                model.CertificationNumber,
                model.RoleKey,
                model.Confirmed,
                (model.TargetIPAddress == null) ? null : model.TargetIPAddress.ToString(),
                Utility.GetThreadID(),
                DateTime.Now,
                model.Identifier);
        }

        /// <summary>
        /// Identifierで指定したオブジェクトをデータベースから削除します。
        /// </summary>
        /// <param name="model">削除する対象のModel</param>
        /// <returns>削除したレコード数</returns>
        public int Delete(ZenvoNor.Model.EventHistory model)
        {
            // Only model.Identifier is used, and the other fields are ignored. The returned count
            // comes from DeleteById.
            return this.DeleteById(model.Identifier);
        }

		/// <summary>
		/// ElementIdで指定した値を持つModelをデータベースから読み出します
		/// </summary>
		/// <param name="ElementId">読み出す対象のIdentifier</param>
		/// <returns>読み出したModel</returns>
        public ZenvoNor.Model.EventHistory Read(Guid ElementId)
        {
            // Command slot 8 is addressed by a literal index, so it depends on the order of
            // CommandCollection. The delegate maps one reader row to a model, with access to the
            // ExtendedParameter dao.
            SqlCommand command = Utility.GetCommandById(this.CommandCollection[8], ElementId);
            return Utility.ReadModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
                {
                    return ModelReader.EventHistory(reader, epDao);
                }, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Looks up a single record by its event type and event index pair, using prepared command
        /// slot 7. The order (eventType, eventIndex) passed to Utility.GetCommand must match the
        /// command's parameter order.
        /// </summary>
        public ZenvoNor.Model.EventHistory Read(int eventType, int eventIndex)
        {
            SqlCommand command = Utility.GetCommand(this.CommandCollection[7], eventType, eventIndex);
            return Utility.ReadModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
            {
                return ModelReader.EventHistory(reader, epDao);
            }, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// 記録されているすべてのTBL_EventHistoryのインスタンスを取得します。
        /// </summary>
        /// <returns>読み出したすべてのModel</returns>
        public global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> Enumerate()
        {
            // Runs command slot 0 as it is, with no parameters, and maps every row it returns.
            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
            {
                return ModelReader.EventHistory(reader, epDao);
            }, this.CommandCollection[0], this.ExtendedParameterDao);
        }

        /// <summary>
        /// Argument order is swapped on purpose: pastDateTime goes to the command first and
        /// nowDateTime second, matching the command's parameter order. The SortOrder overload below
        /// relies on this when it falls back here with (max, min).
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> EnumerateByAcceptDate(DateTime nowDateTime, DateTime pastDateTime)
        {
            SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTimeForAcceptDate], Utility.ConvertDate(pastDateTime), Utility.ConvertDate(nowDateTime));

            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
            {
                return ModelReader.EventHistory(reader, epDao);
            }, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// The row count goes to the command first, ahead of the past and now dates. It comes
        /// before the dates as the first argument to Utility.GetCommand.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> EnumerateByAcceptDate(DateTime nowDateTime, DateTime pastDateTime, int count)
        {
            SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTimeAndCountForAcceptDate], count, Utility.ConvertDate(pastDateTime), Utility.ConvertDate(nowDateTime));

            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
            {
                return ModelReader.EventHistory(reader, epDao);
            }, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Takes only a row count, with no date range, and runs command slot 3.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> EnumerateByAcceptDate(int count)
        {
            SqlCommand command = Utility.GetCommand(this.CommandCollection[3], count);

            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
            {
                return ModelReader.EventHistory(reader, epDao);
            }, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Same argument order as the AcceptDate range query, past first and now second, but
        /// through the JobUpdateDate command.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> EnumerateByJobUpdateDate(DateTime nowDateTime, DateTime pastDateTime)
        {
            SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTimeAndJobUpdateDate], Utility.ConvertDate(pastDateTime), Utility.ConvertDate(nowDateTime));

            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
            {
                return ModelReader.EventHistory(reader, epDao);
            }, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// The count comes first, then the past date, then the now date, as in the AcceptDate
        /// overload with a count.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> EnumerateByJobUpdateDate(DateTime nowDateTime, DateTime pastDateTime, int count)
        {
            SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTimeAndCountForJobUpdateDate], count, Utility.ConvertDate(pastDateTime), Utility.ConvertDate(nowDateTime));

            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
            {
                return ModelReader.EventHistory(reader, epDao);
            }, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Takes only a row count and runs command slot 4.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> EnumerateByJobUpdateDate(int count)
        {
            SqlCommand command = Utility.GetCommand(this.CommandCollection[4], count);

            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
            {
                return ModelReader.EventHistory(reader, epDao);
            }, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Runs command slot 6 with number as its only parameter value.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> EnumerateByEventNumber(string number)
        {
            SqlCommand command = Utility.GetCommand(this.CommandCollection[6], number);
            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
            {
                return ModelReader.EventHistory(reader, epDao);
            }, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Runs the job-number command with number as its only parameter value. It uses a named
        /// index constant, unlike the event-number query above.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> EnumerateByJobNumber(string number)
        {
            SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByJobNumber], number);
            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
            {
                return ModelReader.EventHistory(reader, epDao);
            }, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Runs command slot 2 with count as its only parameter value.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> EnumerateBeyond(int count)
        {
            SqlCommand command = Utility.GetCommand(this.CommandCollection[2], count);
            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
            {
                return ModelReader.EventHistory(reader, epDao);
            }, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Only Descending gets its own command, with min passed before max. Every other SortOrder
        /// value falls through to the two-date overload. Example: (max = 10:00, min = 09:00,
        /// Ascending) becomes EnumerateByAcceptDate(now: 10:00, past: 09:00), which passes 09:00
        /// first, the same order as here.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> EnumerateByAcceptDate(DateTime maxDateTime, DateTime minDateTime, SortOrder type)
        {
            if (type == SortOrder.Descending)
            {
                SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTimeForAcceptDateInDescending], Utility.ConvertDate(minDateTime), Utility.ConvertDate(maxDateTime));

                return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
                {
                    return ModelReader.EventHistory(reader, epDao);
                }, command, this.ExtendedParameterDao);
            }
            else
            {
                // The two-argument overload takes (now, past), so max and min line up with it
                // unchanged.
                return this.EnumerateByAcceptDate(maxDateTime, minDateTime);
            }
        }

        /// <summary>
        /// Same split as the AcceptDate variant: a dedicated command for Descending, and the
        /// two-date JobUpdateDate query for any other order.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> EnumerateByJobUpdateDate(DateTime maxDateTime, DateTime minDateTime, SortOrder type)
        {
            if (type == SortOrder.Descending)
            {
                SqlCommand command = Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByTimeAndJobUpdateDateInDescending], Utility.ConvertDate(minDateTime), Utility.ConvertDate(maxDateTime));

                return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
                {
                    return ModelReader.EventHistory(reader, epDao);
                }, command, this.ExtendedParameterDao);
            }
            else
            {
                return this.EnumerateByJobUpdateDate(maxDateTime, minDateTime);
            }
        }

        /// <summary>
        /// Runs command slot 9 as it is, with no parameters.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> EnumerateJob()
        {
            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
            {
                return ModelReader.EventHistory(reader, epDao);
            }, this.CommandCollection[9], this.ExtendedParameterDao);
        }

        /// <summary>
        /// Builds the SQL text on each call instead of using a prepared command.
        /// Utility.CreateQuery is given the session, the same session the constructor passed to the
        /// prepared commands.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> EnumerateByEventAndJobNumber(string eventNumber, string jobNumber)
        {
            SqlCommand command = Utility.CreateQuery(this.Session);

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("SELECT * ");
            builder.AppendFormat("FROM TBL_EventHistory ");
            builder.AppendFormat("WHERE (EventNumber = @EventNumber) ");
            // A null eventNumber is sent as an empty string, so the query still runs and matches
            // only rows whose EventNumber is the empty string.
            command.Parameters.AddWithValue("@EventNumber", eventNumber ?? string.Empty);
            // A null jobNumber changes the SQL to IS NULL, because "JobNumber = NULL" would never
            // be true in SQL.
            if (jobNumber != null)
            {
                builder.AppendFormat("AND (JobNumber = @JobNumber)");
                // Only the first five characters of jobNumber are compared. For example, "ABCDEFG"
                // is matched as "ABCDE". A string shorter than five characters makes Substring
                // throw ArgumentOutOfRangeException before any query runs.
                command.Parameters.AddWithValue("@JobNumber", jobNumber.Substring(0, 5));
            }
            else
            {
                builder.AppendFormat("AND JobNumber IS NULL");
            }


            command.CommandText = builder.ToString();

            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
            {
                return ModelReader.EventHistory(reader, epDao);
            }, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Returns one page of at most count records for a target name, found through
        /// VIEW_EventHistoryLogInfo. The page is either the first page (baseId equals Guid.Empty)
        /// or the records after or before baseId's AcceptDate, depending on sortOrder. Only the
        /// target name is passed as a SQL parameter. count, type and baseId are written into the
        /// SQL text.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> EnumerateTargetNameByEventAndJobNumber(string targetName, int type, Guid baseId, SortOrder sortOrder, int count)
        {
            SqlCommand command = Utility.CreateQuery(this.Session);

            StringBuilder builder = new StringBuilder();
            // count is written straight into TOP, so it limits the outer result after the outer
            // ORDER BY, not the inner DISTINCT list.
            builder.AppendFormat("SELECT TOP ({0}) * FROM TBL_EventHistory ", count);
            builder.AppendFormat("WHERE Identifier IN ");
            builder.AppendFormat("( ");
            builder.AppendFormat("SELECT DISTINCT Identifier ");
            builder.AppendFormat("FROM VIEW_EventHistoryLogInfo ");

            // When a base row is given and the order is Descending, the next page holds the rows
            // with an AcceptDate strictly earlier than the base row's. Rows with the same
            // AcceptDate as the base row are left out.
            if (sortOrder == SortOrder.Descending && baseId != Guid.Empty)
            {
                builder.AppendFormat("WHERE (AcceptDate < (SELECT AcceptDate FROM TBL_EventHistory WHERE Identifier = '{0}')) ", baseId);
            }
            else if (baseId == Guid.Empty)
            {
                // When baseId equals Guid.Empty there is no base row. The filter then compares
                // Identifier with baseId instead of taking an AcceptDate from a base row, for
                // either sortOrder.
                builder.AppendFormat("WHERE Identifier > '{0}' ", baseId);
            }
            else
            {
                // A base row with any non-Descending order pages forward: only rows with an
                // AcceptDate strictly later than the base row's are kept.
                builder.AppendFormat("WHERE (AcceptDate > (SELECT AcceptDate FROM TBL_EventHistory WHERE Identifier = '{0}')) ", baseId);
            }

            // Within the view, each row's EventNumber must equal its own OptEventNumber column.
            // This is a comparison between two columns, not a parameter.
            builder.AppendFormat("AND (EventNumber = OptEventNumber) ");
            builder.AppendFormat("AND (TargetInformation = @TargetInformation) ");
            // A null targetName becomes an empty string, so it matches only an empty
            // TargetInformation.
            command.Parameters.AddWithValue("@TargetInformation", targetName ?? string.Empty);
            // type is formatted into a quoted literal, for example 3 becomes '3'.
            builder.AppendFormat("AND (TargetType = '{0}') ", type);

            // These two lines are joined by OR inside one parenthesis group, so either condition
            // is enough. Both add to the conditions above. The JobNumber comparison uses the first
            // five characters of OptJobNumber, like the C# Substring in
            // EnumerateByEventAndJobNumber. The last of the three closing parentheses ends the IN
            // subquery, so the ORDER BY below applies to the outer SELECT.
            builder.AppendFormat("AND (JobNumber = SUBSTRING(OptJobNumber, 1, 5) ");
            builder.AppendFormat("OR (JobNumber IS NULL AND OptJobNumber IS NULL))) ");

            // The first page (empty baseId) is always newest first, whatever sortOrder is.
            // EventIndex and Identifier break ties between rows that share an AcceptDate, so the
            // order stays stable from one page to the next.
            if (sortOrder == SortOrder.Descending || baseId == Guid.Empty)
            {
                builder.AppendFormat("ORDER BY AcceptDate DESC, EventIndex DESC, Identifier DESC");
            }
            else
            {
                builder.AppendFormat("ORDER BY AcceptDate ASC, EventIndex ASC, Identifier ASC");
            }

            command.CommandText = builder.ToString();

            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
            {
                return ModelReader.EventHistory(reader, epDao);
            }, command, this.ExtendedParameterDao);
        }

        /// <summary>
        /// Same paging scheme as EnumerateTargetNameByEventAndJobNumber, but it filters by TargetId
        /// instead of TargetInformation. Here no value is passed as a SQL parameter: targetId,
        /// type, baseId and count are all formatted into the text.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<ZenvoNor.Model.EventHistory> EnumerateTargetIdByEventAndJobNumber(Guid targetId, int type, Guid baseId, SortOrder sortOrder, int count)
        {
            SqlCommand command = Utility.CreateQuery(this.Session);

            StringBuilder builder = new StringBuilder();
            // As above, TOP limits the outer result after the outer ORDER BY.
            builder.AppendFormat("SELECT TOP ({0}) * FROM TBL_EventHistory ", count);
            builder.AppendFormat("WHERE Identifier IN ");
            builder.AppendFormat("( ");
            builder.AppendFormat("SELECT DISTINCT Identifier ");
            builder.AppendFormat("FROM VIEW_EventHistoryLogInfo ");

            if (sortOrder == SortOrder.Descending && baseId != Guid.Empty)
            {
                builder.AppendFormat("WHERE (AcceptDate < (SELECT AcceptDate FROM TBL_EventHistory WHERE Identifier = '{0}')) ", baseId);
            }
            else if (baseId == Guid.Empty)
            {
                builder.AppendFormat("WHERE Identifier > '{0}' ", baseId);
            }
            else
            {
                builder.AppendFormat("WHERE (AcceptDate > (SELECT AcceptDate FROM TBL_EventHistory WHERE Identifier = '{0}')) ", baseId);
            }

            builder.AppendFormat("AND (EventNumber = OptEventNumber) ");
            // targetId is written in the default Guid "D" text format inside quotes, for SQL
            // Server to compare with the TargetId column.
            builder.AppendFormat("AND (TargetId = '{0}') ", targetId);
            builder.AppendFormat("AND (TargetType = '{0}') ", type);

            builder.AppendFormat("AND (JobNumber = SUBSTRING(OptJobNumber, 1, 5) ");
            builder.AppendFormat("OR (JobNumber IS NULL AND OptJobNumber IS NULL))) ");

            // Same ordering rule: descending when sortOrder is Descending or when there is no base
            // row, otherwise ascending. Ties are broken by EventIndex and then Identifier.
            if (sortOrder == SortOrder.Descending || baseId == Guid.Empty)
            {
                builder.AppendFormat("ORDER BY AcceptDate DESC, EventIndex DESC, Identifier DESC");
            }
            else
            {
                builder.AppendFormat("ORDER BY AcceptDate ASC, EventIndex ASC, Identifier ASC");
            }

            command.CommandText = builder.ToString();

            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao)
                {
                    return ModelReader.EventHistory(reader, epDao);
            }, command, this.ExtendedParameterDao);
        }
    }
}
