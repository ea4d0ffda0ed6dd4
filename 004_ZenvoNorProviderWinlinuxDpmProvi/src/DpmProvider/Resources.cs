/*
 * Holds the DPM provider's error texts as constants; the remove-error format takes the server as
 * {0} and the cause as {1}.
 */
namespace ZenvoNor.Provider.DpmProvider
{
    /// <summary>Texts of the DPM provider's errors.</summary>
    internal static class Resources
    {
        internal const string PVM_DPM_SUBSYSTEM_NOT_DELETE = "The manager is not a DPM server; the DPM provider cannot remove it.";
        internal const string PVM_DPM_MANAGER_REMOVE_ERR = "Failed to remove the DPM server {0}. {1}";
    }
}
