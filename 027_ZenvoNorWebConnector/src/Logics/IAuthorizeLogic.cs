using ZenvoNor.WebConnector.Models;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// Checks a request's signature and gives the credential it calls the management server with.
    /// </summary>
    public interface IAuthorizeLogic : ILogic
    {
        UcCredential Authorize(string httpMethod, string path, string date, string authorization, string clientEndPoint);
    }
}
