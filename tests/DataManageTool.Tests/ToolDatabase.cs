/*
 * Sets up the environment that the data tool tests share and gives them small database and form
 * helpers. The ToolDatabase constructor makes sure an X display exists, then creates a database
 * named after the process, runs the schema script batch by batch, and saves the connection setting
 * that the tool loads. Dispose clears the connection pools and drops that database. Rows and Exec
 * open a new connection for each call, and Command binds the values as @p0, @p1 and so on.
 * MessageBoxes answers modal message boxes from a timer and reaches private form members by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MireZa.Performance;
using Xunit;

namespace DataManageTool.Tests
{
    /// <summary>
    /// xUnit builds one ToolDatabase for every class in the "tool" collection and disposes it after
    /// the last one.
    /// </summary>
    [CollectionDefinition("tool")]
    public class ToolCollection : ICollectionFixture<ToolDatabase>
    {
    }

    /// <summary>
    /// A fresh resource monitor database on the SQL Server stand-in (127.0.0.1, instance through
    /// the SQL Browser), built by the shipped schema script, and the tool's rm_database.xml
    /// pointing at it; an X display for the forms.
    /// </summary>
    public class ToolDatabase : IDisposable
    {
        public readonly DataBaseSetting Setting = new DataBaseSetting
        {
            ServerName = "127.0.0.1",
            InstanceName = "RM",
            DataBaseName = "rmtest" + Process.GetCurrentProcess().Id,
            ConnectOptionString = "User ID=sa;Password=sa;Connect Timeout=10;",
        };

        public ToolDatabase()
        {
            StartDisplay();
            using (SqlConnection master = Open("master"))
            {
                // Database names cannot be SQL parameters, so the name is joined into the
                // statement text.
                Run(master, "CREATE DATABASE " + Setting.DataBaseName);
            }
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rm_database.sql"));
            using (SqlConnection db = Open(Setting.DataBaseName))
            {
                // GO separates batches for the SQL tools and is not T-SQL, so the script is split
                // on lines that hold only GO. Multiline makes ^ and $ match at each line, and
                // blank pieces are skipped.
                foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline).Where(b => b.Trim().Length > 0))
                {
                    Run(db, batch);
                }
            }
            // Writes the setting where the tool reads it, so a later tool.Init connects to this
            // test database.
            new DataBaseSettingFactory().Save(Setting, null);
        }

        public void Dispose()
        {
            // DROP DATABASE fails while connections to the database stay open, and pooled
            // connections stay open after Dispose. Clearing the pools closes them first.
            SqlConnection.ClearAllPools();
            using (SqlConnection master = Open("master"))
            {
                Run(master, "DROP DATABASE " + Setting.DataBaseName);
            }
        }

        public SqlConnection Open(string database)
        {
            SqlConnection conn = new SqlConnection(string.Format("server={0}\\{1};database={2};{3}",
                Setting.ServerName, Setting.InstanceName, database, Setting.ConnectOptionString));
            conn.Open();
            return conn;
        }

        public static int Run(SqlConnection conn, string sql, params object[] values)
        {
            using (SqlCommand cmd = Command(conn, sql, values))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Each row is an object array in column order, and GetValues gives DBNull for SQL NULL.
        /// The connection, command and reader are disposed before the list is returned.
        /// </summary>
        public List<object[]> Rows(string sql, params object[] values)
        {
            List<object[]> rows = new List<object[]>();
            using (SqlConnection conn = Open(Setting.DataBaseName))
            using (SqlCommand cmd = Command(conn, sql, values))
            using (SqlDataReader rd = cmd.ExecuteReader())
            {
                while (rd.Read())
                {
                    object[] row = new object[rd.FieldCount];
                    rd.GetValues(row);
                    rows.Add(row);
                }
            }
            return rows;
        }

        public void Exec(string sql, params object[] values)
        {
            using (SqlConnection conn = Open(Setting.DataBaseName))
            {
                Run(conn, sql, values);
            }
        }

        /// <summary>
        /// Empties the data tables and sets the periods (minutes): collected data, then the 10
        /// minute, 1 hour and 1 day summaries.
        /// </summary>
        public void Reset(int collect, int tenMinutes, int hour, int day)
        {
            // The data tables are emptied first. Then the four periods are set, in minutes.
            foreach (string table in new[] { "RM_PerformanceData", "RM_Summary10Minutes", "RM_Summary1Hour", "RM_Summary1Day" })
            {
                Exec("DELETE FROM " + table);
            }
            Exec("UPDATE RM_ServiceSetting SET DataSavePeriod = @p0", collect);
            Exec("UPDATE RM_SummarySetting SET SavePeriod = @p0 WHERE SummaryInterval = 10", tenMinutes);
            Exec("UPDATE RM_SummarySetting SET SavePeriod = @p0 WHERE SummaryInterval = 60", hour);
            Exec("UPDATE RM_SummarySetting SET SavePeriod = @p0 WHERE SummaryInterval = 1440", day);
        }

        public void Collect(int server, DateTime time, float value)
        {
            // The values go in by position into all five columns of the table. Only the server,
            // time and value vary.
            Exec("INSERT INTO RM_PerformanceData VALUES (@p0, @p1, @p2, @p3, @p4)", 1, server, 1, time, value);
        }

        private static SqlCommand Command(SqlConnection conn, string sql, object[] values)
        {
            SqlCommand cmd = new SqlCommand(sql, conn);
            // The values are bound in order as @p0, @p1 and so on, and the SQL text has to use
            // those names.
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return cmd;
        }

        private static void StartDisplay()
        {
            // An existing display is used as it is, and no Xvfb is started.
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                return;
            }
            // Takes the first display from :80 to :88 that has neither a socket nor a lock file.
            // First throws if all nine are taken.
            int display = Enumerable.Range(80, 9).First(n => !File.Exists("/tmp/.X11-unix/X" + n) && !File.Exists("/tmp/.X" + n + "-lock"));
            // The display lives as long as this test process.
            string script = string.Format("Xvfb :{0} -nolisten tcp & x=$!; while kill -0 {1} 2>/dev/null; do sleep 1; done; kill $x", display, Process.GetCurrentProcess().Id);
            Process.Start(new ProcessStartInfo("sh", "-c \"" + script + "\"") { UseShellExecute = false });
            // Waits at most 50 × 100 ms = 5 s for the socket to appear. DISPLAY is set even if the
            // socket never comes.
            for (int i = 0; i < 50 && !File.Exists("/tmp/.X11-unix/X" + display); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Environment.SetEnvironmentVariable("DISPLAY", ":" + display);
        }
    }

    /// <summary>
    /// Answers each message box that a call shows and keeps the boxes' texts.
    /// </summary>
    internal static class MessageBoxes
    {
        /// <summary>
        /// A WinForms timer only ticks while messages are pumped, and a modal message box pumps
        /// them, so the timer fires every 50 ms while the action blocks. Setting DialogResult
        /// closes the box. The box stays in OpenForms until its loop ends, so the answered set
        /// makes each box count once. The texts are read from Mono's private msgbox_text field.
        /// </summary>
        public static List<string> Answer(Action action, DialogResult answer = DialogResult.OK)
        {
            List<string> texts = new List<string>();
            HashSet<Form> answered = new HashSet<Form>();
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        if (answered.Add(box))
                        {
                            texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                            box.DialogResult = answer;
                        }
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        public static void Invoke(object target, string method, params object[] args)
        {
            // Only non-public instance methods are found. An exception thrown by the method comes
            // back wrapped in TargetInvocationException.
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        public static T Field<T>(object target, string field)
        {
            // Only non-public instance fields declared on the target's own type are found, and the
            // value is cast to T.
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }
    }
}
