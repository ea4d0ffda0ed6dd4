/*
 * Code-behind for the resource group setting SSCPage; its Page_Load is empty.
 */
using System;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor.Model;
using WebConsole.Web.Util;

public partial class Resource_Machine_ResourceGroupSetting : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
