/*
 * Holds one keyed parameter of a custom object as a serializable model: ParentId links it to an
 * owner, and ParameterKey, ParameterValue, ParameterStruct and path carry its data as strings.
 * ElementId reads and writes the same field as Identifier. Each other setter stores its value and
 * then, unless IgnoreDiffFlag is set, passes the property name, a type name string and the new
 * value to AddDiff.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Custom Object Parameter
    /// </summary>
    [DataContract]
    public class CustomObjectParam : ModelBase
    {
        /// <summary>
        /// ElementId of Data Contract
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            // ElementId has no field of its own, and both it and Identifier are data members, so
            // serialization carries the same Guid twice and setting either one changes both.
            get { return this.Identifier; }
            set { this.Identifier = value; }
        }
        /// <summary>
        /// Identifier
        /// </summary>
        [DataMember()]
        public Guid Identifier
        {
            get { return m_Identifier; }
            // Unlike the other setters, Identifier does not call AddDiff, so changing the id
            // leaves no diff entry.
            set { m_Identifier = value; }
        }
        private Guid m_Identifier;

        /// <summary>
        /// Parent Id
        /// </summary>
        [DataMember()]
        public Guid ParentId
        {
            get { return m_ParentId; }
            set
            {
                // The field is assigned before AddDiff so the call passes the new value; there is
                // no equality check, so reassigning an unchanged Guid still reaches AddDiff.
                m_ParentId = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("ParentId", "System.Guid", this.m_ParentId);
                }
            }
        }
        private Guid m_ParentId;

        /// <summary>
        /// Parameter Key
        /// </summary>
        [DataMember()]
        public string ParameterKey
        {
            get { return m_ParameterKey; }
            set
            {
                m_ParameterKey = value;
                if (!this.IgnoreDiffFlag)
                {
                    // The name and type strings are literals, not derived from the property, so
                    // renaming the property or changing its type means editing them by hand.
                    AddDiff("ParameterKey", "System.String", this.m_ParameterKey);
                }
            }
        }
        private string m_ParameterKey;

        /// <summary>
        /// ParameterValue
        /// </summary>
        [DataMember()]
        public string ParameterValue
        {
            get { return m_ParameterValue; }
            set
            {
                m_ParameterValue = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("ParameterValue", "System.String", this.m_ParameterValue);
                }
            }
        }
        private string m_ParameterValue;

        /// <summary>
        /// ParameterStruct
        /// </summary>
        [DataMember()]
        public string ParameterStruct
        {
            get { return m_ParameterStruct; }
            set
            {
                m_ParameterStruct = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("ParameterStruct", "System.String", this.m_ParameterStruct);
                }
            }
        }
        private string m_ParameterStruct;

        /// <summary>
        /// path
        /// </summary>
        [DataMember()]
        public string path
        {
            get { return m_path; }
            set
            {
                m_path = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("path", "System.String", this.m_path);
                }
            }
        }
        private string m_path;
    }
}
