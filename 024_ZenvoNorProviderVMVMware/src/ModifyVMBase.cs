/*
 * Reconfigures an existing VM from a machine profile and then records it again in the
 * configuration DB. WorkerImpl finds and refreshes the VM, runs the host and active-task checks,
 * and lets a derived class adjust the profile through ChangeMachineProfile before CreateConfigSpec
 * reads it. CreateConfigSpec turns the profile's CPU and memory quantities and its NIC add and
 * remove requests into one spec, sent as a single Reconfig task. Afterwards the VM is read again
 * under the machine mutex, and its converted model replaces Machine.
 */
using System;
using System.Linq;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Base of the modification of a VM after its machine profile: its CPUs and memory (the
    /// profile's CPU and memory quantities), the NICs it adds (a network profile of request Add,
    /// on the network of its name) and removes (request Remove, the NIC of its index). A derived
    /// class checks the profile first (ChangeMachineProfile). The VM is then recorded again.
    /// </summary>
    public abstract class ModifyVMBase : EntityOperation, IModifyVM
    {
        protected VirtualMachine targetVM;

        public Machine Machine { get; private set; }

        public MachineProfile MachineProfile { get; private set; }

        protected ModifyVMBase(Manager manager, Machine machine, MachineProfile machineProfile, int timeout)
            : base(manager, timeout)
        {
            this.Machine = machine;
            this.MachineProfile = machineProfile;
        }

        /// <summary>
        /// Checks (and may change) the profile before the VM is reconfigured.
        /// </summary>
        protected virtual void ChangeMachineProfile()
        {
        }

        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called : " + this.Machine.Name);
            this.CheckManagerConnectionStatus();
            Connection conn = this.GetConnection(this.Manager);
            this.targetVM = this.FindVirtualMachine(conn, this.Machine);
            this.targetVM.RefreshAll();
            this.CheckAssociatedEsxState(this.targetVM);
            this.CheckNoActiveTask(this.targetVM);
            // This runs after the checks and before CreateConfigSpec, so a derived class sees the
            // refreshed VM and any change it makes to the profile reaches the spec.
            this.ChangeMachineProfile();
            this.ProgressPercentage = 10;

            VirtualMachineConfigSpec spec = this.CreateConfigSpec();
            if (spec != null)
            {
                // Reconfig runs only when the profile asks for a change; otherwise the VM is still
                // read again and recorded below.
                this.WaitFor(this.targetVM.Reconfig(spec));
            }
            this.ProgressPercentage = 80;

            // The VM is read, converted and recorded while holding VMwareMutex.Machine.
            lock (VMwareMutex.Machine)
            {
                this.targetVM.RefreshAll();
                this.targetVM.Scan();
                VMwareVirtualMachine model = VMwareVirtualMachine.Convert(this.targetVM, true);
                CmdbUtility.UpdateVM(this.Machine, model, ManagerType.VM_SERVER, this.NotifyMessage);
                // From here on, Machine is the recorded model, so the last log line and later
                // readers see the updated machine.
                this.Machine = model.Model;
            }
            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok : " + this.Machine.Name);
        }

        /// <summary>
        /// The reconfiguration the profile asks for; null when it asks for none.
        /// </summary>
        private VirtualMachineConfigSpec CreateConfigSpec()
        {
            if (this.MachineProfile == null)
            {
                return null;
            }
            VirtualMachineConfigSpec spec = new VirtualMachineConfigSpec();
            bool changed = false;
            // A quantity of zero or less leaves the VM's current value.
            if (this.MachineProfile.CpuProfile != null && this.MachineProfile.CpuProfile.VirtualQuantity > 0)
            {
                spec.numCPUs = this.MachineProfile.CpuProfile.VirtualQuantity;
                spec.numCPUsSpecified = changed = true;
            }
            if (this.MachineProfile.MemoryProfile != null && this.MachineProfile.MemoryProfile.VirtualQuantity > 0)
            {
                spec.memoryMB = this.MachineProfile.MemoryProfile.VirtualQuantity;
                spec.memoryMBSpecified = changed = true;
            }
            // Remove indexes count the VM's Ethernet cards as they were read in WorkerImpl, before
            // any NIC in this spec is added.
            VirtualEthernetCard[] cards = this.targetVM.Device.OfType<VirtualEthernetCard>().ToArray();
            var changes = new System.Collections.Generic.List<VirtualDeviceConfigSpec>();
            foreach (NetworkProfile network in this.MachineProfile.NetworkProfiles ?? new NetworkProfile[0])
            {
                if (object.Equals(network.Request, ProfileRequest.Add))
                {
                    // Each new NIC gets a distinct negative key, taken from the number of changes
                    // so far: a Remove followed by an Add gives the Add the key -2.
                    changes.Add(new VirtualDeviceConfigSpec
                    {
                        operation = VirtualDeviceConfigSpecOperation.add,
                        device = new VirtualVmxnet3 { key = -1 - changes.Count, deviceInfo = new Description { label = "Network adapter", summary = network.Name } },
                    });
                }
                else if (object.Equals(network.Request, ProfileRequest.Remove))
                {
                    // An index outside the cards, such as 2 when there are two cards, fails the
                    // whole modification before Reconfig runs.
                    if (network.IndexId < 0 || network.IndexId >= cards.Length)
                    {
                        throw new InvalidVMException(string.Format(Resource.NicNotFound, this.Machine.Name, network.IndexId));
                    }
                    changes.Add(new VirtualDeviceConfigSpec { operation = VirtualDeviceConfigSpecOperation.remove, device = cards[network.IndexId] });
                }
            }
            if (changes.Count > 0)
            {
                spec.deviceChange = changes.ToArray();
                changed = true;
            }
            // Null when the profile has no positive quantity and no NIC request.
            return changed ? spec : null;
        }
    }
}
