using System.Runtime.Serialization;

namespace ZenvoNor
{
    /// <summary>
    /// One disk slot of a virtual machine: the controller type, bus number and position.
    /// </summary>
    [DataContract]
    public class DeviceSlotInformation
    {
        [DataMember]
        public ControllerType ControllerType { get; set; }

        [DataMember]
        public int BusNumber { get; set; }

        [DataMember]
        public int Position { get; set; }
    }
}
