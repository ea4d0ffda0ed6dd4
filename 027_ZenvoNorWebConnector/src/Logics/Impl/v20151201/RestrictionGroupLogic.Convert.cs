/*
 * Converts a restriction group read from the configuration database into its web response. Each
 * member identifier is read as a server definition, members that read as null are dropped, and the
 * rest become host full paths through the host logic.
 */
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using res = ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201;

namespace ZenvoNor.WebConnector.Logics.Impl.v20151201
{
    /// <summary>
    /// A restriction group in the web model: its name, type, the group it belongs to and the paths
    /// of its hosts.
    /// </summary>
    internal partial class RestrictionGroupLogic
    {
        internal res.RestrictionGroup CreateRestrictionGroupFromCmdbModel(Transaction session, RestrictionGroup model)
        {
            var hostLogic = LogicFactory.Get<IHostLogic>();
            // Nothing is read here yet. The member and server reads run when the sequence is
            // enumerated, and that must happen while the session is still open.
            var hosts = session.GetDao<Dao.RestrictionGroup>().EnumerateMembers(model.Identifier)
                .Select(id => session.GetDao<Dao.ServerDefinition>().Read(id))
                .Where(e => e != null)
                .Select(e => hostLogic.GetHostFullPath(session, e.OwnerGroupId, e.HostName));
            // Type casts the stored value to WebRestrictionGroupType and emits its member name; a
            // value with no such member prints as its number.
            return new res.RestrictionGroup()
            {
                Name = model.Name,
                Type = ((WebRestrictionGroupType)model.Type).ToString(),
                Group = LogicFactory.Get<IGroupLogic>().GetGroupFullPath(session, model.ParentGroupId),
                Hosts = new res.HostDesignatorCollection(hosts),
            };
        }
    }
}
