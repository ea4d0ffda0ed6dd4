using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Collection class of Account Profile
    /// </summary>
    [CollectionDataContract]
    public class AccountProfileCollection : ModelCollection<AccountProfile>
    {
    }
}
