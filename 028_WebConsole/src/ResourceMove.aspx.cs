/*
 * Code-behind for the resource move SSCPage, with an empty Page_Load.
 */
using System;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor.Task;

public partial class Resource_Machine_ResourceMove : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
