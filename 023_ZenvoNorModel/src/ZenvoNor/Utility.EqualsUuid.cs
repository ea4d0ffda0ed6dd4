using System;

namespace ZenvoNor
{
    public static partial class Utility
    {
        /// <summary>
        /// Whether two UUIDs name one machine: equal as given or in one of the other byte orders a
        /// UUID may have been stored in (CreateUuidList), so that sources that read a UUID differently
        /// still match (009's VM CMDB layer).
        /// </summary>
        public static bool EqualsUuid(Guid uuid1, Guid uuid2)
        {
            return CreateUuidList(uuid1.ToByteArray()).Contains(uuid2);
        }
    }
}
