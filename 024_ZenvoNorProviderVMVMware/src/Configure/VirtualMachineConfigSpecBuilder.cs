using System;
using System.Collections.Generic;
using System.Linq;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware.Configure
{
    /// <summary>What a failed check does: warn (the part is left as it is) or stop the operation.</summary>
    internal enum ErrorProcessType
    {
        Warning,
        Exception,
    }

    /// <summary>
    /// What a machine profile asks of one part of a VM (its CPUs, memory, NICs or disks): checked on
    /// its own (ValidateModel) and where it is applied (ValidateSpec), then written into the VM's
    /// configuration change.
    /// </summary>
    internal abstract class ConfigSpecBuilderModel
    {
        /// <summary>Whether the part is still to be written (a failed check with a warning leaves it out).</summary>
        internal bool Accepted { get; set; } = true;

        internal virtual void ValidateModel(ErrorProcessType type, NotifyMessageDelegate notify)
        {
        }

        internal virtual void ValidateSpec(ConfigSpecBuilderSpec spec, ErrorProcessType type, NotifyMessageDelegate notify)
        {
        }

        /// <summary>Writes the part into the change; whether it changed anything.</summary>
        internal abstract bool Write(VirtualMachineConfigSpec change, ConfigSpecBuilderSpec spec);

        /// <summary>A failed check: the operation stopped, or the part left out with a warning.</summary>
        protected void Fail(ErrorProcessType type, NotifyMessageDelegate notify, string message)
        {
            if (type == ErrorProcessType.Exception)
            {
                throw new OperationException(message);
            }
            this.Accepted = false;
            notify(EventHistoryLevel.Warning, message);
        }
    }

    /// <summary>Where a model is applied: the VM, its host and datastore, and the options recommended for it.</summary>
    internal class ConfigSpecBuilderSpec
    {
        internal HostSystem Host { get; set; }

        internal VirtualMachine Vm { get; set; }

        internal Datastore Datastore { get; set; }

        internal RecommendedReconfigOption Option { get; set; }
    }

    /// <summary>The device kinds a reconfiguration of the VM gives new devices: those the VM has already.</summary>
    internal class RecommendedReconfigOption
    {
        internal string Firmware { get; set; }

        internal Type EthernetCardType { get; set; }

        internal Type ScsiControllerType { get; set; }
    }

    /// <summary>The models of a machine profile checked and written into one configuration change of the VM.</summary>
    internal class VirtualMachineConfigSpecBuilder
    {
        private ConfigSpecBuilderSpec[] specs = new ConfigSpecBuilderSpec[0];
        private readonly NotifyMessageDelegate notify;

        internal VirtualMachineConfigSpecBuilder(ConfigSpecBuilderModel[] models, NotifyMessageDelegate notify = null)
        {
            this.ModelSpecs = models ?? new ConfigSpecBuilderModel[0];
            this.notify = notify ?? ((level, format, args) => VMwareOperation.Trace.Log(format, args));
        }

        internal ConfigSpecBuilderModel[] ModelSpecs { get; private set; }

        /// <summary>Where the models are applied, as last set.</summary>
        internal ConfigSpecBuilderSpec[] Specs { get { return this.specs; } }

        /// <summary>Where each model (of the same index) is applied.</summary>
        internal void SetConfigSpec(ConfigSpecBuilderSpec[] specs)
        {
            this.specs = specs ?? new ConfigSpecBuilderSpec[0];
        }

        internal void ValidateModelParams(ErrorProcessType type)
        {
            foreach (ConfigSpecBuilderModel model in this.ModelSpecs)
            {
                model.ValidateModel(type, this.notify);
            }
        }

        internal void ValidateSpecParams(ErrorProcessType type)
        {
            for (int i = 0; i < this.ModelSpecs.Length && i < this.specs.Length; i++)
            {
                if (this.ModelSpecs[i].Accepted)
                {
                    this.ModelSpecs[i].ValidateSpec(this.specs[i], type, this.notify);
                }
            }
        }

        /// <summary>The change the accepted models make; null when they change nothing.</summary>
        internal VirtualMachineConfigSpec CreateVmConfigSpec()
        {
            var change = new VirtualMachineConfigSpec();
            bool changed = false;
            for (int i = 0; i < this.ModelSpecs.Length && i < this.specs.Length; i++)
            {
                if (this.ModelSpecs[i].Accepted)
                {
                    changed |= this.ModelSpecs[i].Write(change, this.specs[i]);
                }
            }
            return changed ? change : null;
        }
    }

    /// <summary>The CPUs the profile asks for (0: as they are).</summary>
    internal class CpuConfigBuilderModel : ConfigSpecBuilderModel
    {
        private readonly int quantity;

        internal CpuConfigBuilderModel(int quantity)
        {
            this.quantity = quantity;
        }

        internal override void ValidateModel(ErrorProcessType type, NotifyMessageDelegate notify)
        {
            if (this.quantity < 0 || this.quantity > 128)
            {
                this.Fail(type, notify, string.Format(Resource.InvalidQuantity, "CPUs", this.quantity));
            }
        }

        internal override bool Write(VirtualMachineConfigSpec change, ConfigSpecBuilderSpec spec)
        {
            VirtualMachineConfigSummary current = spec.Vm.ConfigSummary;
            if (this.quantity == 0 || (current != null && current.numCpu == this.quantity))
            {
                return false;
            }
            change.numCPUs = this.quantity;
            change.numCPUsSpecified = true;
            return true;
        }
    }

    /// <summary>The memory the profile asks for, in MB (0: as it is); a multiple of 4 MB.</summary>
    internal class MemoryConfigBuilderModel : ConfigSpecBuilderModel
    {
        private readonly long megabytes;

        internal MemoryConfigBuilderModel(long megabytes)
        {
            this.megabytes = megabytes;
        }

        internal override void ValidateModel(ErrorProcessType type, NotifyMessageDelegate notify)
        {
            if (this.megabytes < 0 || this.megabytes % 4 != 0)
            {
                this.Fail(type, notify, string.Format(Resource.InvalidQuantity, "memory", this.megabytes));
            }
        }

        internal override bool Write(VirtualMachineConfigSpec change, ConfigSpecBuilderSpec spec)
        {
            VirtualMachineConfigSummary current = spec.Vm.ConfigSummary;
            if (this.megabytes == 0 || (current != null && current.memorySizeMB == this.megabytes))
            {
                return false;
            }
            change.memoryMB = this.megabytes;
            change.memoryMBSpecified = true;
            return true;
        }
    }

    /// <summary>The disks of the profile: those it asks thick (Thick) are inflated, not reconfigured.</summary>
    internal class DiskConfigBuilderModel : ConfigSpecBuilderModel
    {
        internal DiskConfigBuilderModel(StorageProfile[] profiles)
        {
            this.Profiles = (profiles ?? new StorageProfile[0]).Where(p => p != null).OrderBy(p => p.IndexId).ToArray();
        }

        internal StorageProfile[] Profiles { get; private set; }

        internal override bool Write(VirtualMachineConfigSpec change, ConfigSpecBuilderSpec spec)
        {
            return false;
        }
    }
}

