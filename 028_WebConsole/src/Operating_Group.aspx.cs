/*
 * Declares the code-behind class for this page on top of SSCPage; its Page_Load handler is empty,
 * so nothing runs here when the page loads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Web.Util;
using WebConsole.Business;
using log4net;
using WebConsole.Business.Exception;

public partial class Operating_Group : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
