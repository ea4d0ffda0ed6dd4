using System.Collections.Generic;
using System.Web;
using ZenvoNor.DataAccess;
using ZenvoNor.UniversalConnector;
using log4net;
using WebConsole.Web.Util;

namespace WebConsole.Business
{
    /// <summary>The operations of ViewSummaryManager that the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface IViewSummaryManager
    {
        Dictionary<string, string> GetViewSummary(ViewType viewType);
    }
}
