/*
 * SSCPage subclass with an empty Page_Load, although it imports the ZenvoNor.Handling namespace.
 */
using System;
using ZenvoNor;
using ZenvoNor.Handling;
using ZenvoNor.Model;
using WebConsole.Serialize;
using WebConsole.Business;
using WebConsole.Perspective.Common;
using WebConsole.Web.Util;
using Resources;

public partial class Virtual_VMDetail : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
