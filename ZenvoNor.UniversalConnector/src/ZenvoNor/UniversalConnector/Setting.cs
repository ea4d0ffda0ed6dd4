/*
 * Holds values that travel as a data contract, all public read-write DataMembers with no checks or
 * defaults. A member a sender leaves out stays at its type's default: 0 for the ints, false for
 * AutoSetPlotInterval, and null for the strings and FilterSetting.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// Setting of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class Setting
    {
        [DataMember]
        public int GraphType { get; set; }

        [DataMember]
        public int Statistic { get; set; }

        [DataMember]
        public int UpdateInterval { get; set; }

        [DataMember]
        public int Period { get; set; }

        [DataMember]
        public int PeriodUnit { get; set; }

        /// <summary>
        /// StartTime and EndTime are kept as strings; nothing here parses them or checks that
        /// StartTime comes before EndTime.
        /// </summary>
        [DataMember]
        public string StartTime { get; set; }

        [DataMember]
        public string EndTime { get; set; }

        [DataMember]
        public bool AutoSetPlotInterval { get; set; }

        [DataMember]
        public int PlotInterval { get; set; }

        [DataMember]
        public int PageSize { get; set; }

        [DataMember]
        public FilterSetting FilterSetting { get; set; }
    }
}
