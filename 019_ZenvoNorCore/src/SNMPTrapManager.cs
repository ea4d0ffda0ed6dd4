/*
 * Turns incoming normal SNMP traps into resource events through vendor rules, and offers a catalog
 * of every defined trap event. Load builds the shared TrapEventDataReader and, only when that
 * reader reports Enable, a VendorSpecificRuleFactory from its rule list plus the event catalog.
 * Notify and AllEvents later read these fields, so Load must have run first. Notify drops anything
 * that is not a normal SNMP trap, selects a rule by the trap's enterprise, has that rule build a
 * ResourceEvent and sends it. Exceptions in Load, Notify and the catalog builder are logged, and
 * Load then reports false.
 */
using System;
using SystemProvisioning;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;

namespace ZenvoNor.Core
{
    [Module("SNMPTrapManager", RequiredLicenses = OptionLicenses.OptionLicense1)]
    internal class SNMPTrapManager : IModule, IMachineEventListener, IResourceEventFilter
    {
 #region common Singleton Instance

        /// <summary>
        /// The one instance is created when the type is first initialized, and Instance hands out
        /// that same object on every call.
        /// </summary>
        private static SNMPTrapManager snmpTrapManager = new SNMPTrapManager();

        public static SNMPTrapManager Instance
        {
            get { return snmpTrapManager; }
        }
#endregion

        /// <summary>
        /// Catalog of template events built once in Load; it stays null when trap receiving is off
        /// or the reader is not enabled.
        /// </summary>
        private ResourceEvent[] eventList;

        /// <summary>
        /// Stays null until Load runs with SNMP trap receiving enabled.
        /// </summary>
        private TrapEventDataReader dataReader;

        /// <summary>
        /// Event info reader corresponding to SNMP Trap
        /// </summary>
        internal TrapEventDataReader DataReader
        {
            get { return this.dataReader; }
        }

        /// <summary>
        /// Created only when the reader's Enable is true; Notify uses it to map a trap's enterprise
        /// to a rule.
        /// </summary>
        private VendorSpecificRuleFactory factory;

        /// <summary>
        /// factory corresponding to SNMP Trap
        /// </summary>
        internal VendorSpecificRuleFactory Factory
        {
            get { return this.factory; }
        }

#region IModule メンバ

        public string Name
        {
            // Uses the runtime type name, so this gives "SNMPTrapManager".
            get { return this.GetType().Name; }
        }

// モジュールの仕様書に記載されている機能バージョンを返す。
// ex. 1.04.00
        public Version Version
        {
            // Taken from the containing assembly's version, so every module in that assembly
            // reports the same value.
            get { return this.GetType().Assembly.GetName().Version; }
        }

        /// <summary>
        /// モジュールの組み込みを行います。
        /// </summary>
        /// <returns>登録に成功した場合はtrue、失敗した場合はfalse</returns>
        public bool Install()
        {
            return true;
        }

        /// <summary>
        /// モジュールの引きばがしを行う。
        /// </summary>
        /// <returns>引きばがしに成功した場合はtrue、失敗した場合はfalse</returns>
        public bool Uninstall()
        {
            return true;
        }

        /// <summary>
        /// モジュールの初期化を行います。
        /// </summary>
        /// <returns>初期化に成功した場合はtrue、失敗した場合はfalse</returns>
        public bool Load()
        {
            try
            {
                // With receiving off, no reader, factory or catalog is created, yet the module
                // still reports a successful load.
                if (MachineEventManager.IsEnableReceivingSnmpTrap == false)
                {
                    EventManagerLog.DebugLog("STM.Load",DLevel.INFO, "disable receiving vendor specific SNMP Trap.");
                    return true;
                }

                // Start reading Event infomation common to all vendors 
                this.dataReader = new TrapEventDataReader();

                // Once Event information is read without a problem, start reading input value rule of vendor
                if (this.DataReader.Enable)
                {
                     // The factory depends on the rule list the reader has just loaded, so it is
                     // only built after the reader is created and enabled.
                     this.factory = new VendorSpecificRuleFactory(this.DataReader.VendorSpecificRuleList);

                    // Create beyond ResourceEvent
                     this.eventList = this.makeAllEvents();
                }
                else
                {
                    // It puts so that there may be version before I do the SNMPTrap receiving remodeling.
                    EventManagerLog.OperationLog(EventManagerLog.makeTrapModelForOperationLog(), SNMPTrapReceiver.Resource.DisableVendorSpecificTrap, EventHistoryProviderIdType.SNMP);
                }

                // Reached on both the enabled and the disabled-reader paths; only an exception
                // makes Load report false.
                return true;
            }
            catch (Exception ex)
            {
                EventManagerLog.ExceptionLog("STM.Load", DLevel.INFO, ex);
                return false;
            }
        }

