/*
 * Code-behind for the machine search SSCPage; Page_Load is empty, so this class does no work on
 * load.
 */
using System;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Task;
using WebConsole.Serialize.BarChart;
using Resources;
using WebConsole.Web.Util;



public partial class Search_MachineSearch : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
