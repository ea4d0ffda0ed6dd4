/*
 * SSCPage subclass whose code consists of an empty load handler and two protected properties
 * casting Context.Profile and Context.ApplicationInstance to typed forms.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Business.Conditions;
using WebConsole.Serialize;
using WebConsole.Web;
using WebConsole.Web.Lib;
using WebConsole.Web.Util;
using ZenvoNor.Common;
using log4net;

public partial class Resource_Storage_RegisterDiskVolume : SSCPage
{
    /// <summary>
    /// A direct cast, so a profile of another type throws InvalidCastException.
    /// </summary>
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
