using System;

namespace ZenvoNor.Core
{
    /// <summary>
    /// The target of a resource event that the analysis moves to another element (the machine of a
    /// custom object): the SNMP target's message and ids under the name the analysis uses.
    /// </summary>
    internal class ResouceEventTarget : SNMPTargetIdentifier
    {
        public ResouceEventTarget(string logMessage, Guid guid, Guid uuid)
            : base(logMessage, guid, uuid)
        {
        }
    }
}
