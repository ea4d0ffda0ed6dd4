/*
 * A page deriving from SSCPage that imports the WebConsole and ZenvoNor namespaces; its Page_Load
 * handler contains no statements and does nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using WebConsole.Util;
using WebConsole.Business;
using WebConsole.Web.Consts;
using WebConsole.Web.Util;
using ZenvoNor.UniversalConnector;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;

public partial class JobList : SSCPage
{
    protected void Page_Load(object sender, EventArgs e) {
    }
}
