/*
 * Page class on SSCPage, declared without a folder prefix in its name; its Page_Load is empty and
 * adds no handling.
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
using ZenvoNor.Handling;

public partial class VirtualCenterDetail : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
