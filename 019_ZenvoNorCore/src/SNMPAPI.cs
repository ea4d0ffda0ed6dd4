using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using ZenvoNor.Core;
using ZenvoNor.Model;

namespace ZenvoNor.Core
{
    public enum SNMPAPI_SYNTAX
    {
        /// <summary>
        /// These values are the ASN.1 and SNMP tag bytes used by WinSNMP, so they must not be
        /// renumbered.
        /// </summary>
        SNMP_SYNTAX_SEQUENCE = 0x30, // SEQUENCE (Aggregate type)
        SNMP_SYNTAX_INT = 0x02, // Integer
        /// <summary>
        /// This shares 0x02 with SNMP_SYNTAX_INT, so converting the value to a name may give either
        /// member.
        /// </summary>
        SNMP_SYNTAX_INT32 = 0x02, // Same as SNMP_SYNTAX_INT
        SNMP_SYNTAX_BITS = 0x03, // BIT STRING
        SNMP_SYNTAX_OCTETS = 0x04, // OCTET STRING
        SNMP_SYNTAX_NULL = 0x05, // NULL
        SNMP_SYNTAX_OID = 0x06, // OBJECT IDENTIFIER
        SNMP_SYNTAX_IPADDR = 0x40, // Internet Protocol address (IP)
        SNMP_SYNTAX_CNTR32 = 0x41, // Counter,  Application wide
        SNMP_SYNTAX_GAUGE32 = 0x42, // Gauge
        SNMP_SYNTAX_TIMETICKS = 0x43, // TimeTicks
        SNMP_SYNTAX_OPAQUE = 0x44, // Opaque
        SNMP_SYNTAX_NSAPADDR = 0x45, // Network Service Access Point address (NSAP)
        SNMP_SYNTAX_CNTR64 = 0x46, // Counter64 
        SNMP_SYNTAX_UINT32 = 0x47, // Unsigned 32-bit Integer
        /// <summary>
        /// These three are exception markers returned in place of a value, not real data types; the
        /// value for such a varbind is empty.
        /// </summary>
        SNMP_SYNTAX_NOSUCHOBJECT = 0x80, // SNMP v2 18.10. The following three exceptions are returned in place of a value, combined with a suitable varBind. To achieve
        SNMP_SYNTAX_NOSUCHINSTANCE = 0x81, // compatibility with SNMPv1 these are encoded in the same way as an ASN.1 NULL, namely the ASN.1 tag shall have the values shown and the length shall be zero
        SNMP_SYNTAX_ENDOFMIBVIEW = 0x82,
    }

    public enum SNMPAPI_PDU
    {
        /// <summary>
        /// These are the PDU type tags from the SNMP standards; WinSNMP returns them as they are,
        /// so the numbers must stay fixed.
        /// </summary>
        SNMP_PDU_GET = 0xA0, // SNMPv1
        SNMP_PDU_GETNEXT = 0xA1, // SNMPv1
        SNMP_PDU_RESPONSE = 0xA2, // SNMPv1
        SNMP_PDU_SET = 0xA3, // SNMPv1
        /// <summary>
        /// A v1 trap uses its own PDU layout, with enterprise, agent address and generic and
        /// specific trap fields, while a v2 trap carries the same data as varbinds.
        /// </summary>
        SNMP_PDU_V1TRAP = 0xA4, // SNMPv1

        SNMP_PDU_GETBULK = 0xA5, // SNMPv2
        SNMP_PDU_INFORM = 0xA6, // SNMPv2
        SNMP_PDU_TRAP = 0xA7, // SNMPv2
    }

    public enum SNMPAPI_ERROR_STATUS
    {
        /// <summary>
        /// These are the error-status codes from the protocol PDU; 0 to 5 are the SNMPv1 set and
        /// the rest were added in SNMPv2.
        /// </summary>
        SNMP_ERROR_NOERROR = 0, // SNMPv1
        SNMP_ERROR_TOOBIG = 1, // SNMPv1
        SNMP_ERROR_NOSUCHNAME = 2, // SNMPv1
        SNMP_ERROR_BADVALUE = 3, // SNMPv1
        SNMP_ERROR_READONLY = 4, // SNMPv1
        SNMP_ERROR_GENERR = 5, // SNMPv1
        SNMP_ERROR_NOACCESS = 6, // SNMPv2
        SNMP_ERROR_WRONGTYPE = 7, // SNMPv2
        SNMP_ERROR_WRONGLENGTH = 8, // SNMPv2
        SNMP_ERROR_WRONGENCODING = 9, // SNMPv2
        SNMP_ERROR_WRONGVALUE = 10, // SNMPv2
        SNMP_ERROR_NOCREATION = 11, // SNMPv2
        SNMP_ERROR_INCONSISTENTVALUE = 12, // SNMPv2
        SNMP_ERROR_RESOURCEUNAVAILABLE = 13, // SNMPv2
        SNMP_ERROR_COMMITFAILED = 14, // SNMPv2
        SNMP_ERROR_UNDOFAILED = 15, // SNMPv2
        SNMP_ERROR_AUTHORIZATIONERROR = 16, // SNMPv2
        SNMP_ERROR_NOTWRITABLE = 17, // SNMPv2
        SNMP_ERROR_INCONSISTENTNAME = 18, // SNMPv2
    }

