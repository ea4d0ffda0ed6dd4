/*
 * The manager list control derives from SSCPage, and its empty Page_Load adds no work on page
 * load.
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
/// 管理器列表
/// </summary>
public partial class Control_ManagerList : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