namespace ZenvoNor.Provider.VM.VMware
{
    using ZenvoNor.Provider.VM.VMware.Configure;

    /// <summary>
    /// The NICs of the profile as a model: the NIC of each profile's index put on the profile's
    /// network (the VM's NIC of that index, else a new one of the kind its NICs are); checked on the
    /// host's networks.
    /// </summary>
    internal partial class NetworkDeviceConfigBuilderModel : ConfigSpecBuilderModel
    {
        private string[] missing = new string[0];

        internal override void ValidateModel(ErrorProcessType type, NotifyMessageDelegate notify)
        {
            this.PrepareObject();
        }

        internal override void ValidateSpec(ConfigSpecBuilderSpec spec, ErrorProcessType type, NotifyMessageDelegate notify)
        {
            string[] networks = spec.Host.GetNetworkNames();
            this.missing = this.Profiles.Select(p => p.Name).Where(n => !networks.Contains(n)).Distinct().ToArray();
            spec.Host.RefreshName();
            foreach (string network in this.missing)
            {
                string message = string.Format(Resource.PortGroupNotFound, network, spec.Host.Name);
                if (type == ErrorProcessType.Exception)
                {
                    throw new OperationException(message);
                }
                notify(EventHistoryLevel.Warning, message);
            }
        }

        internal override bool Write(VirtualMachineConfigSpec change, ConfigSpecBuilderSpec spec)
        {
            if (!this.SuccessValidate)
            {
                return false;
            }
            VirtualEthernetCard[] cards = spec.Vm.GetVirtualDevicesWithoutSnapshot<VirtualEthernetCard>();
            Array.Sort(cards, VirtualEthernetCardObject.SortKey());
            var changes = new List<VirtualDeviceConfigSpec>(change.deviceChange ?? new VirtualDeviceConfigSpec[0]);
            foreach (NetworkProfile profile in this.Profiles.Where(p => p.ActiveState && !this.missing.Contains(p.Name)))
            {
                if (profile.IndexId < cards.Length)
                {
                    VirtualEthernetCard card = cards[profile.IndexId];
                    if (card.deviceInfo != null && card.deviceInfo.summary == profile.Name)
                    {
                        continue;
                    }
                    card.deviceInfo = new Description { label = card.deviceInfo == null ? "Network adapter " + (profile.IndexId + 1) : card.deviceInfo.label, summary = profile.Name };
                    changes.Add(new VirtualDeviceConfigSpec { operation = VirtualDeviceConfigSpecOperation.edit, device = card });
                }
                else
                {
                    var card = (VirtualEthernetCard)Activator.CreateInstance(spec.Option.EthernetCardType);
                    card.key = -1 - changes.Count;
                    card.deviceInfo = new Description { label = "Network adapter " + (profile.IndexId + 1), summary = profile.Name };
                    changes.Add(new VirtualDeviceConfigSpec { operation = VirtualDeviceConfigSpecOperation.add, device = card });
                }
            }
            if (changes.Count == (change.deviceChange ?? new VirtualDeviceConfigSpec[0]).Length)
            {
                return false;
            }
            change.deviceChange = changes.ToArray();
            return true;
        }
    }
}
