using System.Collections.Generic;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>TBL_Protocol: the protocols a machine account is used for (ParentId: the account).</summary>
    public class Protocol : TableDaoBase<Model.Protocol>
    {
        public IEnumerable<Model.Protocol> Enumerate(Model.MachineAccount account)
        {
            return Query("ParentId = @p0", account.Identifier);
        }
    }
}
