/*
 * Wraps one SQL Server connection built from a database setting. The connection is opened only
 * around each operation, and one transaction can be shared by several data adapters. The
 * constructor builds the connection string and opens and closes the connection once, so bad
 * settings fail at construction. BeginTransaction opens the connection and attaches the
 * transaction to each adapter's commands. CommitTransaction or RollbackTransaction then closes the
 * connection and detaches the transaction from every adapter that joined. End disposes the
 * connection and sets it to null, so Open and Close must not be called after it.
 */
namespace MireZa.Performance
{
	using System;
	using System.Data;
	using System.Collections;
	using System.Diagnostics;
	using System.Data.SqlClient;

	public class DataBaseConnection
	{
		/// <summary>
		/// Null until the constructor assigns it; End and the finalizer dispose it and set it back
		/// to null.
		/// </summary>
		public SqlConnection Connection = null;

		public readonly string ServerName;
		public readonly string InstanceName;
		public readonly string DataBaseName;

		/// <summary>
		/// Null whenever no transaction is active; this null check is how every caller decides
		/// whether to open and close the connection itself.
		/// </summary>
		public SqlTransaction Transaction = null;
		/// <summary>
		/// Adapters joined to the current transaction. The first BeginTransaction creates the list
		/// and ClearTransaction sets it back to null.
		/// </summary>
		public ArrayList TranDataAdaptList = null;

		private DataBaseConnection()
		{
		}

		public DataBaseConnection( DataBaseSetting dbSetting )
		{
			try
			{
				ToolResource.Log.WriteTrace(
					"DataBaseConnection.DataBaseConnection [Server:{0}] [Instance:{1}] [Database:{2}]",
					true, TraceLevel.Info, 
					dbSetting.ServerName, dbSetting.InstanceName, dbSetting.DataBaseName );

				this.ServerName = dbSetting.ServerName;
				this.InstanceName = dbSetting.InstanceName;
				this.DataBaseName = dbSetting.DataBaseName;
				// With server DBHOST, instance INST and database Pfm, the string is
				// "server=DBHOST\INST;database=Pfm;" followed by ConnectOptionString, so the
				// options must be valid key=value pairs.
				this.Connection = new SqlConnection(
					string.Format( 
						"server={0}\\{1};database={2};{3}", 
						dbSetting.ServerName,
						dbSetting.InstanceName,
						dbSetting.DataBaseName,
						dbSetting.ConnectOptionString));

				// Opening and closing at once proves the settings reach the server, and the
				// connection is left closed for later calls; a failure is logged and rethrown to
				// the creator.
				this.Connection.Open();
				this.Connection.Close();
			}
			catch (Exception ex)
			{
				ToolResource.Log.WriteLine(
					TraceLevel.Error,
					RmtoolStr.LoggingErrorMessageTraceFormatString,
					"DataBaseConnection.DataBaseConnection",
					ex.Message,
					ex.StackTrace);

				throw ;
			}
			finally
			{
				ToolResource.Log.WriteTrace("DataBaseConnection.DataBaseConnection", false, TraceLevel.Info);
			}
		}

		~DataBaseConnection ()
		{
			if (Connection != null)
			{
				Connection.Dispose();
			}
			this.Connection = null;
		}

		public void Open()
		{
			try
			{
				// Opens only from Closed, so a second Open on an already open connection does
				// nothing.
				if (this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}
			}
			catch(Exception ex)
			{
				ToolResource.Log.WriteLine(
					TraceLevel.Error,
					RmtoolStr.LoggingErrorMessageTraceFormatString,
					"DataBaseConnection.Open",
					ex.Message,
					ex.StackTrace);

				throw ;
			}
		}

		public void Close()
		{
			try
			{
				// Closes only from Open, so Close on a closed connection does nothing.
				if (this.Connection.State == ConnectionState.Open)
				{
					this.Connection.Close();
				}
			}
			catch (Exception ex)
			{
				ToolResource.Log.WriteLine(
					TraceLevel.Error,
					RmtoolStr.LoggingErrorMessageTraceFormatString,
					"DataBaseConnection.Close",
					ex.Message,
					ex.StackTrace);

				throw ;
			}
		}