    public enum SNMPAPI_RETRANSMIT : uint
    {
        SNMPAPI_OFF = 0, // Off
        SNMPAPI_ON = 1, // On
    }

    public enum SNMPAPI_REGISTER : uint
    {
        SNMPAPI_OFF = 0,
        SNMPAPI_ON = 1,
    }

    public enum SNMPAPI_TRANSLATE : uint
    {
        /// <summary>
        /// This sets how WinSNMP translates entity and context names, and it is passed to the
        /// native API, so the uint values must match its constants.
        /// </summary>
        SNMPAPI_TRANSLATED = 0, // Indicates that the names are to be translated while receiving messages
        SNMPAPI_UNTRANSLATED_V1 = 1, // Indicates that the names should not be translated.
        SNMPAPI_UNTRANSLATED_V2 = 2, // Used for V2C
    }

    /// <summary>
    /// 返却値
    /// </summary>
    public enum SNMPAPI_STATUS : uint
	{
		/// <summary>
		/// The numbering must match the WinSNMP status codes. FAILURE is 0, so a zero or unset
		/// value reads as failure; the codes from 100 up come from the transport layer.
		/// </summary>
		SNMPAPI_FAILURE = 0,	
		SNMPAPI_SUCCESS = 1,
        SNMPAPI_ALLOC_ERROR = 2, // Memory allocation error
        SNMPAPI_CONTEXT_INVALID = 3, //The specified entity context for the manager is invalid.
        SNMPAPI_CONTEXT_UNKNOWN = 4, //The specified entity context is unknown.
        SNMPAPI_ENTITY_INVALID = 5, //The specified entity for an Agent is invalid.
        SNMPAPI_ENTITY_UNKNOWN = 6, // The specified entity for an Agent is unknown.
        SNMPAPI_INDEX_INVALID = 7, // The specified index into the Variable Bindings List (VBL) does not exist because the index is out of range, or the Variable Bindings List is empty
        SNMPAPI_NOOP = 8, // Nop operation
        SNMPAPI_OID_INVALID = 9, // The specified OID is not valid within the context
        SNMPAPI_OPERATION_INVALID = 10, // The specified operation is not valid for the message type (PDU).
        SNMPAPI_OUTPUT_TRUNCATED = 11, // The output is truncated.
        SNMPAPI_PDU_INVALID = 12, // The message type (PDU) is not valid
        SNMPAPI_SESSION_INVALID = 13, // The SNMP session is not valid
        SNMPAPI_SYNTAX_INVALID = 14, // The syntax type is invalid.
        SNMPAPI_VBL_INVALID = 15, // The Variable Bindings List is not valid
        SNMPAPI_MODE_INVALID = 16, // The mode is not valid
        SNMPAPI_SIZE_INVALID = 17, // The size of the data buffer is not valid
        SNMPAPI_NOT_INITIALIZED = 18, // SNMP extensions are not initialized or are not supported.
        SNMPAPI_MESSAGE_INVALID = 19, // Message type
        SNMPAPI_HWND_INVALID = 20, // A window handle is not valid
        SNMPAPI_OTHER_ERROR = 99,
        // Error: Trap errors
        SNMPAPI_TL_NOT_INITIALIZED = 100, // Trap layer (TL) is not initialized; call the SnmpStartup function.
        SNMPAPI_TL_NOT_SUPPORTED = 101, // The Microsoft-provided portable SNMP code (PSNMP) does not include support for the specified transport; a destination address is not valid
        SNMPAPI_TL_NOT_AVAILABLE = 102, // The trap layer (TL) is unable to communicate over the network.
        SNMPAPI_TL_RESOURCE_ERROR = 103, // The trap layer (TL) runs out of network resources.
        SNMPAPI_TL_UNDELIVERABLE = 104, // The message cannot be sent.
        SNMPAPI_TL_SRC_INVALID = 105, // The source transport address returned in recvAddr.addr is not valid.
        SNMPAPI_TL_INVALID_PARAM = 106, // Invalid param, if provided.
        SNMPAPI_TL_IN_USE = 107, // Trap handle already in use.
        SNMPAPI_TL_TIMEOUT = 108, // No response arrived before the timeout expired.
        SNMPAPI_TL_PDU_TOO_BIG = 109, // The PDU is too large for a network packet and the requested non-fragmentation management flag is set.
        SNMPAPI_TL_OTHER = 199, // Some error the Trap Layer cannot describe.
   
    }

    /// <summary>   
    /// SNMPAPIのうち、SMIpublic/smi.hを定義。
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct SMIVUNION
    {
        [FieldOffset(0)]
        public Int32 sNumber; // int32 (signed number)
        [FieldOffset(0)]
        public UInt32 uNumber; // uint32 (unsigned number), also used for counter, uinteger, gauge
        /// <summary>
        /// Counter64 values are read through this 64-bit view; reading sNumber or uNumber gives
        /// only the low 32 bits on little-endian hardware.
        /// </summary>
        [FieldOffset(0)]
        public Int64 hNumber; // hyper (64bit integer)
        [FieldOffset(0)]
        public smiOCTETS str; // OCTET_STRING / windows message string
        [FieldOffset(0)]
        public smiOID oid; // object identify
        [FieldOffset(0)]
        public byte empty; // for fill capacity
    };


    /// <summary>   
    /// SNMPトラップの受信を通知する。
    /// </summary>
    public delegate void SNMPTrapHandler(TrapEventArgs args);

}
