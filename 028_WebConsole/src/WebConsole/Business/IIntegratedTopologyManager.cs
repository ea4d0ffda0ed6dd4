using System;
using ZenvoNor.UniversalConnector;
using System.ServiceModel;
using ZenvoNor;
using WebConsole.Web.Util;

namespace WebConsole.Business
{
    /// <summary>The operations of IntegratedTopologyManager that the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface IIntegratedTopologyManager
    {
        IntegratedTopology GetIntegratedTopology(Guid nodeId, IntegratedTopologyNodeType nodeType);
    }
}
