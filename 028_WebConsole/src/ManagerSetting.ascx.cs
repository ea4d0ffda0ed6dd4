/*
 * The manager edit window derives from SSCPage; Page_Load is empty, so loading runs only SSCPage's
 * own handling.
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
/// 管理器编辑窗口
/// </summary>
public partial class Control_ManagerSetting : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
