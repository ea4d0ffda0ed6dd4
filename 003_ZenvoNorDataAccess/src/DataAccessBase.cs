using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cmdb = ZenvoNor.ConfigurationManagement.Cmdb;
using DaoModel = ZenvoNor.ConfigurationManagement;
using Model = ZenvoNor.Model;

namespace ZenvoNor.DataAccess
{
    /// <summary>
    /// Base of the facades over the configuration database (ServiceProfile, UserAccount, ...):
    /// each facade method hands its work to TryInvoke as a command, and reads the models of its
    /// type through Enumerate.
    /// </summary>
    /// <typeparam name="TModel">the model the facade serves</typeparam>
    /// <typeparam name="TCollection">the model's collection</typeparam>
    public abstract class DataAccessBase<TModel, TCollection> where TModel : Model.ModelBase
    {
        /// <summary>
        /// A facade's work: it returns its result (or a flag) as an object.
        /// </summary>
        protected delegate object Command();

        /// <summary>
        /// Runs the command and returns its result. A failure, whether an argument check of the
        /// command or a database error, is written to the trace with the facade's name and then
        /// thrown on unchanged.
        /// </summary>
        protected static object TryInvoke(Command command)
        {
            try
            {
                return command();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("[{0}] [{1}] EXCEPTION:{2}", typeof(TModel).Name, Utility.GetMethodName(), ex);
                throw;
            }
        }

        /// <summary>
        /// Takes the facade's anonymous method as the command that TryInvoke runs.
        /// </summary>
        protected static Command ModifyCommand(Command command)
        {
            if (command == null) { throw new ArgumentNullException("command"); }
            return command;
        }

        /// <summary>
        /// Every model of the facade's type, read in one transaction through the Dao that serves
        /// that model.
        /// </summary>
        protected static IEnumerable<TModel> Enumerate()
        {
            using (DaoModel.Transaction transaction = Cmdb.Default.GetTransaction())
            {
                object dao = typeof(DaoModel.Transaction).GetMethod("GetDao").MakeGenericMethod(DaoType).Invoke(transaction, null);
                var models = (IEnumerable<TModel>)DaoType.GetMethod("Enumerate", Type.EmptyTypes).Invoke(dao, null);
                return models.ToList();
            }
        }

        /// <summary>
        /// The Dao class whose base is typed by TModel (TableDaoBase&lt;TModel&gt; or
        /// ElementDaoBase&lt;TModel&gt;).
        /// </summary>
        private static Type DaoType
        {
            get
            {
                foreach (Type type in typeof(DaoModel.Dao.DaoBase).Assembly.GetTypes())
                {
                    if (type.IsAbstract || !typeof(DaoModel.Dao.DaoBase).IsAssignableFrom(type)) { continue; }
                    for (Type baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
                    {
                        if (baseType.IsGenericType && baseType.GetGenericArguments()[0] == typeof(TModel))
                        {
                            return type;
                        }
                    }
                }
                throw new InvalidOperationException("No Dao serves " + typeof(TModel).FullName);
            }
        }
    }
}
