/*
 * Switches the session's perspective manager to the perspective named in the request and always
 * answers with a single space.
 */
using System;
using System.Web;
using WebConsole.Plugins;
using WebConsole.Web;
using System.Web.UI;

public partial class Common_MainPage_Action_TopAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        ChangePerspective();
        Response.Write(" ");
    }

    private void ChangePerspective()
    {
        string perspectiveName = Request["PerspectiveName"];

        IPerspectiveManager manager = Session["PerspectiveManager"] as IPerspectiveManager; 

        IPerspective lastPerspective = manager.CurrentPerspective;

        // The same name is a no-op. Otherwise the saved tree selection is dropped first, so tree
        // requests fall back to the root node.
        if (lastPerspective.Name == perspectiveName)
        {
            return;
        }

        Session.Remove("selectedTreeNodeId");

        manager.ChangePerspective(perspectiveName); 
    }
}
