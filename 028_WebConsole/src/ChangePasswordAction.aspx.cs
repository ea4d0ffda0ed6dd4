/*
 * Changes the signed-in user's password when the request's action is "setting", taking the old and
 * new passwords from the request and the user name from LoginManager.
 */
using System;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;

public partial class Control_User_Action_ChangePasswordAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string action = Request["action"];
        if ("setting".Equals(action))
        {
            string oldpassword = Request["oldpassword"];
            string newpassword = Request["newpassword"];
            string currentUserName = GetCurrentUserName();
            IUserManager userManager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
            userManager.ChangeUserPassword(currentUserName, oldpassword, newpassword);
        }

        // A single space is written for every request, whatever the action and whether or not a
        // password change ran.
        Response.Write(" ");
    }

    private string GetCurrentUserName()
    {
        return LoginManager.UserName;
   }
}
