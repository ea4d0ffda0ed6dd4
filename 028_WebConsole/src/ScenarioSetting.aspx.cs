/*
 * A page deriving from SSCPage that imports the WebConsole business, constants and utility
 * namespaces plus the ZenvoNor ones; its Page_Load handler is empty and does nothing.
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

public partial class Resource_Software_ScenarioSetting : SSCPage
{
    protected void Page_Load(object sender, EventArgs e) {
        
    }
}
