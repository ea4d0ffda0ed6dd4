using System;
using System.Data;

namespace ZenvoNor.ConfigurationManagement
{
    /// <summary>
    /// Entry to the configuration database: Default hands out the units of work of the
    /// management server's jobs, Maintenance those of the housekeeping thread.
    /// </summary>
    public class Cmdb
    {
        private static readonly Cmdb defaultCmdb = new Cmdb(IsolationLevel.ReadCommitted);
        private static readonly Cmdb maintenanceCmdb = new Cmdb(IsolationLevel.ReadCommitted);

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
            return new Transaction(Properties.Settings.Default.pvminfConnectionString, m_IsolationLevel);
        }
    }
}
