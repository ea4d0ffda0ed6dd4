/*
 * Page class deriving from SSCPage; its Page_Load is empty and does no request work.
 */
using System;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using WebConsole.Perspective.Common;
using WebConsole.Business;
using Resources;

public partial class Virtual_VMClone : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
