/*
 * The environment settings control derives from SSCPage and leaves Page_Load empty, so nothing is
 * done on load beyond what SSCPage does.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using WebConsole.Business;
using WebConsole.Entity;
using WebConsole.Serialize;
using ZenvoNor.Model;
using WebConsole.Web.Util;
using WebConsole.Web.Controls;


/// <summary>
/// 环境设定
/// </summary>
public partial class Control_EnvironmentSetting : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
