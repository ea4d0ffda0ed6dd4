/*
 * Carries one resource pool for data contract serialization: its ResourcePoolSetting, its child
 * ResourcePool list and its own scalar values. Identifier is the only ID store, and ElementId
 * reads and writes it, so both serialize the same Guid. ParentId, Name, Description,
 * ResourcePoolType, OverCommit and OwnerId each pass the property name, a type-name string and the
 * new value to the inherited AddDiff on every set unless IgnoreDiffFlag is true. Identifier, the
 * setting object and the child list never call AddDiff.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ZenvoNor.Shared;

namespace ZenvoNor.Model
{
    /// <summary>
    /// リソースプールクラス
    /// </summary>
    [DataContract]
    public class ResourcePoolCompound : ModelBase
    {
        /// <summary>
        /// リソースプール設定
        /// </summary>
        [DataMember]
        public ResourcePoolSetting ResourcePoolSetting { get { if (m_ResourcePoolSetting == null) { m_ResourcePoolSetting = new ResourcePoolSetting(); } return m_ResourcePoolSetting; } set { m_ResourcePoolSetting = value; } }
        /// <summary>
        /// The getter rebuilds this when it is null, whether data contract deserialization skipped
        /// the field initializer or a caller assigned null, so readers never get null back.
        /// </summary>
        private ResourcePoolSetting m_ResourcePoolSetting = new ResourcePoolSetting();

        /// <summary>
        /// 下位リソースプール
        /// </summary>
        [DataMember]
        public IList<ResourcePool> ResourcePools { get { if (m_ResourcePools == null) { m_ResourcePools = new List<ResourcePool>(); } return m_ResourcePools; } set { m_ResourcePools = new List<ResourcePool>(); if (value != null) { foreach (var e in value) { m_ResourcePools.Add(e); } } } }
        /// <summary>
        /// The setter copies the given elements into a new List instead of keeping the caller's
        /// collection, so later adds or removes on that collection do not reach this pool.
        /// Assigning null leaves an empty list.
        /// </summary>
        private List<ResourcePool> m_ResourcePools = new List<ResourcePool>();

        /// <summary>
        /// ID
        /// </summary>
        [DataMember]
        public override System.Guid ElementId { get { return Identifier; } set { Identifier = value; } }

        private Guid m_Identifier;
        /// <summary>
        /// ID
        /// </summary>
        [DataMember]
        public Guid Identifier { get { return m_Identifier; } set { m_Identifier = value; } }

        /// <summary>
        /// The value is stored before AddDiff runs, and AddDiff is called even when the new Guid
        /// equals the old one.
        /// </summary>
        private Guid m_ParentId;
        /// <summary>
        /// 上位リソースプールID
        /// </summary>
        [DataMember]
        public Guid ParentId { get { return m_ParentId; } set { m_ParentId = value; if (!IgnoreDiffFlag) AddDiff("ParentId", "System.Guid", (Object)m_ParentId); } }

        private string m_Name;
        /// <summary>
        /// リソースプール名
        /// </summary>
        [DataMember]
        public string Name { get { return m_Name; } set { m_Name = value; if (!IgnoreDiffFlag) AddDiff("Name", "System.String", m_Name); } }

        private string m_Description;
        /// <summary>
        /// 説明
        /// </summary>
        [DataMember]
        public string Description { get { return m_Description; } set { m_Description = value; if (!IgnoreDiffFlag) AddDiff("Description", "System.String", m_Description); } }

        private ResourcePoolType m_ResourcePoolType;
        /// <summary>
        /// リソース種別
        /// </summary>
        [DataMember]
        public ResourcePoolType ResourcePoolType { get { return m_ResourcePoolType; } set { m_ResourcePoolType = value; if (!IgnoreDiffFlag) AddDiff("ResourcePoolType", "ResourcePoolType", (Object)m_ResourcePoolType); } }

        private bool m_OverCommit;
        /// <summary>
        /// リソースのオーバーコミットを許可
        /// </summary>
        [DataMember]
        public bool OverCommit { get { return m_OverCommit; } set { m_OverCommit = value; if (!IgnoreDiffFlag) AddDiff("OverCommit", "System.Boolean", (Object)m_OverCommit); } }

        private Guid m_OwnerId;
        /// <summary>
        /// オーナーID
        /// </summary>
        [DataMember]
        public Guid OwnerId { get { return m_OwnerId; } set { m_OwnerId = value; if (!IgnoreDiffFlag) AddDiff("OwnerId", "System.Guid", (Object)m_OwnerId); } }
    }
}
