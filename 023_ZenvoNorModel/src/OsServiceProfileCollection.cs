using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Collection class of OsServiceProfile
    /// </summary>
    [CollectionDataContract]
    public class OsServiceProfileCollection : ModelCollection<OsServiceProfile>
    {
    }
}
