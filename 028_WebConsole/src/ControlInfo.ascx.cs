/*
 * Page_Load is empty, so this control adds no load-time work of its own and any behaviour comes
 * from SSCPage.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using WebConsole.Web.Common;
using WebConsole.Entity;
using WebConsole.Serialize;
using WebConsole.Business;
using ZenvoNor.Model;
using WebConsole.Web.Util;

using WebConsole.Web.Controls;

/// <summary>
/// 查询框
/// </summary>
public partial class Control_ControlInfo : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
