/*
 * Application-wide handlers for the web console. At start-up they set up log4net and build the
 * Spring application context, which is kept in application state under "AppContext". On each
 * request the user principal is rebuilt from the forms-authentication cookie, and the session id
 * is attached to log output. An unhandled error becomes a JSON error list sent with status 500; an
 * UnauthorizedAccessException instead logs the user out. FormsAuthentication_OnAuthenticate raises
 * that exception for Prototype AJAX calls that have no valid ticket, so those calls end in
 * Application_Error, and Session_End releases the WCF client kept in session state.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.Management;
using log4net.Config;
using Spring;
using Spring.Context;
using ZenvoNor.Log;
using ZenvoNor;
using ZenvoNor.Log.Event;
using Spring.Context.Support;
using System.ServiceModel;
using ZenvoNor.UniversalConnector;
using ZenvoNor.Security;
using log4net;
using WebConsole.Security;
using WebConsole.Security.Service;
using WebConsole.Web.Util;
using WebConsole.Serialize;

namespace ASP 
{    
    public class global_asax : System.Web.HttpApplication
    {
        private ILog logger = LogManager.GetLogger("WEBGUI");
        protected System.Web.Profile.DefaultProfile Profile 
        {
            get 
            {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected void Application_Start(object sender, EventArgs e)
        {
            // Logging is set up before the Spring context is created. The "log4net-config-file"
            // setting is appended to the base directory with no separator added, so it must be a
            // path relative to that directory.
            XmlConfigurator.Configure(new System.IO.FileInfo(AppDomain.CurrentDomain.BaseDirectory + ConfigurationManager.AppSettings["log4net-config-file"]));
            string springCfg = ConfigurationManager.AppSettings["Configuration"].ToString();
            // The context is built once per application from the file named by the "Configuration"
            // setting. Storing it in Application state gives every request the same instance.
            IApplicationContext ctx = new Spring.Context.Support.XmlApplicationContext(new string[] { springCfg });

            //Application variable
            Application.Add("AppContext", ctx);
        }

        protected void Application_End(object sender, EventArgs e)
        {
        }

        protected void Application_Error(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError();
            // Response.End and Response.Redirect end a request by raising ThreadAbortException, so
            // that exception is not reported as an error.
            if (ex is System.Threading.ThreadAbortException)
            {
                return;
            }
            // SSCPage.Page_PreLoad and FormsAuthentication_OnAuthenticate raise this when there is
            // no valid login; the user is logged out through LoginManager instead of getting an
            // error reply.
            if (ex is UnauthorizedAccessException)
            {
                WebConsole.Web.Util.LoginManager.SSCLogout();
                return;
            }
            // When there is no last error, an empty SSCException is used so the JSON reply still
            // has an entry; any other exception is converted for the client by SSCUtility.
            SSCException clientEx = (ex == null) ? new SSCException() : SSCUtility.ConvertToClientException(ex);

            try
            {
                // Its cause's message after it, as a page's error list gives it (SSCPage.ExitSscExceptionByJson).
                if (clientEx.InnerException != null)
                {
                    WebConsole.Web.Util.SSCExceptionHandler.GetInstance().Push(new SSCException(clientEx.InnerException.Message));
                }
                WebConsole.Web.Util.SSCExceptionHandler.GetInstance().Push(clientEx);
                Server.ClearError();
                ExitSscExceptionByJson();
            }
            catch
            {
                // If queuing or writing the JSON reply throws, the client gets a bare 401 with an
                // empty body instead.
                Response.StatusCode = 401;
			    Server.ClearError();
			    Response.Clear();
			    Response.End();
            }
        }

        protected void Session_Start(object sender, EventArgs e)
        {
            logger.Info(string.Format("Session {0} Start", this.Session.SessionID));
        }

        protected void Session_End(object sender, EventArgs e)
        {
            UniversalConnectorServerClient client = Session["WcfClient"] as UniversalConnectorServerClient;
            if (client != null)
            {
                try
                {
                    try
                    {
                        // Close on a faulted channel throws, so a faulted client is aborted; a
                        // failure while closing also falls back to Abort.
                        if (client.State != CommunicationState.Faulted)
                        {
                            client.Close();
                        }
                        else
                        {
                            client.Abort();
                        }
                    }
                    catch (Exception)
                    {
                        client.Abort();
                    }
                }
                finally
                {
                    client = null;
                }
            }
            Session.Clear();
            // SessionID can still be read after Session.Clear, which only removes the stored
            // items.
            logger.Info(string.Format("Session {0} End.", this.Session.SessionID));
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            logger.Debug(this.Request.Url + " Request start.");
        }

        protected void Application_EndRequest(object sender, EventArgs e)
        {
            logger.Debug(this.Request.Url + " Request end.");
        }

        protected void ExitSscExceptionByJson()
        {
            Hashtable ht = new Hashtable();

            SSCException[] sscExceptions = WebConsole.Web.Util.SSCExceptionHandler.GetInstance().ToArray();
            WebConsole.Web.Util.SSCExceptionHandler.GetInstance().Clear();

            Response.StatusCode = 500;

            string result = WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(sscExceptions);
            Response.Clear();
			Response.Write(result);           
		    Response.End();
        }

        protected void Application_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            try
            {
                // Puts the session id into log4net's MDC under "session" so log lines from this
                // request can show it. Requests served without session state have a null Session;
                // the resulting NullReferenceException is ignored, and those requests log without
                // the id.
                log4net.MDC.Set("session", HttpContext.Current.Session.SessionID);
            }
            catch (NullReferenceException)
            {
            }
        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
            string cookieName = FormsAuthentication.FormsCookieName;
            HttpCookie authCookie = Context.Request.Cookies[cookieName];

            if (authCookie == null)
            {
                return;
            }

            FormsAuthenticationTicket authTicket = null;

            try
            {
                // A cookie that cannot be decrypted makes Decrypt throw; the request then stays
                // anonymous instead of failing.
                authTicket = FormsAuthentication.Decrypt(authCookie.Value);
            }
            catch
            {
                return;
            }
            if (authTicket == null || authTicket.Expired)
            {
                return;
            }

            // Roles are carried in the ticket's UserData, joined by '|'. For example,
            // "Admin|Operator" gives the roles "Admin" and "Operator", and an empty UserData gives
            // one empty role.
            string[] roles = authTicket.UserData.Split(new char[] { '|' });
            FormsIdentity id = new FormsIdentity(authTicket);
            System.Security.Principal.GenericPrincipal user = new System.Security.Principal.GenericPrincipal(id, roles);
            Context.User = user;
        }

        public void FormsAuthentication_OnAuthenticate(Object sender, FormsAuthenticationEventArgs args)
        {
            string[] headNames = HttpContext.Current.Request.Headers.AllKeys;
            bool isAjax = false;
            // The Prototype JavaScript library sends an X-Prototype-Version header on its AJAX
            // calls; header names are compared in lower case.
            for (int i = 0; i < headNames.Length; i++)
            {
                string headName = headNames[i];
                if ("x-prototype-version".Equals(headName.ToLower()))
                {
                    isAjax = true;
                }
            }

            if (FormsAuthentication.CookiesSupported == true)
            {
                if (isAjax)
                {
                    string loginPath = VirtualPathUtility.ToAbsolute("~/Login.aspx");
                    // Calls with no referrer, or made from the login page itself, are let through
                    // so the login screen works before a ticket exists.
                    if (HttpContext.Current.Request.UrlReferrer == null || loginPath.ToLower().Equals(HttpContext.Current.Request.UrlReferrer.LocalPath.ToLower()))
                    {
                        return;
                    }

                    HttpCookie cookie = Context.Request.Cookies[FormsAuthentication.FormsCookieName];

                    if (cookie == null)
                    {
                        // A missing cookie or an expired ticket throws here, and Application_Error
                        // handles that by logging the user out.
                        throw new UnauthorizedAccessException();
                    }

                    FormsAuthenticationTicket ticket = FormsAuthentication.Decrypt(cookie.Value);

                    if (ticket.Expired)
                    {
                        throw new UnauthorizedAccessException();
                    }
                }
            }
        }
    }
}
