/*
 * SSCPage subclass whose empty Page_Load sits inside an "event" region and does no work.
 */
using System;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using WebConsole.Perspective.Common;
using WebConsole.Business;
using Resources;

public partial class Virtual_VMExport : SSCPage
{
    #region event
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    #endregion
}
