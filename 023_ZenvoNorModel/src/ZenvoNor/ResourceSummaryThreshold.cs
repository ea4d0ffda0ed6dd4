using System.Runtime.Serialization;

namespace ZenvoNor
{
    /// <summary>
    /// The monitoring threshold of one resource type of a resource pool, as the management server
    /// stores it (GetResourceSummaryThreshold, SetResourcePoolMonitorSetting).
    /// </summary>
    [DataContract]
    public class ResourceSummaryThreshold
    {
    }
}
