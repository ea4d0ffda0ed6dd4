/*
 * Handles login and logout requests chosen by the action parameter. Login asks the user manager to
 * log the user on. When the account type is known, it stores the credential, account type and
 * certification type on LoginManager and sets a non-persistent forms authentication cookie. It
 * also records the user's accessible views in session and chooses the first perspective to show. A
 * completed login answers with a JSON object holding an access flag. A communication failure
 * during logon removes the cached client from session before the exception is rethrown.
 */
using System;
using WebConsole.Plugins;
using WebConsole.Web.Util;
using System.Net;
using System.Collections;
using WebConsole.Serialize;
using WebConsole.Web;
using log4net;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using WebConsole.Business;
using ZenvoNor.Framework.Exception;
using System.ServiceModel;
using Spring.Context;
using Spring.Objects.Factory;
using System.Collections.Generic;
using System.Web;
// The account the management server answers with, not the data-access facade of the same name.
using UserAccount = ZenvoNor.Model.UserAccount;

public partial class Common_MainPage_Action_Login : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(Common_MainPage_Action_Login).Name);

    private const string LOGIN = "login";
    private const string LOGOUT = "logout";

    protected void Page_Load(object sender, EventArgs e)
    {
        string action = Request["action"];
        if (LOGIN.Equals(action))
        {
            SSCLogin();
        }
        else if (LOGOUT.Equals(action))
        {
            SSCLogout();
        }
    }

    private void SSCLogin()
    {
        string userName = Request["userName"];
        string password = Request["password"];
        NetworkCredential userCredential = null;

        bool access = false;
        IUserManager mgr = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
        UserAccountType uat;

        try
        {
            uat = mgr.LogOn(userName, password, LoginManager.ClientInfomation);
        }
        catch (CommunicationException e)
        {
            // Drops the session's cached client before rethrowing, so this session does not keep
            // using it.
            Session.Remove("WcfClient");
            throw e;
        }

        // An Unknown account type counts as a refused logon: nothing is stored and access stays
        // false.
        if (uat == UserAccountType.Unknown)
        {
            access = false;
        }
        else
        {
            UserAccount account = mgr.QueryUserAccountByName(userName);
            LoginManager.CertificationType = account.CertificationType;

            userCredential = new NetworkCredential();
            userCredential.UserName = userName;
            userCredential.Password = password;

            LoginManager.UserCredential = userCredential;
            LoginManager.UserAccountType = uat;
            access = true;
            System.Web.Security.FormsAuthentication.SetAuthCookie(userName, false);

            IUserManager usrMgr = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
            ViewType[] viewTypes = usrMgr.GetViewAccessAuthority();

            // Joins the enum names with no separator; GroupView and ResourceView give
            // "GroupViewResourceView".
            String viewtypeString = "";
            for (int i = 0; i < viewTypes.Length; i++)
            {
                viewtypeString += viewTypes[i];

            }

            Session["viewtype"] = viewtypeString;
            IApplicationContext ctx = Application["AppContext"] as IApplicationContext;

            IPerspectiveManager perspectiveManager = ctx.GetObject("PerspectiveManager") as IPerspectiveManager;
            Session["PerspectiveManager"] = perspectiveManager;

            // The default perspective stays only when none of the view types checked below is
            // granted.
            string initPerspectiveName = perspectiveManager.DefaultPerspectiveName;

            //権限パースペクティブの初期表示
            var accessablePersp = new List<ViewType>(viewTypes);

            // The first match in this fixed order wins, so a user with both GroupView and
            // ControlView starts in Operating.
            if(accessablePersp.Contains(ViewType.GroupView))
            {
                initPerspectiveName = "Operating";
            }
            else if(accessablePersp.Contains(ViewType.VirtualView))
            {
                initPerspectiveName = "Virtual";
            }
            else if(accessablePersp.Contains(ViewType.ResourceView))
            {
                initPerspectiveName = "Resource";
            }
            else if(accessablePersp.Contains(ViewType.PortalView))
            {
                initPerspectiveName = "Portal";
                
            }
            else if(accessablePersp.Contains(ViewType.MonitoringView))
            {
                initPerspectiveName = "Monitor";
            }
            else if(accessablePersp.Contains(ViewType.ControlView))
            {
                initPerspectiveName = "Control";
            }

            Session["InitialPerspectiveName"] = initPerspectiveName;
        }

        Hashtable hashtable = new Hashtable();
        hashtable.Add("access", access);
        Response.Write(JsonSerializer.GetInstance().ToJson(hashtable));
    }

    private void SSCLogout()
    {
        LoginManager.SSCLogout();
    }
}
