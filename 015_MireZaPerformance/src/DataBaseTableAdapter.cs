/*
 * Binds one table name to a DataBaseConnection and reads or writes that table through a
 * SqlDataAdapter. The adapter's update, insert and delete commands are generated by a
 * SqlCommandBuilder from "select * from" the table. Each operation opens the connection only when
 * no transaction is active and closes it afterwards. Inside a transaction the connection stays
 * open until DataBaseConnection commits or rolls back. A failure in GetTable, Update, Insert or
 * Delete rolls back any active transaction, logs the error and rethrows it. GetTable fills a
 * cached DataSet; SetValue edits it and Update writes it back.
 */
namespace MireZa.Performance
{
	using System;
	using System.Data;
	using System.Diagnostics;
	using System.Data.SqlClient;

	public class DataBaseTableAdapter
	{
		public readonly string TableName;

		private SqlDataAdapter _DataAdapter;

		private DataSet _DataSet;

		private SqlCommandBuilder _CommandBuilder;

		/// <summary>
		/// Shared with other adapters that use the same connection, and so the same transaction;
		/// DataBaseForTool also ends it through this field.
		/// </summary>
		internal DataBaseConnection _DataBase;

		private DataBaseTableAdapter()
		{
		}

		public DataBaseTableAdapter( DataBaseConnection dataBase, string p_TableName )
		{
			try
			{
				ToolResource.Log.WriteTrace(
					"DataBaseTableAdapter.DataBaseTableAdapter [Table:{0}]",
					true, TraceLevel.Info,
					p_TableName
					);

				this.TableName = p_TableName;

				this._DataBase = dataBase;

				this.Init();
			}
			catch (Exception ex)
			{
				ToolResource.Log.WriteLine(
					TraceLevel.Error,
					RmtoolStr.LoggingErrorMessageTraceFormatString,
					"DataBaseTableAdapter.DataBaseTableAdapter",
					ex.Message,
					ex.StackTrace
					);

				throw ;
			}
			finally
			{
				ToolResource.Log.WriteTrace("DataBaseTableAdapter.DataBaseTableAdapter", false, TraceLevel.Info);
			}
		}

		/// <summary>
		/// Can be called again to reset: it replaces the cached DataSet and the adapter, so earlier
		/// filled rows and unsaved changes are dropped.
		/// </summary>
		public void Init()
		{
			if (this._DataSet != null)
			{
				this._DataSet.Dispose();
			}
			this._DataSet = new DataSet();

			if (this._DataAdapter != null)
			{
				this._DataAdapter.Dispose();
			}

            // The table name is placed into the SQL text as is, so it must be a plain table name.
            this._DataAdapter = new SqlDataAdapter(
                "select * from " + this.TableName, this._DataBase.Connection);

            this._CommandBuilder = new SqlCommandBuilder(this._DataAdapter);

            // With the primary key loaded, a repeated Fill refreshes existing rows by key instead
            // of adding duplicate rows to the cached table.
            this._DataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
		}

		public void End()
		{
			try
			{
				ToolResource.Log.WriteTrace(
					"DataBaseTableAdapter.End [Table:{0}]",
					true, TraceLevel.Info,
					this.TableName
					);

				this._CommandBuilder.Dispose();
				this._DataAdapter.Dispose();
				this._DataSet.Dispose();
			}
			catch (Exception ex)
			{
				ToolResource.Log.WriteLine(
					TraceLevel.Error, 
					RmtoolStr.LoggingErrorMessageTraceFormatString, 
					"DataBaseTableAdapter.End",
					ex.Message,
					ex.StackTrace
					);

				throw ;
			}
			finally
			{
				ToolResource.Log.WriteTrace("DataBaseTableAdapter.End", false, TraceLevel.Info);
			}
		}

		public void BeginTransaction()
		{
			// This enlists only commands already set on the adapter; the builder's generated
			// commands are attached separately in Update.
			this._DataBase.BeginTransaction(this._DataAdapter);
		}

		public void RollbackTransaction()
		{
			// Does nothing when there is no transaction, so the error paths below can call it
			// unconditionally.
			if (this._DataBase.Transaction != null)
			{
				this._DataBase.RollbackTransaction();
			}
		}

		public void CommitTransaction()
		{
			if (this._DataBase.Transaction != null)
			{
				this._DataBase.CommitTransaction();
			}
		}

		public DataTable GetTable()
		{
			lock (this)
			{
				try
				{
					ToolResource.Log.WriteTrace(
						"DataBaseTableAdapter.GetTable [Table:{0}]",
						true, TraceLevel.Info,
						this.TableName
						);

					// Inside a transaction the connection was already opened by BeginTransaction
					// and must stay open until commit or rollback.
					if (this._DataBase.Transaction == null)
					{
						this._DataBase.Open();
					}

					try
					{
						try
						{
							this._DataAdapter.Fill(_DataSet, this.TableName);
						}
						catch (Exception ex)
						{
							this.RollbackTransaction();

							ToolResource.Log.WriteLine(
								TraceLevel.Error,
								RmtoolStr.LoggingErrorMessageTraceFormatString,
								"DataBaseTableAdapter.GetTable", 
								ex.Message, 
								ex.StackTrace
								);

							throw ;
						}
					}
					finally
					{
						if (this._DataBase.Transaction == null)
						{
							this._DataBase.Close();
						}
					}

					// Returns the cached table itself, so edits the caller makes to its rows are
					// what Update later writes back.
					return _DataSet.Tables[this.TableName];
				}
				finally
				{
					ToolResource.Log.WriteTrace("DataBaseTableAdapter.GetTable", false, TraceLevel.Info);
				}
			}
		}

