/*
 * Carries one job's record in the management server's data contract: its number, accept and
 * last-update times, situation, message, target information and event action list, all serialized
 * as data members.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// JobDetail of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class JobDetail
    {
        /// <summary>
        /// A string, the same type that JobInfo and LatestJobInformation use for their JobNumber.
        /// </summary>
        [DataMember]
        public string JobNumber { get; set; }

        [DataMember]
        public DateTime AcceptDate { get; set; }

        [DataMember]
        public DateTime JobUpdateDate { get; set; }

        [DataMember]
        public string Situation { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string TargetInformation { get; set; }

        [DataMember]
        public EventActionCollection EventActionList { get; set; }
    }
}
