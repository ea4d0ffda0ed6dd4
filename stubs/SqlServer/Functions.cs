// Stand-in for Microsoft SQL Server: the T-SQL built-in functions and catalog views that SQLite
// lacks, registered on each SQLite connection.
using System;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace SqlServerStub
{
    static class Functions
    {
        public const string SystemViews = @"
CREATE TEMP VIEW IF NOT EXISTS sys_objects AS
  SELECT rowid AS object_id, name, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS type,
         CASE type WHEN 'table' THEN 'USER_TABLE' ELSE 'VIEW' END AS type_desc, 1 AS schema_id
  FROM main.sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite%' AND name <> 'sqlstub_procs'
  UNION ALL SELECT -rowid, name, 'P', 'SQL_STORED_PROCEDURE', 1 FROM main.sqlstub_procs;
CREATE TEMP VIEW IF NOT EXISTS sys_tables AS SELECT * FROM sys_objects WHERE type = 'U';
CREATE TEMP VIEW IF NOT EXISTS sys_views AS SELECT * FROM sys_objects WHERE type = 'V';
CREATE TEMP VIEW IF NOT EXISTS sys_procedures AS SELECT * FROM sys_objects WHERE type = 'P';
CREATE TEMP VIEW IF NOT EXISTS sysobjects AS SELECT object_id AS id, name, type AS xtype, type FROM sys_objects;
CREATE TEMP VIEW IF NOT EXISTS INFORMATION_SCHEMA_TABLES AS
  SELECT db_name() AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME,
         CASE type WHEN 'U' THEN 'BASE TABLE' ELSE 'VIEW' END AS TABLE_TYPE FROM sys_objects WHERE type IN ('U', 'V');
CREATE TEMP VIEW IF NOT EXISTS INFORMATION_SCHEMA_COLUMNS AS
  SELECT db_name() AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name AS TABLE_NAME, p.name AS COLUMN_NAME, p.cid + 1 AS ORDINAL_POSITION,
         CASE WHEN p.""notnull"" THEN 'NO' ELSE 'YES' END AS IS_NULLABLE, lower(p.type) AS DATA_TYPE
  FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table', 'view');
CREATE TEMP VIEW IF NOT EXISTS INFORMATION_SCHEMA_ROUTINES AS
  SELECT db_name() AS ROUTINE_CATALOG, 'dbo' AS ROUTINE_SCHEMA, name AS ROUTINE_NAME, 'PROCEDURE' AS ROUTINE_TYPE FROM main.sqlstub_procs;";

        static bool Null(object o) => o == null || o is DBNull;
        static string Now(DateTime d) => Values.ToText(d);

        public static void Register(SqliteConnection c, Engine e)
        {
            c.CreateFunction("getdate", () => Now(DateTime.Now));
            c.CreateFunction("getutcdate", () => Now(DateTime.UtcNow));
            c.CreateFunction("newid", () => Guid.NewGuid().ToString("D").ToUpperInvariant());
            c.CreateFunction("db_name", () => e.Database);
            // The id comes from the hash of the lowercased name, and .NET randomizes string hashes
            // per process, so unlike SQL Server's fixed database ids it can change between runs.
            c.CreateFunction("db_id", (object n) => Null(n) ? 1L : e.DatabaseExists(Values.ToText(n)) ? (object)(long)Math.Abs(Values.ToText(n).ToLowerInvariant().GetHashCode() % 30000 + 5) : DBNull.Value);
            c.CreateFunction("host_name", () => Environment.MachineName);
            // Always gives sa, and user_name always gives dbo, where SQL Server reports the
            // current login and database user; neither accepts the optional argument SQL Server
            // allows.
            c.CreateFunction("suser_sname", () => "sa");
            c.CreateFunction("user_name", () => "dbo");
            c.CreateFunction("error_message", () => e.LastErrorMessage);
            c.CreateFunction("error_number", () => (long)e.LastErrorNumber);
            c.CreateFunction("tsql_objname", (object n) =>
            {
                if (Null(n)) return null;
                var parts = Values.ToText(n).Split('.');
                return parts[parts.Length - 1].Trim('[', ']', '"');
            });
            c.CreateFunction("len", (object s) => Null(s) ? DBNull.Value : (object)(long)Values.ToText(s).TrimEnd(' ').Length);
            // Every non-binary value counts two bytes per character, as for nvarchar, while SQL
            // Server counts one byte per character for varchar.
            c.CreateFunction("datalength", (object s) => Null(s) ? DBNull.Value : (object)(long)(s is byte[] b ? b.Length : Values.ToText(s).Length * 2));
            c.CreateFunction("charindex", (object f, object s) => CharIndex(f, s, 1));
            c.CreateFunction("charindex", (object f, object s, object st) => CharIndex(f, s, Null(st) ? 1 : Values.ToLong(st)));
            c.CreateFunction("tsql_left", (object s, object n) => Null(s) || Null(n) ? null : Sub(Values.ToText(s), 0, Values.ToLong(n)));
            c.CreateFunction("tsql_right", (object s, object n) =>
            {
                if (Null(s) || Null(n)) return null;
                var t = Values.ToText(s); long k = Math.Min(Values.ToLong(n), t.Length);
                return t.Substring((int)(t.Length - k));
            });
            c.CreateFunction("space", (object n) => Null(n) ? null : new string(' ', (int)Values.ToLong(n)));
            c.CreateFunction("replicate", (object s, object n) => Null(s) || Null(n) ? null : string.Concat(System.Linq.Enumerable.Repeat(Values.ToText(s), (int)Values.ToLong(n))));
            c.CreateFunction("tsql_datetime", (object v) => Null(v) ? null : Now(Values.ToDateTime(v is long or double ? v : Values.ToText(v))));
            c.CreateFunction("isdate", (object v) => !Null(v) && Values.TryDate(Values.ToText(v), out _) ? 1L : 0L);
            c.CreateFunction("year", (object v) => Null(v) ? DBNull.Value : (object)(long)Values.ToDateTime(v).Year);
            c.CreateFunction("month", (object v) => Null(v) ? DBNull.Value : (object)(long)Values.ToDateTime(v).Month);
            c.CreateFunction("day", (object v) => Null(v) ? DBNull.Value : (object)(long)Values.ToDateTime(v).Day);
            c.CreateFunction("dateadd", (object u, object n, object d) => Null(n) || Null(d) ? null : Now(Add(Values.ToText(u), Values.ToLong(n), Values.ToDateTime(d))));
            c.CreateFunction("datediff", (object u, object a, object b) => Null(a) || Null(b) ? DBNull.Value : (object)Diff(Values.ToText(u), Values.ToDateTime(a), Values.ToDateTime(b)));
            c.CreateFunction("datepart", (object u, object d) => Null(d) ? DBNull.Value : (object)Part(Values.ToText(u), Values.ToDateTime(d)));
        }

        static object CharIndex(object f, object s, long start)
        {
            if (Null(f) || Null(s)) return DBNull.Value;
            string hay = Values.ToText(s);
            int from = (int)Math.Max(0, Math.Min(start - 1, hay.Length));
            return (long)(hay.IndexOf(Values.ToText(f), from, StringComparison.OrdinalIgnoreCase) + 1);
        }

        static string Sub(string s, int from, long n) => s.Substring(from, (int)Math.Max(0, Math.Min(n, s.Length - from)));

        /// <summary>
        /// Unknown unit names pass through unchanged and then fall to the day case in Add, Diff and
        /// Part, whereas SQL Server rejects an invalid datepart with an error.
        /// </summary>
        static string Unit(string u) => u.ToLowerInvariant() switch
        {
            "yy" or "yyyy" or "year" => "year",
            "qq" or "q" or "quarter" => "quarter",
            "mm" or "m" or "month" => "month",
            "dy" or "y" or "dayofyear" => "dayofyear",
            "dd" or "d" or "day" => "day",
            "wk" or "ww" or "week" => "week",
            "dw" or "w" or "weekday" => "weekday",
            "hh" or "hour" => "hour",
            "mi" or "n" or "minute" => "minute",
            "ss" or "s" or "second" => "second",
            "ms" or "millisecond" => "millisecond",
            _ => u.ToLowerInvariant()
        };

        static DateTime Add(string u, long n, DateTime d) => Unit(u) switch
        {
            "year" => d.AddYears((int)n),
            "quarter" => d.AddMonths(3 * (int)n),
            "month" => d.AddMonths((int)n),
            "week" => d.AddDays(7 * n),
            "hour" => d.AddHours(n),
            "minute" => d.AddMinutes(n),
            "second" => d.AddSeconds(n),
            "millisecond" => d.AddMilliseconds(n),
            _ => d.AddDays(n)
        };

        // Counts the unit boundaries crossed, as SQL Server does.
        static long Diff(string u, DateTime a, DateTime b) => Unit(u) switch
        {
            "year" => b.Year - a.Year,
            "quarter" => (b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3,
            "month" => (b.Year - a.Year) * 12 + b.Month - a.Month,
            "week" => ((b.Date - a.Date).Days + (int)a.DayOfWeek - (int)b.DayOfWeek) / 7,
            "hour" => (Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour,
            "minute" => (Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute,
            "second" => (Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond,
            "millisecond" => (Trunc(b, TimeSpan.TicksPerMillisecond) - Trunc(a, TimeSpan.TicksPerMillisecond)) / TimeSpan.TicksPerMillisecond,
            _ => (b.Date - a.Date).Days
        };

        static long Trunc(DateTime d, long unit) => d.Ticks / unit * unit;

        /// <summary>
        /// Week and weekday here always start on Sunday, while in SQL Server both follow SET
        /// DATEFIRST.
        /// </summary>
        static long Part(string u, DateTime d) => Unit(u) switch
        {
            "year" => d.Year,
            "quarter" => (d.Month - 1) / 3 + 1,
            "month" => d.Month,
            "dayofyear" => d.DayOfYear,
            "week" => CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(d, CalendarWeekRule.FirstDay, DayOfWeek.Sunday),
            "weekday" => (int)d.DayOfWeek + 1,
            "hour" => d.Hour,
            "minute" => d.Minute,
            "second" => d.Second,
            "millisecond" => d.Millisecond,
            _ => d.Day
        };
    }
}
