using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;

namespace WebConsole.Business
{
    /// <summary>The user and log-on operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface IUserManager
    {
        UserAccountType LogOn(string userName, string password, string clientInformation);
        ZenvoNor.Model.UserAccount QueryUserAccountByName(string userName);
        ViewType[] GetViewAccessAuthority();
    }
}
