/*
 * Code-behind for the machine property setting SSCPage; its Page_Load is empty.
 */
using System;
using WebConsole.Business;
using ZenvoNor.Model;
using WebConsole.Serialize;
using System.ServiceModel.Web;

public partial class Resource_Machine_MachinePropertySetting : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