        /// <summary>
        /// モジュールの終了を行います。
        /// </summary>
        /// <returns>正常に終了した場合はtrue、失敗した場合はfalse</returns>
        public bool Unload()
        {
            try
            {
                // Unloading only logs; the reader, factory and catalog are left as they are.
                EventManagerLog.DebugLog("STM.Unload", DLevel.TRACE, "SNMPTrapManager is unloaded.");
                return true;
            }
            catch
            {
                return false;
            }
        }
#endregion 

#region IEventListener member
        /// <summary>
        /// 引き受けるインターフェースを返す
        /// IEventListenerをImplementしていれば、あとは引き受けるリスナーのタイプ
        /// </summary>
        /// <returns>引数に指定されたIMachineEventListenerの型をフィルタする</returns>
        public Type[] GetListenerInterface()
        {
            // Declares both roles this module serves: machine event listener and resource event
            // filter.
            return (new Type[] { typeof(IMachineEventListener),typeof(IResourceEventFilter) });
        }

        /// <summary>
        /// 基底モジュールの取得
        /// データを配信を行うモジュールの名前をStringの配列にして返す。
        /// 実際に呼び出すときは、型でキャストしてインスタンスを取得する。
        /// </summary>
        /// <returns>基底モジュール名の配列</returns>
        public string[] GetBaseModuleName()
        {
            // MachineEventManager is the only base module, the source that calls Notify.
            return (new string[] { typeof(MachineEventManager).Name });
        }
#endregion

#region IMachineEventListener member
        /// <summary>
        /// Notification from MachineEventManager
        /// </summary>
        /// <param name="item">Actual data notified from Event source</param>
        public void Notify(MachineEvent item)
        {
            try
            {
                // Verification of notification data
                if (item == null)
                {
                    EventManagerLog.DebugLog("STM.Notify", DLevel.INFO, "This event data is null.");
                    return;
                }

                // Each check below logs a reason and returns early, so a trap that gets past them
                // all is a normal SNMP trap arriving while the reader is enabled.
                EventManagerLog.DebugLog("STM.Notify", DLevel.INFO, item.EventData.ToString());

                // Only normal SNMPTrap is target
                if (item.EventData.TrapType != TrapType.NormalSnmpTrap)
                {
                    EventManagerLog.DebugLog("STM.Notify", DLevel.INFO, "This event is not normal SNMP Trap.");
                    return;
                }

                if (DataReader.Enable == false)
                {
                    EventManagerLog.DebugLog("STM.Notify", DLevel.INFO, "SNMP Trap Managemnt feature is disabled.");
                    return;
                }

                // The trap's enterprise value picks the vendor rule; a null result means no rule
                // is defined for that enterprise.
                VendorSpecificRule rule = Factory.GetVendorRule(item.EventData.Enterprise);

                if(rule == null)
                {
                    EventManagerLog.DebugLog("STM.Notify", DLevel.INFO, "Specified Enterprise Rule is not defined.");
                    return;
                }

                // Generate ResourceEvent
                ResourceEvent resEvent = rule.MakeResourceEvent(item.EventData);
                // Null here means the rule could not build an event from this trap's data, so
                // nothing is sent.
                if (resEvent == null)
                {
                    EventManagerLog.DebugLog("STM.Notify", DLevel.INFO, "Trap doesn't have enough data to make Resource Event.");
                    return;
                }

                // Confirmation of ResourceEvent
                EventManagerLog.DebugLog("STM.Notify", DLevel.TRACE, "Uuid: " + resEvent.Target.Uuid);
                EventManagerLog.DebugLog("STM.Notify", DLevel.TRACE, "Severity: " + resEvent.Detail.Severity);
                EventManagerLog.DebugLog("STM.Notify", DLevel.TRACE, "Category: " + resEvent.Category);
                EventManagerLog.DebugLog("STM.Notify", DLevel.TRACE, "EventId: " + resEvent.Detail.Id);
                EventManagerLog.DebugLog("STM.Notify", DLevel.TRACE, "Message: " + resEvent.Detail.Messages);

                // Only an event that passed every check above is dispatched.
                resEvent.SendEvent();
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a failing trap does not reach the
                // caller.
                EventManagerLog.ExceptionLog("STM.Notify", DLevel.INFO, ex);
            }

        }

#endregion

