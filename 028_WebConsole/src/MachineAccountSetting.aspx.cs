/*
 * Code-behind for the machine account setting SSCPage; its Page_Load handler is empty.
 */
using System;
using log4net;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;

public partial class Resource_Machine_MachineAccountSetting : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
}
