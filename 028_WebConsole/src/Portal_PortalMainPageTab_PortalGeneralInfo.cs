/*
 * SSCPage subclass exposing the request's profile and application instance as typed properties,
 * with a load handler that performs no work.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZenvoNor.Model;
using WebConsole.Web;

public partial class Portal_PortalMainPageTab_PortalGeneralInfo : SSCPage
{
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }  
    protected void Page_Load(object sender, EventArgs e)
    {

    }
 
}
