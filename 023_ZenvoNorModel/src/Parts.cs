/*
 * Records a single hardware part: its addresses, naming, status values, counts and flags, plus an
 * identity Guid and a separate Uuid. Every data property except the identity follows one pattern:
 * store the value in its backing field, then, when IgnoreDiffFlag is false, call AddDiff with the
 * property name, a type name and the new value. Strings and the status enums use literal type
 * names, while ints, bools and the Uuid derive theirs from the value at run time. Nothing relates
 * the counts to each other, so Quantity, Limit, Reservation and Spec each take any int
 * independently.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Parts model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class Parts : ModelBase
    {
        private string m_Address;
        private string m_ConnectedDevice;
        private string m_Description;
        private bool m_Disabled;
        private string m_ExpandedAddress;
        private HardwareStatus m_HardwareStatus;
        /// <summary>
        /// This identity field sits behind both Identifier and ElementId, and it is the only field
        /// whose changes are never passed to AddDiff.
        /// </summary>
        private Guid m_Identifier;
        private int m_Limit;
        private string m_Location;
        private ManagedStatus m_ManagedStatus;
        private ManagedSubStatus m_ManagedSubStatus;
        private string m_Name;
        private string m_Product;
        private int m_Quantity;
        private int m_Reservation;
        private string m_ShareValue;
        private int m_Spec;
        private PartsType m_Type;
        /// <summary>
        /// Kept apart from m_Identifier: a change to Uuid is recorded as a diff, while a change to
        /// the identity is not.
        /// </summary>
        private Guid m_Uuid;
        private string m_Version;
        private bool m_VirtualFlag;

        /// <summary>
        /// ElementId reads and writes through Identifier, so a serializer that fills both members
        /// writes the same field twice.
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public string Address
        {
            get { return m_Address; }
            set
            {
                m_Address = value;
                // The assignment comes before AddDiff, so the value passed is the new one. A null
                // address is stored and passed as is, because the literal type name avoids calling
                // GetType on it.
                if (this.IgnoreDiffFlag == false) AddDiff("Address", "System.String", this.m_Address);
            }
        }

        [DataMember]
        public string ConnectedDevice
        {
            get { return m_ConnectedDevice; }
            set
            {
                m_ConnectedDevice = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ConnectedDevice", "System.String", this.m_ConnectedDevice);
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
        public bool Disabled
        {
            get { return m_Disabled; }
            set
            {
                m_Disabled = value;
                // For a bool the runtime type name is System.Boolean, and GetType cannot meet null
                // here because the bool value is boxed before the call.
                if (this.IgnoreDiffFlag == false) AddDiff("Disabled", this.m_Disabled.GetType().FullName, this.m_Disabled);
            }
        }

        [DataMember]
        public string ExpandedAddress
        {
            get { return m_ExpandedAddress; }
            set
            {
                m_ExpandedAddress = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ExpandedAddress", "System.String", this.m_ExpandedAddress);
            }
        }

        [DataMember]
        public HardwareStatus HardwareStatus
        {
            get { return m_HardwareStatus; }
            set
            {
                m_HardwareStatus = value;
                // The property name and the type name are the same text here. Both are plain
                // literals, so renaming HardwareStatus leaves the recorded names unchanged.
                if (this.IgnoreDiffFlag == false) AddDiff("HardwareStatus", "HardwareStatus", this.m_HardwareStatus);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public int Limit
        {
            get { return m_Limit; }
            set
            {
                m_Limit = value;
                // There is no check against Quantity or Reservation, so a Limit of 0 or below is
                // stored and recorded like any other int.
                if (this.IgnoreDiffFlag == false) AddDiff("Limit", this.m_Limit.GetType().FullName, this.m_Limit);
            }
        }

        [DataMember]
        public string Location
        {
            get { return m_Location; }
            set
            {
                m_Location = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Location", "System.String", this.m_Location);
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
        public ManagedSubStatus ManagedSubStatus
        {
            get { return m_ManagedSubStatus; }
            set
            {
                m_ManagedSubStatus = value;
                // ManagedSubStatus is recorded independently of ManagedStatus, and setting one
                // does not touch or re-record the other.
                if (this.IgnoreDiffFlag == false) AddDiff("ManagedSubStatus", "ManagedSubStatus", this.m_ManagedSubStatus);
            }
        }

        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Name", "System.String", this.m_Name);
            }
        }

        [DataMember]
        public string Product
        {
            get { return m_Product; }
            set
            {
                m_Product = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Product", "System.String", this.m_Product);
            }
        }

        [DataMember]
        public int Quantity
        {
            get { return m_Quantity; }
            set
            {
                m_Quantity = value;
                // Every assignment adds a diff, so setting Quantity to 5 twice in a row calls
                // AddDiff twice with 5 both times.
                if (this.IgnoreDiffFlag == false) AddDiff("Quantity", this.m_Quantity.GetType().FullName, this.m_Quantity);
            }
        }

        [DataMember]
        public int Reservation
        {
            get { return m_Reservation; }
            set
            {
                m_Reservation = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Reservation", this.m_Reservation.GetType().FullName, this.m_Reservation);
            }
        }

        [DataMember]
        public string ShareValue
        {
            get { return m_ShareValue; }
            set
            {
                m_ShareValue = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ShareValue", "System.String", this.m_ShareValue);
            }
        }

        [DataMember]
        public int Spec
        {
            get { return m_Spec; }
            set
            {
                m_Spec = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Spec", this.m_Spec.GetType().FullName, this.m_Spec);
            }
        }

        [DataMember]
        public PartsType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // The recorded type name is the literal PartsType, which differs from the property
                // name Type.
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "PartsType", this.m_Type);
            }
        }

        [DataMember]
        public Guid Uuid
        {
            get { return m_Uuid; }
            set
            {
                m_Uuid = value;
                // Guid.GetType().FullName yields System.Guid, so a Uuid change is recorded with
                // that type name and the new Guid value.
                if (this.IgnoreDiffFlag == false) AddDiff("Uuid", this.m_Uuid.GetType().FullName, this.m_Uuid);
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

        [DataMember]
        public bool VirtualFlag
        {
            get { return m_VirtualFlag; }
            set
            {
                m_VirtualFlag = value;
                // The flag is stored even when IgnoreDiffFlag is not false; only the AddDiff call
                // is skipped.
                if (this.IgnoreDiffFlag == false) AddDiff("VirtualFlag", this.m_VirtualFlag.GetType().FullName, this.m_VirtualFlag);
            }
        }
    }
}
