// Stand-in for Microsoft SQL Server: runs T-SQL batches, stored procedures and transactions of one
// session against SQLite (one file per database), writing results as TDS tokens.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStub
{
    sealed class SqlError : Exception
    {
        public readonly int Number, Class;
        public SqlError(int number, string message, int cls = 16) : base(message) { Number = number; Class = cls; }
    }

    sealed class Ctx
    {
        public readonly Dictionary<string, object> Vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public bool InProc, Returned, Break, Continue;
        public object ReturnValue;
        public void Set(string name, object v)
        {
            Types.TryGetValue(name, out var type);
            Vars[name] = Engine.Coerce(type, v);
        }
    }

    sealed class Column
    {
        public string Name, BaseTable, BaseColumn;
        public TdsType Type;
        public bool Key, Identity, NotNull;
    }

    sealed class Result
    {
        public List<Column> Cols = new List<Column>();
        public List<object[]> Rows = new List<object[]>();
    }

    sealed class ProcDef
    {
        public string Name;
        public List<(string Name, string Type, List<Tok> Default, bool Output)> Params = new();
        public List<Node> Body;
    }

    sealed class Engine : IDisposable
    {
        static readonly ConcurrentDictionary<string, ProcDef> Procs = new ConcurrentDictionary<string, ProcDef>();
        const int Select = 0xC1, Insert = 0xC3, Delete = 0xC4, Update = 0xC5;

        readonly TdsSession session;
        readonly string folder;
        SqliteConnection db;
        public string Database;
        int tranCount;
        long tranId;
        long journaled = -1;
        bool nocount, fmtOnly, browse;
        long rowCount;
        SqlError lastError;

        public Engine(TdsSession session, string folder) { this.session = session; this.folder = folder; }
        TdsWriter Out => session.Out;

        public void Dispose()
        {
            try { if (tranCount > 0) Abort(); }
            catch (SqliteException e) { Console.WriteLine("rollback on close: " + e.Message); }
            finally { db?.Dispose(); db = null; }
        }

        string PathOf(string name) => Path.Combine(folder, name.Trim('[', ']', '"').ToLowerInvariant() + ".db");

        public string Use(string name)
        {
            name = name.Trim('[', ']', '"');
            string path = PathOf(name);
            if (!File.Exists(path) && !name.Equals("master", StringComparison.OrdinalIgnoreCase))
                return "Database '" + name + "' does not exist. Make sure that the name is entered correctly.";
            if (tranCount > 0) return "USE cannot be run inside a transaction.";
            db?.Dispose();
            db = Open(path);
            journaled = -1;
            Database = name;
            return null;
        }

        SqliteConnection Open(string path)
        {
            var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, DefaultTimeout = 60, Pooling = false }.ToString());
            c.Open();
            Exec(c, "PRAGMA journal_mode=WAL; CREATE TABLE IF NOT EXISTS sqlstub_procs (name TEXT PRIMARY KEY COLLATE NOCASE, definition TEXT)");
            Functions.Register(c, this);
            Exec(c, Functions.SystemViews);
            using var cmd = c.CreateCommand();
            cmd.CommandText = "SELECT definition FROM sqlstub_procs";
            using (var r = cmd.ExecuteReader())
                while (r.Read()) Register(c, r.GetString(0));
            return c;
        }

        static void Exec(SqliteConnection c, string sql)
        {
            using var cmd = c.CreateCommand();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }

        public bool DatabaseExists(string name) => File.Exists(PathOf(name)) || name.Equals("master", StringComparison.OrdinalIgnoreCase);
        public string LastErrorMessage => lastError?.Message;
        public int LastErrorNumber => lastError?.Number ?? 0;

        public void Reset(string loginDatabase)
        {
            if (tranCount > 0) Abort();
            nocount = fmtOnly = browse = false;
            if (!string.Equals(Database, loginDatabase, StringComparison.OrdinalIgnoreCase)) Use(loginDatabase);
        }

        // ---- requests ----

        public void RunBatch(string sql)
        {
            var ctx = new Ctx();
            int status = 0;
            // The first error, of any severity, ends the whole batch here, including the GO parts
            // that follow it. SQL Server ends only the failing statement for most severity 16
            // errors, such as a constraint violation, and goes on with the rest of the batch.
            try
            {
                foreach (var part in TSql.SplitGo(sql))
                    Run(TSql.Parse(TSql.Lex(part)), ctx);
            }
            catch (SqlError e) { Error(e); status = 2; }
            catch (SqliteException e) { Error(Map(e, sql)); status = 2; }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is NotSupportedException || e is ArgumentException || e is InvalidOperationException)
            { Error(new SqlError(8114, e.Message)); status = 2; }
            Out.Done(0xFD, status, 0, 0);
        }

        public void RunRpc(string name, List<Arg> args, bool more)
        {
            try
            {
                var (ret, outs) = Call(name, args);
                Out.Byte(0x79); Out.Int(ret);
                for (int i = 0; i < args.Count; i++)
                {
                    var a = args[i];
                    if (!a.Output) continue;
                    outs.TryGetValue(a.Name, out var v);
                    Out.Byte(0xAC); Out.UShort(i); Out.BVarChar(a.Name); Out.Byte(1); Out.Int(0); Out.UShort(1);
                    a.Type.WriteInfo(Out);
                    a.Type.WriteValue(Out, v);
                }
                Out.Done(0xFE, more ? 1 : 0, 0, 0);
            }
            catch (Exception e)
            {
                Error(e is SqlError se ? se : e is SqliteException le ? Map(le, name) : new SqlError(8114, e.Message));
                Out.Done(0xFE, 2 | (more ? 1 : 0), 0, 0);
            }
        }

        void Error(SqlError e)
        {
            lastError = e;
            Console.WriteLine("error " + e.Number + ": " + e.Message);
            Out.Message(true, e.Number, e.Class, e.Message);
        }

        static SqlError Map(SqliteException e, string sql)
        {
            string m = e.Message.Replace("SQLite Error " + e.SqliteErrorCode + ": ", "").Trim('\'', ' ', '.');
            Match x;
            if ((x = Regex.Match(m, @"no such table: (?:main\.)?(\S+)")).Success) return new SqlError(208, "Invalid object name '" + x.Groups[1].Value + "'.");
            if ((x = Regex.Match(m, @"no such column: (\S+)")).Success) return new SqlError(207, "Invalid column name '" + x.Groups[1].Value + "'.");
            if ((x = Regex.Match(m, @"UNIQUE constraint failed: (\S+)")).Success) return new SqlError(2627, "Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key (" + x.Groups[1].Value + ").", 14);
            if ((x = Regex.Match(m, @"NOT NULL constraint failed: (\w+)\.(\w+)")).Success) return new SqlError(515, "Cannot insert the value NULL into column '" + x.Groups[2].Value + "', table '" + x.Groups[1].Value + "'; column does not allow nulls.");
            if (m.Contains("FOREIGN KEY constraint failed")) return new SqlError(547, "The statement conflicted with a FOREIGN KEY constraint.");
            if ((x = Regex.Match(m, @"(?:table|view|index) (\S+) already exists")).Success) return new SqlError(2714, "There is already an object named '" + x.Groups[1].Value + "' in the database.");
            return new SqlError(102, m + " [in: " + sql + "]", 15);
        }

        // ---- statements ----

        void Run(List<Node> nodes, Ctx c)
        {
            foreach (var n in nodes)
            {
                Run(n, c);
                if (c.Returned || c.Break || c.Continue) return;
            }
        }

        void Run(Node n, Ctx c)
        {
            switch (n)
            {
                case Block b: Run(b.Body, c); break;
                case IfNode f:
                    if (Cond(f.Cond, c)) Run(f.Then, c);
                    else if (f.Else != null) Run(f.Else, c);
                    break;
                case WhileNode w:
                    while (!c.Returned && Cond(w.Cond, c))
                    {
                        Run(w.Body, c);
                        c.Continue = false;
                        if (c.Break) { c.Break = false; break; }
                    }
                    break;
                case TryNode t:
                    try { Run(t.Try, c); }
                    catch (Exception e) when (e is SqlError || e is SqliteException)
                    {
                        lastError = e as SqlError ?? Map((SqliteException)e, "");
                        Run(t.Catch, c);
                    }
                    break;
                case Simple s: Statement(s.T, c); break;
            }
        }

        void Statement(List<Tok> t, Ctx c)
        {
            string w = t[0].K == K.Word ? t[0].T.ToUpperInvariant() : "";
            switch (w)
            {
                case "SELECT":
                    if (IsAssignment(t)) Assign(t, c); else Query(t, c);
                    break;
                case "INSERT" when t.Count > 2 && t[1].Is("BULK"):
                    if (!fmtOnly) InsertBulk(t);
                    break;
                case "INSERT": case "UPDATE": case "DELETE": case "WITH": case "MERGE":
                    Query(t, c);
                    break;
                case "DECLARE": Declare(t, c); break;
                case "SET": Set(t, c); break;
                case "RETURN":
                    if (t.Count > 1) c.ReturnValue = Eval(t.Skip(1).ToList(), c);
                    c.Returned = true;
                    break;
                case "BREAK": c.Break = true; break;
                case "CONTINUE": c.Continue = true; break;
                case "USE":
                    {
                        string old = Database, name = t[1].Name;
                        string err = Use(name);
                        if (err != null) throw new SqlError(911, err);
                        Out.EnvChange(1, Database, old);
                        Out.Message(false, 5701, 0, "Changed database context to '" + Database + "'.");
                        break;
                    }
                case "BEGIN": Check(Begin()); break;
                case "COMMIT": Check(Commit()); break;
                case "ROLLBACK": Check(Rollback(t.Count > 1 && !t[1].IsAny("TRAN", "TRANSACTION", "WORK") ? t[1].Name : t.Count > 2 ? t[2].Name : "")); break;
                case "SAVE": Check(Save(t[t.Count - 1].Name)); break;
                case "PRINT": Out.Message(false, 0, 0, Values.ToText(Eval(t.Skip(1).ToList(), c)) ?? ""); break;
                case "RAISERROR": case "THROW": Raise(t, c); break;
                case "CREATE": case "ALTER": case "DROP": case "TRUNCATE":
                    if (!fmtOnly) Ddl(t, c);
                    break;
                case "EXEC": case "EXECUTE": if (!fmtOnly) Execute(t, 1, c); break;
                // These statements are accepted and do nothing in this stub. SQL Server grants,
                // denies or revokes the permissions, and WAITFOR makes the batch wait.
                case "GRANT": case "DENY": case "REVOKE": case "WAITFOR": break;
                default:
                    if (t[0].IsName && !TSql.IsStart(t[0])) { if (!fmtOnly) Execute(t, 0, c); break; }
                    throw new SqlError(102, "Incorrect syntax near '" + t[0].T + "'.", 15);
            }
        }

        static void Check(string error) { if (error != null) throw new SqlError(3902, error); }

        void Done(Ctx c, int curCmd, long count) =>
            Out.Done(c.InProc ? 0xFF : 0xFD, 1 | (nocount || count < 0 ? 0 : 0x10), curCmd, Math.Max(count, 0));

        object Variable(string name, Ctx c)
        {
            switch (name.ToUpperInvariant())
            {
                case "@@ROWCOUNT": return rowCount;
                case "@@TRANCOUNT": return (long)tranCount;
                // The last error number stays here until another error replaces it. SQL Server
                // resets @@ERROR to 0 after each statement that succeeds, so in this stub a later
                // statement that succeeds can still read an earlier error number.
                case "@@ERROR": return (long)(lastError?.Number ?? 0);
                case "@@VERSION": return "Microsoft SQL Server 2017 (SQL Server stand-in on SQLite)";
                case "@@SERVERNAME": return Environment.MachineName;
                // Every session gets the same fixed id here. SQL Server gives each session its own
                // id.
                case "@@SPID": return 51L;
                // The value is always -1 here, because cursors are not supported (DECLARE CURSOR
                // throws). SQL Server reports the status of the session's last FETCH.
                case "@@FETCH_STATUS": return -1L;
                case "@@LANGUAGE": return "us_english";
            }
            return c.Vars.TryGetValue(name, out var v) ? v : null;
        }

        SqliteCommand Command(List<Tok> tokens, Ctx c, bool rewrite = true)
        {
            var t = rewrite ? TSql.Rewrite(InlineFunctions(tokens), n => Variable(n, c)) : tokens;
            var cmd = db.CreateCommand();
            cmd.CommandText = TSql.Join(t);
            foreach (var v in t.Where(x => x.K == K.Var).Select(x => x.T).Distinct())
            {
                if (!c.Vars.TryGetValue(v, out var value)) throw new SqlError(137, "Must declare the scalar variable \"" + v + "\".", 15);
                cmd.Parameters.AddWithValue(v, Values.ToSqlite(value));
            }
            return cmd;
        }

        void Query(List<Tok> t, Ctx c)
        {
            string first = t[0].T.ToUpperInvariant();
            if (first == "WITH")
            {
                int d = 0;
                foreach (var x in t)
                {
                    if (x.P("(")) d++; else if (x.P(")")) d--;
                    else if (d == 0 && x.IsAny("SELECT", "INSERT", "UPDATE", "DELETE")) { first = x.T.ToUpperInvariant(); break; }
                }
            }
            if (fmtOnly && first != "SELECT") return;
            int curCmd = first == "SELECT" ? Select : first == "INSERT" ? Insert : first == "DELETE" ? Delete : Update;
            using var cmd = Command(t, c);
            Console.WriteLine("sql: " + cmd.CommandText);
            using var r = cmd.ExecuteReader();
            long count = -1;
            if (r.FieldCount > 0)
            {
                var res = Read(r);
                if (fmtOnly) res.Rows.Clear();
                Write(res);
                count = res.Rows.Count;
            }
            while (r.NextResult()) { }
            if (curCmd != Select) count = r.RecordsAffected;
            rowCount = Math.Max(count, 0);
            Done(c, curCmd, count);
        }

        // Index of the first select-list item, past DISTINCT and TOP n / TOP (n).
        static int SelectList(List<Tok> t)
        {
            int i = 1;
            if (i < t.Count && t[i].IsAny("DISTINCT", "ALL")) i++;
            if (i + 1 < t.Count && t[i].Is("TOP"))
            {
                i++;
                if (t[i].P("(")) { int d = 0; for (; i < t.Count; i++) { if (t[i].P("(")) d++; else if (t[i].P(")") && --d == 0) break; } }
                i++;
            }
            return i;
        }

        static bool IsAssignment(List<Tok> t)
        {
            int i = SelectList(t);
            return i + 1 < t.Count && t[i].K == K.Var && !t[i].T.StartsWith("@@") && t[i + 1].P("=");
        }

        // SELECT @a = x, @b = y FROM ...: the last row's values go to the variables.
        void Assign(List<Tok> t, Ctx c)
        {
            int start = SelectList(t);
            var q = t.Take(start).ToList();
            var names = new List<string>();
            int d = 0;
            bool item = true;
            for (int i = start; i < t.Count; i++)
            {
                var x = t[i];
                if (x.P("(")) d++; else if (x.P(")")) d--;
                if (d == 0 && x.IsAny("FROM", "WHERE", "ORDER", "GROUP", "UNION")) { q.AddRange(t.Skip(i)); break; }
                if (item && x.K == K.Var && i + 1 < t.Count && t[i + 1].P("=")) { names.Add(x.T); i++; item = false; continue; }
                item = d == 0 && x.P(",");
                q.Add(x);
            }
            using var cmd = Command(q, c);
            using var r = cmd.ExecuteReader();
            long n = 0;
            while (r.Read())
            {
                n++;
                for (int i = 0; i < names.Count && i < r.FieldCount; i++) c.Set(names[i], r.IsDBNull(i) ? null : r.GetValue(i));
            }
            rowCount = n;
        }

        object Eval(List<Tok> expr, Ctx c)
        {
            var q = new List<Tok> { new Tok(K.Word, "SELECT") };
            q.AddRange(expr);
            using var cmd = Command(q, c);
            var v = cmd.ExecuteScalar();
            return v is DBNull ? null : v;
        }

        bool Cond(List<Tok> cond, Ctx c)
        {
            var e = TSql.Lex("CASE WHEN (");
            e.AddRange(cond);
            e.AddRange(TSql.Lex(") THEN 1 ELSE 0 END"));
            return Values.ToLong(Eval(e, c)) != 0;
        }

        void Declare(List<Tok> t, Ctx c)
        {
            foreach (var part in Split(t, 1))
            {
                if (part.Count == 0 || part[0].K != K.Var) continue;
                string name = part[0].T;
                int i = 1;
                if (i < part.Count && part[i].Is("AS")) i++;
                // Table variables and cursors give error 102 in this stub. SQL Server supports
                // both.
                if (i < part.Count && part[i].IsAny("TABLE", "CURSOR")) throw new SqlError(102, "DECLARE " + part[i].T + " is not supported by the SQL Server stand-in.", 15);
                string type = i < part.Count ? part[i].Name.ToLowerInvariant() : "";
                int eq = part.FindIndex(x => x.P("="));
                c.Types[name] = type;
                c.Vars[name] = null;
                if (eq > 0) c.Set(name, Eval(part.Skip(eq + 1).ToList(), c));
            }
        }

        // Splits tokens from index start at top-level commas.
        static List<List<Tok>> Split(List<Tok> t, int start)
        {
            var r = new List<List<Tok>> { new List<Tok>() };
            int d = 0;
            for (int i = start; i < t.Count; i++)
            {
                if (t[i].P("(")) d++; else if (t[i].P(")")) d--;
                if (d == 0 && t[i].P(",")) { r.Add(new List<Tok>()); continue; }
                r[r.Count - 1].Add(t[i]);
            }
            return r;
        }

        void Set(List<Tok> t, Ctx c)
        {
            if (t.Count > 2 && t[1].K == K.Var)
            {
                var expr = t.Skip(3).ToList();
                string op = t[2].T;
                if (op.Length == 2)
                {
                    expr.Insert(0, new Tok(K.Punct, "("));
                    expr.Add(new Tok(K.Punct, ")"));
                    expr.Insert(0, new Tok(K.Punct, op.Substring(0, 1)));
                    expr.Insert(0, t[1]);
                }
                c.Set(t[1].T, Eval(expr, c));
                return;
            }
            bool on = t.Count > 2 && (t[t.Count - 1].Is("ON") || t[t.Count - 1].T == "1");
            switch (t.Count > 1 ? t[1].T.ToUpperInvariant() : "")
            {
                case "NOCOUNT": nocount = on; break;
                case "FMTONLY": fmtOnly = on; break;
                case "NO_BROWSETABLE": browse = on; break;
            }
        }

        void Raise(List<Tok> t, Ctx c)
        {
            // A THROW with no arguments rethrows the last error wherever it runs, and makes up
            // error 50000 if there was none. SQL Server accepts a THROW without arguments only
            // inside a CATCH block.
            if (t.Count == 1) throw lastError ?? new SqlError(50000, "THROW without an error.");
            int close = t.FindLastIndex(x => x.P(")"));
            var args = t.Count > 1 && t[1].P("(") ? Split(t.GetRange(2, close - 2), 0) : Split(t, 1);
            var vals = args.Select(a => Eval(a, c)).ToList();
            if (t[0].Is("THROW")) throw new SqlError((int)Values.ToLong(vals[0]), Values.ToText(vals[1]));
            // A numeric first argument becomes the text "Error n" and is raised as error 50000.
            // SQL Server looks the number up in sys.messages, raises it under that number, and
            // fails when no such message is defined.
            string msg = vals[0] is long num ? "Error " + num : Values.ToText(vals[0]) ?? "";
            int k = 3;
            msg = Regex.Replace(msg, @"%[-+ 0#]*\d*(?:\.\d+)?[hl]?[disuxXoS]", m => k < vals.Count ? Values.ToText(vals[k++]) : m.Value);
            int cls = vals.Count > 1 ? (int)Values.ToLong(vals[1]) : 16;
            if (cls <= 10) { Out.Message(false, 50000, cls, msg); return; }
            throw new SqlError(50000, msg, cls);
        }

        // ---- results ----

        static readonly Regex CanonicalDate = new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}$");
        static readonly Regex GuidText = new Regex(@"^[0-9A-Fa-f]{8}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{12}$");

        Result Read(SqliteDataReader r)
        {
            var res = new Result();
            DataTable schema = null;
            try { schema = r.GetSchemaTable(); } catch (Exception) { }
            while (r.Read())
            {
                var row = new object[r.FieldCount];
                for (int i = 0; i < row.Length; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                res.Rows.Add(row);
            }
            for (int i = 0; i < r.FieldCount; i++)
            {
                var col = new Column { Name = r.GetName(i) };
                string decl = "";
                if (schema != null)
                {
                    var s = schema.Rows[i];
                    col.BaseTable = s["BaseTableName"] as string;
                    col.BaseColumn = s["BaseColumnName"] as string;
                    col.Key = s["IsKey"] is bool k && k;
                    col.Identity = s["IsAutoIncrement"] is bool a && a;
                    col.NotNull = !string.IsNullOrEmpty(col.BaseTable) && (col.Key || s["AllowDBNull"] is bool n && !n) && res.Rows.All(x => x[i] != null);
                    if (!string.IsNullOrEmpty(col.BaseTable)) decl = DeclaredType(col.BaseTable, col.BaseColumn) ?? s["DataTypeName"] as string ?? "";
                    if (col.BaseTable == "sqlstub_procs" || col.BaseTable == "sqlite_master") col.BaseTable = null;
                }
                col.Type = TypeFor(decl, res.Rows.Select(x => x[i]).ToList());
                col.Type.Fixed = col.NotNull && col.Type.FixedId != 0;
                res.Cols.Add(col);
            }
            return res;
        }

        // The column's type as its CREATE TABLE wrote it, with length, precision and scale.
        string DeclaredType(string table, string column)
        {
            using var cmd = db.CreateCommand();
            cmd.CommandText = "SELECT type FROM pragma_table_info($t) WHERE name = $c";
            cmd.Parameters.AddWithValue("$t", table);
            cmd.Parameters.AddWithValue("$c", column ?? "");
            return cmd.ExecuteScalar() as string;
        }

        public static TdsType TypeFor(string decl, List<object> values)
        {
            var m = Regex.Match(decl.Replace("[", "").Replace("]", "").ToLowerInvariant(), @"^\s*([a-z0-9_ ]*?)\s*(?:\(\s*(\d+)\s*(?:,\s*(\d+))?\s*\))?\s*$");
            string name = m.Groups[1].Value;
            int? a1 = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : null;
            var vals = values.Where(v => v != null).ToList();
            int maxText = vals.Select(v => (Values.ToText(v) ?? "").Length).DefaultIfEmpty(0).Max();
            TdsType Text(int declared) => declared > 4000 || maxText > declared ? TdsType.Of(TdsType.NVarChar, 0xFFFF) : TdsType.Of(TdsType.NVarChar, declared * 2);
            TdsType t;
            switch (name)
            {
                case "int": t = TdsType.Of(TdsType.IntN, 4); break;
                case "bigint": t = TdsType.Of(TdsType.IntN, 8); break;
                case "smallint": t = TdsType.Of(TdsType.IntN, 2); break;
                case "tinyint": t = TdsType.Of(TdsType.IntN, 1); break;
                case "integer": t = TdsType.Of(TdsType.IntN, vals.All(v => v is long l && l >= int.MinValue && l <= int.MaxValue) ? 4 : 8); break;
                case "bit": t = TdsType.Of(TdsType.BitN, 1); break;
                case "float": case "double": t = TdsType.Of(TdsType.FltN, 8); break;
                case "real": t = TdsType.Of(TdsType.FltN, 4); break;
                case "decimal": case "numeric": t = TdsType.Of(TdsType.DecimalN, 17, (byte)(a1 ?? 18), (byte)(m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0)); break;
                // money and smallmoney are sent as decimal(19,4). SQL Server sends them in the TDS
                // money types.
                case "money": case "smallmoney": t = TdsType.Of(TdsType.DecimalN, 17, 19, 4); break;
                // date, datetime2, datetimeoffset and smalldatetime all go out as 8-byte datetime.
                // SQL Server sends smalldatetime as 4-byte datetime, and sends the other three in
                // their own TDS types to clients that support them.
                case "datetime": case "smalldatetime": case "date": case "datetime2": case "datetimeoffset": t = TdsType.Of(TdsType.DateTimeN, 8); break;
                case "uniqueidentifier": t = TdsType.Of(TdsType.Guid, 16); break;
                // char and varchar are sent as nvarchar with twice the declared length. For
                // example, varchar(50) gives 100 bytes, or max when a value is longer than 50
                // characters. SQL Server sends char and varchar as single-byte types with a
                // collation.
                case "char": case "varchar": case "nchar": case "nvarchar": case "sysname": t = Text(a1 ?? (name == "sysname" ? 128 : 4000)); break;
                // text, ntext and xml go out as nvarchar(max). SQL Server sends them in their own
                // TDS types.
                case "text": case "ntext": case "xml": t = TdsType.Of(TdsType.NVarChar, 0xFFFF); break;
                // timestamp and rowversion go out as varbinary(8000). SQL Server sends them as
                // binary(8).
                case "binary": case "varbinary": case "image": case "timestamp": case "rowversion":
                    t = TdsType.Of(TdsType.VarBinary, name == "image" || vals.Any(v => v is byte[] b && b.Length > 8000) ? 0xFFFF : 8000); break;
                default:
                    if (vals.Count == 0) t = TdsType.Of(TdsType.IntN, 4);
                    else if (vals.All(v => v is long)) t = TypeFor("integer", vals);
                    else if (vals.All(v => v is long || v is double)) t = TdsType.Of(TdsType.FltN, 8);
                    else if (vals.All(v => v is string s && CanonicalDate.IsMatch(s))) t = TdsType.Of(TdsType.DateTimeN, 8);
                    else if (vals.All(v => v is string s && GuidText.IsMatch(s))) t = TdsType.Of(TdsType.Guid, 16);
                    else if (vals.All(v => v is byte[])) t = TdsType.Of(TdsType.VarBinary, vals.Any(v => ((byte[])v).Length > 8000) ? 0xFFFF : 8000);
                    else t = Text(4000);
                    return t;
            }
            // Values that do not fit the declared type (SQLite does not enforce it) are sent as text.
            var probe = new TdsWriter();
            try { foreach (var v in vals) t.WriteValue(probe, v); }
            catch (Exception) { t = Text(4000); }
            return t;
        }

        public void Write(Result res)
        {
            Out.Byte(0x81);
            Out.UShort(res.Cols.Count);
            foreach (var c in res.Cols)
            {
                bool based = !string.IsNullOrEmpty(c.BaseTable);
                Out.Int(0);
                // As SQL Server does, a NOT NULL column goes without the nullable flag and in its fixed-length type (INT4, not INTN).
                Out.UShort((c.NotNull ? 0 : 0x01) | (based ? 0x08 : 0) | (c.Identity ? 0x10 : 0));
                c.Type.WriteInfo(Out);
                Out.BVarChar(c.Name);
            }
            if (browse)
            {
                var tables = res.Cols.Where(c => !string.IsNullOrEmpty(c.BaseTable)).Select(c => c.BaseTable).Distinct().ToList();
                Out.Sized(0xA4, w => { foreach (var tn in tables) { w.Byte(1); w.UsVarChar(tn); } });
                Out.Sized(0xA5, w =>
                {
                    for (int i = 0; i < res.Cols.Count; i++)
                    {
                        var c = res.Cols[i];
                        int table = string.IsNullOrEmpty(c.BaseTable) ? 0 : tables.IndexOf(c.BaseTable) + 1;
                        bool different = table > 0 && !string.IsNullOrEmpty(c.BaseColumn) && c.BaseColumn != c.Name;
                        w.Byte(i + 1); w.Byte(table);
                        w.Byte((table == 0 ? 0x04 : 0) | (c.Key ? 0x08 : 0) | (different ? 0x20 : 0));
                        if (different) w.BVarChar(c.BaseColumn);
                    }
                });
            }
            foreach (var row in res.Rows)
            {
                Out.Byte(0xD1);
                for (int i = 0; i < row.Length; i++) res.Cols[i].Type.WriteValue(Out, row[i]);
            }
        }

        // ---- transactions ----
        // SQL Server locks rows, so transactions on several connections to one database write side by side
        // (015's RmDatabaseTransaction holds two or three from one thread). SQLite lets one connection write
        // a file at a time, so a transaction's statements are kept as they run, and temporary triggers on this
        // connection write an undo log that ROLLBACK plays backwards. Other connections see uncommitted rows.

        readonly Dictionary<string, long> savepoints = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);

        public string Begin()
        {
            if (tranCount++ == 0)
            {
                Journal();
                Out.EnvChangeBytes(8, BitConverter.GetBytes(++tranId), new byte[0]);
            }
            return null;
        }

        public string Commit()
        {
            if (tranCount == 0) return "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.";
            if (--tranCount == 0)
            {
                Out.EnvChangeBytes(9, new byte[0], BitConverter.GetBytes(tranId));
            }
            return null;
        }

        public string Rollback(string name)
        {
            if (tranCount == 0) return "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.";
            // A name that is not a savepoint, including a name that belongs to no transaction at
            // all, rolls back the whole transaction here. SQL Server raises an error for a name
            // that matches neither the outermost transaction nor a savepoint.
            if (!string.IsNullOrEmpty(name) && savepoints.TryGetValue(name, out var mark)) { Undo(mark); return null; }
            Abort();
            Out.EnvChangeBytes(10, new byte[0], BitConverter.GetBytes(tranId));
            return null;
        }

        public string Save(string name)
        {
            if (tranCount == 0) return "Cannot save a transaction that has not begun.";
            using var cmd = db.CreateCommand();
            cmd.CommandText = "SELECT ifnull(max(seq), 0) FROM temp.sqlstub_undo";
            savepoints[name] = (long)cmd.ExecuteScalar();
            return null;
        }

        // Undoes the whole transaction and ends it.
        void Abort()
        {
            try { Undo(0); }
            finally { tranCount = 0; }
        }

        // Plays the undo log back from its end down to the entry after mark, in one SQLite transaction.
        void Undo(long mark)
        {
            var steps = new List<string>();
            using (var cmd = db.CreateCommand())
            {
                cmd.CommandText = "SELECT stmt FROM temp.sqlstub_undo WHERE seq > $m ORDER BY seq DESC";
                cmd.Parameters.AddWithValue("$m", mark);
                using var r = cmd.ExecuteReader();
                while (r.Read()) steps.Add(r.GetString(0));
            }
            Exec(db, "BEGIN IMMEDIATE");
            try
            {
                foreach (var step in steps) Exec(db, step);
                using var del = db.CreateCommand();
                del.CommandText = "DELETE FROM temp.sqlstub_undo WHERE seq > $m";
                del.Parameters.AddWithValue("$m", mark);
                del.ExecuteNonQuery();
                Exec(db, "COMMIT");
            }
            catch { Exec(db, "ROLLBACK"); throw; }
        }

        // Starts the undo log afresh. Its triggers (one per table and change) stay on the connection between
        // transactions (making them is what a transaction's start cost) and are made again when the database's
        // tables have changed since; what they log outside a transaction is dropped at the next start.
        void Journal()
        {
            var sql = new System.Text.StringBuilder("CREATE TEMP TABLE IF NOT EXISTS sqlstub_undo (seq INTEGER PRIMARY KEY, stmt TEXT); DELETE FROM temp.sqlstub_undo;");
            savepoints.Clear();
            using (var cmd = db.CreateCommand())
            {
                cmd.CommandText = "PRAGMA main.schema_version";
                long version = (long)cmd.ExecuteScalar();
                if (version != journaled)
                {
                    cmd.CommandText = "SELECT name FROM temp.sqlite_master WHERE type = 'trigger' AND name LIKE 'sqlstub_undo_%'";
                    using (var r = cmd.ExecuteReader())
                        while (r.Read()) sql.Append("DROP TRIGGER IF EXISTS temp.\"").Append(r.GetString(0)).Append("\";");
                    cmd.CommandText = "SELECT m.name, p.name FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table' AND m.name NOT LIKE 'sqlite%' AND m.name <> 'sqlstub_procs' ORDER BY m.name, p.cid";
                    var tables = new List<(string Name, List<string> Cols)>();
                    using (var r = cmd.ExecuteReader())
                        while (r.Read())
                        {
                            if (tables.Count == 0 || tables[^1].Name != r.GetString(0)) tables.Add((r.GetString(0), new List<string>()));
                            tables[^1].Cols.Add(r.GetString(1));
                        }
                    foreach (var (name, cols) in tables)
                    {
                        // The SQL that undoes a change, as a string expression over the trigger's OLD/NEW row.
                        string q(string x) => "'" + x.Replace("'", "''") + "'";
                        string t = "\"" + name.Replace("\"", "\"\"") + "\"";
                        var c = cols.Select(x => "\"" + x.Replace("\"", "\"\"") + "\"").ToList();
                        string Trigger(string kind, string undo) =>
                            "CREATE TEMP TRIGGER \"sqlstub_undo_" + kind + "_" + name.Replace("\"", "") + "\" AFTER " + kind + " ON main." + t
                            + " BEGIN INSERT INTO temp.sqlstub_undo (stmt) VALUES (" + undo + "); END;";
                        sql.Append(Trigger("INSERT", q("DELETE FROM " + t + " WHERE rowid = ") + " || NEW.rowid"));
                        sql.Append(Trigger("DELETE", q("INSERT INTO " + t + " (rowid, " + string.Join(", ", c) + ") VALUES (") + " || OLD.rowid"
                            + string.Concat(c.Select(x => " || ', ' || quote(OLD." + x + ")")) + " || ')'"));
                        sql.Append(Trigger("UPDATE", q("UPDATE " + t + " SET rowid = ") + " || OLD.rowid"
                            + string.Concat(c.Select(x => " || " + q(", " + x + " = ") + " || quote(OLD." + x + ")")) + " || " + q(" WHERE rowid = ") + " || NEW.rowid"));
                    }
                    journaled = version;
                }
            }
            Exec(db, sql.ToString());
        }

        // ---- DDL ----

        void Ddl(List<Tok> t, Ctx c)
        {
            int i = 1;
            bool orAlter = t.Count > 2 && t[1].Is("OR") && t[2].Is("ALTER");
            if (orAlter) i = 3;
            string verb = t[0].T.ToUpperInvariant(), what = t[i].T.ToUpperInvariant();
            if (verb == "TRUNCATE") { RunSql(TSql.Lex("DELETE FROM").Concat(t.Skip(2)).ToList(), c); return; }
            switch (what)
            {
                case "DATABASE":
                    {
                        string name = t[i + 1].Name;
                        if (verb == "CREATE")
                        {
                            if (DatabaseExists(name)) throw new SqlError(1801, "Database '" + name + "' already exists. Choose a different database name.");
                            using (Open(PathOf(name))) { }
                        }
                        else if (verb == "DROP")
                        {
                            if (i + 2 < t.Count && t[i + 1].Is("IF")) name = t[i + 3].Name;
                            else if (!DatabaseExists(name)) throw new SqlError(3701, "Cannot drop the database '" + name + "', because it does not exist or you do not have permission.", 11);
                            SqliteConnection.ClearAllPools();
                            foreach (var f in new[] { "", "-wal", "-shm" }) File.Delete(PathOf(name) + f);
                        }
                        return;
                    }
                case "PROC": case "PROCEDURE":
                    if (verb == "DROP")
                    {
                        foreach (var part in Split(t, i + 1))
                        {
                            var p = part.Where(x => !x.IsAny("IF", "EXISTS")).ToList();
                            if (p.Count == 0) continue;
                            using var del = db.CreateCommand();
                            del.CommandText = "DELETE FROM sqlstub_procs WHERE name = $n";
                            del.Parameters.AddWithValue("$n", p[p.Count - 1].Name);
                            if (del.ExecuteNonQuery() == 0 && !t.Any(x => x.Is("EXISTS")))
                                throw new SqlError(3701, "Cannot drop the procedure '" + p[p.Count - 1].Name + "', because it does not exist or you do not have permission.", 11);
                        }
                    }
                    else
                    {
                        var def = ParseProc(t);
                        if (verb == "CREATE" && !orAlter && ProcText(def.Name) != null)
                            throw new SqlError(2714, "There is already an object named '" + def.Name + "' in the database.");
                        using var ins = db.CreateCommand();
                        ins.CommandText = "INSERT OR REPLACE INTO sqlstub_procs (name, definition) VALUES ($n, $d)";
                        ins.Parameters.AddWithValue("$n", def.Name);
                        ins.Parameters.AddWithValue("$d", TSql.Join(t, false));
                        ins.ExecuteNonQuery();
                    }
                    return;
                case "FUNCTION":
                    if (verb == "DROP")
                    {
                        var p = t.Where(x => x.IsName && !x.IsAny("DROP", "FUNCTION", "IF", "EXISTS")).ToList();
                        using var del = db.CreateCommand();
                        del.CommandText = "DELETE FROM sqlstub_procs WHERE name = $n";
                        del.Parameters.AddWithValue("$n", p[p.Count - 1].Name);
                        // A function that does not exist gives no error here, even without IF
                        // EXISTS. SQL Server raises error 3701 for it.
                        del.ExecuteNonQuery();
                    }
                    else
                    {
                        var f = ParseFunction(t);
                        if (verb == "CREATE" && !orAlter && ProcText(f.Name) != null)
                            throw new SqlError(2714, "There is already an object named '" + f.Name + "' in the database.");
                        string text = TSql.Join(t, false);
                        using var ins = db.CreateCommand();
                        ins.CommandText = "INSERT OR REPLACE INTO sqlstub_procs (name, definition) VALUES ($n, $d)";
                        ins.Parameters.AddWithValue("$n", f.Name);
                        ins.Parameters.AddWithValue("$d", text);
                        ins.ExecuteNonQuery();
                        Register(db, text);
                    }
                    return;
                case "VIEW":
                    {
                        if (verb == "DROP") { RunSql(t, c); return; }
                        int asAt = t.FindIndex(i + 1, x => x.Is("AS"));
                        var head = t.GetRange(i + 1, asAt - i - 1).Where(x => !x.IsAny("WITH", "SCHEMABINDING", "ENCRYPTION", "VIEW_METADATA")).ToList();
                        var name = TSql.Rewrite(head, n => null);
                        var body = TSql.Rewrite(t.Skip(asAt + 1).ToList(), n => null);
                        if (verb == "ALTER" || orAlter) Exec(db, "DROP VIEW IF EXISTS " + TSql.Join(name.Take(1)));
                        Exec(db, "CREATE VIEW " + TSql.Join(name) + " AS " + TSql.Join(body));
                        return;
                    }
                case "TABLE":
                    if (verb == "CREATE") { RunSql(TSql.CreateTable(t), c); return; }
                    if (verb == "ALTER") { AlterTable(t, c); return; }
                    foreach (var part in Split(t, i + 1))
                        RunSql(TSql.Lex("DROP TABLE").Concat(part).ToList(), c);
                    return;
                case "INDEX": case "UNIQUE": case "CLUSTERED": case "NONCLUSTERED":
                    {
                        var x = TSql.Clean(t);
                        int ix = x.FindIndex(k => k.Is("INDEX"));
                        int on = x.FindIndex(ix, k => k.Is("ON"));
                        if (verb == "DROP")
                        {
                            string table = on > 0 ? x[on + 1].Name : x[ix + 1].Name, index = on > 0 ? x[ix + 1].Name : x[x.Count - 1].Name;
                            Exec(db, "DROP INDEX IF EXISTS \"" + table + "$" + index + "\"");
                            return;
                        }
                        var target = TSql.Rewrite(x.Skip(on + 1).ToList(), n => null);
                        x[ix + 1] = new Tok(K.Quoted, "\"" + target[0].Name + "$" + x[ix + 1].Name + "\"");
                        RunSql(x.Take(on + 1).Concat(target).ToList(), c);
                        return;
                    }
                // These CREATE, ALTER and DROP statements are accepted and change nothing. SQL
                // Server creates, alters or drops the object.
                case "STATISTICS": case "SCHEMA": case "USER": case "LOGIN": case "ROLE": case "SYNONYM": case "FULLTEXT":
                    return;
            }
            throw new SqlError(102, verb + " " + what + " is not supported by the SQL Server stand-in.", 15);
        }

        void RunSql(List<Tok> t, Ctx c)
        {
            using var cmd = Command(t, c);
            Console.WriteLine("sql: " + cmd.CommandText);
            cmd.ExecuteNonQuery();
        }

        void AlterTable(List<Tok> t, Ctx c)
        {
            var table = t.GetRange(2, 1);
            int i = 3;
            while (i + 1 < t.Count && t[i].P(".")) { table = t.GetRange(i + 1, 1); i += 2; }
            if (i < t.Count && t[i].Is("WITH")) i += 2;
            if (i >= t.Count) return;
            if (t[i].Is("ADD") && i + 1 < t.Count && !t[i + 1].IsAny("CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK", "DEFAULT"))
            {
                foreach (var def in Split(t, i + 1))
                {
                    string identity = null;
                    var col = TSql.Column(def, ref identity);
                    RunSql(TSql.Lex("ALTER TABLE").Concat(table).Concat(TSql.Lex("ADD COLUMN")).Concat(col).ToList(), c);
                }
                return;
            }
            if (t[i].Is("DROP") && i + 1 < t.Count && t[i + 1].Is("COLUMN"))
            {
                foreach (var col in Split(t, i + 2))
                    RunSql(TSql.Lex("ALTER TABLE").Concat(table).Concat(TSql.Lex("DROP COLUMN")).Concat(col).ToList(), c);
                return;
            }
            if (!t[i].Is("ADD")) return;
            int j = i + 1;
            string name = "";
            if (j + 1 < t.Count && t[j].Is("CONSTRAINT")) { name = t[j + 1].Name; j += 2; }
            if (j < t.Count && t[j].Is("DEFAULT"))
            {
                int f = t.FindIndex(j, x => x.Is("FOR"));
                if (f > 0) AddDefault(table[0].Name, t[f + 1].Name, t.GetRange(j, f - j));
            }
            else if (j + 1 < t.Count && (t[j].Is("UNIQUE") || t[j].Is("PRIMARY")))
            {
                int open = t.FindIndex(j, x => x.P("("));
                var cols = TSql.Clean(t.Skip(open).ToList());
                Exec(db, "CREATE UNIQUE INDEX IF NOT EXISTS \"" + table[0].Name + "$" + name + "\" ON " + table[0].T + " " + TSql.Join(cols));
            }
            // Foreign keys and checks added after the table exists are not kept.
        }

        // ALTER TABLE t ADD DEFAULT x FOR c: the default goes into the table's stored definition.
        void AddDefault(string table, string column, List<Tok> dflt)
        {
            using var q = db.CreateCommand();
            q.CommandText = "SELECT name, sql FROM sqlite_master WHERE type = 'table' AND name = $t COLLATE NOCASE";
            q.Parameters.AddWithValue("$t", table);
            string name, sql;
            using (var r = q.ExecuteReader())
            {
                if (!r.Read()) throw new SqlError(4902, "Cannot find the object \"" + table + "\".");
                name = r.GetString(0); sql = r.GetString(1);
            }
            var t = TSql.Lex(sql);
            int open = t.FindIndex(x => x.P("("));
            var defs = TSql.Args(t, open, t.Count - 1);
            var def = defs.FirstOrDefault(d => d.Count > 0 && d[0].IsName && string.Equals(d[0].Name, column, StringComparison.OrdinalIgnoreCase));
            if (def == null || def.Any(x => x.Is("DEFAULT"))) return;
            int at = def.FindIndex(x => x.Is("COLLATE"));
            def.InsertRange(at < 0 ? def.Count : at, TSql.Rewrite(dflt, n => null));
            string newSql = TSql.Join(t.Take(open + 1)) + " " + string.Join(" , ", defs.Select(d => TSql.Join(d))) + " )";
            using var u = db.CreateCommand();
            u.CommandText = "PRAGMA writable_schema = ON; UPDATE sqlite_master SET sql = $s WHERE type = 'table' AND name = $n; PRAGMA writable_schema = OFF;";
            u.Parameters.AddWithValue("$s", newSql);
            u.Parameters.AddWithValue("$n", name);
            u.ExecuteNonQuery();
            using var v = db.CreateCommand();
            v.CommandText = "PRAGMA schema_version";
            long version = (long)v.ExecuteScalar();
            Exec(db, "PRAGMA schema_version = " + (version + 1));
        }

        // ---- stored procedures ----

        string ProcText(string name)
        {
            using var cmd = db.CreateCommand();
            cmd.CommandText = "SELECT definition FROM sqlstub_procs WHERE name = $n";
            cmd.Parameters.AddWithValue("$n", name);
            return cmd.ExecuteScalar() as string;
        }

        static ProcDef ParseProc(List<Tok> t)
        {
            int i = t.FindIndex(x => x.IsAny("PROC", "PROCEDURE")) + 1;
            var def = new ProcDef();
            def.Name = t[i].Name;
            while (i + 1 < t.Count && t[i + 1].P(".")) { i += 2; def.Name = t[i].Name; }
            i++;
            if (i < t.Count && t[i].P(";")) i += 2;
            bool paren = i < t.Count && t[i].P("(");
            int end = paren ? t.FindIndex(i, x => x.P(")")) : i;
            if (paren)
            {
                int d = 0;
                for (end = i; end < t.Count; end++) { if (t[end].P("(")) d++; else if (t[end].P(")") && --d == 0) break; }
            }
            int asAt = i;
            { int d = 0; for (; asAt < t.Count; asAt++) { if (t[asAt].P("(")) d++; else if (t[asAt].P(")")) d--; else if (d == 0 && t[asAt].Is("AS") && asAt >= end) break; } }
            var plist = t.GetRange(paren ? i + 1 : i, (paren ? end : asAt) - (paren ? i + 1 : i));
            int w = plist.FindIndex(x => x.Is("WITH") || x.Is("FOR"));
            if (w >= 0 && !paren) plist = plist.Take(w).ToList();
            foreach (var p in Split(plist, 0))
            {
                if (p.Count == 0 || p[0].K != K.Var) continue;
                int k = p.Count > 1 && p[1].Is("AS") ? 2 : 1;
                int eq = p.FindIndex(x => x.P("="));
                List<Tok> dflt = null;
                if (eq > 0) dflt = p.Skip(eq + 1).TakeWhile(x => !x.IsAny("OUT", "OUTPUT", "READONLY")).ToList();
                def.Params.Add((p[0].T, k < p.Count ? p[k].Name.ToLowerInvariant() : "", dflt, p.Any(x => x.IsAny("OUT", "OUTPUT"))));
            }
            def.Body = TSql.Parse(t.Skip(asAt + 1).ToList());
            return def;
        }

        // ---- user-defined functions ----

        sealed class FuncDef
        {
            public string Name;
            public List<(string Name, string Type)> Params = new();
            public List<Tok> Select;   // inline table-valued: the query
            public List<Node> Body;    // scalar: the statements
        }

        static readonly ConcurrentDictionary<string, FuncDef> Funcs = new ConcurrentDictionary<string, FuncDef>();

        static FuncDef ParseFunction(List<Tok> t)
        {
            int i = t.FindIndex(x => x.Is("FUNCTION")) + 1;
            var f = new FuncDef { Name = t[i].Name };
            while (i + 1 < t.Count && t[i + 1].P(".")) { i += 2; f.Name = t[i].Name; }
            i++;
            int close = i, d = 0;
            for (; close < t.Count; close++) { if (t[close].P("(")) d++; else if (t[close].P(")") && --d == 0) break; }
            foreach (var p in Split(t.GetRange(i + 1, close - i - 1), 0).Where(p => p.Count > 1 && p[0].K == K.Var))
                f.Params.Add((p[0].T, p[p[1].Is("AS") && p.Count > 2 ? 2 : 1].Name.ToLowerInvariant()));
            int ret = t.FindIndex(close, x => x.Is("RETURNS"));
            int asAt = t.FindIndex(ret, x => x.Is("AS"));
            if (t[ret + 1].Is("TABLE"))
            {
                var q = t.Skip(asAt + 1).ToList();
                if (q.Count > 0 && q[0].Is("RETURN")) q.RemoveAt(0);
                while (q.Count > 1 && q[0].P("(") && q[q.Count - 1].P(")")) q = q.GetRange(1, q.Count - 2);
                f.Select = q;
            }
            else if (t[ret + 1].K != K.Var) f.Body = TSql.Parse(t.Skip(asAt + 1).ToList());
            return f;
        }

        // Scalar functions become SQLite functions that run their body in this session.
        void Register(SqliteConnection c, string text)
        {
            if (!TSql.Lex(text.Length > 200 ? text.Substring(0, 200) : text).Take(4).Any(x => x.Is("FUNCTION"))) return;
            var f = Funcs.GetOrAdd(text, s => ParseFunction(TSql.Lex(s)));
            if (f.Body == null) return;
            c.CreateFunction(f.Name, (object[] args) =>
            {
                var ctx = new Ctx { InProc = true };
                for (int i = 0; i < f.Params.Count; i++)
                {
                    ctx.Types[f.Params[i].Name] = f.Params[i].Type;
                    ctx.Set(f.Params[i].Name, i < args.Length && !(args[i] is DBNull) ? args[i] : null);
                }
                Run(f.Body, ctx);
                return Values.ToSqlite(ctx.ReturnValue);
            });
        }

        // FROM dbo.F(args): an inline table-valued function becomes its query with the arguments in place.
        List<Tok> InlineFunctions(List<Tok> t)
        {
            for (int i = 1; i + 1 < t.Count; i++)
            {
                if (!t[i].IsName || !t[i + 1].P("(")) continue;
                int st = i;
                if (i >= 2 && t[i - 1].P(".") && t[i - 2].IsName) st = i - 2;
                if (st < 1 || !(t[st - 1].IsAny("FROM", "JOIN", "APPLY") || t[st - 1].P(","))) continue;
                var text = ProcText(t[i].Name);
                if (text == null) continue;
                var f = Funcs.GetOrAdd(text, s => ParseFunction(TSql.Lex(s)));
                if (f.Select == null) continue;
                int close = i + 1, d = 0;
                for (; close < t.Count; close++) { if (t[close].P("(")) d++; else if (t[close].P(")") && --d == 0) break; }
                var args = Split(t.GetRange(i + 2, close - i - 2), 0);
                var q = new List<Tok> { new Tok(K.Punct, "(") };
                foreach (var x in f.Select)
                {
                    int k = x.K == K.Var ? f.Params.FindIndex(p => string.Equals(p.Name, x.T, StringComparison.OrdinalIgnoreCase)) : -1;
                    if (k < 0) { q.Add(x); continue; }
                    q.Add(new Tok(K.Punct, "("));
                    q.AddRange(k < args.Count ? args[k] : new List<Tok> { new Tok(K.Word, "NULL") });
                    q.Add(new Tok(K.Punct, ")"));
                }
                q.Add(new Tok(K.Punct, ")"));
                t = t.Take(st).Concat(q).Concat(t.Skip(close + 1)).ToList();
            }
            return t;
        }

        // EXEC [@ret =] name [@p =] value [OUTPUT], ... and EXEC (@sql)
        void Execute(List<Tok> t, int i, Ctx c)
        {
            string retVar = null;
            if (i + 1 < t.Count && t[i].K == K.Var && t[i + 1].P("=")) { retVar = t[i].T; i += 2; }
            if (t[i].P("("))
            {
                var sql = Values.ToText(Eval(t.Skip(i).ToList(), c));
                var inner = new Ctx { InProc = true };
                Run(TSql.Parse(TSql.Lex(sql)), inner);
                return;
            }
            while (i + 1 < t.Count && (t[i].P(".") || t[i].IsName && t[i + 1].P("."))) i++;
            string name = t[i].Name;
            var args = new List<Arg>();
            var targets = new List<string>();
            foreach (var part in i + 1 < t.Count ? Split(t, i + 1) : new List<List<Tok>>())
            {
                if (part.Count == 0) continue;
                var a = new Arg();
                int k = 0;
                if (part.Count > 2 && part[0].K == K.Var && part[1].P("=")) { a.Name = part[0].T; k = 2; }
                a.Output = part.Count > k + 1 && part[part.Count - 1].IsAny("OUT", "OUTPUT");
                var v = part.Skip(k).Take(part.Count - k - (a.Output ? 1 : 0)).ToList();
                if (v.Count == 1 && v[0].Is("DEFAULT")) continue;
                a.Value = v.Count == 1 && v[0].K == K.Word && !v[0].Is("NULL") ? v[0].T : Eval(v, c);
                targets.Add(a.Output && v.Count == 1 && v[0].K == K.Var ? v[0].T : null);
                args.Add(a);
            }
            var (ret, outs) = Call(name, args, c.InProc);
            for (int j = 0; j < args.Count; j++)
                if (targets[j] != null && args[j].Name != null && outs.TryGetValue(args[j].Name, out var ov)) c.Set(targets[j], ov);
            if (retVar != null) c.Set(retVar, (long)ret);
        }

        (int, Dictionary<string, object>) Call(string name, List<Arg> args, bool nested = false)
        {
            var outs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            name = TSql.Lex(name).Last(x => x.IsName).Name;
            switch (name.ToLowerInvariant())
            {
                case "sp_executesql":
                    {
                        var inner = new Ctx { InProc = true };
                        var decl = args.Count > 1 ? Values.ToText(args[1].Value) ?? "" : "";
                        foreach (var p in Split(TSql.Lex(decl), 0).Where(p => p.Count > 1 && p[0].K == K.Var))
                            inner.Types[p[0].T] = p[p[1].Is("AS") ? 2 : 1].Name.ToLowerInvariant();
                        foreach (var a in args.Skip(2)) inner.Set(a.Name, a.Value);
                        Run(TSql.Parse(TSql.Lex(Values.ToText(args[0].Value) ?? "")), inner);
                        foreach (var a in args.Skip(2).Where(a => a.Output)) outs[a.Name] = inner.Vars[a.Name];
                        return (0, outs);
                    }
                case "sp_tablecollations_100": case "sp_tablecollations_90": case "sp_tablecollations":
                    TableCollations(Values.ToText(args[0].Value));
                    return (0, outs);
                case "sp_helpdb": HelpDb(args.Count > 0 ? Values.ToText(args[0].Value) : null); return (0, outs);
                case "sp_reset_connection": return (0, outs);
            }
            var text = ProcText(name) ?? throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
            var def = Procs.GetOrAdd(text, s => ParseProc(TSql.Lex(s)));
            var ctx = new Ctx { InProc = true };
            for (int i = 0; i < def.Params.Count; i++)
            {
                var p = def.Params[i];
                var a = args.FirstOrDefault(x => string.Equals(x.Name, p.Name, StringComparison.OrdinalIgnoreCase))
                    ?? (i < args.Count && (args[i].Name == null || args[i].Name == "") ? args[i] : null);
                ctx.Types[p.Name] = p.Type;
                if (a != null) ctx.Set(p.Name, a.Value);
                else if (p.Default != null) ctx.Set(p.Name, Eval(p.Default, ctx));
                else if (p.Output) ctx.Set(p.Name, null);
                else throw new SqlError(201, "Procedure or function '" + def.Name + "' expects parameter '" + p.Name + "', which was not supplied.");
            }
            foreach (var a in args.Where(a => !string.IsNullOrEmpty(a.Name) && !def.Params.Any(p => string.Equals(p.Name, a.Name, StringComparison.OrdinalIgnoreCase))))
                throw new SqlError(8145, a.Name + " is not a parameter for procedure " + def.Name + ".");
            bool saved = nocount;
            try { Run(def.Body, ctx); }
            finally { nocount = saved; }
            foreach (var p in def.Params.Where(p => p.Output)) outs[p.Name] = ctx.Vars[p.Name];
            return ((int)Values.ToLong(ctx.ReturnValue ?? 0L), outs);
        }

        // ---- bulk copy (SqlBulkCopy): insert bulk, then the rows in a BULK LOAD message ----

        string bulkTable;

        void InsertBulk(List<Tok> t)
        {
            int open = t.FindIndex(x => x.P("("));
            var name = t.GetRange(2, (open < 0 ? t.Count : open) - 2).Where(x => x.IsName).Last();
            bulkTable = name.Name;
        }

        // One row per column of the table: colid, name, tds_collation, collation_name.
        void TableCollations(string table)
        {
            table = TSql.Lex(table ?? "").LastOrDefault(x => x.IsName)?.Name ?? "";
            using var cmd = db.CreateCommand();
            cmd.CommandText = "SELECT cid + 1, name, type FROM pragma_table_info($t)";
            cmd.Parameters.AddWithValue("$t", table);
            var res = new Result();
            res.Cols.Add(new Column { Name = "colid", Type = TdsType.Of(TdsType.IntN, 2) });
            res.Cols.Add(new Column { Name = "name", Type = TdsType.Of(TdsType.NVarChar, 256) });
            res.Cols.Add(new Column { Name = "tds_collation_100", Type = TdsType.Of(TdsType.VarBinary, 5) });
            res.Cols.Add(new Column { Name = "collation_name", Type = TdsType.Of(TdsType.NVarChar, 256) });
            using (var r = cmd.ExecuteReader())
                while (r.Read())
                {
                    bool text = Regex.IsMatch(r.GetString(2), "char|text|sysname|xml", RegexOptions.IgnoreCase);
                    // Every text-like column reports the same fixed collation, and every other
                    // column reports none. SQL Server reports each column's own collation.
                    res.Rows.Add(new object[] { r.GetInt64(0), r.GetString(1), text ? TdsType.Collation : null, text ? "SQL_Latin1_General_CP1_CI_AS" : null });
                }
            Write(res);
            Out.Done(0xFF, 1 | 0x10, Select, res.Rows.Count);
        }

        public void BulkLoad(byte[] data)
        {
            var r = new TdsReader(data);
            long rows = 0;
            try
            {
                if (bulkTable == null || r.Byte() != 0x81) throw new SqlError(4804, "The bulk load has no INSERT BULK statement before it.");
                int n = r.UShort();
                var types = new List<TdsType>();
                var names = new List<string>();
                for (int i = 0; i < n; i++)
                {
                    r.UInt(); r.UShort();
                    var type = TdsType.Read(r);
                    if (type.Id == TdsType.Text || type.Id == TdsType.NText || type.Id == TdsType.Image)
                        for (int parts = r.Byte(); parts > 0; parts--) r.UsVarChar();
                    types.Add(type);
                    names.Add(r.BVarChar());
                }
                using var cmd = db.CreateCommand();
                cmd.CommandText = "INSERT INTO \"" + bulkTable + "\" (" + string.Join(", ", names.Select(x => "\"" + x + "\"")) + ") VALUES ("
                    + string.Join(", ", names.Select((x, i) => "$p" + i)) + ")";
                Exec(db, "SAVEPOINT bulk");
                while (r.More)
                {
                    int token = r.Byte();
                    if (token != 0xD1) break;
                    cmd.Parameters.Clear();
                    for (int i = 0; i < n; i++) cmd.Parameters.AddWithValue("$p" + i, Values.ToSqlite(types[i].ReadValue(r)));
                    cmd.ExecuteNonQuery();
                    rows++;
                }
                Exec(db, "RELEASE bulk");
                Out.Done(0xFD, 0x10, 0, rows);
            }
            catch (Exception e)
            {
                try { Exec(db, "ROLLBACK TO bulk; RELEASE bulk"); } catch (SqliteException) { }
                Error(e as SqlError ?? (e is SqliteException le ? Map(le, "insert bulk " + bulkTable) : new SqlError(4815, e.Message)));
                Out.Done(0xFD, 2, 0, 0);
            }
            finally { bulkTable = null; }
        }

        void HelpDb(string name)
        {
            var files = Directory.GetFiles(folder, "*.db").Select(f => Path.GetFileNameWithoutExtension(f))
                .Where(n => string.IsNullOrEmpty(name) || n.Equals(name, StringComparison.OrdinalIgnoreCase)).OrderBy(n => n).ToList();
            if (files.Count == 0) throw new SqlError(15010, "The database '" + name + "' does not exist. Supply a valid database name.");
            long Size(string f) => File.Exists(f) ? new FileInfo(f).Length : 0;
            var sum = new Result();
            foreach (var n in new[] { "name", "db_size", "owner", "dbid", "created", "status", "compatibility_level" })
                sum.Cols.Add(new Column { Name = n, Type = n == "dbid" ? TdsType.Of(TdsType.IntN, 2) : n == "compatibility_level" ? TdsType.Of(TdsType.IntN, 1) : TdsType.Of(TdsType.NVarChar, 512) });
            int id = 1;
            foreach (var n in files)
            {
                string path = PathOf(n);
                double mb = (Size(path) + Size(path + "-wal")) / 1048576.0;
                // Owner, status and compatibility level are fixed values for every database. The
                // created date is the file's creation time. SQL Server reports each database's own
                // settings.
                sum.Rows.Add(new object[] { n, mb.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(10) + " MB", "sa", (long)id++,
                    File.GetCreationTime(path).ToString("MMM dd yyyy", CultureInfo.InvariantCulture), "Status=ONLINE", 140L });
            }
            Write(sum);
            Out.Done(0xFF, 1 | 0x10, Select, sum.Rows.Count);
            if (string.IsNullOrEmpty(name)) return;
            var f = new Result();
            foreach (var n in new[] { "name", "fileid", "filename", "filegroup", "size", "maxsize", "growth", "usage" })
                f.Cols.Add(new Column { Name = n, Type = n == "fileid" ? TdsType.Of(TdsType.IntN, 2) : TdsType.Of(TdsType.NVarChar, 520) });
            string p0 = PathOf(files[0]);
            f.Rows.Add(new object[] { files[0], 1L, p0, "PRIMARY", Size(p0) / 1024 + " KB", "Unlimited", "65536 KB", "data only" });
            f.Rows.Add(new object[] { files[0] + "_log", 2L, p0 + "-wal", null, Size(p0 + "-wal") / 1024 + " KB", "2147483648 KB", "65536 KB", "log only" });
            Write(f);
            Out.Done(0xFF, 1 | 0x10, Select, 2);
        }

        // A value as a variable of the declared T-SQL type holds it.
        public static object Coerce(string type, object v)
        {
            if (v == null || v is DBNull || string.IsNullOrEmpty(type)) return v is DBNull ? null : v;
            switch (type)
            {
                // The value is not checked against the type's range. For example, 300 stays 300 in
                // a tinyint, and 5 stays 5 in a bit. SQL Server raises an overflow for the tinyint
                // and stores 1 for any nonzero bit.
                case "int": case "bigint": case "smallint": case "tinyint": case "bit":
                    return v is string s && s.Trim().Length == 0 ? 0L : Values.ToLong(v);
                case "float": case "real": return Convert.ToDouble(v, CultureInfo.InvariantCulture);
                case "datetime": case "smalldatetime": case "date": case "datetime2": return Values.ToDateTime(v);
                case "uniqueidentifier": return Values.ToGuid(v);
                // The declared type comes from DECLARE as a single word, without its length. A
                // value that is too long is therefore kept whole: varchar(3) set to 'abcdef' holds
                // 'abcdef', where SQL Server truncates it to 'abc'.
                case "char": case "varchar": case "nchar": case "nvarchar": case "text": case "ntext": case "sysname":
                    return v is byte[] ? v : Values.ToText(v);
            }
            // decimal, numeric, money and every other type not listed keep the value unchanged.
            // SQL Server converts the value to the declared type and rounds decimal and numeric to
            // the declared scale.
            return v;
        }
    }
}
