/*
 * Declares the code-behind class Operating_SetPrivilegeaspx on top of SSCPage; its Page_Load
 * handler is an empty body, so nothing runs here when the page loads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using log4net;
using WebConsole.Business;
using ZenvoNor.Model;
using ZenvoNor;
using WebConsole.Web.Util;
using WebConsole.Serialize;
using WebConsole.Business.Exception;

public partial class Operating_SetPrivilegeaspx : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {}
}
