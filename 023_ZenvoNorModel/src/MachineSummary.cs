/*
 * Plain data contract bundling an IPAddress array, a MachineBasic, Memory and VirtualCpu as
 * HardwareResource, a PhysicalProcessor, QuickStats and a Storage array. It has no change
 * tracking, and every member stays null until set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// MachineSummary: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class MachineSummary
    {
        [DataMember]
        public System.Net.IPAddress[] IPAddresses { get; set; }

        [DataMember]
        public MachineBasic MachineBasic { get; set; }

        [DataMember]
        public HardwareResource Memory { get; set; }

        [DataMember]
        public PhysicalProcessor PhysicalCpu { get; set; }

        [DataMember]
        public QuickStats QuickStats { get; set; }

        [DataMember]
        public Storage[] Storages { get; set; }

        [DataMember]
        public HardwareResource VirtualCpu { get; set; }
    }
}
