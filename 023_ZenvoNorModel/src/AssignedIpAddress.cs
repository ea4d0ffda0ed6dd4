/*
 * Records where one assigned IP address sits: the definition, the address, the server group and
 * its name, a path, the server definition, the host name, the NIC number, the network area address
 * and the machine location. The class does not derive from ModelBase, so it has no ElementId, no
 * change tracking and no Copy methods. Every setter stores its value as given, with no check.
 * Unset Guid members read as Guid.Empty, strings and IpAddress read as null, and NicNumber reads
 * as 0.
 */
namespace ZenvoNor.Model
{
    using System;
    using System.Net;
    using System.Runtime.Serialization;

    /// <summary>
    /// 割当IPアドレス情報モデルクラス
    /// </summary>
    public class AssignedIpAddress
    {
        #region グローバル変数宣言
        ///<summary>
        /// IPアドレス定義ID
        ///</summary>
        private Guid m_IpAddressDefinitionId;

        ///<summary>
        /// IPアドレス
        ///</summary>
        private IPAddress m_IpAddress;

        ///<summary>
        /// リソースグループ
        ///</summary>
        private Guid m_ServerGroupId;

        ///<summary>
        /// リソースグループ名
        ///</summary>
        private String m_GroupName;

        ///<summary>
        /// パス
        ///</summary>
        private String m_Path;

        ///<summary>
        /// サーバ定義ID
        ///</summary>
        private Guid m_ServerDefinitionId;

        ///<summary>
        /// ホスト名
        ///</summary>
        private String m_HostName;

        ///<summary>
        /// NIC番号
        ///</summary>
        private Int32 m_NicNumber;

        ///<summary>
        /// ネットワークエリアアドレス
        ///</summary>
        private String m_Address;

        ///<summary>
        /// サーバ配置場所ID
        ///</summary>
        private Guid m_MachineId;
        #endregion

        #region public プロパティ
        /// <summary>
        /// IPアドレス定義ID
        /// </summary>
        [DataMember]
        public Guid IpAddressDefinitionId
        {
            get
            {
                return this.m_IpAddressDefinitionId;
            }
            set
            {
                this.m_IpAddressDefinitionId = value;
            }
        }

        /// <summary>
        /// IPアドレス
        /// </summary>
        [DataMember]
        public IPAddress IpAddress
        {
            get
            {
                return this.m_IpAddress;
            }
            set
            {
                // Keeps the IPAddress reference it is given; a null is accepted and later read
                // back as null.
                this.m_IpAddress = value;
            }
        }

        /// <summary>
        /// リソースグループ
        /// </summary>
        [DataMember]
        public Guid ServerGroupId
        {
            get
            {
                return this.m_ServerGroupId;
            }
            set
            {
                // Only the group's Guid is kept here; GroupName is a separate member, and nothing
                // keeps the two in step.
                this.m_ServerGroupId = value;
            }
        }

        /// <summary>
        /// リソースグループ名
        /// </summary>
        [DataMember]
        public String GroupName
        {
            get
            {
                return this.m_GroupName;
            }
            set
            {
                // Any string, including null or empty, is accepted without lookup against
                // ServerGroupId.
                this.m_GroupName = value;
            }
        }

        /// <summary>
        /// パス
        /// </summary>
        [DataMember]
        public String Path
        {
            get
            {
                return this.m_Path;
            }
            set
            {
                this.m_Path = value;
            }
        }

        /// <summary>
        /// リソース定義ID
        /// </summary>
        [DataMember]
        public Guid ServerDefinitionId
        {
            get
            {
                return this.m_ServerDefinitionId;
            }
            set
            {
                // Independent of IpAddressDefinitionId; each Guid is set and read on its own.
                this.m_ServerDefinitionId = value;
            }
        }

        /// <summary>
        /// ホスト名
        /// </summary>
        [DataMember]
        public String HostName
        {
            get
            {
                return this.m_HostName;
            }
            set
            {
                this.m_HostName = value;
            }
        }

        /// <summary>
        /// NIC番号
        /// </summary>
        [DataMember]
        public Int32 NicNumber
        {
            get
            {
                return this.m_NicNumber;
            }
            set
            {
                // Any Int32 is accepted, including zero and negative values; no numbering base or
                // range is checked.
                this.m_NicNumber = value;
            }
        }

        /// <summary>
        /// ネットワークエリアアドレス
        /// </summary>
        [DataMember]
        public string Address
        {
            get
            {
                return this.m_Address;
            }
            set
            {
                // Held as plain text, unlike IpAddress, so no parsing or format check happens on
                // assignment.
                this.m_Address = value;
            }
        }

        /// <summary>
        /// サーバ配置場所ID
        /// </summary>
        [DataMember]
        public Guid MachineId
        {
            get
            {
                return this.m_MachineId;
            }
            set
            {
                // Like every member here, changing it does not mark the object as modified,
                // because nothing records changes in this class.
                this.m_MachineId = value;
            }
        }
        #endregion
    }
}
