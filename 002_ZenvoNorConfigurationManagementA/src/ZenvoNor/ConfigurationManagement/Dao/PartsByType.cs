using System.Collections.Generic;
using System.Linq;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    public partial class Parts
    {
        /// <summary>All parts of one type (the storage providers look up HBAs by address among them).</summary>
        public IEnumerable<Model.Parts> Enumerate(PartsType type)
        {
            return Enumerate().Where(p => p.Type == type).ToList();
        }
    }
}