		public void Update()
		{
			lock (this)
			{
				try
				{
					ToolResource.Log.WriteTrace(
						"DataBaseTableAdapter.Update [Table:{0}]",
						true, TraceLevel.Info,
						this.TableName
						);

					if (this._DataBase.Transaction == null)
					{
						this._DataBase.Open();
					}

					try
					{
						try
						{
							// The builder's generated commands are not set on the adapter's
							// properties, so BeginTransaction does not reach them. They are
							// fetched here and given the connection and transaction; without this,
							// running them inside a transaction fails.
							if (this._DataBase.Transaction != null)
							{
								this._CommandBuilder.GetUpdateCommand().Connection = this._DataBase.Connection;
								this._CommandBuilder.GetUpdateCommand().Transaction = this._DataBase.Transaction;

								this._CommandBuilder.GetInsertCommand().Connection = this._DataBase.Connection;
								this._CommandBuilder.GetInsertCommand().Transaction = this._DataBase.Transaction;

								this._CommandBuilder.GetDeleteCommand().Connection = this._DataBase.Connection;
								this._CommandBuilder.GetDeleteCommand().Transaction = this._DataBase.Transaction;
							}

							// Sends only rows whose state is added, modified or deleted since they
							// were last saved.
							this._DataAdapter.Update(_DataSet, this.TableName);
						}
						catch (Exception ex)
						{
							this.RollbackTransaction();

							ToolResource.Log.WriteLine(
								TraceLevel.Error,
								RmtoolStr.LoggingErrorMessageTraceFormatString, 
								"DataBaseTableAdapter.Update", 
								ex.Message, 
								ex.StackTrace
								);

							throw ;
						}
					}
					finally
					{
						if (this._DataBase.Transaction == null)
						{
							this._DataBase.Close();
						}
					}
				}
				finally
				{
					ToolResource.Log.WriteTrace("DataBaseTableAdapter.Update", false, TraceLevel.Info);
				}
			}
		}

		/// <summary>
		/// SetValue("ServerID", 3, "Name", x) selects rows matching "ServerID = 3" and sets Name on
		/// the first match, then saves. If no row matches, rows[0] throws IndexOutOfRangeException.
		/// The lock is taken again inside GetTable and Update, which is allowed for the same
		/// thread.
		/// </summary>
		public void SetValue(string id_str, int id, string value_str, object value)
		{
			lock (this)
			{
				DataTable dt = this.GetTable();

				DataRow[] rows = dt.Select(id_str + " = " + id.ToString());
				rows[0][value_str] = value;

				this.Update();
			}
		}

		public void Insert( string value_str )
		{
			lock (this)
			{
				if (this._DataBase.Transaction == null)
				{
					this._DataBase.Open();
				}

				try
				{
					try
					{
						// value_str is placed as is, so Insert("1, 'a'") runs "INSERT <table>
						// VALUES(1, 'a')" and must supply the columns in table order.
						SqlCommand cmd = new SqlCommand("INSERT " + this.TableName + " VALUES(" + value_str + ")" , this._DataBase.Connection);

						if (this._DataBase.Transaction != null)
						{
							cmd.Transaction = this._DataBase.Transaction;
						}

						cmd.ExecuteNonQuery();
					}
					catch (Exception ex)
					{
						this.RollbackTransaction();

						ToolResource.Log.WriteLine(
							TraceLevel.Error, 
							RmtoolStr.LoggingErrorMessageTraceFormatString, 
							"DataBaseTableAdapter.Insert",
							ex.Message,
							ex.StackTrace
							);

						throw;
					}
				}
				finally
				{
					if (this._DataBase.Transaction == null)
					{
						this._DataBase.Close();
					}
				}
			}
		}

		public void Delete( string where_str )
		{
			lock (this)
			{
				try
				{
					ToolResource.Log.WriteTrace(
						"DataBaseTableAdapter.Delete [Table:{0}] [WhereString:{1}]",
						true, TraceLevel.Verbose,
						this.TableName, where_str
						);


					if (this._DataBase.Transaction == null)
					{
						this._DataBase.Open();
					}

					try
					{
						try
						{
							SqlCommand cmd = new SqlCommand("DELETE FROM " + this.TableName + " WHERE " + where_str , this._DataBase.Connection);
                            // A timeout of 0 removes the time limit, so a large delete is not
                            // stopped after the default period.
                            cmd.CommandTimeout = 0;

							if (this._DataBase.Transaction != null)
							{
								cmd.Transaction = this._DataBase.Transaction;
							}

							cmd.ExecuteNonQuery();
						}
						catch (Exception ex)
						{
							this.RollbackTransaction();
							ToolResource.Log.WriteLine(
								TraceLevel.Error, 
								RmtoolStr.LoggingErrorMessageTraceFormatString, 
								"DataBaseTableAdapter.Delete",
								ex.Message,
								ex.StackTrace
								);

							throw ;
						}
					}
					finally
					{
						if (this._DataBase.Transaction == null)
						{
							this._DataBase.Close();
						}
					}
					// A new DataSet is used so the next GetTable does not return rows cached
					// before the delete.
					_DataSet = new DataSet();
				}
				finally
				{
					ToolResource.Log.WriteTrace("DataBaseTableAdapter.Delete", false, TraceLevel.Verbose);
				}
			}
		}
	}
}
