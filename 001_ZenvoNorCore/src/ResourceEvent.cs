using System;
using System.Net;
using ZenvoNor.Model;

namespace ZenvoNor.Core
{
    /// <summary>
    /// Severity of a resource event, as the event definitions name it.
    /// </summary>
    public enum Severity
    {
        unknown,
        normal,
        minor,
        major,
        critical,
    }

    /// <summary>
    /// The machine (or other managed element) a resource event is about.
    /// </summary>
    public interface ITargetIdentifier
    {
        string LogMessage { get; }
        Guid Guid { get; set; }
        Guid Uuid { get; }
    }

    /// <summary>
    /// The device a resource event came from: its address and, where known, its node in the
    /// configuration DB (a disk volume or storage pool of a disk array).
    /// </summary>
    public interface ITargetDeviceIdentifier
    {
        IPAddress Ip { get; set; }
        ModelBase TargetModel { get; }
    }

    /// <summary>
    /// What happened: the event's identifier in its provider's catalogue, severity, message and time.
    /// </summary>
    public class ResourceEventDetail
    {
        public string Id { get; set; }
        public Severity Severity { get; set; }
        public string Messages { get; set; }
        public DateTime Time { get; set; }
    }

    /// <summary>
    /// An event that a monitoring provider (SNMP traps, ...) raises about a managed resource;
    /// SendEvent hands it to the core's resource event listener, which analyses it against the
    /// policies.
    /// </summary>
    public class ResourceEvent : EventBase
    {
        /// <summary>The number the listener gives the event when it accepts it (the event history's EventNumber).</summary>
        public string EventNumber { get; set; }
        /// <summary>The identifier of the element the event is about, as text.</summary>
        public string Identifier { get; set; }
        public string ProviderId { get; set; }
        public EventCategory Category { get; set; }
        /// <summary>The finer categories a provider's event catalog gives the event (SystemProvisioning.AdvancedEventCategory's names).</summary>
        public string AdvancedCategorySurveillance { get; set; }
        public string AdvancedCategorySurveillanceSub { get; set; }
        public ITargetIdentifier Target { get; set; }
        public ITargetDeviceIdentifier TargetDevice { get; set; }
        public ResourceEventDetail Detail { get; set; }

        public void SendEvent()
        {
            ResourceEventListener.Notify(this);
        }
    }
}
