using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The accounts of a custom profile as a guest's customization names them: the local account
    /// that controls the machine (an administrator the profile adds) and the built-in
    /// administrator.
    /// </summary>
    internal static class CustomizationIdentity
    {
        internal static class LocalAccount
        {
            internal static bool IsController(AccountProfile account)
            {
                return account != null && !account.Builtin && account.RoleType == AccountRoleType.Administrator;
            }
        }

        internal static class GuiUnattended
        {
            internal static bool IsBuiltinAdministrator(AccountProfile account)
            {
                return account != null && account.Builtin && account.RoleType == AccountRoleType.Administrator;
            }
        }
    }
}

namespace ZenvoNor.Provider.VM.VMware
{
    internal static class EnumerableExtensions
    {
        /// <summary>Turns a null sequence into an empty one.</summary>
        internal static System.Collections.Generic.IEnumerable<T> OrEmpty<T>(this System.Collections.Generic.IEnumerable<T> self)
        {
            return self ?? new T[0];
        }
    }
}
