/*
 * Code-behind for an SSCPage whose Page_Load handler is empty, so this class adds no per-request
 * handling.
 */
using System;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.Model;
using Tuple = System.Tuple<string, System.Collections.Generic.List<ZenvoNor.Model.SmartGroupAssignmentRule>>;

public partial class Resource_Machine_AddSmartGroup : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
