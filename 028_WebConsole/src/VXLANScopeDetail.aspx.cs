/*
 * Page class deriving directly from System.Web.UI.Page rather than SSCPage; its Page_Load is
 * empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvoNor.Model;
using WebConsole.Web.Util;
using WebConsole.Perspective.Common;
using WebConsole.Serialize;
using WebConsole.Business;
using ZenvoNor;

public partial class Virtual_VXLANScopeDetail : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
