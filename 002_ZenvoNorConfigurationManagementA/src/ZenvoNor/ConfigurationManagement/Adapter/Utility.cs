using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace ZenvoNor.ConfigurationManagement.Adapter
{
    /// <summary>
    /// Helpers of the table adapters: filling a command's parameters, running it on the session
    /// and turning the rows into models.
    /// </summary>
    internal static class Utility
    {
        /// <summary>Turns the current row of the reader into a model.</summary>
        internal delegate T ReadByReader<T>(SqlDataReader reader, Dao.ExtendedParameter epDao);

        /// <summary>Sets the command's first parameter to the identifier and the next ones to the values, in order.</summary>
        internal static SqlCommand GetCommandById(SqlCommand command, Guid id, params object[] values)
        {
            command.Parameters[0].Value = id;
            SetValues(command, 1, values);
            return command;
        }

        /// <summary>Sets the command's parameters to the values, in order.</summary>
        internal static SqlCommand GetCommand(SqlCommand command, params object[] values)
        {
            SetValues(command, 0, values);
            return command;
        }

        private static void SetValues(SqlCommand command, int offset, object[] values)
        {
            if (values == null)
            {
                return;
            }
            for (int index = 0; index < values.Length; index++)
            {
                object value = values[index];
                if (value != null && value.GetType().IsEnum)
                {
                    value = Convert.ToInt32(value);
                }
                command.Parameters[offset + index].Value = value ?? DBNull.Value;
            }
        }

        /// <summary>Runs the command and reads every row into a model, then the models' extended parameters.</summary>
        internal static IEnumerable<T> EnumerateModel<T>(ReadByReader<T> read, SqlCommand command, Dao.ExtendedParameter epDao) where T : ZenvoNor.Model.ModelBase
        {
            List<T> models = new List<T>();
            using (SqlDataReader reader = ExecuteReader(command))
            {
                while (reader.Read())
                {
                    models.Add(read(reader, epDao));
                }
            }
            if (epDao != null)
            {
                foreach (T model in models)
                {
                    epDao.Load(model);
                }
            }
            return models;
        }

        /// <summary>The first model the command reads, or null.</summary>
        internal static T ReadModel<T>(ReadByReader<T> read, SqlCommand command, Dao.ExtendedParameter epDao) where T : ZenvoNor.Model.ModelBase
        {
            foreach (T model in EnumerateModel(read, command, epDao))
            {
                return model;
            }
            return null;
        }

        /// <summary>Turns the current row into a model whose properties are named like the columns.</summary>
        internal static T ReaderToModel<T>(SqlDataReader reader) where T : class, new()
        {
            return ModelReader.Read<T>(reader);
        }

        /// <summary>The values of one identifier column of every row.</summary>
        internal static IEnumerable<Guid> EnumerateIdentifier(SqlCommand command, string columnName)
        {
            List<Guid> ids = new List<Guid>();
            using (SqlDataReader reader = ExecuteReader(command))
            {
                int ordinal = reader.GetOrdinal(columnName);
                while (reader.Read())
                {
                    if (!reader.IsDBNull(ordinal))
                    {
                        ids.Add(reader.GetGuid(ordinal));
                    }
                }
            }
            return ids;
        }

        /// <summary>Runs the command on its connection, opening it for the reader's lifetime when it is closed.</summary>
        internal static SqlDataReader ExecuteReader(SqlCommand command)
        {
            if (command.Connection.State == ConnectionState.Closed)
            {
                command.Connection.Open();
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            return command.ExecuteReader();
        }

        /// <summary>An empty command on the session's connection and transaction.</summary>
        internal static SqlCommand CreateQuery(Transaction session)
        {
            SqlCommand command = session.Connection.CreateCommand();
            command.Transaction = session.DbTransaction;
            command.CommandType = CommandType.Text;
            return command;
        }

        /// <summary>A command that reads every row of the view, on the session's connection and transaction.</summary>
        internal static SqlCommand CreateQuery(string viewName, Transaction session)
        {
            return CreateCommand(session, "SELECT * FROM " + viewName);
        }

        /// <summary>A command with the text on the session's connection and transaction.</summary>
        internal static SqlCommand CreateCommand(Transaction session, string commandText)
        {
            SqlCommand command = CreateQuery(session);
            command.CommandText = commandText;
            return command;
        }

        /// <summary>
        /// The rows of the table whose identifiers are given, sorted by the key; the identifiers
        /// are passed as parameters.
        /// </summary>
        internal static SqlCommand EnumerateModelCommand(Transaction session, string tableName, IEnumerable<Guid> ids, string sortKey)
        {
            SqlCommand command = CreateQuery(session);
            List<string> names = new List<string>();
            foreach (Guid id in ids)
            {
                string name = "@Id" + names.Count;
                names.Add(name);
                command.Parameters.Add(name, SqlDbType.UniqueIdentifier).Value = id;
            }
            StringBuilder text = new StringBuilder();
            text.AppendFormat("SELECT * FROM {0} WHERE Identifier IN ({1})", tableName, names.Count == 0 ? "NULL" : string.Join(",", names.ToArray()));
            if (!string.IsNullOrEmpty(sortKey))
            {
                text.AppendFormat(" ORDER BY {0}", sortKey);
            }
            command.CommandText = text.ToString();
            return command;
        }

        /// <summary>The list "('a','b')" that the callers put after IN, each value quoted.</summary>
        internal static StringBuilder CreateWhereInQuery(IEnumerable<string> values)
        {
            List<string> quoted = new List<string>();
            foreach (string value in values)
            {
                quoted.Add("'" + (value ?? string.Empty).Replace("'", "''") + "'");
            }
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("({0})", quoted.Count == 0 ? "NULL" : string.Join(",", quoted.ToArray()));
            return builder;
        }

        /// <summary>The date as the database's datetime column keeps it; a date never set (DateTime.MinValue) is no date (null).</summary>
        internal static DateTime? ConvertDate(DateTime value)
        {
            return value == DateTime.MinValue ? (DateTime?)null : ZenvoNor.Utility.ConvertDate(value);
        }

        /// <summary>The date as the database's datetime column keeps it; null stays null.</summary>
        internal static DateTime? ConvertDate(DateTime? value)
        {
            return value.HasValue ? ConvertDate(value.Value) : null;
        }

        /// <summary>The id of the current thread, written to every row's ThreadId.</summary>
        internal static string GetThreadID()
        {
            return Thread.CurrentThread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>"Class.Method" of the caller.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetMethodName()
        {
            return ZenvoNor.Utility.GetCallerMethodName();
        }

        /// <summary>Throws ArgumentNullException naming the parameter when the value is null.</summary>
        internal static void ThrowNullException(string methodName, object value, string parameterName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(parameterName, methodName);
            }
        }
    }
}
