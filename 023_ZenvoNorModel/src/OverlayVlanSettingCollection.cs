using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Collection class of OverlayVlanSetting
    /// </summary>
    [CollectionDataContract]
    public class OverlayVlanSettingCollection : ModelCollection<OverlayVlanSetting>
    {
    }
}
