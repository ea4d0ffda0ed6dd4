// The system log of the system management library, which the managed-object wrappers and the alarm
// definitions name in a `using` alias only and write nothing to.
namespace SystemManagement
{
    internal static class SystemLogger
    {
    }
}
