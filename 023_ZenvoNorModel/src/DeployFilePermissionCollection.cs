using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Collection class of DeployFilePermission
    /// </summary>
    [CollectionDataContract]
    public class DeployFilePermissionCollection : ModelCollection<DeployFilePermission>
    {
    }
}
