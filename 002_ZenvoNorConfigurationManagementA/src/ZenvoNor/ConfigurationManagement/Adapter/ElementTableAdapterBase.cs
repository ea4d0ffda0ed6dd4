using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ZenvoNor.ConfigurationManagement.Adapter
{
    /// <summary>
    /// The model jobs of a table adapter that the Dao layer calls: one element by its identifier,
    /// create, update and delete.
    /// </summary>
    internal interface IElementTableAdapter<T> where T : ZenvoNor.Model.ModelBase
    {
        T Read(Guid ElementId);
        int Create(T model);
        int Update(T model);
        int Delete(T model);
    }

    /// <summary>Every element of the adapter's table.</summary>
    internal interface ITableAdapter<T> where T : ZenvoNor.Model.ModelBase
    {
        IEnumerable<T> Enumerate();
    }

    /// <summary>
    /// The element table adapters' base, typed by the model the adapter reads and writes.
    /// </summary>
    internal abstract class ElementTableAdapterBase<T> : TableAdapterBase where T : ZenvoNor.Model.ModelBase
    {
    }

    /// <summary>
    /// Base of the configuration database's table adapters: the unit of work (Transaction) whose
    /// connection and transaction every command of the adapter runs on, the table name and sort
    /// key, and the Dao that reads the models' extended parameters.
    /// </summary>
    internal abstract class TableAdapterBase : System.ComponentModel.Component
    {
        protected Transaction m_Session;
        protected string m_SortKey;
        protected string m_TableName;

        internal Transaction Session
        {
            get { return m_Session; }
        }

        internal string TableName
        {
            get { return m_TableName; }
        }

        /// <summary>The Dao of the session that reads and writes TBL_ExtendedParameter.</summary>
        internal Dao.ExtendedParameter ExtendedParameterDao
        {
            get { return m_Session == null || !ExtendedParameterFlag ? null : m_Session.GetDao<Dao.ExtendedParameter>(); }
        }

        /// <summary>Whether the models read come with their extended parameters (the Dao's setting).</summary>
        internal bool ExtendedParameterFlag = true;

        /// <summary>
        /// A data adapter that maps the first result set to the table, each column to itself, and
        /// whose UpdateCommand writes every column when the row still holds its original values
        /// (an original column compares equal, or both sides are NULL).
        /// </summary>
        protected static SqlDataAdapter CreateDataAdapter(string tableName, string[] columns, string[] originalColumns)
        {
            SqlDataAdapter adapter = new SqlDataAdapter();
            System.Data.Common.DataTableMapping mapping = new System.Data.Common.DataTableMapping("Table", tableName);
            foreach (string column in columns)
            {
                mapping.ColumnMappings.Add(column, column);
            }
            adapter.TableMappings.Add(mapping);
            SqlCommand update = new SqlCommand();
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            text.AppendFormat("UPDATE [{0}] SET ", tableName);
            for (int index = 0; index < columns.Length; index++)
            {
                text.AppendFormat("{0}[{1}] = @{1}", index == 0 ? "" : ", ", columns[index]);
                update.Parameters.Add(new SqlParameter("@" + columns[index], null) { SourceColumn = columns[index] });
            }
            text.Append(" WHERE (([Identifier] = @Original_Identifier)");
            update.Parameters.Add(new SqlParameter("@Original_Identifier", null) { SourceColumn = "Identifier", SourceVersion = System.Data.DataRowVersion.Original });
            foreach (string column in originalColumns)
            {
                text.AppendFormat(" AND ((@IsNull_{0} = 1 AND [{0}] IS NULL) OR ([{0}] = @Original_{0}))", column);
                update.Parameters.Add(new SqlParameter("@IsNull_" + column, System.Data.SqlDbType.Int) { SourceColumn = column, SourceVersion = System.Data.DataRowVersion.Original, SourceColumnNullMapping = true });
                update.Parameters.Add(new SqlParameter("@Original_" + column, null) { SourceColumn = column, SourceVersion = System.Data.DataRowVersion.Original });
            }
            text.Append(")");
            update.CommandText = text.ToString();
            adapter.UpdateCommand = update;
            return adapter;
        }

        /// <summary>
        /// Runs the data adapter's UpdateCommand (see CreateDataAdapter) with the current values of
        /// the columns, then the original identifier, then the original values of the compared
        /// columns, as the designer's Update overloads pass them.
        /// </summary>
        protected static int ExecuteOptimisticUpdate(SqlCommand update, string[] columns, string[] originalColumns, object[] values)
        {
            int index = 0;
            foreach (string column in columns)
            {
                update.Parameters["@" + column].Value = values[index++] ?? DBNull.Value;
            }
            update.Parameters["@Original_Identifier"].Value = values[index++];
            foreach (string column in originalColumns)
            {
                object original = values[index++];
                update.Parameters["@IsNull_" + column].Value = original == null ? 1 : 0;
                update.Parameters["@Original_" + column].Value = original ?? DBNull.Value;
            }
            bool opened = update.Connection.State == System.Data.ConnectionState.Closed;
            if (opened)
            {
                update.Connection.Open();
            }
            try
            {
                return update.ExecuteNonQuery();
            }
            finally
            {
                if (opened)
                {
                    update.Connection.Close();
                }
            }
        }

        /// <summary>A command on the connection whose parameters are the @names of its text, in order.</summary>
        protected static SqlCommand CreateParameterizedCommand(string commandText, SqlConnection connection)
        {
            SqlCommand command = new SqlCommand(commandText, connection);
            foreach (System.Text.RegularExpressions.Match name in System.Text.RegularExpressions.Regex.Matches(commandText, @"@\w+"))
            {
                if (!command.Parameters.Contains(name.Value))
                {
                    command.Parameters.Add(new SqlParameter(name.Value, null));
                }
            }
            return command;
        }

        /// <summary>
        /// Sets each parameter @X of the command to the model's property X (enums as numbers);
        /// @ThreadId and @LastUpdateDate get the current thread and time.
        /// </summary>
        protected static SqlCommand BindModel(SqlCommand command, object model)
        {
            foreach (SqlParameter parameter in command.Parameters)
            {
                string name = parameter.ParameterName.TrimStart('@');
                object value;
                if (name == "ThreadId")
                {
                    value = Utility.GetThreadID();
                }
                else if (name == "LastUpdateDate")
                {
                    value = Utility.ConvertDate(DateTime.Now);
                }
                else
                {
                    System.Reflection.PropertyInfo property = model.GetType().GetProperty(name);
                    value = property == null ? null : property.GetValue(model, null);
                    if (value != null && value.GetType().IsEnum)
                    {
                        value = Convert.ToInt32(value);
                    }
                    else if (value is System.Net.IPAddress)
                    {
                        value = value.ToString();
                    }
                }
                parameter.Value = value ?? DBNull.Value;
            }
            return command;
        }

        /// <summary>Binds the adapter's own commands and every command of the collection to the session.</summary>
        protected void SetSessionToCommand(Transaction session, SqlDataAdapter adapter, SqlCommand[] commands)
        {
            if (adapter != null)
            {
                Bind(session, adapter.SelectCommand);
                Bind(session, adapter.InsertCommand);
                Bind(session, adapter.UpdateCommand);
                Bind(session, adapter.DeleteCommand);
            }
            if (commands != null)
            {
                foreach (SqlCommand command in commands)
                {
                    Bind(session, command);
                }
            }
        }

        private static void Bind(Transaction session, SqlCommand command)
        {
            if (command == null || session == null)
            {
                return;
            }
            command.Connection = session.Connection;
            command.Transaction = session.DbTransaction;
        }

        /// <summary>Releases the commands and the adapter; the session's connection stays with the session.</summary>
        protected void DisposeTableAdapter(SqlDataAdapter adapter, SqlConnection connection, SqlCommand[] commands)
        {
            if (commands != null)
            {
                foreach (SqlCommand command in commands)
                {
                    if (command != null)
                    {
                        command.Dispose();
                    }
                }
            }
            if (adapter != null)
            {
                adapter.Dispose();
            }
            if (connection != null && (m_Session == null || !object.ReferenceEquals(connection, m_Session.Connection)))
            {
                connection.Dispose();
            }
        }
    }
}
