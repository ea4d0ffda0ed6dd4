/*
 * Code-behind for Resource_Network_VlanDetail, derived from SSCPage; its Page_Load handler
 * contains no statements.
 */
using System;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Exception;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using Messages = Resources.Messages;
using WebConsole.Serialize.LinkForwardParam;

public partial class Resource_Network_VlanDetail : SSCPage
{
	protected void Page_Load(object sender, EventArgs e)
	{
	}
}
