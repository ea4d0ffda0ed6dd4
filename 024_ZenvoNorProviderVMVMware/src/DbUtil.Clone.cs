using System;
using System.Linq;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    internal static partial class DbUtil
    {
        /// <summary>The VM the configuration DB records under the manager that has the name; null when none has.</summary>
        public static Machine FindVMByName(Manager manager, string name)
        {
            return Read(transaction => transaction.GetDao<ConfigurationManagement.Dao.Machine>().Enumerate(manager)
                .FirstOrDefault(m => (m.Type & MachineType.VM) == MachineType.VM && string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)));
        }
    }
}
