/*
 * The add-policy control derives from SSCPage and leaves Page_Load empty, so no load-time logic is
 * added.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using WebConsole.Business;
using WebConsole.Entity;
using WebConsole.Serialize;
using ZenvoNor.Model;
using WebConsole.Web.Util;
using WebConsole.Web.Controls;

/// <summary>
/// 添加Policy
/// </summary>
public partial class Control_PolicyAdd : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
