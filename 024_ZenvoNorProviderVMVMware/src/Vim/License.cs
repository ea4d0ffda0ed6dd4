using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    public partial class HostSystem
    {
        /// <summary>
        /// Assigns the license key to the host through the license manager's assignment manager.
        /// </summary>
        internal void UpdateAssignedLicense(LicenseManager licenseManager, string licenseKey)
        {
            ManagedObjectReference assignment = licenseManager.Refresh("licenseAssignmentManager") as ManagedObjectReference;
            this.Refresh(PROP_Name);
            this.InvokeMethod(() => this.Conn.VimService.UpdateAssignedLicense(assignment, this.Self.Value, licenseKey, this.Name));
        }
    }
}
