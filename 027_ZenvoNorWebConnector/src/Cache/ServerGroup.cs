using System;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Utils;

namespace ZenvoNor.WebConnector.Cache
{
    /// <summary>
    /// The web paths ("/Category/Group") of the configuration database's server groups, each read
    /// once per request.
    /// </summary>
    public class ServerGroup
    {
        private readonly ObjectCache<Guid, string> paths = new ObjectCache<Guid, string>();

        /// <summary>
        /// The group's path, or null when no group has the identifier.
        /// </summary>
        public string GetGroupFullPath(Transaction session, Guid groupId)
        {
            return paths.Get(groupId, id =>
            {
                var dao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.ServerGroup>();
                var group = dao.Read(id);
                return group == null ? null : PathUtils.Normalize(dao.GetFullPath(group).MapBackSlashToSlash());
            });
        }
    }
}
