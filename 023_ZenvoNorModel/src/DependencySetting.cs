/*
 * Holds one named dependency entry whose Enabled, AutoDependency and WeakDependency members all
 * take the same DependencyOperationType enum. Name and the three enum setters store the value and,
 * while IgnoreDiffFlag is false, report it to AddDiff; Identifier and ElementId share one field
 * and report nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// DependencySetting model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class DependencySetting : ModelBase
    {
        private Guid m_Identifier;
        private string m_Name;
        /// <summary>
        /// An unset enum field holds its zero value until a setter or deserialization writes it.
        /// </summary>
        private DependencyOperationType m_Enabled;
        private DependencyOperationType m_AutoDependency;
        private DependencyOperationType m_WeakDependency;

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
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                // The type name is the literal "System.String", which stays valid when Name is set
                // to null.
                if (this.IgnoreDiffFlag == false) AddDiff("Name", "System.String", this.m_Name);
            }
        }

        [DataMember]
        public DependencyOperationType Enabled
        {
            get { return m_Enabled; }
            set
            {
                // The three enum members use the same literal type name, so only the member name
                // passed as the first argument tells their entries apart.
                m_Enabled = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Enabled", "DependencyOperationType", this.m_Enabled);
            }
        }

        [DataMember]
        public DependencyOperationType AutoDependency
        {
            get { return m_AutoDependency; }
            set
            {
                m_AutoDependency = value;
                if (this.IgnoreDiffFlag == false) AddDiff("AutoDependency", "DependencyOperationType", this.m_AutoDependency);
            }
        }

        [DataMember]
        public DependencyOperationType WeakDependency
        {
            get { return m_WeakDependency; }
            set
            {
                m_WeakDependency = value;
                if (this.IgnoreDiffFlag == false) AddDiff("WeakDependency", "DependencyOperationType", this.m_WeakDependency);
            }
        }
    }
}
