using System;
using System.Collections.Generic;
using System.Linq;
using VimApi;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// A VM's network profiles as its NICs are configured from them: each profile is the NIC of
    /// its index (IndexId). PrepareObject orders them; a profile whose index another profile has
    /// is reported and makes the model not valid (SuccessValidate).
    /// </summary>
    internal partial class NetworkDeviceConfigBuilderModel
    {
        private readonly NetworkProfile[] repository;
        private readonly bool displayMAC;
        private readonly NotifyMessageDelegate notifier;

        internal NetworkProfile[] Profiles { get; private set; }

        internal bool SuccessValidate { get; private set; }

        internal NetworkDeviceConfigBuilderModel(NetworkProfile[] repository, bool displayMAC, NotifyMessageDelegate notifier)
        {
            this.repository = repository ?? new NetworkProfile[0];
            this.displayMAC = displayMAC;
            this.notifier = notifier;
        }

        internal void PrepareObject()
        {
            this.Profiles = this.repository.Where(p => p != null).OrderBy(p => p.IndexId).ToArray();
            var twice = this.Profiles.GroupBy(p => p.IndexId).Where(g => g.Count() > 1).Select(g => g.Key).ToArray();
            foreach (int index in twice)
            {
                this.notifier(EventHistoryLevel.Warning, Resource.NetworkProfileIndexTwice, index);
            }
            this.SuccessValidate = this.Profiles.Length > 0 && twice.Length == 0;
        }

        /// <summary>The profile of the NIC of the index; null when none.</summary>
        internal NetworkProfile Get(int index)
        {
            return (this.Profiles ?? new NetworkProfile[0]).FirstOrDefault(p => p.IndexId == index);
        }
    }

    /// <summary>
    /// A VM's network adapter as the provider configures it.
    /// </summary>
    internal static class VirtualEthernetCardObject
    {
        /// <summary>The adapters in the order of their device keys.</summary>
        internal static IComparer<VirtualEthernetCard> SortKey()
        {
            return Comparer<VirtualEthernetCard>.Create((a, b) => a.key.CompareTo(b.key));
        }

        /// <summary>
        /// The change that connects an adapter on a distributed switch port to its port group
        /// anew (no port of its own, so that one is given to it); null for another adapter.
        /// </summary>
        internal static VirtualDeviceConfigSpec CreateResetConfigSpec(VirtualEthernetCard card)
        {
            VirtualEthernetCardDistributedVirtualPortBackingInfo backing = card.backing as VirtualEthernetCardDistributedVirtualPortBackingInfo;
            if (backing == null || backing.port == null)
            {
                return null;
            }
            return new VirtualDeviceConfigSpec
            {
                operation = VirtualDeviceConfigSpecOperation.edit,
                device = new VirtualEthernetCard
                {
                    key = card.key,
                    deviceInfo = card.deviceInfo,
                    macAddress = card.macAddress,
                    backing = new VirtualEthernetCardDistributedVirtualPortBackingInfo
                    {
                        port = new DistributedVirtualSwitchPortConnection { switchUuid = backing.port.switchUuid, portgroupKey = backing.port.portgroupKey },
                    },
                },
            };
        }
    }

    public abstract partial class EntityOperation
    {
        /// <summary>
        /// The distributed switch port of each of the VM's adapters (in their order) with the
        /// network profile of its index.
        /// </summary>
        internal Dictionary<DistributedVirtualSwitchPortConnection, NetworkProfile> CreateTrafficShapingMapping(VirtualMachine vm, NetworkDeviceConfigBuilderModel model)
        {
            var map = new Dictionary<DistributedVirtualSwitchPortConnection, NetworkProfile>();
            VirtualEthernetCard[] cards = vm.GetVirtualDevicesWithoutSnapshot<VirtualEthernetCard>();
            Array.Sort(cards, VirtualEthernetCardObject.SortKey());
            for (int i = 0; i < cards.Length; i++)
            {
                var backing = cards[i].backing as VirtualEthernetCardDistributedVirtualPortBackingInfo;
                NetworkProfile profile = model.Get(i);
                if (backing != null && backing.port != null && backing.port.portKey != null && profile != null && profile.TrafficShapingPolicies.Count > 0)
                {
                    map[backing.port] = profile;
                }
            }
            return map;
        }

        /// <summary>
        /// Sets each port's traffic shaping (in and out) from its profile's policies, on the
        /// distributed switch of the port.
        /// </summary>
        internal void UpdateDvPortTrafficShaping(Connection conn, Dictionary<DistributedVirtualSwitchPortConnection, NetworkProfile> mapping)
        {
            DistributedVirtualSwitchBase[] switches = DistributedVirtualSwitchBase.FindAll(conn);
            foreach (var group in mapping.GroupBy(m => m.Key.switchUuid))
            {
                DistributedVirtualSwitchBase dvs = switches.FirstOrDefault(s => s.RawUuid == group.Key);
                if (dvs == null)
                {
                    continue;
                }
                DVPortConfigSpec[] specs = group.Select(m => new DVPortConfigSpec
                {
                    key = m.Key.portKey,
                    operation = "edit",
                    setting = new VMwareDVSPortSetting
                    {
                        inShapingPolicy = Shaping(m.Value, TrafficShapingType.Inbound),
                        outShapingPolicy = Shaping(m.Value, TrafficShapingType.Outbound),
                    },
                }).ToArray();
                this.WaitFor(dvs.ReconfigureDVPort(specs));
            }
        }

        private static DVSTrafficShapingPolicy Shaping(NetworkProfile profile, TrafficShapingType type)
        {
            TrafficShapingPolicy policy = profile.TrafficShapingPolicies.FirstOrDefault(p => p.Type == type);
            if (policy == null)
            {
                return null;
            }
            return new DVSTrafficShapingPolicy
            {
                enabled = new BoolPolicy { value = true },
                averageBandwidth = new LongPolicy { value = policy.AverageBandwidth },
                peakBandwidth = new LongPolicy { value = policy.PeakBandwidth },
                burstSize = new LongPolicy { value = policy.BurstSize },
            };
        }
    }

    public abstract partial class DistributedVirtualSwitchBase
    {
        /// <summary>The switch's UUID as the ports name it, as last read.</summary>
        internal string RawUuid { get { return this.Uuid; } }

        internal Task ReconfigureDVPort(DVPortConfigSpec[] specs)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.ReconfigureDVPort_Task(this.Self, specs)));
        }
    }

    public partial class DistributedVirtualPortgroup
    {
        public const string PROP_Config = "config";

        internal DVPortgroupConfigInfo Config { get { return this.GetProperty(PROP_Config) as DVPortgroupConfigInfo; } }

        internal string Name { get { return (string)this.GetProperty("name"); } }
    }
}
