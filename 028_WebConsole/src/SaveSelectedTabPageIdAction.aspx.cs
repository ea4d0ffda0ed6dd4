/*
 * Saves the chosen tab page id in session under a key joined from the tag cloud id and node id,
 * such as "t1.n5.SelectedTabPageId". It always answers with a single space.
 */
using System;
using System.Web.UI;
using WebConsole.Web;
using System.Web;

public partial class Common_MainPage_Action_SaveSelectedTabPageIdAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if ("saveSelectedIndex".Equals(Request["action"]))
        {
            string selectedTabpageId = Request["selectedTabpageId"];
            string tagcloudId = Request["tagcloudId"];
            string nodeId = Request["nodeId"];
            string key = tagcloudId + "." + nodeId + ".SelectedTabPageId";
            HttpContext.Current.Session[key] = selectedTabpageId;
        }

        Response.Write(" ");
    }
}
