using System;
using System.Collections.Generic;
using System.Net;

namespace ZenvoNor.Core
{
    /// <summary>
    /// Kind of a received trap: an ordinary SNMP trap, or a platform event trap (PET) from a BMC.
    /// </summary>
    public enum TrapType
    {
        NormalSnmpTrap,
        PetTrap,
    }

    /// <summary>
    /// One received SNMP trap: its header fields and its variable bindings, each OID with the
    /// values bound to it (int, uint, ulong, IPAddress, string or byte[]).
    /// </summary>
    public class SNMPTrap
    {
        public SNMPTrap()
        {
            SnmpVarBindList = new Dictionary<string, List<object>>();
            OccurredDate = DateTime.Now;
        }

        public TrapType TrapType { get; set; }
        public string Enterprise { get; set; }
        public IPAddress AgentAddress { get; set; }
        public IPAddress SourceAddress { get; set; }
        public ulong Timestamp { get; set; }
        public int GenericTrap { get; set; }
        public int SpecificTrap { get; set; }
        public string Community { get; set; }
        public Dictionary<string, List<object>> SnmpVarBindList { get; set; }
        public DateTime OccurredDate { get; set; }

        public override string ToString()
        {
            return string.Format("Enterprise:{0} Agent:{1} Source:{2} Generic:{3} Specific:{4} VarBinds:{5}",
                Enterprise, AgentAddress, SourceAddress, GenericTrap, SpecificTrap, SnmpVarBindList.Count);
        }
    }

    /// <summary>
    /// A trap as the machine event manager hands it to its listeners.
    /// </summary>
    public class MachineEvent
    {
        public MachineEvent(SNMPTrap eventData)
        {
            EventData = eventData;
        }

        public SNMPTrap EventData { get; private set; }
    }

    /// <summary>
    /// A received trap, as the trap receiver signals it (SNMPTrapHandler).
    /// </summary>
    public class TrapEventArgs : EventArgs
    {
        public TrapEventArgs(SNMPTrap trap)
        {
            Trap = trap;
        }

        public SNMPTrap Trap { get; private set; }
    }

    /// <summary>
    /// A received platform event trap, as the trap receiver signals it (PETHandler).
    /// </summary>
    public class PetEventArgs : EventArgs
    {
        public PetEventArgs(SNMPTrap trap)
        {
            Trap = trap;
        }

        public SNMPTrap Trap { get; private set; }
    }

    /// <summary>
    /// WinSNMP's octet string and object identifier (smi.h), as they sit in SMIVUNION.
    /// </summary>
    public struct smiOCTETS
    {
        public uint len;
        public IntPtr ptr;
    }

    public struct smiOID
    {
        public uint len;
        public IntPtr ptr;
    }
}
