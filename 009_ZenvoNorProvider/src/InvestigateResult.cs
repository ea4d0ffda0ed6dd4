using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// What an investigation of a machine found: whether its manager is available (the manager's
    /// product named), the state of the connection to its OS, the access to its disks, and the
    /// message of what failed.
    /// </summary>
    public class InvestigateResult
    {
        public InvestigateResult(bool isManagerAvailable, string managerName)
        {
            this.IsManagerAvailable = isManagerAvailable;
            this.ManagerName = managerName;
            this.OSStatusResult = ConnectionStatus.Unknown;
            this.DiskResult = DiskAccessStatus.Unchecked;
        }

        public bool IsManagerAvailable { get; private set; }

        public string ManagerName { get; private set; }

        public ConnectionStatus OSStatusResult { get; set; }

        public DiskAccessStatus DiskResult { get; set; }

        public string ErrorMessage { get; set; }
    }

    /// <summary>Whether a machine's disks could be written to.</summary>
    public enum DiskAccessStatus
    {
        Unchecked,
        Normal,
        Abnormal,
    }
}
