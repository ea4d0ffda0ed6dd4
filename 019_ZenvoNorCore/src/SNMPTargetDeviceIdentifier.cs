using System.Net;
using ZenvoNor.Model;

namespace ZenvoNor.Core
{
    /// <summary>
    /// This class expresses TargetDevice information for the resource event corresponding to SNMP Trap.
    /// </summary>
    internal class SNMPTargetDeviceIdentifier : ITargetDeviceIdentifier
    {
        public IPAddress Ip
        {
            get;
            set;
        }

        public ModelBase TargetModel 
        {
            get;
            private set;
        }

        /// <summary>
        /// Leaves Ip and TargetModel null; readers of a catalogue event's device must allow for
        /// that.
        /// </summary>
        public SNMPTargetDeviceIdentifier()
        {
            Ip = null;
            TargetModel = null;
        }

        /// <summary>
        /// IPAddress.Parse throws on a null or malformed address, so a bad address fails
        /// construction rather than leaving Ip null.
        /// </summary>
        public SNMPTargetDeviceIdentifier(string ipaddr, ModelBase node = null)
        {
            Ip = IPAddress.Parse(ipaddr);
            TargetModel = node;
        }
    }
}
