/*
 * Code-behind for Control_User_AddRole, an SSCPage whose Page_Load runs no statements.
 */
using System;
using WebConsole.Serialize;
using log4net;
using WebConsole.Business;
using WebConsole.Web.Util;
using WebConsole.Exception;

public partial class Control_User_AddRole : SSCPage
{
	protected void Page_Load(object sender, EventArgs e)
	{
	}
}
