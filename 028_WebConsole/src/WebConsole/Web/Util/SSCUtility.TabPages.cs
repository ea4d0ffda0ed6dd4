using System;
using System.Web;

namespace WebConsole.Web.Util
{
    public static partial class SSCUtility
    {
        /// <summary>The tab page last selected on the node's tab panel (SaveSelectedTabPageIdAction keeps it in the session); null when none was.</summary>
        public static string GetSelectedTabPageId(Guid nodeId, string tagcloudId)
        {
            return HttpContext.Current.Session[tagcloudId + "." + nodeId.ToString("N") + ".SelectedTabPageId"] as string;
        }
    }
}
