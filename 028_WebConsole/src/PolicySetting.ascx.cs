/*
 * The shared policy configuration detail control derives from SSCPage, and its empty Page_Load
 * adds no load-time behaviour.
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


using WebConsole.Common.string2Utf8;

/// <summary>
/// 各个页面共用的策略配置详细
/// </summary>
public partial class Control_PolicySetting : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
