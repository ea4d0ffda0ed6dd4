/*
 * Code-behind for the group general information tab; its Page_Load does no server-side work on
 * load.
 */
using System;
using System.Web;
using System.Web.UI;
using WebConsole.Business;
using ZenvoNor;

using WebConsole.Web.Util;
using WebConsole.Serialize;
using log4net;
using ZenvoNor.Model;

public partial class Operating_GroupTab_GeneralInfo : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
