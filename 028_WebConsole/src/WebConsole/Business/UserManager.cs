using System.ServiceModel;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;

namespace WebConsole.Business
{
    /// <summary>
    /// Forwards the user operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public class UserManager : AbstractManager, IUserManager
    {
        public UserAccountType LogOn(string userName, string password, string clientInformation)
        {
            try
            {
                return WcfClient.LogOn(userName, password, clientInformation);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.UserAccount QueryUserAccountByName(string userName)
        {
            try
            {
                return WcfClient.QueryUserAccountByName(userName);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ViewType[] GetViewAccessAuthority()
        {
            try
            {
                return WcfClient.GetViewAccessAuthority();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
