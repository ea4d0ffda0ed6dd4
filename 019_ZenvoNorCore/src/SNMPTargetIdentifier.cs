using System;
using ZenvoNor.Model;

namespace ZenvoNor.Core
{
    /// <summary>
    /// This class expresses Target information for the resource event corresponding to SNMP Trap.
    /// </summary>
    internal class SNMPTargetIdentifier : ITargetIdentifier
    {
        /// <summary>
        /// Placeholder target with an empty message and both ids Guid.Empty, as used for the
        /// catalogue events built in makeAllEvents.
        /// </summary>
        public SNMPTargetIdentifier()
        {
            this.logMessage = "";
            this.guid = Guid.Empty;
            this.uuid = Guid.Empty;
        }

        public SNMPTargetIdentifier(string logMessage, Guid guid, Guid uuid)
        {
            this.logMessage = logMessage;
            this.guid = guid;
            this.uuid = uuid;
        }

        // There is no uuid at the time to make SNMPMachine.
        public SNMPTargetIdentifier(string logMessage)
        {
            this.logMessage = logMessage;
            this.guid = Guid.Empty;
            this.uuid = Guid.Empty;
        }

        string logMessage;

        public string LogMessage
        {
            get { return this.logMessage; }
        }

        Guid guid;

        /// <summary>
        /// Guid has a setter while Uuid does not, so the guid can be filled in after construction
        /// but the uuid stays whatever the constructor gave.
        /// </summary>
        public Guid Guid
        {
            get { return this.guid; }
            set { this.guid = value; }
        }

        Guid uuid;

        public Guid Uuid
        {
            get { return this.uuid; }
        }
    }
}
