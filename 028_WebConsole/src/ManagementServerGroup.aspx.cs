/*
 * A page deriving from SSCPage that imports the WebConsole business, utility and ZenvoNor
 * namespaces; its Page_Load handler is empty, so nothing runs on load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using WebConsole.Util;
using WebConsole.Business;
using WebConsole.Web.Consts;
using WebConsole.Web.Util;
using ZenvoNor.UniversalConnector;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;

public partial class Monitor_ManagementServerGroup : SSCPage
{
    protected void Page_Load(object sender, EventArgs e) {
    }
}
