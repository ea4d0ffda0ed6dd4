/*
 * SSCPage subclass with typed profile and application accessors that also reports the two URLs of
 * the current perspective's CENTER view, read from the perspective manager held in session state.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using WebConsole.Plugins;
using WebConsole.Web.Util;
using WebConsole.Web;

public partial class Common_MainPage_Top : SSCPage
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

    /// <summary>
    /// 为了主菜单一次触发两个View所定义
    /// </summary>
    public string[] GetBodyUrl()
    {
        // Session key PerspectiveManager must hold an IPerspectiveManager; otherwise the as-cast
        // yields null and the next line throws.
        IPerspectiveManager perspectiveManager = Session["PerspectiveManager"] as IPerspectiveManager;
        IPerspective persp = perspectiveManager.CurrentPerspective;
        // Returns a two-element array with the CENTER view's Url first and its ActionUrl second.
        return new string[] { persp.Views["CENTER"].Url, persp.Views["CENTER"].ActionUrl };
    }

}
