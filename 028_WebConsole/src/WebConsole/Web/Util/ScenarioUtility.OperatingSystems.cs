using ZenvoNor;

namespace WebConsole.Web.Util
{
    public static partial class ScenarioUtility
    {
        /// <summary>Whether the OS type is a Windows one (server, client or IPF), whose customization has an owner, organization and time zone.</summary>
        public static bool isWindowsOperatingSystem(OperatingSystemType type)
        {
            return (type & (OperatingSystemType.WindowsServer | OperatingSystemType.WindowsClient | OperatingSystemType.WindowsIpf)) != 0;
        }
    }
}
