using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Custom Object Collection
    /// </summary>
    [CollectionDataContract]
    public class CustomObjectCollection : ModelCollection<CustomObject>
    {
    }
}
