using System;
using System.Collections.Generic;
using System.Linq;
using VimApi;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware.Configure;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The configuration of a VM from its machine profile and the waits of its guest's
    /// customization. The profile's custom properties (its extended parameters) HwFirmware (bios,
    /// efi), VcpuCoresPerSocket, VnicDevice (e1000, vmxnet3) and VscsiDevice (lsilogic, buslogic,
    /// pvscsi) change the VM's hardware; those named "OneTime.&lt;name&gt;" are kept for this time only;
    /// the properties that took effect are the VM's custom properties (DetectedCPList) afterwards.
    /// </summary>
    public abstract partial class EntityOperation
    {
        private const string CustomPropertyPrefix = "CustomProperty.";

        /// <summary>The custom properties this operation applied, by name.</summary>
        internal Dictionary<string, string> DetectedCPList { get; private set; } = new Dictionary<string, string>();

        private static string CustomValue(MachineProfile profile, string name)
        {
            string value;
            return profile != null && profile.ExtendedParameters != null && profile.ExtendedParameters.TryGetValue(name, out value) && !string.IsNullOrEmpty(value) ? value : null;
        }

        /// <summary>The models of the machine profile: its CPUs, memory, NICs (also NetworkProfileModel, none without network profiles) and disks.</summary>
        internal ConfigSpecBuilderModel[] CreateBuilderModelByMachineProfile(Machine vm, Machine source, MachineProfile profile, bool displayMAC)
        {
            profile = profile ?? new MachineProfile();
            var models = new List<ConfigSpecBuilderModel>
            {
                new CpuConfigBuilderModel(profile.CpuProfile == null ? 0 : profile.CpuProfile.VirtualQuantity),
                new MemoryConfigBuilderModel(profile.MemoryProfile == null ? 0 : profile.MemoryProfile.VirtualQuantity),
            };
            this.NetworkProfileModel = profile.NetworkProfiles == null || profile.NetworkProfiles.Length == 0
                ? null : new NetworkDeviceConfigBuilderModel(profile.NetworkProfiles, displayMAC, this.NotifyMessage);
            if (this.NetworkProfileModel != null)
            {
                models.Add(this.NetworkProfileModel);
            }
            models.Add(new DiskConfigBuilderModel(profile.StorageProfiles));
            return models.ToArray();
        }

        /// <summary>Where each model is applied: the VM on its host and datastore, with its options.</summary>
        internal ConfigSpecBuilderSpec[] CreateBuilderSpecByMachineProfile(MachineProfile profile, HostSystem host, VirtualMachine vm, Datastore datastore, RecommendedReconfigOption option)
        {
            int count = 3 + (this.NetworkProfileModel == null ? 0 : 1);
            return Enumerable.Range(0, count).Select(i => new ConfigSpecBuilderSpec { Host = host, Vm = vm, Datastore = datastore, Option = option }).ToArray();
        }

        /// <summary>The firmware the profile's HwFirmware asks for, when the VM has another.</summary>
        internal void SetCustomHwFirmware(ref VirtualMachineConfigSpec spec, MachineProfile profile, VirtualMachine vm, RecommendedReconfigOption option)
        {
            string firmware = CustomValue(profile, "HwFirmware");
            if (firmware == null)
            {
                return;
            }
            GuestOsDescriptorFirmwareType type;
            if (!Enum.TryParse(firmware, true, out type))
            {
                throw new OperationException(string.Format(Resource.InvalidCustomProperty, "HwFirmware", firmware));
            }
            this.DetectedCPList["HwFirmware"] = type.ToString();
            if (VMwareEnum.ConvertToGuestOsDescriptorFirmwareType(option.Firmware) != type)
            {
                spec = spec ?? new VirtualMachineConfigSpec();
                spec.firmware = type.ToString();
            }
        }

        /// <summary>The cores per socket of the profile's VcpuCoresPerSocket, which must divide the VM's CPUs.</summary>
        internal void SetCustomVcpuCoresPerSocket(ref VirtualMachineConfigSpec spec, MachineProfile profile, VirtualMachine vm, RecommendedReconfigOption option)
        {
            string value = CustomValue(profile, "VcpuCoresPerSocket");
            if (value == null)
            {
                return;
            }
            int cores;
            if (!int.TryParse(value, out cores) || cores < 1)
            {
                throw new OperationException(string.Format(Resource.InvalidCustomProperty, "VcpuCoresPerSocket", value));
            }
            int cpus = spec != null && spec.numCPUsSpecified ? spec.numCPUs : (vm.ConfigSummary == null ? 1 : vm.ConfigSummary.numCpu);
            if (cpus % cores != 0)
            {
                throw new OperationException(string.Format(Resource.InvalidCoresPerSocket, cores, cpus));
            }
            spec = spec ?? new VirtualMachineConfigSpec();
            spec.numCoresPerSocket = cores;
            this.DetectedCPList["VcpuCoresPerSocket"] = value;
        }

        private static readonly Dictionary<string, Type> NicTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { "e1000", typeof(VirtualE1000) },
            { "vmxnet3", typeof(VirtualVmxnet3) },
        };

        private static readonly Dictionary<string, Type> ScsiTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { "lsilogic", typeof(VirtualLsiLogicController) },
            { "buslogic", typeof(VirtualBusLogicController) },
            { "pvscsi", typeof(ParaVirtualSCSIController) },
        };

        /// <summary>
        /// The VM's NICs of another kind than the profile's VnicDevice replaced by NICs of that kind (their
        /// MAC addresses and networks kept); with newNics, the NICs the change adds as well.
        /// </summary>
        internal void SetCustomVnicDevice(ref VirtualMachineConfigSpec spec, MachineProfile profile, VirtualMachine vm, RecommendedReconfigOption option, bool newNics)
        {
            string value = CustomValue(profile, "VnicDevice");
            if (value == null)
            {
                return;
            }
            Type type;
            if (!NicTypes.TryGetValue(value, out type))
            {
                throw new OperationException(string.Format(Resource.InvalidCustomProperty, "VnicDevice", value));
            }
            this.DetectedCPList["VnicDevice"] = value.ToLowerInvariant();
            var changes = new List<VirtualDeviceConfigSpec>(spec == null || spec.deviceChange == null ? new VirtualDeviceConfigSpec[0] : spec.deviceChange);
            foreach (VirtualEthernetCard card in vm.GetVirtualDevicesWithoutSnapshot<VirtualEthernetCard>().Where(c => c.GetType() != type))
            {
                VirtualDeviceConfigSpec edit = changes.FirstOrDefault(c => c.device.key == card.key);
                changes.Remove(edit);
                changes.Add(new VirtualDeviceConfigSpec { operation = VirtualDeviceConfigSpecOperation.remove, device = card });
                VirtualEthernetCard replaced = (VirtualEthernetCard)Activator.CreateInstance(type);
                replaced.key = -100 - card.key;
                replaced.macAddress = card.macAddress;
                replaced.deviceInfo = (edit == null ? card : edit.device).deviceInfo;
                replaced.backing = card.backing;
                changes.Add(new VirtualDeviceConfigSpec { operation = VirtualDeviceConfigSpecOperation.add, device = replaced });
            }
            if (newNics)
            {
                foreach (VirtualDeviceConfigSpec add in changes.Where(c => c.operation == VirtualDeviceConfigSpecOperation.add && c.device is VirtualEthernetCard && c.device.GetType() != type).ToList())
                {
                    VirtualEthernetCard card = (VirtualEthernetCard)Activator.CreateInstance(type);
                    card.key = add.device.key;
                    card.deviceInfo = add.device.deviceInfo;
                    add.device = card;
                }
            }
            if (changes.Count > 0)
            {
                spec = spec ?? new VirtualMachineConfigSpec();
                spec.deviceChange = changes.ToArray();
            }
        }

        /// <summary>The VM's SCSI controllers of another kind than the profile's VscsiDevice changed to that kind.</summary>
        internal void SetCustomVscsiDevice(ref VirtualMachineConfigSpec spec, MachineProfile profile, VirtualMachine vm, RecommendedReconfigOption option)
        {
            string value = CustomValue(profile, "VscsiDevice");
            if (value == null)
            {
                return;
            }
            Type type;
            if (!ScsiTypes.TryGetValue(value, out type))
            {
                throw new OperationException(string.Format(Resource.InvalidCustomProperty, "VscsiDevice", value));
            }
            this.DetectedCPList["VscsiDevice"] = value.ToLowerInvariant();
            var changes = new List<VirtualDeviceConfigSpec>(spec == null || spec.deviceChange == null ? new VirtualDeviceConfigSpec[0] : spec.deviceChange);
            foreach (VirtualSCSIController controller in vm.GetVirtualDevicesWithoutSnapshot<VirtualSCSIController>().Where(c => c.GetType() != type))
            {
                var changed = (VirtualSCSIController)Activator.CreateInstance(type);
                changed.key = controller.key;
                changed.busNumber = controller.busNumber;
                changed.deviceInfo = controller.deviceInfo;
                changes.Add(new VirtualDeviceConfigSpec { operation = VirtualDeviceConfigSpecOperation.edit, device = changed });
            }
            if (changes.Count > 0)
            {
                spec = spec ?? new VirtualMachineConfigSpec();
                spec.deviceChange = changes.ToArray();
            }
        }

        /// <summary>The profile's one-time custom properties ("OneTime.&lt;name&gt;") kept among those applied.</summary>
        internal void InheritOneTimeCustomProperty(MachineProfile profile)
        {
            if (profile == null || profile.ExtendedParameters == null)
            {
                return;
            }
            foreach (var item in profile.ExtendedParameters.Where(p => p.Key.StartsWith("OneTime.", StringComparison.Ordinal)))
            {
                this.DetectedCPList[item.Key.Substring("OneTime.".Length)] = item.Value;
            }
        }

        /// <summary>The VM's custom properties as recorded, overlaid by those applied now.</summary>
        internal void FinalizeCPList(Guid vmId)
        {
            Machine recorded = DbUtil.FindById<Machine, ConfigurationManagement.Dao.Machine>(vmId);
            var list = recorded.ExtendedParameters.Where(p => p.Key.StartsWith(CustomPropertyPrefix, StringComparison.Ordinal))
                .ToDictionary(p => p.Key.Substring(CustomPropertyPrefix.Length), p => p.Value);
            foreach (var item in this.DetectedCPList)
            {
                list[item.Key] = item.Value;
            }
            this.DetectedCPList = list;
        }

        /// <summary>Inflates the VM's thin disks whose storage profiles (by index) ask for thick ones.</summary>
        internal void InflateVirtualDisk(VirtualMachineConfigSpecBuilder builder)
        {
            DiskConfigBuilderModel model = builder.ModelSpecs.OfType<DiskConfigBuilderModel>().FirstOrDefault();
            VirtualMachine vm = builder.Specs.Select(spec => spec.Vm).FirstOrDefault(v => v != null);
            if (model == null || vm == null)
            {
                return;
            }
            VirtualDisk[] disks = vm.GetVirtualDevicesWithoutSnapshot<VirtualDisk>().OrderBy(d => d.key).ToArray();
            foreach (StorageProfile profile in model.Profiles.Where(p => (p.DiskType & DiskType.Thick) != 0 && p.IndexId >= 0 && p.IndexId < disks.Length))
            {
                var backing = disks[profile.IndexId].backing as VirtualDiskFlatVer2BackingInfo;
                if (backing == null || !backing.thinProvisioned)
                {
                    continue;
                }
                var manager = new VirtualDiskManager(vm.Conn, vm.Conn.ServiceContent.virtualDiskManager);
                this.WaitFor(manager.InflateVirtualDisk(backing.fileName, Datacenter.GetParentDatacenter(vm).Self));
            }
            vm.RefreshAll();
        }

        /// <summary>Waits while time is left for the VM's heartbeat to reach the status (read anew each time with refresh).</summary>
        protected void WaitFor(VirtualMachine vm, ManagedEntityStatus heartbeat, bool refresh)
        {
            this.WaitFor(new StateWatcher(() => (refresh ? vm.RefreshHeartbeatStatus() : vm.HeartbeatStatus) == heartbeat), this.TimeLeft);
        }

        /// <summary>Waits while time is left for the guest to report the host name of the profile (the VM's name when it gives none).</summary>
        protected void WaitForHostNameConfigured(VirtualMachine vm, CustomProfile profile)
        {
            string expected = profile != null && profile.OsCustomSetting != null && !string.IsNullOrEmpty(profile.OsCustomSetting.HostName) ? profile.OsCustomSetting.HostName : vm.Name;
            this.WaitFor(new StateWatcher(() => string.Equals(vm.Refresh("guest.hostName") as string, expected, StringComparison.OrdinalIgnoreCase)), this.TimeLeft);
        }

        /// <summary>
        /// Waits while time is left for the guest to report an IP address; every NIC the customization
        /// sets takes its address from DHCP (the custom profile gives none of its own).
        /// </summary>
        protected void WaitForIpAddressConfigured(VirtualMachine vm, CustomProfile profile, int[] invalidNics, out bool isDHCP)
        {
            isDHCP = true;
            this.WaitFor(new StateWatcher(() => !string.IsNullOrEmpty(vm.RefreshIPAddress())), this.TimeLeft);
        }

        /// <summary>Waits while time is left for the customized guest to run with its tools.</summary>
        protected void WaitForSysprepCompletion(VirtualMachine vm, bool isDHCP)
        {
            this.WaitFor(new StateWatcher(() => vm.RefreshGuestState() == GuestState.running && vm.RefreshToolsStatus() == VirtualMachineToolsStatus.toolsOk), this.TimeLeft);
        }

        /// <summary>Waits the seconds of the custom profile's property SysprepWaitTime (none without it), within the time left.</summary>
        protected void WaitForFixedTime(CustomProfile profile)
        {
            CustomProperty wait = (profile == null ? null : profile.CustomProperties).OrEmpty().FirstOrDefault(p => p != null && p.Name == "SysprepWaitTime");
            int seconds;
            if (wait != null && int.TryParse(wait.Value, out seconds) && seconds > 0)
            {
                System.Threading.Thread.Sleep(Math.Max(0, Math.Min(seconds * 1000, this.TimeLeft)));
            }
        }
    }

    public partial class VirtualMachine
    {
        /// <summary>The kinds of new devices recommended for the VM on the host (those it has).</summary>
        internal RecommendedReconfigOption GetRecommendedGuestConfigOption(HostSystem host)
        {
            VirtualDevice[] devices = this.GetVirtualDevicesWithoutSnapshot<VirtualDevice>();
            return new RecommendedReconfigOption
            {
                Firmware = this.Refresh(PROP_Firmware) as string ?? "bios",
                EthernetCardType = (devices.OfType<VirtualEthernetCard>().FirstOrDefault() ?? new VirtualVmxnet3()).GetType(),
                ScsiControllerType = (devices.OfType<VirtualSCSIController>().FirstOrDefault() ?? new VirtualLsiLogicController()).GetType(),
            };
        }
    }

    public partial class VirtualDiskManager
    {
        internal Task InflateVirtualDisk(string name, ManagedObjectReference dc)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.InflateVirtualDisk_Task(this.Self, name, dc)));
        }
    }

    internal static partial class DbUtil
    {
        /// <summary>Records the VM's custom properties (its extended parameters "CustomProperty.&lt;name&gt;").</summary>
        public static void UpdateVmCPList(Guid vmId, Dictionary<string, string> list)
        {
            Machine stored = FindById<Machine, ConfigurationManagement.Dao.Machine>(vmId);
            foreach (var item in list)
            {
                stored.ExtendedParameters["CustomProperty." + item.Key] = item.Value;
            }
            CmdbUtility.UpdateMachine(stored);
        }
    }
}
