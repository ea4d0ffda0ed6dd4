/*
 * Reads and maintains the configuration database as a whole, outside any single model's DAO.
 * Default and Maintenance are two separate instances, both built with ReadCommitted. Each
 * instance's GetTransaction opens units of work on the configured connection string. Diagnose
 * opens its own connection, outside any transaction, and reports the file sizes and free share of
 * the database. CleanRelations finds every relation table by name in one transaction, checks that
 * its owner table and owner column exist, and deletes the rows whose owner row is gone, committing
 * once at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace ZenvoNor.ConfigurationManagement
{
    /// <summary>
    /// Entry to the configuration database: Default hands out the units of work of the
    /// management server's jobs, Maintenance those of the housekeeping thread.
    /// </summary>
    public class Cmdb
    {
        /// <summary>
        /// Built once per process and shared by every caller of Default; the constructor is
        /// private, so these two are the only instances.
        /// </summary>
        private static readonly Cmdb defaultCmdb = new Cmdb(IsolationLevel.ReadCommitted);
        private static readonly Cmdb maintenanceCmdb = new Cmdb(IsolationLevel.ReadCommitted);

        /// <summary>
        /// Passed to every Transaction this instance opens.
        /// </summary>
        private readonly IsolationLevel m_IsolationLevel;

        private Cmdb(IsolationLevel isolationLevel)
        {
            m_IsolationLevel = isolationLevel;
        }

        public static Cmdb Default
        {
            get { return defaultCmdb; }
        }

        public static Cmdb Maintenance
        {
            get { return maintenanceCmdb; }
        }

        /// <summary>Opens a new unit of work on the configuration database.</summary>
        public Transaction GetTransaction()
        {
            // Each call opens a new unit of work, and the caller owns and disposes it.
            return new Transaction(Properties.Settings.Default.pvminfConnectionString, m_IsolationLevel);
        }

        /// <summary>The unallocated share (%) of a file's limit below which a diagnosis warns.</summary>
        private const double UnallocatedRatioLimit = 10.0;

        /// <summary>
        /// Reads the configuration database's files (sp_helpdb) into a new result: sizes in MB, the
        /// unallocated part of each file's limit, and a warning for each file that has less than
        /// 10 % of its limit left. The previous result gives the log's previous size.
        /// </summary>
        public DiagnoseResult Diagnose(DiagnoseResult previous)
        {
            DiagnoseResult result = new DiagnoseResult();
            // Without a previous result, the previous log size is 0.
            result.PreviousLogAllocatedSize = previous == null ? 0 : previous.LogAllocatedSize;
            using (SqlConnection connection = new SqlConnection(Properties.Settings.Default.pvminfConnectionString))
            {
                connection.Open();
                result.DatabaseName = connection.Database;
                using (SqlCommand version = new SqlCommand("SELECT @@VERSION", connection))
                {
                    // @@VERSION gives several lines of text, and only the first line, trimmed, is
                    // kept.
                    result.ProductEdition = Convert.ToString(version.ExecuteScalar(), CultureInfo.InvariantCulture).Split('\n')[0].Trim();
                }
                using (SqlCommand help = new SqlCommand("sp_helpdb", connection))
                {
                    help.CommandType = CommandType.StoredProcedure;
                    // With @dbname, sp_helpdb gives two result sets: a row for the database, then
                    // one row per file.
                    help.Parameters.AddWithValue("@dbname", connection.Database);
                    using (SqlDataReader reader = help.ExecuteReader())
                    {
                        // The database's status names its recovery model ("..., Recovery=FULL, ...").
                        result.RecoveryModelType = "Unknown";
                        if (reader.Read())
                        {
                            // For example, with a status of "Status=ONLINE, Recovery=FULL", the
                            // type is "FULL"; if no entry starts with "Recovery=", it stays
                            // "Unknown".
                            foreach (string status in Convert.ToString(reader["status"], CultureInfo.InvariantCulture).Split(','))
                            {
                                if (status.Trim().StartsWith("Recovery=", StringComparison.OrdinalIgnoreCase))
                                {
                                    result.RecoveryModelType = status.Trim().Substring("Recovery=".Length);
                                }
                            }
                        }
                        // Moves on to the per-file result set; it is reached even when the first
                        // set had no row.
                        reader.NextResult();
                        bool primaryRead = false;
                        while (reader.Read())
                        {
                            string name = Convert.ToString(reader["name"], CultureInfo.InvariantCulture);
                            string location = Convert.ToString(reader["filename"], CultureInfo.InvariantCulture).Trim();
                            // size and maxsize come as text such as "8192 KB", or "Unlimited" for
                            // maxsize, which Megabytes reads as 0.
                            double allocated = Megabytes(reader["size"]);
                            double limit = Megabytes(reader["maxsize"]);
                            // A file without a limit (0) gets no unallocated space and a ratio of
                            // 100, so it never warns. For example, 950 MB allocated with a 1000 MB
                            // limit gives 50 MB unallocated and a ratio of 5, which warns; if the
                            // allocation passes the limit, the result is clamped to 0.
                            double unallocated = limit > 0 ? Math.Max(limit - allocated, 0) : 0;
                            double ratio = limit > 0 ? unallocated * 100 / limit : 100;
                            // The usage column holds text such as "log only" or "data only", and
                            // any text containing "log" counts as a log file.
                            if (Convert.ToString(reader["usage"], CultureInfo.InvariantCulture).Contains("log"))
                            {
                                result.LogName = name;
                                result.LogLocation = location;
                                result.LogAllocatedSize = allocated;
                                result.LogUnallocatedSize = unallocated;
                                result.LogUnallocatedRatio = ratio;
                                // With several log files, each later one overwrites the Log
                                // fields, but only the first low ratio of a type leaves a warning.
                                Warn(result, DiagnoseDatabaseType.LogAllocatedSpace, name, ratio);
                            }
                            else if (!primaryRead)
                            {
                                // The first data file read fills the Data fields, and every later
                                // one overwrites the SecondaryData fields.
                                primaryRead = true;
                                result.DataName = name;
                                result.DataLocation = location;
                                result.DataAllocatedSize = allocated;
                                result.DataUnallocatedSize = unallocated;
                                result.DataUnallocatedRatio = ratio;
                                Warn(result, DiagnoseDatabaseType.DataAllocatedSpace, name, ratio);
                            }
                            else
                            {
                                result.SecondaryDataName = name;
                                result.SecondaryDataLocation = location;
                                result.SecondaryDataAllocatedSize = allocated;
                                result.SecondaryDataUnallocatedSize = unallocated;
                                result.SecondaryDataUnallocatedRatio = ratio;
                                Warn(result, DiagnoseDatabaseType.DataAllocatedSpace, name, ratio);
                            }
                        }
                    }
                }
            }
            // Normal means no file of any type fell under the limit.
            result.IsNormal = result.Warnings.Count == 0;
            return result;
        }

        private static void Warn(DiagnoseResult result, DiagnoseDatabaseType type, string name, double ratio)
        {
            // Warnings are keyed by type, so the secondary data file adds nothing when the primary
            // already warned under DataAllocatedSpace.
            if (ratio < UnallocatedRatioLimit && !result.Warnings.ContainsKey(type))
            {
                result.Warnings[type] = string.Format(CultureInfo.InvariantCulture, "The database file {0} has {1:0.00} % of its limit left.", name, ratio);
            }
        }

        /// <summary>"8192 KB" as MB; "Unlimited" (no limit) as 0.</summary>
        private static double Megabytes(object size)
        {
            // Only the text before the first space counts; 8192 KB becomes 8192 / 1024 = 8 MB.
            string text = Convert.ToString(size, CultureInfo.InvariantCulture).Trim();
            long kilobytes;
            if (!long.TryParse(text.Split(' ')[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out kilobytes))
            {
                // Text that is not an integer, such as "Unlimited", counts as 0, which callers
                // read as no limit.
                return 0;
            }
            return kilobytes / 1024.0;
        }

        /// <summary>
        /// Deletes the relation rows (TBL_&lt;X&gt;Relation) whose &lt;X&gt; no longer exists in TBL_&lt;X&gt;.
        /// Gives the number of rows deleted.
        /// </summary>
        public int CleanRelations()
        {
            int deleted = 0;
            using (Transaction transaction = GetTransaction())
            {
                // All table names are collected before any DELETE runs, so the reader is closed
                // before the next command on the same transaction.
                List<string> relations = new List<string>();
                using (SqlCommand tables = Adapter.Utility.CreateCommand(transaction,
                    "SELECT c.TABLE_NAME FROM INFORMATION_SCHEMA.COLUMNS AS c INNER JOIN INFORMATION_SCHEMA.TABLES AS t ON c.TABLE_NAME = t.TABLE_NAME " +
                    "WHERE c.TABLE_NAME LIKE 'TBL_%Relation' AND c.COLUMN_NAME = 'TargetId'"))
                using (SqlDataReader reader = tables.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        relations.Add(reader.GetString(0));
                    }
                }
                foreach (string relation in relations)
                {
                    // Takes off "TBL_" (4 characters) and "Relation"; for example,
                    // TBL_RestrictionGroupRelation gives RestrictionGroup.
                    string owner = relation.Substring(4, relation.Length - 4 - "Relation".Length);
                    using (SqlCommand exists = Adapter.Utility.CreateCommand(transaction,
                        "SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE (TABLE_NAME = @Owner AND COLUMN_NAME = 'Identifier') OR (TABLE_NAME = @Relation AND COLUMN_NAME = @OwnerId)"))
                    {
                        exists.Parameters.AddWithValue("@Owner", "TBL_" + owner);
                        exists.Parameters.AddWithValue("@Relation", relation);
                        exists.Parameters.AddWithValue("@OwnerId", owner + "Id");
                        // The count is 2 only when TBL_<owner> has Identifier and the relation
                        // table has <owner>Id; otherwise the table is skipped, so the DELETE never
                        // names a missing column.
                        if (Convert.ToInt32(exists.ExecuteScalar(), CultureInfo.InvariantCulture) < 2)
                        {
                            continue;
                        }
                    }
                    using (SqlCommand clean = Adapter.Utility.CreateCommand(transaction,
                        string.Format(CultureInfo.InvariantCulture, "DELETE FROM {0} WHERE {1}Id NOT IN (SELECT Identifier FROM TBL_{1})", relation, owner)))
                    {
                        deleted += clean.ExecuteNonQuery();
                    }
                }
                // Commit is reached only when every DELETE succeeded, so all relation tables are
                // cleaned in one unit of work.
                transaction.Commit();
            }
            return deleted;
        }
    }
}
