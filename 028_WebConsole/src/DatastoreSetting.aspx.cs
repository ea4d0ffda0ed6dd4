/*
 * SSCPage subclass whose only member, Page_Load, is empty and performs no work.
 */
using System;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Serialize;
using WebConsole.Business;
using WebConsole.Perspective.Common;
using WebConsole.Web.Util;
using Resources;

public partial class Virtual_DatastoreSetting : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
