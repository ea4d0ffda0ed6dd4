using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Tag model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class Tag : ModelBase
    {
        private Guid m_Identifier;
        private string m_Keyword;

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
        public string Keyword
        {
            get { return m_Keyword; }
            set
            {
                m_Keyword = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Keyword", "System.String", this.m_Keyword);
            }
        }

        /// <summary>The tagged element (TBL_Tag.TargetId).</summary>
        [DataMember]
        public Guid TargetId { get; set; }

        /// <summary>The kind of the tagged element (TBL_Tag.TargetType).</summary>
        [DataMember]
        public ElementType TargetType { get; set; }

        /// <summary>The keywords of the tags joined by ",", as a model's Tag property holds them.</summary>
        public static string ToKeywords(IEnumerable<Tag> tags)
        {
            List<string> keywords = new List<string>();
            foreach (Tag tag in tags)
            {
                keywords.Add(tag.Keyword);
            }
            return string.Join(",", keywords.ToArray());
        }

        /// <summary>One tag of the element for each keyword of the ","-separated list.</summary>
        public static IEnumerable<Tag> CreateFromKeywords(string keywords, Guid targetId, ElementType targetType)
        {
            List<Tag> tags = new List<Tag>();
            foreach (string keyword in (keywords ?? string.Empty).Split(','))
            {
                if (keyword.Trim().Length > 0)
                {
                    tags.Add(new Tag { Keyword = keyword.Trim(), TargetId = targetId, TargetType = targetType });
                }
            }
            return tags;
        }
    }
}
