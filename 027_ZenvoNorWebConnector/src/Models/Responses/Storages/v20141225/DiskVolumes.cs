using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.WebConnector.Models.Responses.Storages.v20141225
{
    /// <summary>
    /// ディスクボリューム情報の配列です
    /// </summary>
    [CollectionDataContract(Name = "DiskVolumes", ItemName = "DiskVolume", Namespace = "ZenvoNor.WebConnector.Models.Responses.Storages.v20141225")]
    public class DiskVolumes : List<DiskVolume>
    {
    }
}
