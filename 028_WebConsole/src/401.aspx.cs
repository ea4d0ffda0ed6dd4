/*
 * Code-behind for the Common_ErrorPage_401 page, derived from SSCPage; its Page_Load handler
 * contains no statements.
 */
using System;
using WebConsole.Serialize;
using log4net;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Web.Util;
using WebConsole.Exception;
using ZenvoNor;
using WebConsole.Config;
using System.Security.Cryptography;

public partial class Common_ErrorPage_401 : SSCPage
{
	protected void Page_Load(object sender, EventArgs e)
	{
	}
}
