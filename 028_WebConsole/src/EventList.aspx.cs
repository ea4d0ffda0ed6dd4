/*
 * A page deriving from SSCPage that imports the WebConsole web utility and business namespaces
 * with the ZenvoNor ones; its Page_Load handler is empty and does nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using WebConsole.Web.Consts;
using WebConsole.Web.Util;
using WebConsole.Util;
using WebConsole.Business;
using ZenvoNor.UniversalConnector;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;
using ZenvoNor.Common;

public partial class Monitor_EventList : SSCPage
{
    protected void Page_Load(object sender, EventArgs e) {
    }
}