		public void End()
		{
			try
			{
				ToolResource.Log.WriteTrace("DataBaseConnection.End", true, TraceLevel.Info );

				if (this.Connection != null)
				{
					this.Connection.Dispose();
				}
				this.Connection = null;
			}
			catch (Exception ex)
			{
				ToolResource.Log.WriteLine(
					TraceLevel.Error, 
					RmtoolStr.LoggingErrorMessageTraceFormatString,
					"DataBaseConnection.End",
					ex.Message,
					ex.StackTrace 
                  );

				throw ;
			}
			finally
			{
				ToolResource.Log.WriteTrace("DataBaseConnection.End", false, TraceLevel.Info );
			}
		}

		public void BeginTransaction(SqlDataAdapter dataAdapter)
		{
			// The lock makes starting or joining the transaction exclusive with CommitTransaction
			// and RollbackTransaction on the same object.
			lock (this)
			{
				// Only the first caller starts the transaction; later callers just enlist their
				// adapter in it until commit or rollback clears it.
				if (this.Transaction == null)
				{
					this.TranDataAdaptList = new ArrayList();

					this.Open();
					this.Transaction = this.Connection.BeginTransaction();
				}

				this.TranDataAdaptList.Add( dataAdapter );

				// A command run on a connection with a pending local transaction must carry that
				// transaction, so each command the adapter has is set; null commands are skipped.
				if ( dataAdapter.SelectCommand != null )
				{
					dataAdapter.SelectCommand.Transaction = this.Transaction;
				}
				if ( dataAdapter.DeleteCommand != null )
				{
					dataAdapter.DeleteCommand.Transaction = this.Transaction;
				}
				if ( dataAdapter.UpdateCommand != null )
				{
					dataAdapter.UpdateCommand.Transaction = this.Transaction;
				}
				if ( dataAdapter.InsertCommand != null )
				{
					dataAdapter.InsertCommand.Transaction = this.Transaction;
				}
			}
		}

		public void RollbackTransaction()
		{
			lock (this)
			{
				if (this.Transaction == null)
				{
					return;
				}

				// Rollback errors are ignored so the connection is still closed and the adapters
				// are still detached.
				try
				{
					Transaction.Rollback();
				}
				catch
				{}

				this.Close();
				this.ClearTransaction();
			}
		}

		public void CommitTransaction()
		{
			lock (this)
			{
				if (this.Transaction == null)
				{
					return;
				}

				try
				{
					try
					{
						// If the commit fails, a rollback is tried and the commit error is logged
						// and rethrown; the finally block closes the connection and clears the
						// state in both cases.
						Transaction.Commit();
					}
					catch(Exception ex)
					{
						Transaction.Rollback();

						ToolResource.Log.WriteLine(
							TraceLevel.Error, 
							RmtoolStr.LoggingErrorMessageTraceFormatString,
							"DataBaseConnection.CommitTransaction",
							ex.Message,
							ex.StackTrace 
							);

						throw ;
					}
				}
				finally
				{
					this.Close();
					this.ClearTransaction();
				}
			}
		}

		/// <summary>
		/// Callers hold the lock and call this only while a transaction exists, so the adapter list
		/// is not null here.
		/// </summary>
		private void ClearTransaction()
		{
			this.Transaction = null;
			foreach (SqlDataAdapter dA in TranDataAdaptList)
			{
				if ( dA.DeleteCommand != null )
				{
					dA.DeleteCommand.Transaction = null;
				}
				if ( dA.InsertCommand != null )
				{
					dA.InsertCommand.Transaction = null;
				}
				if ( dA.UpdateCommand != null )
				{
					dA.UpdateCommand.Transaction = null;
				}
				if ( dA.SelectCommand != null )
				{
					dA.SelectCommand.Transaction = null;
				}
			}
			this.TranDataAdaptList = null;
		}
	}
}
