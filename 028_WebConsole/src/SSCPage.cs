/*
 * Base page for the console's pages. Before load it turns off caching and rejects any request that
 * has no login credential in session. Its Page_Error turns unhandled exceptions into either a JSON
 * error reply or a logout. The resource helpers make the base page's resource lookups public and
 * collect several entries into a Hashtable keyed by resource key. Errors pass through the shared
 * SSCExceptionHandler: Page_Error pushes the converted exception, and ExitSscExceptionByJson reads
 * it back, clears the handler and ends the response.
 */
using System;
using System.Linq;
using System.Web.UI;
using WebConsole.Serialize;
using WebConsole.Business;
using System.Collections;
using System.Web.Compilation;
using WebConsole.Security.Service;
using WebConsole.Web.Util;
using ZenvoNor.UniversalConnector;
using WebConsole.Perspective.Resource.ControlPanel;
using WebConsole.Perspective.Resource;
using WebConsole.Perspective.Common;
using System.Web;
using WebConsole.Business.SystemManagement;
using System.Resources;
using System.Globalization;
using System.Web.Security;
using ZenvoNor.DataAccess;
using ZenvoNor.Common;

public class SSCPage : System.Web.UI.Page
{
    private string currentActionCode;

    public string CurrentActionCode
    {
        get { return currentActionCode; }
        set { currentActionCode = value; }
    }

    protected void Page_PreLoad(object sender, EventArgs e)
    {
        // With caching off, the browser asks the server again each time, so the login check below
        // runs on every view.
        Response.Cache.SetCacheability(HttpCacheability.NoCache);

        string loginPath = VirtualPathUtility.ToAbsolute("~/Login.aspx");
        // Every page except the login page needs the "SSCLoginCredential" session entry. Paths are
        // compared case-insensitively, so "/App/login.aspx" matches "~/Login.aspx" for an
        // application at /App. The exception thrown here reaches Page_Error, which logs the user
        // out.
        if (HttpContext.Current.Session["SSCLoginCredential"] == null
            && !loginPath.ToLower().Equals(HttpContext.Current.Request.Url.LocalPath.ToLower()))
        {
            throw new UnauthorizedAccessException();
        }
    }

    protected void init_Meta()
    {
        HttpBrowserCapabilities browser = Request.Browser;
        // The capability stored under the empty key is read in lower case and searched for Trident
        // tokens. IndexOf must return more than zero, so a token at the very start does not count.
        if (browser.Capabilities[""] != null)
        {
            string userAgent = browser.Capabilities[""].ToString().ToLower();

            if (userAgent.IndexOf("trident/7.0") > 0)
            {
                // IE 11 のみ x-ua-compatible の content 属性の値が IE=edge では未サポートのため IE=10 を
                // ブラウザの互換表示より優先にして設定する
                Response.Write("<meta http-equiv='x-ua-compatible' content='IE=10' />");
            }
            else if (userAgent.IndexOf("trident/6.0") > 0 || userAgent.IndexOf("trident/5.0") > 0)
            {
                // Trident 6.0 and 5.0 get IE=edge; any other value writes no meta tag.
                Response.Write("<meta http-equiv='x-ua-compatible' content='IE=edge' />");
            }
        }
    }

    protected virtual void Page_Error(object sender, EventArgs e)
    {
        Exception ex = Server.GetLastError();
        if (ex == null)
        {
            return;
        }

        if (ex is System.Threading.ThreadAbortException)
        {
            return;
        }

        if (ex is UnauthorizedAccessException)
        {
            // Handled the same way as in Application_Error: a missing login ends in a logout, not
            // a JSON error.
            WebConsole.Web.Util.LoginManager.SSCLogout();
            return;
        }
        WebConsole.Web.Util.SSCExceptionHandler.GetInstance().Push(WebConsole.Web.Util.SSCUtility.ConvertToClientException(ex));
        Server.ClearError();
        ExitSscExceptionByJson();
    }

    /// <summary>
    /// Get Global Resource Key.
    /// </summary>
    /// <param name="className">className_resx</param>
    /// <param name="resourceKey">Resource Key</param>
    /// <returns>The Global Resource Name</returns>
    public object GetGlobalResourceObject(string className, string resourceKey)
    {
        // Public wrapper over the base page's protected lookup, so other classes that hold the
        // page can read resources.
        return base.GetGlobalResourceObject(className, resourceKey);
    }

