/*
 * Gives each model type T a DAO over the table TBL_<T's name>, with two paths for each job. When
 * CreateAdapter yields an element adapter, read, create, update and delete go through it.
 * Otherwise SQL is built from the cached column list of the table, and each column's value is read
 * by reflection from the model property of the same name. Relations are worked out from column and
 * table names alone. Every write runs through Write, and extended parameters are saved after each
 * create or update and deleted before each delete.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>
    /// A Dao over the table TBL_&lt;model name&gt;: read, create, update and delete go through the
    /// table's adapter where it has one (CreateAdapter), else through new SQL in which each
    /// column of the table is written from, and read into, the model's property of the same name;
    /// values always go as parameters. Relations follow the schema's naming:
    /// a column &lt;Model&gt;Id on the owner, a column &lt;Owner&gt;Id on this table, a relation table
    /// TBL_&lt;Owner&gt;Relation (&lt;Owner&gt;Id, TargetId) or TBL_&lt;Model&gt;Relation (&lt;Model&gt;Id, TargetId).
    /// </summary>
    public abstract class TableDaoBase<T> : DaoBase where T : Model.ModelBase, new()
    {
        /// <summary>
        /// Shared by all DAOs and all T, keyed by table name case-insensitively, and filled once
        /// per table for the life of the process. A missing table is cached as an empty list too,
        /// so it stays absent until the process restarts.
        /// </summary>
        private static readonly Dictionary<string, List<string>> s_Columns = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Made lazily on first use and owned by this DAO, which disposes it.
        /// </summary>
        private Adapter.ElementTableAdapterBase<T> m_Adapter;

        /// <summary>The table adapter of the model, when the table has one: the element jobs then go through it.</summary>
        internal virtual Adapter.ElementTableAdapterBase<T> CreateAdapter()
        {
            // The base gives no adapter, so every job takes the SQL path.
            return null;
        }

        private Adapter.IElementTableAdapter<T> ElementAdapter
        {
            get
            {
                if (m_Adapter == null)
                {
                    m_Adapter = CreateAdapter();
                }
                if (m_Adapter != null)
                {
                    // Copied on every access, so a change to this DAO's ExtendedParameterFlag
                    // reaches the adapter before its next job.
                    m_Adapter.ExtendedParameterFlag = ExtendedParameterFlag;
                }
                // An adapter that does not implement IElementTableAdapter<T> gives null here, so
                // the SQL path is used.
                return m_Adapter as Adapter.IElementTableAdapter<T>;
            }
        }

        public override void Dispose()
        {
            if (m_Adapter != null)
            {
                m_Adapter.Dispose();
                // Cleared so that a later access makes a new adapter instead of using the disposed
                // one.
                m_Adapter = null;
            }
        }

        protected static string ModelName
        {
            get { return typeof(T).Name; }
        }

        protected static string TableName
        {
            // For example, T = Model.PlacementRestriction gives TBL_PlacementRestriction.
            get { return "TBL_" + ModelName; }
        }

        /// <summary>The columns of a table of the configuration database (none when it does not exist).</summary>
        protected List<string> ColumnsOf(string tableName)
        {
            // The lock covers the schema query, so a second thread asking for the same table waits
            // and then finds the cached list.
            lock (s_Columns)
            {
                List<string> columns;
                if (!s_Columns.TryGetValue(tableName, out columns))
                {
                    columns = new List<string>();
                    SqlCommand command = Adapter.Utility.CreateCommand(Session, "SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @TableName");
                    command.Parameters.Add("@TableName", SqlDbType.NVarChar).Value = tableName;
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            columns.Add(reader.GetString(0));
                        }
                    }
                    s_Columns[tableName] = columns;
                }
                return columns;
            }
        }

        private static bool Has(List<string> columns, string column)
        {
            return columns.Any(c => string.Equals(c, column, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Runs the query and reads each row into a model, then the models' extended parameters.</summary>
        protected IEnumerable<T> Query(string where, params object[] values)
        {
            return Query<T>(TableName, where, values);
        }

        protected IEnumerable<TModel> Query<TModel>(string tableName, string where, params object[] values) where TModel : Model.ModelBase, new()
        {
            // where is put into the text as given, and only the values go as @p0, @p1 and so on; a
            // null or empty where reads the whole table.
            SqlCommand command = Command("SELECT * FROM " + tableName + (string.IsNullOrEmpty(where) ? "" : " WHERE " + where), values);
            // Extended parameters are read only when ExtendedParameterFlag is set; otherwise no
            // extended-parameter DAO is passed.
            return Adapter.Utility.EnumerateModel<TModel>((reader, epDao) => Adapter.ModelReader.Read<TModel>(reader), command,
                ExtendedParameterFlag ? Session.GetDao<ExtendedParameter>() : null);
        }

        /// <summary>A command on the session whose parameters @p0, @p1... take the values.</summary>
        protected SqlCommand Command(string text, params object[] values)
        {
            SqlCommand command = Adapter.Utility.CreateCommand(Session, text);
            for (int index = 0; index < values.Length; index++)
            {
                // The position of a value sets its name, so Command("A = @p0 AND B = @p1", a, b)
                // binds a to @p0 and b to @p1.
                command.Parameters.AddWithValue("@p" + index, ToDbValue(values[index]));
            }
            return command;
        }

        private static object ToDbValue(object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            // Any DateTime below the smallest SqlDateTime would be rejected by a datetime column,
            // so it goes as NULL.
            if (value is DateTime && (DateTime)value < System.Data.SqlTypes.SqlDateTime.MinValue.Value)
            {
                // A date the model never set (DateTime.MinValue) is stored as NULL.
                return DBNull.Value;
            }
            if (value.GetType().IsEnum)
            {
                // Enums are stored as their int value.
                return Convert.ToInt32(value);
            }
            if (value is System.Net.IPAddress)
            {
                return value.ToString();
            }
            return value;
        }

        private IEnumerable<KeyValuePair<string, object>> Values(T model, bool updatePassword)
        {
            foreach (string column in ColumnsOf(TableName))
            {
                // Identifier is never written from here; Create adds it itself, and Update uses it
                // only in the WHERE clause. Passwords are left out when updatePassword is false,
                // which keeps the stored ones.
                if (column == "Identifier" || (!updatePassword && column.Contains("Password")))
                {
                    continue;
                }
                // ThreadId and LastUpdateDate always come from the current thread and time, never
                // from the model.
                if (column == "ThreadId")
                {
                    yield return new KeyValuePair<string, object>(column, Adapter.Utility.GetThreadID());
                    continue;
                }
                if (column == "LastUpdateDate")
                {
                    yield return new KeyValuePair<string, object>(column, Adapter.Utility.ConvertDate(DateTime.Now));
                    continue;
                }
                // Matched case-sensitively; a column without a public readable, non-indexed
                // property is left out, so an insert gives it its default and an update leaves it
                // as it is.
                PropertyInfo property = typeof(T).GetProperty(column, BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    yield return new KeyValuePair<string, object>(column, property.GetValue(model, null));
                }
            }
        }

        public virtual T Read(Guid id)
        {
            if (ElementAdapter != null)
            {
                return ElementAdapter.Read(id);
            }
            // Gives null when no row has the id.
            return Query("Identifier = @p0", id).FirstOrDefault();
        }

        /// <summary>The first model related to the owner (see Enumerate(owner)).</summary>
        public virtual T Read(Model.ModelBase owner)
        {
            return Enumerate(owner).FirstOrDefault();
        }

        public virtual IEnumerable<T> Enumerate()
        {
            // Whole-table reads use the adapter only when it also implements ITableAdapter<T>.
            Adapter.ITableAdapter<T> table = ElementAdapter as Adapter.ITableAdapter<T>;
            if (table != null)
            {
                return table.Enumerate();
            }
            return Query(null);
        }

        public virtual IEnumerable<T> Enumerate(IEnumerable<Guid> ids)
        {
            List<object> values = ids.Cast<object>().ToList();
            if (values.Count == 0)
            {
                // An empty id list returns an empty list without querying, because "IN ()" is not
                // valid SQL.
                return new List<T>();
            }
            // For example, three ids give "Identifier IN (@p0,@p1,@p2)".
            return Query("Identifier IN (" + string.Join(",", values.Select((v, i) => "@p" + i).ToArray()) + ")", values.ToArray());
        }

        /// <summary>The models related to the owner, by the schema's naming of columns and relation tables.</summary>
        public virtual IEnumerable<T> Enumerate(Model.ModelBase owner)
        {
            string ownerName = owner.GetType().Name;
            // The rules are tried in order and the first that fits wins. First, if the owner has a
            // property <Model>Id, it names a single row. Next comes a column <Owner>Id on this
            // table, then the relation table TBL_<Owner>Relation read forward, then
            // TBL_<Model>Relation read backward.
            PropertyInfo key = owner.GetType().GetProperty(ModelName + "Id");
            if (key != null)
            {
                return Query("Identifier = @p0", key.GetValue(owner, null));
            }
            if (Has(ColumnsOf(TableName), ownerName + "Id"))
            {
                return Query(ownerName + "Id = @p0", owner.ElementId);
            }
            if (ColumnsOf("TBL_" + ownerName + "Relation").Count > 0)
            {
                return Query(string.Format("Identifier IN (SELECT TargetId FROM TBL_{0}Relation WHERE {0}Id = @p0)", ownerName), owner.ElementId);
            }
            if (ColumnsOf("TBL_" + ModelName + "Relation").Count > 0)
            {
                return Query(string.Format("Identifier IN (SELECT {0}Id FROM TBL_{0}Relation WHERE TargetId = @p0)", ModelName), owner.ElementId);
            }
            // When none of the four rules fits, the owner cannot be related to this model, and an
            // ArgumentException is thrown.
            throw new ArgumentException(string.Format("{0} is not related to {1} in the schema.", TableName, ownerName), "owner");
        }

        public virtual int Create(T model)
        {
            return Write(() => CreateCore(model));
        }

        private int CreateCore(T model)
        {
            if (ElementAdapter != null)
            {
                // The adapter path does not call ResetDiff here, as the SQL path does below.
                int created = ElementAdapter.Create(model);
                SaveExtendedParameters(model);
                return created;
            }
            // A model without an Identifier of its own (its ElementId names another row) gets a new one.
            bool ownKey = typeof(T).GetProperty("Identifier") != null;
            if (ownKey && model.ElementId == Guid.Empty)
            {
                model.ElementId = Guid.NewGuid();
            }
            List<KeyValuePair<string, object>> values = Values(model, true).ToList();
            // Identifier is put first, so it is @p0 and the model's columns follow from @p1.
            values.Insert(0, new KeyValuePair<string, object>("Identifier", ownKey ? model.ElementId : Guid.NewGuid()));
            string text = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", TableName,
                string.Join(", ", values.Select(v => "[" + v.Key + "]").ToArray()),
                string.Join(", ", values.Select((v, i) => "@p" + i).ToArray()));
            int count = Command(text, values.Select(v => v.Value).ToArray()).ExecuteNonQuery();
            // Extended parameters are saved only after the row exists.
            SaveExtendedParameters(model);
            model.ResetDiff();
            return count;
        }

        public virtual int Update(T model)
        {
            return Update(model, true);
        }

        /// <summary>Writes every column of the model; the password columns only when updatePassword is true.</summary>
        public virtual int Update(T model, bool updatePassword)
        {
            return Write(() => UpdateCore(model, updatePassword));
        }

        private int UpdateCore(T model, bool updatePassword)
        {
            // The adapter is used only for a full update; updatePassword false always takes the
            // SQL path, so the password columns can be left out.
            if (ElementAdapter != null && updatePassword)
            {
                int updated = ElementAdapter.Update(model);
                SaveExtendedParameters(model);
                return updated;
            }
            List<KeyValuePair<string, object>> values = Values(model, updatePassword).ToList();
            StringBuilder text = new StringBuilder();
            // The row's id is the last parameter. For example, three columns give SET [a] = @p0,
            // [b] = @p1, [c] = @p2 WHERE Identifier = @p3.
            text.AppendFormat("UPDATE {0} SET {1} WHERE Identifier = @p{2}", TableName,
                string.Join(", ", values.Select((v, i) => "[" + v.Key + "] = @p" + i).ToArray()), values.Count);
            List<object> parameters = values.Select(v => v.Value).ToList();
            parameters.Add(model.ElementId);
            int count = Command(text.ToString(), parameters.ToArray()).ExecuteNonQuery();
            SaveExtendedParameters(model);
            model.ResetDiff();
            return count;
        }

        public virtual int Delete(T model)
        {
            return Delete(model.ElementId);
        }

        /// <summary>Deletes the row, its extended parameters and the relations that name it.</summary>
        public virtual int Delete(Guid id)
        {
            return Write(() => DeleteCore(id));
        }

        private int DeleteCore(Guid id)
        {
            // The order is extended parameters first, then the relation rows this model owns in
            // TBL_<Model>Relation, then the row itself. Relation rows in which this model is only
            // the TargetId stay.
            Session.GetDao<ExtendedParameter>().Delete(id);
            if (Has(ColumnsOf("TBL_" + ModelName + "Relation"), ModelName + "Id"))
            {
                Command(string.Format("DELETE FROM TBL_{0}Relation WHERE {0}Id = @p0", ModelName), id).ExecuteNonQuery();
            }
            if (ElementAdapter != null)
            {
                T model = ElementAdapter.Read(id);
                // A row the adapter cannot read counts as 0 deleted, and no delete call is made.
                return model == null ? 0 : ElementAdapter.Delete(model);
            }
            return Command("DELETE FROM " + TableName + " WHERE Identifier = @p0", id).ExecuteNonQuery();
        }

        public virtual int Delete(IEnumerable<T> models)
        {
            // The sequence is read into a list first, so a lazily read source is fully read before
            // any row is deleted; the result is the sum of the per-model counts.
            return models.ToList().Sum(m => Delete(m));
        }

        /// <summary>Relates each model to the owner in TBL_&lt;Owner&gt;Relation (once).</summary>
        public virtual void Connect(Model.ModelBase owner, IEnumerable<T> models)
        {
            foreach (T model in models)
            {
                // The owner's type name picks the table, so an owner of type Manager writes to
                // TBL_ManagerRelation.
                Relate(owner.GetType().Name, owner.ElementId, model.ElementId, null);
            }
        }

        /// <summary>Takes the models' relations to the owner away.</summary>
        public virtual void Disconnect(Model.ModelBase owner, IEnumerable<T> models)
        {
            string ownerName = owner.GetType().Name;
            foreach (T model in models)
            {
                // One DELETE per model; a pair that is not stored deletes nothing and raises no
                // error.
                Command(string.Format("DELETE FROM TBL_{0}Relation WHERE {0}Id = @p0 AND TargetId = @p1", ownerName), owner.ElementId, model.ElementId).ExecuteNonQuery();
            }
        }

        /// <summary>Inserts the relation row (relationId, targetId) into TBL_&lt;relation&gt;Relation unless it is there.</summary>
        protected void Relate(string relation, Guid relationId, Guid targetId, IDictionary<string, object> extra)
        {
            Write(() => RelateCore(relation, relationId, targetId, extra));
        }

        private int RelateCore(string relation, Guid relationId, Guid targetId, IDictionary<string, object> extra)
        {
            // The existence check and the insert below are separate commands, both inside the same
            // Write.
            object found = Command(string.Format("SELECT COUNT(*) FROM TBL_{0}Relation WHERE {0}Id = @p0 AND TargetId = @p1", relation), relationId, targetId).ExecuteScalar();
            if (Convert.ToInt32(found) > 0)
            {
                return 0;
            }
            List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("Identifier", Guid.NewGuid()),
                new KeyValuePair<string, object>(relation + "Id", relationId),
                new KeyValuePair<string, object>("TargetId", targetId),
                new KeyValuePair<string, object>("ThreadId", Adapter.Utility.GetThreadID()),
                new KeyValuePair<string, object>("LastUpdateDate", Adapter.Utility.ConvertDate(DateTime.Now))
            };
            if (extra != null)
            {
                // Extra columns follow the five fixed ones, so their parameters start at @p5.
                values.AddRange(extra);
            }
            string text = string.Format("INSERT INTO TBL_{0}Relation ({1}) VALUES ({2})", relation,
                string.Join(", ", values.Select(v => "[" + v.Key + "]").ToArray()),
                string.Join(", ", values.Select((v, i) => "@p" + i).ToArray()));
            return Command(text, values.Select(v => v.Value).ToArray()).ExecuteNonQuery();
        }
    }
}
