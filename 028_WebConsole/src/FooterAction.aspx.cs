/*
 * When the action is hidemaintenance, sets the session mode to operation; any other action changes
 * nothing.
 */
using System;

using WebConsole.Web;
using System.Web;

public partial class Common_MainPage_Action_FooterAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        switch(Request["action"])
        {
            case "hidemaintenance":
                Session["mode"] = "operation";
                break;
        }
    }
}
