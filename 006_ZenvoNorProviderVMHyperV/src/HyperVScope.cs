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

        /// <summary>Drops what was read from the host, so the next call reconnects.</summary>
        public void Clear()
        {
        }
    }
}
