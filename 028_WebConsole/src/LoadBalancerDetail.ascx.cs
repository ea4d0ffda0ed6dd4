/*
 * Code-behind for Resource_Network_LoadBalancerDetail, derived from SSCPage; its Page_Load handler
 * contains no statements.
 */
using System;
using log4net;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Exception;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using WebConsole.Config;

public partial class Resource_Network_LoadBalancerDetail : SSCPage
{
	protected void Page_Load(object sender, EventArgs e)
	{
	}
}
