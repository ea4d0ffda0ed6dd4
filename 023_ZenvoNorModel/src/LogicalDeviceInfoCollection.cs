using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Collection class of LogicalDeviceInfo
    /// </summary>
    [CollectionDataContract]
    public class LogicalDeviceInfoCollection : ModelCollection<LogicalDeviceInfo>
    {
    }
}
