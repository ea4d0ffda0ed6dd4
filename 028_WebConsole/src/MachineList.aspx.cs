/*
 * Code-behind for the machine list SSCPage; Page_Load is empty, so this class does no work on
 * load.
 */
using System;
using WebConsole.Serialize;
using ZenvoNor.Model;
using ZenvoNor.Task;
using System.ServiceModel.Web;
using WebConsole.Business;
using WebConsole.Web.Util;


public partial class Resource_MachineList : SSCPage
{

    protected void Page_Load(object sender, EventArgs e)
    {

    }

}
