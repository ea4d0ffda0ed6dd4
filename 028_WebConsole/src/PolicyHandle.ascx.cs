/*
 * Derives from SSCPage and keeps an empty Page_Load, so handling a load runs nothing beyond the
 * SSCPage base class.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using WebConsole.Business;
using WebConsole.Entity;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.Model;
using WebConsole.Web.Controls;

public partial class Control_PolicyHandle : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
