/*
 * SSCPage subclass with an empty load handler and two typed accessors that cast Context.Profile
 * and Context.ApplicationInstance to their concrete types.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZenvoNor.Model;
using WebConsole.Web;

public partial class Resource_Storage_DiskVolumeDetail : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
   
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }
}
