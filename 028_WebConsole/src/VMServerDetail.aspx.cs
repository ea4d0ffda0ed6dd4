/*
 * Page class on SSCPage with an empty Page_Load and no handling.
 */
using System;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using WebConsole.Perspective.Common;
using Resources;

public partial class Virtual_VMServerDetail : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
