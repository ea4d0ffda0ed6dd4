/*
 * Declares the code-behind class for this page on top of SSCPage; its Page_Load handler is an
 * empty body, so nothing runs here when the page loads.
 */
using System;
using System.Web.UI;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebConsole.Business;
using WebConsole.Business.Exception;
using log4net;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.Model;
using ZenvoNor;


public partial class Operating_RecoverVM : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {}
}