    /// <summary>
    /// Get Global Resource Key.
    /// </summary>
    /// <param name="className">className_resx</param>
    /// <param name="resourceKey">Resource Key</param>
    /// <param name="objType">objType</param>
    /// <param name="propName">propName</param>
    /// <returns>The Global Resource Name</returns>
    public object GetGlobalResourceObject(string className, string resourceKey, Type objType, string propName)
    {
        return base.GetGlobalResourceObject(className, resourceKey, objType, propName);
    }

    /// <summary>
    /// Get Local Resource Key.
    /// </summary>
    /// <param name="resourceKey">Resource Key</param>
    /// <returns>The Local Resource Name</returns>
    public object GetLocalResourceObject(string resourceKey)
    {
        return base.GetLocalResourceObject(resourceKey);
    }

    /// <summary>
    /// Get Local Resource Key.
    /// </summary>
    /// <param name="resourceKey">Resource Key</param>
    /// <param name="objType">objType</param>
    /// <param name="propName">propName</param>
    /// <returns>The Local Resource Name</returns>
    public object GetLocalResourceObject(string resourceKey, Type objType, string propName)
    {
        return base.GetLocalResourceObject(resourceKey, objType, propName);
    }

    public Hashtable GetGlobalResHashTable(ResourceManager manager)
    {
        // Loads the set for CultureInfo.CurrentCulture, creating it if needed and falling back to
        // parent cultures. A null set gives an empty table, and each entry's key and value are
        // stored as strings.
        ResourceSet rs = manager.GetResourceSet(CultureInfo.CurrentCulture, true, true);
        Hashtable htResource = new Hashtable();
        if (rs != null)
        {
            IDictionaryEnumerator enu = rs.GetEnumerator();
            while (enu.MoveNext())
            {
                htResource.Add(enu.Key.ToString(), enu.Value.ToString());
            }
        }
        return htResource;
    }

    public Hashtable GetGlobalResHashTable(string resName, string[] keys)
    {
        Hashtable htResource = new Hashtable();
        foreach (string key in keys)
        {
            object obj = GetGlobalResourceObject(resName, key);
            // A key with no resource maps to an empty string instead of being left out, so callers
            // can index every requested key; a repeated key makes Hashtable.Add throw. Example:
            // keys {"Ok","Missing"} give Ok mapped to its text and Missing mapped to "".
            string value = "";
            if (obj != null)
            {
                value = obj.ToString();
            }
            htResource.Add(key, value);
        }
        return htResource;
    }

    public Hashtable GetLocalResHashTable(string[] keys)
    {
        Hashtable htResource = new Hashtable();
        foreach (string key in keys)
        {
            // Works like the global variant above but reads the page's local resources.
            object obj = GetLocalResourceObject(key);
            string value = "";
            if (obj != null)
            {
                value = obj.ToString();
            }
            htResource.Add(key, value);
        }
        return htResource;
    }

    public void ExitSscExceptionByJson()
    {
        Hashtable ht = new Hashtable();
        // json
        SSCException[] sscExceptions = WebConsole.Web.Util.SSCExceptionHandler.GetInstance().ToArray();
        SSCException[] sscErrEx = new SSCException[2];
        // With an inner exception the reply holds two entries, the exception first and its inner
        // message second; otherwise it holds only the exception.
        if (sscExceptions[0].InnerException != null)
        {
            sscErrEx = new SSCException[2];
            sscErrEx[1] = new SSCException(((Exception)sscExceptions[0].InnerException).Message);
        }
        else
        {
            sscErrEx = new SSCException[1];
        }
        sscErrEx[0] = sscExceptions[0];
        // Clearing the shared handler keeps these exceptions out of any later reply.
        WebConsole.Web.Util.SSCExceptionHandler.GetInstance().Clear();

        Response.StatusCode = 500;
        string result = WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(sscErrEx);
        Response.Clear();
        Response.Write(result);
        // Response.End stops the page by raising ThreadAbortException, which Page_Error and
        // Application_Error both skip.
        HttpContext.Current.Response.End();
    }
}
