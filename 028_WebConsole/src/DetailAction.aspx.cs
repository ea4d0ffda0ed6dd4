/*
 * Picks the page that shows details for a tree node and transfers the request to it on the server.
 * It first moves the session selection to the requested id when that id resolves to a node, and
 * updates the stored table position as well. Session detail data is cleared unless
 * clearbodySession carries a value other than true, and the detail view is then re-initialised.
 * The target comes from an explicit openUrl or openActionUrl, kept only if URL authorization lets
 * the user reach it. Otherwise it comes from the tree resource of the requested node, or of the
 * list shown by the selected node.
 */
using System;
using ZenvoNor.DataAccess;
using WebConsole.Perspective.Common;
using WebConsole.Serialize;
using WebConsole.Web;
using WebConsole.Web.Util;
using System.Web;
using System.Web.Security;

public partial class Common_MainPage_Action_DetailAction : SSCPage
{
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Common_MainPage_Action_DetailAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        string selectedTreeNodeId = Session["selectedTreeNodeId"] as string;
        // Skipped when the id is missing or already selected. A failed lookup is swallowed and
        // leaves the session selection untouched.
        if (!string.IsNullOrEmpty(Request["id"]) && selectedTreeNodeId != Request["id"])
        {
            SSCTreeNode selectedTreeNode = null;
            try
            {
                selectedTreeNode = SSCUtility.GetSelectTreeNode(Request["id"]);
            }
            catch
            {
                selectedTreeNode = null;
            }
            if (selectedTreeNode != null)
            {
                SSCUtility.UpdateTablePositionInSession(SSCUtility.StringToGuid(Request["id"]));
                Session["selectedTreeNodeId"] = Request["id"];
            }
        }

        ViewType currentViewType = SSCUtility.GetViewTypeByCurrentPerspective();

        // Clears when the parameter is missing or equals "true" in any letter case; any other
        // value keeps the earlier detail data.
        if (string.IsNullOrEmpty(Request["clearbodySession"])
            || Request["clearbodySession"].ToLower() == "true")
        {
            SSCUtility.ClearDetailViewData();
        }
        SSCUtility.InitDetailView();
        string requestUrl = null;
        // requestUrl takes precedence over requestActionUrl. With neither, or with a rejected or
        // empty result, the HttpException below is thrown.
        if (!string.IsNullOrEmpty(Request["requestUrl"]))
        {
            requestUrl = GetDetailUrl(currentViewType);
        }
        else if (!string.IsNullOrEmpty(Request["requestActionUrl"]))
        {
            requestUrl = GetDetailActionUrl(currentViewType);
        }

        if (string.IsNullOrEmpty(requestUrl))
        {
            string msg = (string)GetGlobalResourceObject("Messages", "Msg_Error_RequestUrlNULL");

            throw new HttpException(msg);
        }
        // Makes the path app-relative for Server.Transfer: both "/a/b.aspx" and "a/b.aspx" become
        // "~/a/b.aspx".
        if (requestUrl.StartsWith("/"))
        {
            requestUrl = "~" + requestUrl;
        }
        else
        {
            requestUrl = "~/" + requestUrl;
        }
        Server.Transfer(requestUrl);
    }

    private string GetDetailUrl(ViewType viewType)
    {
        string detailUrl = null;
        if (!string.IsNullOrEmpty(Request["openUrl"]))
        {
            detailUrl = Request["openUrl"];
            // A URL the user may not reach becomes null, which ends in the HttpException in
            // Page_Load.
            if (!CanOpenUrl(detailUrl))
            {
                detailUrl = null;
            }
        }
        else
        {   
            SSCTreeNode node = SSCUtility.GetSelectTreeNode(Request["id"]);
            // An object that the list of the node opened last links to, which the tree holds no node of, opens its rows' page.
            ITreeNodeResource resource = node != null ? SSCTreeUtil.GetTreeResource(viewType, node.Value)
                : SSCTreeUtil.GetListItemResource(viewType, SSCUtility.GetSelectTreeNode(Session["selectedTreeNodeId"] as string));
            detailUrl = resource.DetailUrl;
        }
        return detailUrl;
    }

    private string GetDetailActionUrl(ViewType viewType)
    {
        string detailActionUrl = null;
        if (!string.IsNullOrEmpty(Request["openActionUrl"]))
        {
            detailActionUrl = Request["openActionUrl"];
            if (!CanOpenUrl(detailActionUrl))
            {
                detailActionUrl = null;
            }
        }
        else
        {
            SSCTreeNode node = SSCUtility.GetSelectTreeNode(Request["id"]);
            // An object that the list of the node opened last links to, which the tree holds no node of, opens its rows' page.
            ITreeNodeResource resource = node != null ? SSCTreeUtil.GetTreeResource(viewType, node.Value)
                : SSCTreeUtil.GetListItemResource(viewType, SSCUtility.GetSelectTreeNode(Session["selectedTreeNodeId"] as string));
            detailActionUrl = resource.DetailActionUrl;
        }
        return detailActionUrl;
    }

    /// <summary>
    /// Checks only the path before the first '?', made app-relative in the same way as in
    /// Page_Load. It is tested against URL authorization rules for the current user and HTTP
    /// method.
    /// </summary>
    private bool CanOpenUrl(string url)
    {
        string path = url.Split('?')[0];
        string virtualPath = path.StartsWith("/") ? "~" + path : "~/" + path;
        return UrlAuthorizationModule.CheckUrlAccessForPrincipal(virtualPath, User, Request.HttpMethod);
    }
}
