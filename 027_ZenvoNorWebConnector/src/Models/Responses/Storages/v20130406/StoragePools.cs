using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZenvoNor.WebConnector.Models.Responses.Storages.v20130406
{
    /// <summary>
    /// ストレージプールの配列です
    /// </summary>
    [CollectionDataContract(Name = "StoragePools", ItemName = "StoragePool",
        Namespace = "ZenvoNor.WebConnector.Models.Responses.Storages.v20130406")]
    public class StoragePools : List<StoragePool>
    {
    }
}
