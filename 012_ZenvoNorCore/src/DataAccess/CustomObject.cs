using System;
using System.Linq;
using Cmdb = ZenvoNor.ConfigurationManagement.Cmdb;
using DaoModel = ZenvoNor.ConfigurationManagement;
using Model = ZenvoNor.Model;

namespace ZenvoNor.DataAccess
{
    /// <summary>The custom objects (devices managed by their address) of the configuration database.</summary>
    public class CustomObject : DataAccessBase<Model.CustomObject, Model.CustomObjectCollection>
    {
        /// <summary>The custom object of the identifier with the policies set on it, or null.</summary>
        public static Model.CustomObject Read(Guid id)
        {
            return (Model.CustomObject)TryInvoke(ModifyCommand(delegate()
            {
                using (DaoModel.Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    Model.CustomObject customObject = transaction.GetDao<DaoModel.Dao.CustomObject>().Read(id);
                    if (customObject != null)
                    {
                        customObject.Policies = transaction.GetDao<DaoModel.Dao.Policy>().EnumerateAssigned(id).ToArray();
                    }
                    return customObject;
                }
            }));
        }
    }
}
