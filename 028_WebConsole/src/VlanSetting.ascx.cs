/*
 * Code-behind for Resource_Network_VlanSetting, derived from SSCPage; its Page_Load handler
 * contains no statements of its own.
 */
using System;
using log4net;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Exception;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using Messages = Resources.Messages;
using WebConsole.Serialize.LinkForwardParam;

public partial class Resource_Network_VlanSetting : SSCPage
{
	protected void Page_Load(object sender, EventArgs e)
	{
	}
}
