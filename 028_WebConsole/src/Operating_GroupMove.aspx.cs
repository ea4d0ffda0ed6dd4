/*
 * Declares the code-behind class for this page on top of SSCPage; its Page_Load handler is empty
 * and does no work on load.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web;
using WebConsole.Serialize;
using WebConsole.Business.Exception;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Business;
using log4net;
using WebConsole.Web.Util;

public partial class Operating_GroupMove : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
