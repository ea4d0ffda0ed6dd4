/*
 * Holds the size and fragmentation figures for one named index of a table, as eight serialized
 * members with plain accessors. The class does not derive from ModelBase, so nothing is
 * change-tracked and values are stored exactly as set. The numeric members start at 0, and Name
 * and TableName start as null.
 */
namespace ZenvoNor.Model
{
    using System.Runtime.Serialization;


    /// <summary>
    /// SQLServerのインデックス状態クラス
    /// </summary>
    [DataContract]
    public class CmdbIndexStatus
    {
        #region private フィールド
        private string m_Name;

        private double m_FragmentationAverage;

        private string m_TableName;

        /// <summary>
        /// Rows is a long, so counts above Int32.MaxValue (2147483647) still fit.
        /// </summary>
        private long m_Rows;

        /// <summary>
        /// The four size members are doubles, so fractional amounts are kept; nothing here fixes or
        /// converts their unit.
        /// </summary>
        private double m_Reserved;

        private double m_Data;

        private double m_IndexSize;

        private double m_Unused;
        #endregion


        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        [DataMember]
        public double FragmentationAverage
        {
            get { return m_FragmentationAverage; }
            set { m_FragmentationAverage = value; }
        }

        [DataMember]
        public string TableName
        {
            get { return m_TableName; }
            set { m_TableName = value; }
        }

        [DataMember]
        public long Rows
        {
            get { return m_Rows; }
            set { m_Rows = value; }
        }

        [DataMember]
        public double Reserved
        {
            get { return m_Reserved; }
            set { m_Reserved = value; }
        }

        [DataMember]
        public double Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        [DataMember]
        public double IndexSize
        {
            get { return m_IndexSize; }
            set { m_IndexSize = value; }
        }

        [DataMember]
        public double Unused
        {
            get { return m_Unused; }
            set { m_Unused = value; }
        }
    }
}
