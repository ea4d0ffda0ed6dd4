/*
 * Carries allocated and unallocated sizes for a database's primary data, log and secondary data
 * files, plus two page counts. Each ratio and MaxMemorySize is computed from the stored fields on
 * every read. Their empty private setters give the serializer something to call, while whatever it
 * passes is discarded. Copy overwrites this instance with another one's values by reflecting over
 * the public properties. Any new public property with a setter is therefore picked up by Copy
 * without changing it.
 */
using System.Runtime.Serialization;
using System.Reflection;
using System;

namespace ZenvoNor.Model {
    /// <summary>
    /// Databaseサイズ
    /// </summary>
    [DataContract]
    public class DatabaseSize {
        /// <summary>
        /// Backing fields for the three file groups. Until assigned, names and paths are null and
        /// sizes are 0, which makes the matching ratio 0.
        /// </summary>
        private string m_DatabaseName;
        private string m_DataName;
        private string m_DataLocation;
        private Double m_DataAllocatedSize;
        private Double m_DataUnallocatedSize;
        private string m_LogName;
        private string m_LogLocation;
        private Double m_LogAllocatedSize;
        private Double m_LogUnallocatedSize;
        private string m_SecondaryDataName;
        private string m_SecondaryDataLocation;
        private Double m_SecondaryDataAllocatedSize;
        private Double m_SecondaryDataUnallocatedSize;

        /// <summary>
        /// データベース名称
        /// </summary>
        [DataMember]
        public string DatabaseName { get { return m_DatabaseName; } set { m_DatabaseName = value; } }

        /// <summary>
        /// "Primary data"名称
        /// </summary>
        [DataMember]
        public string DataName { get { return m_DataName; } set { m_DataName = value; } }

        /// <summary>
        /// "Primary data"ファイルパス
        /// </summary>
        [DataMember]
        public string DataLocation { get { return m_DataLocation; } set { m_DataLocation = value; } }

        /// <summary>
        /// "Primary data"サイズ
        /// </summary>
        [DataMember]
        public Double DataAllocatedSize { get { return m_DataAllocatedSize; } set { m_DataAllocatedSize = value; } }

        /// <summary>
        /// "Primary data"未使用サイズ
        /// </summary>
        [DataMember]
        public Double DataUnallocatedSize { get { return m_DataUnallocatedSize; } set { m_DataUnallocatedSize = value; } }

        /// <summary>
        /// "Primary data"未使用サイズ率(%)
        /// </summary>
        [DataMember]
        public Double DataUnallocatedRatio {
            get {
                try {
                    // A zero allocated size returns 0 instead of dividing. Otherwise the result is
                    // unallocated over allocated as a percentage: 50 of 200 gives 100 * 50 / 200 =
                    // 25.
                    if (m_DataAllocatedSize != 0)
                        return 100 * m_DataUnallocatedSize / m_DataAllocatedSize;
                    else
                        return 0;
                }catch {
                    return 0;
                }
            }
            // The body is empty, so any value written here by deserialization or Copy is dropped,
            // and the next read recomputes from the two size fields.
            private set { }
        }

        /// <summary>
        /// "Log"名称
        /// </summary>
        [DataMember]
        public string LogName { get { return m_LogName; } set { m_LogName = value; } }

        /// <summary>
        /// "Log"ファイルパス
        /// </summary>
        [DataMember]
        public string LogLocation { get { return m_LogLocation; } set { m_LogLocation = value; } }

        /// <summary>
        /// "Log"サイズ
        /// </summary>
        [DataMember]
        public Double LogAllocatedSize { get { return m_LogAllocatedSize; } set { m_LogAllocatedSize = value; } }

        /// <summary>
        /// "Log"未使用サイズ
        /// </summary>
        [DataMember]
        public Double LogUnallocatedSize { get { return m_LogUnallocatedSize; } set { m_LogUnallocatedSize = value; } }

        /// <summary>
        /// "Log"未使用サイズ率(%)
        /// </summary>
        [DataMember]
        public Double LogUnallocatedRatio {
            get {
                try {
                    // Same rule as the primary data ratio: a LogAllocatedSize of 0 yields 0, and
                    // 10 free of 40 yields 25.
                    if (m_LogAllocatedSize != 0)
                        return 100 * m_LogUnallocatedSize / m_LogAllocatedSize;
                    else
                        return 0;
                } catch {
                    return 0;
                }
            }
            private set { }
        }

        /// <summary>
        /// "Secondary data"名称
        /// </summary>
        [DataMember]
        public string SecondaryDataName { get { return m_SecondaryDataName; } set { m_SecondaryDataName = value; } }

        /// <summary>
        /// "Secondary data"ファイルパス
        /// </summary>
        [DataMember]
        public string SecondaryDataLocation { get { return m_SecondaryDataLocation; } set { m_SecondaryDataLocation = value; } }

        /// <summary>
        /// "Secondary data"サイズ
        /// </summary>
        [DataMember]
        public Double SecondaryDataAllocatedSize { get { return m_SecondaryDataAllocatedSize; } set { m_SecondaryDataAllocatedSize = value; } }

        /// <summary>
        /// "Secondary data"未使用サイズ
        /// </summary>
        [DataMember]
        public Double SecondaryDataUnallocatedSize { get { return m_SecondaryDataUnallocatedSize; } set { m_SecondaryDataUnallocatedSize = value; } }

        /// <summary>
        /// "Secondary data"未使用サイズ率(%)
        /// </summary>
        [DataMember]
        public Double SecondaryDataUnallocatedRatio {
            get {
                try {
                    // Same rule again for the secondary file. A database with no secondary values
                    // keeps both fields at 0 and reports 0 here.
                    if (m_SecondaryDataAllocatedSize != 0)
                        return 100 * m_SecondaryDataUnallocatedSize / m_SecondaryDataAllocatedSize;
                    else
                        return 0;
                } catch {
                    return 0;
                }
            }
            private set { }
        }

        /// <summary>
        /// Buffer Poolメモリサイズ(単位:B)
        /// </summary>
        [DataMember]
        public Int64 ReservedPages { get; set; }

        /// <summary>
        /// Foregin Keyメモリサイズ(単位:B)
        /// </summary>
        [DataMember]
        public Int64 StolenPages { get; set; }

        /// <summary>
        /// バッファメモリサイズ最大値
        /// </summary>
        [DataMember]
        public Int64 MaxMemorySize {
            get {
                // Sums both page counts and divides by 100 in integer arithmetic, so the remainder
                // is dropped: 250 + 99 = 349 gives 3.
                return ((ReservedPages + StolenPages) / 100);
            }
            // Empty setter, as for the ratios, so the value always follows ReservedPages and
            // StolenPages.
            private set { }
        }

        /// <summary>
        /// プロパティのコピー
        /// </summary>
        /// <param name="source">[IN]コピー元データ</param>
        public void Copy(DatabaseSize source) {
            Utility.ThrowNullException(Utility.GetMethodName(), "source", source);
            // Only public properties are visited, so the private backing fields are reached
            // through their setters. This also covers the auto-properties ReservedPages and
            // StolenPages.
            foreach (PropertyInfo pInfo in typeof(DatabaseSize).GetProperties()) {
                // プロパティを持っていないもの（読み取り専用）は除外する
                if (pInfo.CanWrite) {
                    // Values are assigned one by one from source. Whether or not the derived
                    // properties pass the CanWrite check, their setters are empty, so they end up
                    // derived from the copied sizes.
                    pInfo.SetValue(this, pInfo.GetValue(source, null), null);
                }
            }
        }
    }
}
