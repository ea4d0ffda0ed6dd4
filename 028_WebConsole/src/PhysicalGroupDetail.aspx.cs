/*
 * Code-behind for the physical group detail SSCPage; its Page_Load handler is empty, so this class
 * does nothing on load.
 */
using System;
using log4net;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.Task;
using System.ServiceModel.Web;
using System.Web;

public partial class Resource_Machine_PhysicalGroupDetail : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
