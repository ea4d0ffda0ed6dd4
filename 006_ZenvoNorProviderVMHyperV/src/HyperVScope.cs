using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>One Hyper-V host as the provider reaches it: its manager (account) and connection.</summary>
    internal partial class HyperVScope
    {
        public HyperVScope(Manager manager)
        {
            Manager = manager;
        }

        public Manager Manager { get; private set; }

        /// <summary>The account a host or cluster is reached with: a bare user name is the host's own.</summary>
        public static string GetUserID(Manager manager)
        {
            if (manager.UserId == null || manager.UserId.Contains("\\") || manager.UserId.Contains("@"))
            {
                return manager.UserId;
            }
            return manager.HostName + "\\" + manager.UserId;
        }

        /// <summary>The host's account split into user and domain (the host's own for a bare user), and its password.</summary>
        public void GetManagerInfo(out string userName, out string domain, out string password)
        {
            string userId = GetUserID(Manager) ?? "";
            int at = userId.IndexOf('@');
            int slash = userId.IndexOf('\\');
            if (slash >= 0)
            {
                domain = userId.Substring(0, slash);
                userName = userId.Substring(slash + 1);
            }
            else
            {
                userName = at >= 0 ? userId.Substring(0, at) : userId;
                domain = at >= 0 ? userId.Substring(at + 1) : null;
            }
            password = string.IsNullOrEmpty(Manager.Password) ? null : ZenvoNor.Encoding.Decode(Manager.Password);
        }
    }
}
