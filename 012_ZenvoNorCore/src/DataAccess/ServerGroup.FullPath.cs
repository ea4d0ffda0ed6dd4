/*
 * Resolves a backslash-separated group path by walking the group tree from the top, matching one
 * name per level, inside one transaction.
 */
using System;
using System.Linq;
using Cmdb = ZenvoNor.ConfigurationManagement.Cmdb;
using DaoModel = ZenvoNor.ConfigurationManagement;
using Model = ZenvoNor.Model;

namespace ZenvoNor.DataAccess
{
    public partial class ServerGroup
    {
        /// <summary>The group at the path ("Top\Sub\Group", names compared without case); an unknown path is an ArgumentException.</summary>
        public static Model.ServerGroup GetGroupFromFullPath(string fullPath)
        {
            return (Model.ServerGroup)TryInvoke(ModifyCommand(delegate()
            {
                using (DaoModel.Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    // All groups are loaded once, so every level's search works on the same list.
                    var groups = transaction.GetDao<DaoModel.Dao.ServerGroup>().Enumerate().ToList();
                    Model.ServerGroup current = null;
                    // Empty segments are dropped, so "\Top\\Sub\" walks Top and then Sub. A null
                    // or empty path walks nothing and ends in the exception below.
                    foreach (string name in (fullPath ?? string.Empty).Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        Guid parent = current == null ? Guid.Empty : current.Identifier;
                        // Top-level groups have Guid.Empty as their parent. If two siblings share
                        // a name, the first in enumeration order wins.
                        current = groups.FirstOrDefault(g => g.ParentGroupId == parent && string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase));
                        if (current == null) { break; }
                    }
                    if (current == null) { throw new ArgumentException("No group at the path " + fullPath, "fullPath"); }
                    return current;
                }
            }));
        }
    }
}
