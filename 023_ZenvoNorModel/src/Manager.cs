/*
 * Holds one manager's connection and identity data as a data-contract object, with each property
 * backed by its own private field. Every tracked setter first stores the value. Then, unless the
 * inherited IgnoreDiffFlag is true, it passes AddDiff the property name, a type-name string and
 * the new value, so each recorded entry matches what was just stored. Identifier and ElementId
 * share one field and record nothing. Url also copies its text into the inherited
 * ExtendedParameters, and its getter can rebuild the value from there.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Manager model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class Manager : ModelBase
    {
        private ConnectionStatus m_ConnectionStatus;
        private string m_Description;
        private string m_HostName;
        private Guid m_Identifier;
        private Guid m_InstalledMachineId;
        private System.Net.IPAddress m_IpAddress;
        private ManagedStatus m_ManagedStatus;
        private string m_Password;
        private int m_PortNo;
        private string m_ProductName;
        private bool m_RefreshAllTarget;
        private ManagerType m_Type;
        private Uri m_Url;
        private string m_UserId;
        private string m_Version;

        /// <summary>
        /// Overrides the base identity by reading and writing through Identifier. The two
        /// serialized members therefore always carry the same Guid, and setting either one records
        /// no diff.
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public ConnectionStatus ConnectionStatus
        {
            get { return m_ConnectionStatus; }
            set
            {
                m_ConnectionStatus = value;
                // The type text is the bare enum name rather than a full name. Other setters use
                // the "System.String" literal or GetType().FullName instead. No comparison with
                // the old value is made, so assigning the same status again still records a diff.
                if (this.IgnoreDiffFlag == false) AddDiff("ConnectionStatus", "ConnectionStatus", this.m_ConnectionStatus);
            }
        }

        [DataMember]
        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Description", "System.String", this.m_Description);
            }
        }

        [DataMember]
        public string HostName
        {
            get { return m_HostName; }
            set
            {
                m_HostName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("HostName", "System.String", this.m_HostName);
            }
        }

        /// <summary>
        /// Apart from ElementId, this is the only setter here that skips AddDiff, so a change of
        /// identity never appears among the recorded changes.
        /// </summary>
        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public Guid InstalledMachineId
        {
            get { return m_InstalledMachineId; }
            set
            {
                m_InstalledMachineId = value;
                // GetType().FullName on a Guid field yields "System.Guid", which is the same text
                // a literal would give.
                if (this.IgnoreDiffFlag == false) AddDiff("InstalledMachineId", this.m_InstalledMachineId.GetType().FullName, this.m_InstalledMachineId);
            }
        }

        [DataMember]
        public System.Net.IPAddress IpAddress
        {
            get { return m_IpAddress; }
            set
            {
                m_IpAddress = value;
                // The IPAddress object itself is handed to AddDiff. A null address is stored and
                // recorded as null, and nothing is parsed or validated here.
                if (this.IgnoreDiffFlag == false) AddDiff("IpAddress", "System.Net.IPAddress", this.m_IpAddress);
            }
        }

        [DataMember]
        public ManagedStatus ManagedStatus
        {
            get { return m_ManagedStatus; }
            set
            {
                m_ManagedStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ManagedStatus", "ManagedStatus", this.m_ManagedStatus);
            }
        }

        [DataMember]
        public string Password
        {
            get { return m_Password; }
            set
            {
                m_Password = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Password", "System.String", this.m_Password);
            }
        }

        [DataMember]
        public int PortNo
        {
            get { return m_PortNo; }
            set
            {
                m_PortNo = value;
                // For an int field this type text is "System.Int32". The port is stored as given,
                // with no range check, so 0 or a negative number is kept as is.
                if (this.IgnoreDiffFlag == false) AddDiff("PortNo", this.m_PortNo.GetType().FullName, this.m_PortNo);
            }
        }

        [DataMember]
        public string ProductName
        {
            get { return m_ProductName; }
            set
            {
                m_ProductName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ProductName", "System.String", this.m_ProductName);
            }
        }

        [DataMember]
        public bool RefreshAllTarget
        {
            get { return m_RefreshAllTarget; }
            set
            {
                m_RefreshAllTarget = value;
                // GetType().FullName on the bool field gives "System.Boolean".
                if (this.IgnoreDiffFlag == false) AddDiff("RefreshAllTarget", this.m_RefreshAllTarget.GetType().FullName, this.m_RefreshAllTarget);
            }
        }

        [DataMember]
        public ManagerType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "ManagerType", this.m_Type);
            }
        }

        /// <summary>
        /// The getter falls back to the "Url" text in ExtendedParameters only while m_Url is null,
        /// and then it builds a new Uri on every read. The Uri constructor throws
        /// UriFormatException if that stored text is not a valid absolute URI.
        /// </summary>
        [DataMember]
        public Uri Url
        {
            // The manager table has no column for the URL, so it is kept among the extended
            // parameters, which the configuration DB stores.
            get { return m_Url ?? (ExtendedParameters.ContainsKey("Url") ? new Uri(ExtendedParameters["Url"]) : null); }
            set
            {
                m_Url = value;
                // Only a non-null value is copied. Assigning null clears m_Url but leaves any
                // earlier "Url" entry in place, so the getter goes on returning a Uri built from
                // that entry.
                if (value != null) ExtendedParameters["Url"] = value.ToString();
                // The diff carries m_Url itself. After a null assignment that is null, even though
                // reads still fall back to the stored text.
                if (this.IgnoreDiffFlag == false) AddDiff("Url", "System.Uri", this.m_Url);
            }
        }

        [DataMember]
        public string UserId
        {
            get { return m_UserId; }
            set
            {
                m_UserId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("UserId", "System.String", this.m_UserId);
            }
        }

        [DataMember]
        public string Version
        {
            get { return m_Version; }
            set
            {
                m_Version = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Version", "System.String", this.m_Version);
            }
        }
    }
}
