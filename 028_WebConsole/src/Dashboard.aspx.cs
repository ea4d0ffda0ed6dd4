/*
 * A page deriving from SSCPage that imports the WebConsole business and utility namespaces and the
 * ZenvoNor ones; its Page_Load handler is empty, so loading runs nothing here.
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
using ZenvoNor.Common;

public partial class Operating_Dashboard : SSCPage
{
    protected void Page_Load(object sender, EventArgs e) { 
    }
}
