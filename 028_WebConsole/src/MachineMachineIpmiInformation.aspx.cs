/*
 * Code-behind for the machine IPMI information SSCPage; its Page_Load is empty.
 */
using System;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;

public partial class Resource_Machine_MachineMachineIpmiInformation : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
