using System;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.UniversalConnector;

namespace WebConsole.Web.Util
{
    /// <summary>The integrated topology pages show (the management server's nodes and links around an object).</summary>
    public static class IntegratedTopologyUtility
    {
        /// <summary>The topology around the object of the kind, as the page writes it to the browser.</summary>
        public static IntegratedTopology GetSSCIntegratedTopology(Guid nodeId, IntegratedTopologyNodeType nodeType)
        {
            IIntegratedTopologyManager manager = SSCUtility.GetManagerByType(typeof(IIntegratedTopologyManager).Name) as IIntegratedTopologyManager;
            return manager.GetIntegratedTopology(nodeId, nodeType);
        }
    }
}
