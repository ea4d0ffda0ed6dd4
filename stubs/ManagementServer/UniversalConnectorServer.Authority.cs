// Part of the management-server stand-in: operation privileges of the signed-in user.
using ZenvoNor.UniversalConnector;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>
        /// Whether the signed-in user holds the privileges: the stand-in keeps no sign-in session
        /// (as for GetViewAccessAuthority), and each initial role holds every operation privilege.
        /// </summary>
        public bool CheckOperationAuthority(PrivilegeKeyword[] keywordList)
        {
            return true;
        }
    }
}
