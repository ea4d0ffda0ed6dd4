using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Collection class of CustomObjectParam
    /// </summary>
    [CollectionDataContract]
    public class CustomObjectParamCollection : ModelCollection<CustomObjectParam>
    {
    }
}
