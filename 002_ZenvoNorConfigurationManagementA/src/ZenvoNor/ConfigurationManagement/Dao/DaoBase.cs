using System;
using System.Collections.Generic;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>
    /// Base of the Dao classes: the unit of work (Transaction) the Dao runs in. A Dao is taken
    /// from Transaction.GetDao and lives as long as its transaction.
    /// </summary>
    public abstract class DaoBase : IDisposable
    {
        private bool m_ExtendedParameterFlag = true;

        public Transaction Session { get; internal set; }

        /// <summary>Whether the models this Dao reads come with their extended parameters (default true).</summary>
        public bool ExtendedParameterFlag
        {
            get { return m_ExtendedParameterFlag; }
            set { m_ExtendedParameterFlag = value; }
        }

        public virtual void Dispose()
        {
        }

        /// <summary>Runs a write; a refusal of the database becomes a DataAccessException.</summary>
        protected static TResult Write<TResult>(Func<TResult> write)
        {
            try
            {
                return write();
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                throw new DataAccessException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}: {1}", e.Number, e.Message), e);
            }
        }

        /// <summary>Stores the model's extended parameters with it (unless this Dao reads models without them).</summary>
        protected void SaveExtendedParameters(Model.ModelBase model)
        {
            if (ExtendedParameterFlag)
            {
                Session.GetDao<ExtendedParameter>().Save(model);
            }
        }
    }

    /// <summary>
    /// A Dao over one table adapter: the element jobs (read, create, update, delete, enumerate)
    /// go to the adapter that the session's connection and transaction are bound to.
    /// </summary>
    public abstract class ElementDaoBase<T> : DaoBase where T : Model.ModelBase
    {
        private Adapter.ElementTableAdapterBase<T> m_Adapter;

        internal abstract Adapter.ElementTableAdapterBase<T> CreateAdapter();

        internal Adapter.ElementTableAdapterBase<T> TableAdapter
        {
            get
            {
                if (m_Adapter == null)
                {
                    m_Adapter = CreateAdapter();
                }
                m_Adapter.ExtendedParameterFlag = ExtendedParameterFlag;
                return m_Adapter;
            }
        }

        private Adapter.IElementTableAdapter<T> ElementAdapter
        {
            get { return (Adapter.IElementTableAdapter<T>)TableAdapter; }
        }

        public virtual T Read(Guid id)
        {
            return ElementAdapter.Read(id);
        }

        public virtual int Create(T model)
        {
            return Write(() =>
            {
                int count = ElementAdapter.Create(model);
                SaveExtendedParameters(model);
                return count;
            });
        }

        public virtual int Update(T model)
        {
            return Write(() =>
            {
                int count = ElementAdapter.Update(model);
                SaveExtendedParameters(model);
                return count;
            });
        }

        public virtual int Delete(T model)
        {
            return Write(() =>
            {
                Session.GetDao<ExtendedParameter>().Delete(model.ElementId);
                return ElementAdapter.Delete(model);
            });
        }

        public virtual IEnumerable<T> Enumerate()
        {
            return ((Adapter.ITableAdapter<T>)TableAdapter).Enumerate();
        }

        public override void Dispose()
        {
            if (m_Adapter != null)
            {
                m_Adapter.Dispose();
                m_Adapter = null;
            }
        }
    }
}
