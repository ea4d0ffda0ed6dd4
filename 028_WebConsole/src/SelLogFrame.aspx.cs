/*
 * Code-behind for the SelLogFrame page, derived from SSCPage. Its Page_Load handler is empty, so
 * the page runs no request logic of its own beyond what it inherits.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ZenvoNor.UniversalConnector;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Serialize.Model;
using WebConsole.Web.Util;
using ZenvoNor.Model;

/// <summary>
/// Summary description for SelLogFrame
/// </summary>
public partial class Resource_Machine_IpmiInformation_SelLogFrame : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
       
        
    }
}
