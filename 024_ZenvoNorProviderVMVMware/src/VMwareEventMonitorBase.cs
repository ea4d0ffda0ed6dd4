using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using VimApi;
using ZenvoNor.Core;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The event monitoring of one vCenter: reads the events the vCenter logs and raises the core's
    /// resource event of each that the event catalog (conf\vmware\VMwareEventCatalog.xml) enables.
    /// An event is looked up in the catalog by its type and what its mapping names: an alarm's status
    /// change by the catalog's alarm condition its alarm's expression holds, else by its alarm's
    /// name; an EventEx by its type id. The events logged before the monitoring starts are not raised.
    /// </summary>
    internal abstract class VMwareEventMonitorBase
    {
        /// <summary>Seconds between two readings of the vCenter's events.</summary>
        private const int Interval = 5;

        private readonly object readLock = new object();
        private Dictionary<VMwareEventIdentifier, VMwareEventDefinition> events;
        private EventMappingDefinition[] mappings;
        private DateTime lastTime = DateTime.MinValue;
        private int lastKey = -1;
        private Timer timer;

        protected VMwareEventMonitorBase(Manager manager)
        {
            this.Manager = manager;
            this.Url = VMwareOperation.BuildUrl(manager);
        }

        internal Manager Manager { get; private set; }
        internal Uri Url { get; private set; }
        internal Connection Conn { get; private set; }

        /// <summary>The catalog's alarm mapping of each alarm of the vCenter, by the alarm's id.</summary>
        internal Dictionary<string, AlarmMappingDefinition> AlarmTable { get; private set; }
        /// <summary>The catalog's EventEx mappings by their event type id (lower case).</summary>
        internal Dictionary<string, EventExMappingDefinition> EventExTable { get; private set; }
        /// <summary>The catalog's alarm name mappings by the alarm's name (lower case).</summary>
        internal Dictionary<string, NameMappingDefinition> NameTable { get; private set; }

        /// <summary>
        /// Reads the vCenter's events up to now (they are not raised), then goes on reading them.
        /// </summary>
        internal void Start()
        {
            this.Read();
            this.timer = new Timer(state => this.Read(), null, Interval * 1000, Interval * 1000);
        }

        internal void Stop()
        {
            if (this.timer != null)
            {
                this.timer.Dispose();
            }
        }

        /// <summary>
        /// Raises the resource events of the events logged since the last reading. A vCenter that
        /// does not answer is connected to again at the next reading.
        /// </summary>
        private void Read()
        {
            lock (this.readLock)
            {
                try
                {
                    if (this.Conn == null)
                    {
                        this.Open();
                    }
                    Event[] logged = new EventManager(this.Conn, this.Conn.ServiceContent.eventManager).QueryEvents(this.lastTime);
                    foreach (Event item in logged.Where(e => e.key > this.lastKey).OrderBy(e => e.key))
                    {
                        if (this.lastKey >= 0)
                        {
                            this.Raise(item);
                        }
                        this.lastKey = item.key;
                        this.lastTime = item.createdTime;
                    }
                    if (this.lastKey < 0)
                    {
                        this.lastKey = 0;
                    }
                }
                catch (Exception ex)
                {
                    VMwareLogger.Trace1.Log(this.Url + " : " + ex.Message);
                    this.Conn = null;
                }
            }
        }

        /// <summary>
        /// Connects to the vCenter, reads the event catalog and maps the vCenter's alarms.
        /// </summary>
        private void Open()
        {
            string password = string.IsNullOrEmpty(this.Manager.Password) ? "" : Encoding.Decode(this.Manager.Password);
            Connection conn = Connection.Get(this.Url, this.Manager.UserId, password, RegistryUtility.TryGetDword("VimServiceTimeout", 0));
            if (this.events == null)
            {
                this.LoadCatalog();
            }
            this.MapAlarms(conn);
            this.Conn = conn;
        }

        private void LoadCatalog()
        {
            string path = Path.Combine(Path.Combine(ZenvoNor.Utility.GetConfDirectoryPath(), "vmware"), "VMwareEventCatalog.xml");
            VMwareEventCatalog catalog;
            using (FileStream stream = File.OpenRead(path))
            {
                catalog = (VMwareEventCatalog)new XmlSerializer(typeof(VMwareEventCatalog)).Deserialize(stream);
            }
            Dictionary<VMwareEventIdentifier, VMwareEventDefinition> definitions = new Dictionary<VMwareEventIdentifier, VMwareEventDefinition>();
            foreach (VMwareEventDefinition definition in catalog.EventCatalog ?? new VMwareEventDefinition[0])
            {
                if (definition.Identifier != null && definition.ResourceEventMapping != null)
                {
                    definitions[definition.Identifier] = definition;
                }
            }
            this.mappings = (catalog.MappingCatalog ?? new EventMappingDefinition[0]).Where(m =>
            {
                if (!m.Valid())
                {
                    VMwareLogger.Trace5.Log("invalid mapping : " + m.GetType().Name + " " + m.Identifier);
                    return false;
                }
                m.Prepare();
                return true;
            }).ToArray();
            this.EventExTable = new Dictionary<string, EventExMappingDefinition>();
            foreach (EventExMappingDefinition m in this.mappings.OfType<EventExMappingDefinition>())
            {
                this.EventExTable[m.EventTypeId.ToLower()] = m;
            }
            this.NameTable = new Dictionary<string, NameMappingDefinition>();
            foreach (NameMappingDefinition m in this.mappings.OfType<NameMappingDefinition>())
            {
                this.NameTable[m.Name.ToLower()] = m;
            }
            this.events = definitions;
        }

        /// <summary>
        /// Gives each alarm of the vCenter the first alarm mapping whose condition its expression
        /// holds; a metric condition by the counter of its name, group and rollup.
        /// </summary>
        private void MapAlarms(Connection conn)
        {
            PerformanceManager performance = conn.CreatePerformanceManager(conn.ServiceContent.perfManager);
            List<AlarmMappingDefinition> alarmMappings = new List<AlarmMappingDefinition>();
            foreach (AlarmMappingDefinition m in this.mappings.OfType<AlarmMappingDefinition>())
            {
                MetricAlarmMappingDefinition metric = m as MetricAlarmMappingDefinition;
                if (metric != null)
                {
                    try
                    {
                        metric.Condition.Counter = performance.GetCounterId(metric.Condition.CreatePerfCounterSpec());
                    }
                    catch (ArgumentException ex)
                    {
                        VMwareLogger.Trace5.Log(metric + " : " + ex.Message);
                        continue;
                    }
                }
                alarmMappings.Add(m);
            }
            Dictionary<string, AlarmMappingDefinition> table = new Dictionary<string, AlarmMappingDefinition>();
            foreach (Alarm alarm in conn.CreateAlarmManager(conn.ServiceContent.alarmManager).GetAlarm())
            {
                alarm.Refresh(Alarm.PROP_Info);
                AlarmMappingDefinition m = alarmMappings.FirstOrDefault(a => a is MetricAlarmMappingDefinition
                    ? ((MetricAlarmMappingDefinition)a).Condition.IsInclude(alarm)
                    : ((StateAlarmMappingDefinition)a).Condition.IsInclude(alarm));
                if (m != null)
                {
                    table[alarm.Self.Value] = m;
                }
            }
            this.AlarmTable = table;
        }

        /// <summary>
        /// Raises the resource event of the event's definition in the catalog, when it has one that
        /// is enabled, about the event's target.
        /// </summary>
        private void Raise(Event item)
        {
            EventMappingDefinition mapping = null;
            if (item is AlarmStatusChangedEvent)
            {
                mapping = AlarmMappingDefinition.Get((AlarmStatusChangedEvent)item, this);
            }
            if (mapping == null && item is AlarmEvent)
            {
                mapping = NameMappingDefinition.Get((AlarmEvent)item, this);
            }
            if (item is EventEx)
            {
                mapping = EventExMappingDefinition.Get((EventEx)item, this);
            }
            VMwareEventIdentifier identifier = VMwareEventIdentifier.Create(item, mapping);
            VMwareEventDefinition definition;
            if (!this.events.TryGetValue(identifier, out definition) || !definition.Enable)
            {
                VMwareLogger.Trace5.Log("not raised : " + identifier);
                return;
            }
            ResourceEvent resourceEvent = definition.ResourceEventMapping.ConvertTo(EventManage.Instance);
            resourceEvent.Detail.Time = item.createdTime;
            resourceEvent.Target = VMwareEventTargetBase.Create(item).CreateTargetIdentifier(this);
            VMwareLogger.Trace1.Log("raised : " + identifier + " " + resourceEvent.Target.LogMessage);
            resourceEvent.SendEvent();
        }
    }
}
