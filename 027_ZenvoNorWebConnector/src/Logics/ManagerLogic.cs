/*
 * Finds the manager record for a VM server machine in the configuration database; one overload
 * opens and disposes its own transaction, the other reuses the caller's session.
 */
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base.ModelExtensions;

namespace ZenvoNor.WebConnector.Logics
{
    public partial class ManagerLogic : LogicBase, IManagerLogic
    {
        public ZenvoNor.Model.Manager GetVMServerManagerByVMServer(ZenvoNor.Model.Machine vms)
        {
            using (var session = Cmdb.Default.GetTransaction())
            {
                return this.GetVMServerManagerByVMServer(session, vms);
            }
        }

        public ZenvoNor.Model.Manager GetVMServerManagerByVMServer(Transaction session, ZenvoNor.Model.Machine vms)
        {
            // The machine is converted to the database model for the lookup, and the found record
            // is converted back.
            return session.GetDao<ConfigurationManagement.Dao.Manager>().Find(vms.ToCmdbModel()).ToUcModel();
        }
    }
}
