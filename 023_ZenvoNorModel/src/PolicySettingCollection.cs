using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// PolicySetting Collection (its callers sort, search and slice it as a list)
    /// </summary>
    [CollectionDataContract]
    public class PolicySettingCollection : List<PolicySetting>
    {
    }
}
