/*
 * SSCPage subclass whose only code is an empty load handler plus typed accessors for the request's
 * profile and application instance.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using WebConsole.Business;
using WebConsole.Business.Conditions;
using WebConsole.Plugins;
using WebConsole.Web;
using WebConsole.Web.Util;

public partial class Resource_Storage_EditStorage : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
      
    }
  
    /// <summary>
    /// A direct cast, so a profile of any other type throws InvalidCastException.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }
}
