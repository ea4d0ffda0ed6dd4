using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Collection class of OsServiceSetting
    /// </summary>
    [CollectionDataContract]
    public class OsServiceSettingCollection : ModelCollection<OsServiceSetting>
    {
    }
}
