/*
 * SSCPage-based page class whose Page_Load contains only a blank line and does nothing.
 */
using System;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Serialize;
using Resources;
using WebConsole.Perspective.Common;
using WebConsole.Web.Util;
using WebConsole.Business;

public partial class Virtual_VMPerformance : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
