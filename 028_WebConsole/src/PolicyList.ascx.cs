/*
 * The policy list control derives from SSCPage; its Page_Load is empty and adds no logic when the
 * page loads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using WebConsole.Web.Controls;

/// <summary>
/// Policy列表
/// </summary>
public partial class Control_PolicyList : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
