/*
 * The license display control only derives from SSCPage; its empty Page_Load adds no load-time
 * logic.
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
/// 许可显示
/// </summary>
public partial class Control_License : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
