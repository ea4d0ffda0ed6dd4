/*
 * Code-behind for Control_User_UserList, an SSCPage whose Page_Load runs no statements.
 */
using System;
using WebConsole.Serialize;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Web.Util;
using WebConsole.Exception;
using ZenvoNor;
using log4net;

public partial class Control_User_UserList : SSCPage
{
	protected void Page_Load(object sender, EventArgs e)
	{
	}
}
