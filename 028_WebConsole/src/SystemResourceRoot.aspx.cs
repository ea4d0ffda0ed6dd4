/*
 * Code-behind for the system resource root SSCPage; Page_Load is empty.
 */
using System;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;

public partial class Resource_SystemResourceRoot : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
