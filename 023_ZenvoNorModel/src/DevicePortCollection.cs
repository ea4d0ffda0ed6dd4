using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// DevicePort Collection (its callers sort, search and slice it as a list)
    /// </summary>
    [CollectionDataContract]
    public class DevicePortCollection : List<DevicePort>
    {
    }
}
