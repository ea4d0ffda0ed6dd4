using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    // The Dao classes of a machine's guest OS settings (each over TBL_<its name>, TableDaoBase):
    // the OS services a start waits for, and the machine's accounts with their protocols, as the
    // VMware provider reads them.

    /// <summary>TBL_OsServiceSetting: the OS services of a machine (MachineId).</summary>
    public class OsServiceSetting : TableDaoBase<Model.OsServiceSetting>
    {
        public IEnumerable<Model.OsServiceSetting> Enumerate(Model.Machine machine)
        {
            return Query("MachineId = @p0", machine.Identifier);
        }
    }

    /// <summary>TBL_MachineAccount: the accounts of a machine (ParentId), each with its protocols (TBL_Protocol, ParentId).</summary>
    public class MachineAccount : TableDaoBase<Model.MachineAccount>
    {
        public IEnumerable<Model.MachineAccount> Enumerate(Model.Machine machine)
        {
            List<Model.MachineAccount> accounts = Query("ParentId = @p0", machine.Identifier).ToList();
            foreach (Model.MachineAccount account in accounts)
            {
                account.Protocols = Query<Model.Protocol>("TBL_Protocol", "ParentId = @p0", account.Identifier).ToArray();
            }
            return accounts;
        }
    }

    /// <summary>TBL_Manager through TBL_ManagerRelation: the managers a machine is related to (a VM's VM server manager and its vCenter).</summary>
    public class RelatedManager : TableDaoBase<Model.Manager>
    {
        public IEnumerable<Model.Manager> Enumerate(Model.Machine machine)
        {
            return Query("Identifier IN (SELECT ManagerId FROM TBL_ManagerRelation WHERE TargetId = @p0)", machine.Identifier);
        }
    }
}
