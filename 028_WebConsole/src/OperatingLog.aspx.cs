/*
 * A page deriving from SSCPage that imports the ZenvoNor data access and model namespaces; its
 * Page_Load handler contains no statements.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using WebConsole.Web.Consts;
using WebConsole.Web.Util;
using WebConsole.Util;
using ZenvoNor.UniversalConnector;

public partial class OperatingLog : SSCPage
{
    protected void Page_Load(object sender, EventArgs e) {
    }
}