        /// <summary>
        ///   Reading of Event base source and make the all resource events for regular update.
        /// </summary>
        private ResourceEvent[] makeAllEvents()
        {
            // Collects one template ResourceEvent for each definition of each vendor in the
            // reader's AllEventList.
            List<ResourceEvent> allEvent = new List<ResourceEvent>();
            ResourceEvent resEvent;

            try
            {
                // Create by vendor unit
                foreach (Dictionary<string,TrapEventDefinition> eventList in DataReader.AllEventList.Values)
                {
                    // Creation by an event unit
                    foreach (TrapEventDefinition eventDef in eventList.Values)
                    {
                        try
                        {
                            // Each definition is built in its own try block, so one bad definition
                            // does not stop the rest.
                            EventManagerLog.DebugLog("STM.makeAllEvents", DLevel.TRACE, "EventID:" + eventDef.EventId);
                            resEvent = new ResourceEvent();
                            resEvent.Detail = new ResourceEventDetail();

                            // Target and device are left empty (Guid.Empty ids, null IP) because a
                            // catalog entry is not tied to any device.
                            resEvent.Target = new SNMPTargetIdentifier();

                            resEvent.TargetDevice = new SNMPTargetDeviceIdentifier();

                            // ProviderId holds the name of the SNMP enum member as a string.
                            resEvent.ProviderId = EventHistoryProviderIdType.SNMP.ToString();

                            resEvent.Category = eventDef.Category;

                            resEvent.Detail.Id = eventDef.EventId;

                            resEvent.Detail.Messages = eventDef.Message;

                            allEvent.Add(resEvent);
                        }
                        catch (Exception inner)
                        {
                            EventManagerLog.ExceptionLog("STM.makeAllEvents", DLevel.INFO, inner);
                            // The failed definition is skipped and the loop moves on to the next
                            // one.
                            continue;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                EventManagerLog.ExceptionLog("STM.makeAllEvents", DLevel.INFO, ex);
                // A failure outside the per-definition blocks yields an empty catalog instead of a
                // partial one.
                return new ResourceEvent[0];
            }

            return allEvent.ToArray<ResourceEvent>();
        }

#region IResourceEventFilter member

        public void EventEnable(bool mode)
        {
            // The flag is only stored here and returned by the overload below.
            this.eventEnable = mode;
        }

        bool eventEnable = false;

        public bool EventEnable()
        {
            return this.eventEnable;
        }

        public ResourceEvent[] AllEvents()
        {
            EventManagerLog.DebugLog("STM.AllEvents", DLevel.TRACE, "called.");

            // Returns an empty array when Load created no reader or the reader is disabled;
            // otherwise it returns the array built in Load itself, not a copy.
            if (this.dataReader == null || this.DataReader.Enable == false)
            {
                return new ResourceEvent[0];
            }

            return this.eventList;			
        }

        public ResourceEvent[] Filter()
        {
            return null;
        }

        public void AddEnableEvents(ResourceEvent[] item)
        {
        }

        public void RemoveEnableEvents(ResourceEvent[] item)
        {
        }

#endregion

    }
}
