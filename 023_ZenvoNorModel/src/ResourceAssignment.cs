/*
 * Holds an assigned amount and a total for one resource and derives a usage percentage from them.
 * Ratio is computed on each read and its setter discards the value, so Ratio always follows
 * Assigned and Total.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// 
    /// リソースの割当情報
    /// 
    public class ResourceAssignment
    {
        /// 
        /// 割当済みのリソース量を返します。
        /// 
        [DataMember]
        public Int64 Assigned
        {
            get
            {
                return m_Assigned;
            }
            set
            {
                m_Assigned = value;
            }
        }
        /// 
        /// リソースの使用率を返します。
        /// 
        [DataMember]
        public double Ratio
        {
            get
            {
                // A Total of 0 or below returns 0, which avoids dividing by zero or by a negative
                // number.
                if( Total <= 0 )
                {
                    return 0D;
                }
                // The percentage is rounded to two places, with midpoints rounded away from zero.
                // For example, Assigned 2 and Total 3 give 66.666… and return 66.67, and an
                // Assigned above Total yields more than 100.
                return Math.Round( Convert.ToDouble( Assigned ) / Convert.ToDouble( Total ) * 100, 2, MidpointRounding.AwayFromZero );
            }
            set
            {
            }
        }
        /// 
        /// リソーストータルを返します。
        /// 
        [DataMember]
        public Int64 Total
        {
            get
            {
                return m_Total;
            }
            set
            {
                m_Total = value;
            }
        }
        /// 
        /// 割当済みのリソース量
        /// 
        private Int64 m_Assigned;
        /// 
        /// リソーストータル
        /// 
        private Int64 m_Total;
    }
}
