/*
 * Code-behind for the resource pool tab; Page_Load is empty and does no server-side work.
 */
using System;
using System.Web;
using System.Web.UI;
using WebConsole.Business;
using ZenvoNor;

using WebConsole.Web.Util;
using WebConsole.Serialize;
using log4net;


public partial class Operating_GroupTab_ResourcePool : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
