/*
 * Code-behind for the machine delete SSCPage; Page_Load is empty, so this class does nothing on
 * load.
 */
using System;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using log4net;
using ZenvoNor.Model;
using ZenvoNor.Task;
using ZenvoNor;


public partial class Resource_Machine_MachineDelete : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
