using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace ZenvoNor.ConfigurationManagement
{
    /// <summary>
    /// One unit of work on the configuration database: one open connection and one database
    /// transaction that every Dao and table adapter taken from it shares. Commit ends it; Dispose
    /// without Commit rolls it back.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly SqlConnection m_Connection;
        private SqlTransaction m_Transaction;
        private readonly Dictionary<Type, Dao.DaoBase> m_Daos = new Dictionary<Type, Dao.DaoBase>();
        private bool m_Disposed;

        internal Transaction(string connectionString, IsolationLevel isolationLevel)
        {
            m_Connection = new SqlConnection(connectionString);
            m_Connection.Open();
            m_Transaction = m_Connection.BeginTransaction(isolationLevel);
        }

        /// <summary>The open connection of this unit of work.</summary>
        public SqlConnection Connection
        {
            get { return m_Connection; }
        }

        /// <summary>The database transaction every command of this unit of work runs in.</summary>
        public SqlTransaction DbTransaction
        {
            get { return m_Transaction; }
        }

        /// <summary>Gives the Dao of type T (a Dao.DaoBase) bound to this unit of work (one instance per type).</summary>
        public T GetDao<T>()
        {
            Dao.DaoBase dao;
            if (!m_Daos.TryGetValue(typeof(T), out dao))
            {
                dao = (Dao.DaoBase)(object)Activator.CreateInstance<T>();
                dao.Session = this;
                m_Daos.Add(typeof(T), dao);
            }
            return (T)(object)dao;
        }

        /// <summary>Commits the work done so far.</summary>
        public void Commit()
        {
            m_Transaction.Commit();
            m_Transaction = null;
        }

        /// <summary>Rolls back the work done so far.</summary>
        public void Rollback()
        {
            if (m_Transaction != null)
            {
                m_Transaction.Rollback();
                m_Transaction = null;
            }
        }

        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            try
            {
                Rollback();
            }
            finally
            {
                foreach (Dao.DaoBase dao in m_Daos.Values)
                {
                    dao.Dispose();
                }
                m_Connection.Dispose();
            }
        }
    }
}
