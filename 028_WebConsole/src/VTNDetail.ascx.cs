/*
 * Code-behind for Resource_Network_VTNDetail, which derives directly from System.Web.UI.Page
 * rather than SSCPage; its Page_Load runs no statements.
 */
using System;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Exception;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using Messages = Resources.Messages;
using ZenvoNor;
using WebConsole.Serialize.LinkForwardParam;

public partial class Resource_Network_VTNDetail : System.Web.UI.Page
{
	protected void Page_Load(object sender, EventArgs e)
	{
	}
}
