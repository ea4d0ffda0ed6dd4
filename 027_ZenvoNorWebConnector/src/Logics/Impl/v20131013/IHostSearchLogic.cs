/*
 * Declares one search from a query string to v20131013 HostSearchResults.
 */
using mod = ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Logics.Impl.v20130406;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Exceptions;
using LogicWrapper = ZenvoNor.LogicWrapper;
using ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013;

namespace ZenvoNor.WebConnector.Logics.Impl.v20131013
{
    /// <summary>
    /// Unlike the other logic interfaces here, it does not extend ILogic.
    /// </summary>
    public interface IHostSearchLogic
    {
        HostSearchResults Search( string query );
    }
}
