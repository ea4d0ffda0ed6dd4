/*
 * Code-behind for the machine detail SSCPage. Its Page_Load handler is empty, so this class does
 * no work when the page loads.
 */
using System;
using System.Drawing.Text;
using log4net;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Serialize.BarChart;
using WebConsole.Web.Util;

public partial class Resource_Machine_MachineDetail : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
}
