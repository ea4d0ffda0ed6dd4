/*
 * Describes one router as a data contract: its interface profiles, its routing entries, a parent
 * server ID, a name and a default gateway. ElementId forwards to Identifier, and only ParentId,
 * Name and DefaultGateway call AddDiff when set while IgnoreDiffFlag is false.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Net;

namespace ZenvoNor.Model
{
    /// <summary>
    /// ルータ定義
    /// </summary>
    [DataContract]
    public class RouterDefinition : ModelBase
    {
        /// <summary>
        /// Unlike the list setters in ResourcePoolCompound, this setter keeps the caller's list
        /// itself, so later changes through either reference show in both. Assigning null makes the
        /// next get create a new empty list.
        /// </summary>
        private IList<NetworkProfile> m_InterfaceList = new List<NetworkProfile>();

        /// <summary>
        /// インターフェース
        /// </summary>
        [DataMember]
        public IList<NetworkProfile> InterfaceList { get { if (m_InterfaceList == null) { m_InterfaceList = new List<NetworkProfile>(); } return m_InterfaceList; } set { m_InterfaceList = value; } }

        private IList<RoutingDefinition> m_RoutingList = new List<RoutingDefinition>();

        /// <summary>
        /// ルーティング
        /// </summary>
        [DataMember]
        public IList<RoutingDefinition> RoutingList { get { if (m_RoutingList == null) { m_RoutingList = new List<RoutingDefinition>(); } return m_RoutingList; } set { m_RoutingList = value; } }

        /// <summary>
        /// Backs both Identifier and ElementId; neither setter calls AddDiff.
        /// </summary>
        private Guid m_Identifier;

        /// <summary>
        /// 汎用的要素ID
        /// </summary>
        [DataMember]
        public override System.Guid ElementId { get { return Identifier; } set { Identifier = value; } }

        /// <summary>
        /// ルータID
        /// </summary>
        [DataMember]
        public Guid Identifier { get { return m_Identifier; } set { m_Identifier = value; } }

        private Guid m_ParentId;
        /// <summary>
        /// 所有サーバID
        /// </summary>
        [DataMember]
        public Guid ParentId { get { return m_ParentId; } set { m_ParentId = value; if (!IgnoreDiffFlag) AddDiff("ParentId", "System.Guid", (Object)m_ParentId); } }

        private string m_Name;
        /// <summary>
        /// 名前
        /// </summary>
        [DataMember]
        public string Name { get { return m_Name; } set { m_Name = value; if (!IgnoreDiffFlag) AddDiff("Name", "System.String", m_Name); } }

        /// <summary>
        /// Because IPAddress is a reference type, the instance itself is handed to AddDiff, and
        /// null is stored and passed on as is.
        /// </summary>
        private IPAddress m_DefaultGateway;
        /// <summary>
        /// デフォルトゲートウェイ
        /// </summary>
        [DataMember]
        public IPAddress DefaultGateway { get { return m_DefaultGateway; } set { m_DefaultGateway = value; if (!IgnoreDiffFlag) AddDiff("DefaultGateway", "System.Net.IPAddress", m_DefaultGateway); } }
    }
}
