/*
 * Caches the configuration database's datastore relations on the first GetList call and returns
 * that same list on every later call.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;

namespace ZenvoNor.WebConnector.Cache
{
    /// <summary>
    /// The configuration database's datastore relations, read once per request.
    /// </summary>
    public class DiskPartitionRelation
    {
        private List<ZenvoNor.Model.DiskPartitionRelation> list;

        public IEnumerable<ZenvoNor.Model.DiskPartitionRelation> GetList(Transaction session)
        {
            // The session is used only on the first call; later calls ignore it and never see rows
            // added after that read.
            if (list == null)
            {
                list = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskPartitionRelation>().Enumerate().ToList();
            }
            return list;
        }
    }
}
