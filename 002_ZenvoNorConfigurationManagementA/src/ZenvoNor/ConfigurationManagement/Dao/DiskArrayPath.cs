using System.Collections.Generic;
using System.Linq;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>
    /// The paths between the machines' HBAs and the disk arrays' controllers: the queries of
    /// TBL_DiskArrayPath (a data set over TBL_Parts, TBL_PartsGroupRelation and
    /// TBL_DiskControllerRelation, no table of its own), through its table adapter.
    /// </summary>
    public class DiskArrayPath : DaoBase
    {
        /// <summary>The paths of the machine's HBAs (every managed machine's when it is null), with the HBAs set on a controller that no machine holds.</summary>
        public IEnumerable<Model.DiskArrayPath> Enumerate(Model.Machine machine)
        {
            using (var adapter = new Adapter.DiskArrayPathTableAdapters.TBL_DiskArrayPathTableAdapter())
            {
                return adapter.Enumerate(machine).ToList();
            }
        }
    }
}
