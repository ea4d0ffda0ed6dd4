/*
 * Derives from SSCPage with an empty Page_Load, so this control adds no load-time behaviour.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using WebConsole.Web.Controls;
using WebConsole.Serialize;
using WebConsole.Business;
using WebConsole.Entity;
using ZenvoNor.Model;
using WebConsole.Web.Util;


public partial class Control_PolicyActionDetail : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
