/*
 * A page deriving from SSCPage that imports the resource perspective and serialize namespaces; its
 * Page_Load handler contains no statements.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using WebConsole.Perspective.Resource;
using WebConsole.Web.Util;
using WebConsole.Serialize;

public partial class Resource_Software_PartOfSoftList : SSCPage
{
    protected void Page_Load(object sender, EventArgs e) {
    }
}
