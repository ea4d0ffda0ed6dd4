using System;
using System.Linq;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    internal static partial class DbUtil
    {
        /// <summary>The VM of the configuration DB that has the name; null when none has.</summary>
        public static Machine FindVMByName(string name)
        {
            return Read(transaction => transaction.GetDao<ConfigurationManagement.Dao.Machine>().Enumerate()
                .FirstOrDefault(m => m.Type == MachineType.VM && string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)));
        }
    }
}
