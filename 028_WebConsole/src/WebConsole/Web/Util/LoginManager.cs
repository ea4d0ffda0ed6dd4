using System.Net;
using System.Web;
using System.Web.Security;
using ZenvoNor;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// The signed-in user of the current session. The credential is kept under
    /// "SSCLoginCredential", the key SSCPage checks before every page but the login page.
    /// </summary>
    public static class LoginManager
    {
        private const string CredentialKey = "SSCLoginCredential";

        public static NetworkCredential UserCredential
        {
            get { return HttpContext.Current.Session[CredentialKey] as NetworkCredential; }
            set { HttpContext.Current.Session[CredentialKey] = value; }
        }

        public static string UserName
        {
            get
            {
                NetworkCredential credential = UserCredential;
                return credential == null ? null : credential.UserName;
            }
        }

        public static UserAccountType UserAccountType
        {
            get
            {
                object value = HttpContext.Current.Session["UserAccountType"];
                return value == null ? UserAccountType.Unknown : (UserAccountType)value;
            }
            set { HttpContext.Current.Session["UserAccountType"] = value; }
        }

        public static CertificationType CertificationType
        {
            get
            {
                object value = HttpContext.Current.Session["CertificationType"];
                return value == null ? default(CertificationType) : (CertificationType)value;
            }
            set { HttpContext.Current.Session["CertificationType"] = value; }
        }

        /// <summary>What the management server records of the client at log-on: its address.</summary>
        public static string ClientInfomation
        {
            get { return HttpContext.Current.Request.UserHostAddress; }
        }

        /// <summary>Drops the forms ticket and the session.</summary>
        public static void SSCLogout()
        {
            FormsAuthentication.SignOut();
            HttpContext.Current.Session.Clear();
            HttpContext.Current.Session.Abandon();
        }
    }
}
