using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// TagCloudHistory: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class TagCloudHistory
    {    }
}
