/*
 * Holds one database process row in 28 serialized members, each a private field behind a plain
 * get/set pair. The class does not derive from ModelBase, so it has no identifier, no change
 * tracking and no copy helpers, and whatever is assigned is stored unchanged. [DataMember] is
 * given without a Name, so the lowercase property spellings such as login_time are the member
 * names in the serialized form, and renaming a property changes the contract. Members never
 * assigned keep their defaults: 0 for numbers, null for strings and DateTime.MinValue for the two
 * times.
 */
namespace ZenvoNor.Model
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// プロセスモデルクラス
    /// </summary>
    [DataContract]
    public class CmdbProcess
    {
        #region private フィールド
        /// <summary>
        /// The Int16 fields hold only -32768 to 32767; a wider source value has to be narrowed
        /// before assignment, because no setter converts or checks.
        /// </summary>
        private Int16 m_spid;
        private Int16 m_kpid;
        private Int16 m_blocked;
        /// <summary>
        /// waittime and physical_io are Int64, so values above Int32.MaxValue (2147483647) fit
        /// here, unlike cpu and memusage.
        /// </summary>
        private Int64 m_waittime;
        /// <summary>
        /// The string fields start as null, and no setter trims, limits or validates them.
        /// </summary>
        private String m_lastwaittype;
        private String m_waitresource;
        private Int16 m_dbid;
        private Int16 m_uid;
        private Int32 m_cpu;
        private Int64 m_physical_io;
        private Int32 m_memusage;
        /// <summary>
        /// The DateTime fields keep the assigned value, Kind included; no time zone conversion
        /// happens here.
        /// </summary>
        private DateTime m_login_time;
        private DateTime m_last_batch;
        private Int16 m_ecid;
        private Int16 m_open_tran;
        private String m_status;
        private String m_hostname;
        private String m_program_name;
        private String m_hostprocess;
        private String m_cmd;
        private String m_nt_domain;
        private String m_nt_username;
        private String m_net_address;
        private String m_net_library;
        private String m_loginame;
        /// <summary>
        /// stmt_start and stmt_end are two separate Int32 values; no setter checks their order
        /// against each other.
        /// </summary>
        private Int32 m_stmt_start;
        private Int32 m_stmt_end;
        private Int32 m_request_id;
        #endregion

        #region public プロパティ

        /// <summary>
        /// spid属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public Int16 spid
        {
            get
            {
                // Returns 0 until a value is assigned, which is also what a row with a real 0
                // would give.
                return m_spid;
            }
            set
            {
                m_spid = value;
            }
        }

        /// <summary>
        /// kpid属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public Int16 kpid
        {
            get
            {
                return m_kpid;
            }
            set
            {
                m_kpid = value;
            }
        }

        /// <summary>
        /// blocked属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public Int16 blocked
        {
            // An Int16 like spid, so the same -32768 to 32767 range applies.
            get
            {
                return m_blocked;
            }
            set
            {
                m_blocked = value;
            }
        }

        /// <summary>
        /// waittime属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public Int64 waittime
        {
            get
            {
                // Returns the Int64 exactly as stored; 3000000000, for example, is kept without
                // overflow.
                return m_waittime;
            }
            set
            {
                m_waittime = value;
            }
        }

        /// <summary>
        /// lastwaittype属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public String lastwaittype
        {
            get
            {
                // Null until set; an empty string and null stay distinct.
                return m_lastwaittype;
            }
            set
            {
                m_lastwaittype = value;
            }
        }

        /// <summary>
        /// waitresource属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public String waitresource
        {
            get
            {
                return m_waitresource;
            }
            set
            {
                m_waitresource = value;
            }
        }

        /// <summary>
        /// dbid属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public Int16 dbid
        {
            get
            {
                return m_dbid;
            }
            set
            {
                m_dbid = value;
            }
        }

        /// <summary>
        /// uid属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public Int16 uid
        {
            get
            {
                return m_uid;
            }
            set
            {
                m_uid = value;
            }
        }

        /// <summary>
        /// cpu属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public Int32 cpu
        {
            get
            {
                // Int32, so values above 2147483647 cannot be assigned here even though
                // physical_io can take them.
                return m_cpu;
            }
            set
            {
                m_cpu = value;
            }
        }

        /// <summary>
        /// physical_io属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public Int64 physical_io
        {
            get
            {
                return m_physical_io;
            }
            set
            {
                m_physical_io = value;
            }
        }

        /// <summary>
        /// memusage属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public Int32 memusage
        {
            get
            {
                return m_memusage;
            }
            set
            {
                m_memusage = value;
            }
        }

        /// <summary>
        /// login_time属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public DateTime login_time
        {
            get
            {
                // Reads as DateTime.MinValue (0001-01-01 00:00:00) if never set, which callers
                // cannot tell apart from a real minimum.
                return m_login_time;
            }
            set
            {
                m_login_time = value;
            }
        }

        /// <summary>
        /// last_batch属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public DateTime last_batch
        {
            // Independent of login_time; no ordering between the two times is enforced.
            get
            {
                return m_last_batch;
            }
            set
            {
                m_last_batch = value;
            }
        }

        /// <summary>
        /// ecid属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public Int16 ecid
        {
            get
            {
                return m_ecid;
            }
            set
            {
                m_ecid = value;
            }
        }

        /// <summary>
        /// open_tran属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public Int16 open_tran
        {
            get
            {
                // Stored as Int16, so a count above 32767 has to be narrowed before assignment.
                return m_open_tran;
            }
            set
            {
                m_open_tran = value;
            }
        }

        /// <summary>
        /// status属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public String status
        {
            get
            {
                // Kept as raw text; it is not mapped to any enum.
                return m_status;
            }
            set
            {
                m_status = value;
            }
        }

        /// <summary>
        /// hostname属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public String hostname
        {
            get
            {
                return m_hostname;
            }
            set
            {
                m_hostname = value;
            }
        }
        /// <summary>
        /// program_name属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public String program_name
        {
            get
            {
                return m_program_name;
            }
            set
            {
                m_program_name = value;
            }
        }
        /// <summary>
        /// hostprocess属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public String hostprocess
        {
            get
            {
                return m_hostprocess;
            }
            set
            {
                m_hostprocess = value;
            }
        }

        /// <summary>
        /// cmd属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public String cmd
        {
            get
            {
                // Stored as given; nothing here shortens or interprets the text.
                return m_cmd;
            }
            set
            {
                m_cmd = value;
            }
        }

        /// <summary>
        /// nt_domain属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public String nt_domain
        {
            get
            {
                return m_nt_domain;
            }
            set
            {
                m_nt_domain = value;
            }
        }

        /// <summary>
        /// nt_username属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public String nt_username
        {
            get
            {
                return m_nt_username;
            }
            set
            {
                m_nt_username = value;
            }
        }

        /// <summary>
        /// net_address属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public String net_address
        {
            get
            {
                // Text, not an IPAddress, so no parsing takes place on assignment.
                return m_net_address;
            }
            set
            {
                m_net_address = value;
            }
        }

        /// <summary>
        /// net_library属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public String net_library
        {
            get
            {
                return m_net_library;
            }
            set
            {
                m_net_library = value;
            }
        }

        /// <summary>
        /// loginame属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public String loginame
        {
            get
            {
                // The member name keeps the single-n spelling, and that spelling is also its
                // serialized name.
                return m_loginame;
            }
            set
            {
                m_loginame = value;
            }
        }

        /// <summary>
        /// stmt_start属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public Int32 stmt_start
        {
            get
            {
                // Returns 0 until assigned, the same as stmt_end and request_id.
                return m_stmt_start;
            }
            set
            {
                m_stmt_start = value;
            }
        }
        /// <summary>
        /// stmt_end属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public Int32 stmt_end
        {
            get
            {
                return m_stmt_end;
            }
            set
            {
                m_stmt_end = value;
            }
        }
        /// <summary>
        /// request_id属性アクセサメソッドです。
        /// </summary>
        [DataMember]
        public Int32 request_id
        {
            get
            {
                // Int32 like stmt_start and stmt_end, stored with no check against the other
                // members.
                return m_request_id;
            }
            set
            {
                m_request_id = value;
            }
        }
        #endregion
    }
}
