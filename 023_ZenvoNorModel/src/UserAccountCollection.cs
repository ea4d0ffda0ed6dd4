using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// UserAccount Collection (its callers sort, search and slice it as a list)
    /// </summary>
    [CollectionDataContract]
    public class UserAccountCollection : List<UserAccount>
    {
    }
}
