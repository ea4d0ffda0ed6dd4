/*
 * Code-behind for Resource_Network_LoadBalancerList, derived from SSCPage; its Page_Load handler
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
using System.Web;
using System.Web.UI;
using WebConsole.Config;
using WebConsole.Web;

public partial class Resource_Network_LoadBalancerList : SSCPage
{
	protected void Page_Load(object sender, EventArgs e)
	{
	}
}
