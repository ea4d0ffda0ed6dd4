/*
 * Describes one command line with an order number and a ProfileSource. A change to any of these
 * three is passed to ModelBase.AddDiff unless IgnoreDiffFlag is set, while Identifier and
 * ElementId change without a diff.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// FirstLogonCommand model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class FirstLogonCommand : ModelBase
    {
        private Guid m_Identifier;
        private int m_OrderNumber;
        private string m_CommandLine;
        private ProfileSource m_Source;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public int OrderNumber
        {
            get { return m_OrderNumber; }
            set
            {
                m_OrderNumber = value;
                // The number is stored as given; nothing here checks that it is unique or positive
                // among other commands.
                if (this.IgnoreDiffFlag == false) AddDiff("OrderNumber", this.m_OrderNumber.GetType().FullName, this.m_OrderNumber);
            }
        }

        [DataMember]
        public string CommandLine
        {
            get { return m_CommandLine; }
            set
            {
                m_CommandLine = value;
                // The literal type name lets a null command line be recorded without calling
                // GetType() on it.
                if (this.IgnoreDiffFlag == false) AddDiff("CommandLine", "System.String", this.m_CommandLine);
            }
        }

        [DataMember]
        public ProfileSource Source
        {
            get { return m_Source; }
            set
            {
                m_Source = value;
                // Records the short enum name "ProfileSource" rather than a runtime FullName.
                if (this.IgnoreDiffFlag == false) AddDiff("Source", "ProfileSource", this.m_Source);
            }
        }
    }
}
