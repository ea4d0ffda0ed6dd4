/*
 * Renders error messages passed in the request: Page_Load first parses the "error" request value
 * as a JSON array of SSCException into currentExceptionArray, then InitPageElement writes one div
 * per message into errorpagemessage. The parse must run first, because GetErrorInfo reads the
 * array it leaves; without an "error" value the control gets an empty string.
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
using System.Web;
using System.Web.UI.HtmlControls;

public partial class Common_ErrorPage_500 : SSCPage
{
	protected HtmlGenericControl errorpagemessage;
	protected HtmlGenericControl errorpagecontent;

	private SSCException[] currentExceptionArray = null;
	protected void Page_Load(object sender, EventArgs e)
	{
        GetExceptionFromSession();
        InitPageElement();
	}
	private void GetExceptionFromSession()
	{
		string exceptionMsg = Request["error"];
		if (!String.IsNullOrEmpty(exceptionMsg))
		{
			currentExceptionArray = JsonSerializer.GetInstance().ArrayFromJson<SSCException>(exceptionMsg);
		}
	}
	private void InitPageElement()
	{
		string errorMessage = "";
		errorMessage = GetErrorInfo();
		errorpagemessage.InnerHtml =errorMessage;
	}

	private string GetErrorInfo()
	{
		string errorMessage="";
		if (currentExceptionArray != null)
		{
			foreach(SSCException sscException in currentExceptionArray)
			errorMessage = errorMessage + "<div>" + HttpUtility.HtmlEncode(sscException.Message) + "</div>";
		}
		return errorMessage;
	}
}
