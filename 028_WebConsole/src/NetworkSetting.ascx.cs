/*
 * Code-behind for Resource_Network_NetworkSetting, derived from SSCPage; its Page_Load handler
 * contains no statements of its own.
 */
using System;
using WebConsole.Serialize;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Web.Util;
using WebConsole.Exception;
using ZenvoNor;
using Messages = Resources.Messages;
using WebConsole.Serialize.LinkForwardParam;

public partial class Resource_Network_NetworkSetting : SSCPage
{
	protected void Page_Load(object sender, EventArgs e)
	{
	}
}
