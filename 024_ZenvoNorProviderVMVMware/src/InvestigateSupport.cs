using System;
using System.Collections.Generic;
using System.Linq;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>The outcome of a check.</summary>
    public enum GeneralStatus
    {
        Unknown,
        Normal,
        Abnormal,
    }

    /// <summary>A VM server's service that did not answer over the network.</summary>
    public class VMwareWebException : VmwareSdkException
    {
        public VMwareWebException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// A host's datastores sorted for a check: shared ones (that other hosts reach too), NFS ones,
    /// and those of the host alone. How a VMFS datastore counts as shared is the derived class's.
    /// </summary>
    internal abstract class SelectDataStoreSpec
    {
        protected readonly HostSystem host;
        private readonly List<Datastore> shared = new List<Datastore>();
        private readonly List<Datastore> nfs = new List<Datastore>();
        private readonly List<Datastore> notShared = new List<Datastore>();

        protected SelectDataStoreSpec(HostSystem host, bool includeInaccessible)
        {
            this.host = host;
            foreach (Datastore ds in this.host.GetDatastores())
            {
                ds.Refresh(new string[] { Datastore.PROP_Summary, Datastore.PROP_Name, Datastore.PROP_Info, Datastore.PROP_Host });
                if (!includeInaccessible && !ds.Summary.accessible)
                {
                    continue;
                }
                if (ds.Summary.type != null && ds.Summary.type.StartsWith("NFS", StringComparison.OrdinalIgnoreCase))
                {
                    this.nfs.Add(ds);
                }
                else if (this.IsShared(ds))
                {
                    this.shared.Add(ds);
                }
                else
                {
                    this.notShared.Add(ds);
                }
            }
        }

        protected abstract bool IsShared(Datastore ds);

        internal Datastore[] SharedDatastores { get { return this.shared.ToArray(); } }

        internal Datastore[] NfsDatastores { get { return this.nfs.ToArray(); } }

        internal Datastore[] NotSharedDatastores { get { return this.notShared.ToArray(); } }
    }

    /// <summary>Shared: a datastore the host reports other hosts reach too (its storage's several paths).</summary>
    internal class SelectMultipathInfoDataStoreSpec : SelectDataStoreSpec
    {
        internal SelectMultipathInfoDataStoreSpec(HostSystem host, bool includeInaccessible) : base(host, includeInaccessible) { }

        protected override bool IsShared(Datastore ds)
        {
            return ds.Summary.multipleHostAccess;
        }
    }

    /// <summary>Shared: a datastore the vCenter has mounted on more than one host.</summary>
    internal class SelectVcManagedDataStoreSpec : SelectDataStoreSpec
    {
        internal SelectVcManagedDataStoreSpec(HostSystem host, bool includeInaccessible) : base(host, includeInaccessible) { }

        protected override bool IsShared(Datastore ds)
        {
            return (ds.Host ?? new DatastoreHostMount[0]).Length > 1;
        }
    }

    /// <summary>Shared: a datastore the VM server's own service reports other hosts reach too.</summary>
    internal class SelectEsxiManagedDataStoreSpec : SelectMultipathInfoDataStoreSpec
    {
        private readonly Machine vmServer;

        internal SelectEsxiManagedDataStoreSpec(Machine vmServer, HostSystem host, bool includeInaccessible) : base(host, includeInaccessible)
        {
            this.vmServer = vmServer;
        }
    }

    internal static class InvestigateConversions
    {
        internal static HostMountMode ConvertToHostMountMode(this string accessMode)
        {
            HostMountMode mode;
            return Enum.TryParse(accessMode, true, out mode) ? mode : HostMountMode.readWrite;
        }

        /// <summary>A connection that is normal is an enabled part; any other, a disabled one.</summary>
        internal static HardwarePartsState Convert(this ConnectionStatus status)
        {
            return status == ConnectionStatus.Normal ? HardwarePartsState.Enabled : HardwarePartsState.Disabled;
        }

        /// <summary>Disks written to, or not checked, are an enabled part; disks that failed, a disabled one.</summary>
        internal static HardwarePartsState Convert(this DiskAccessStatus status)
        {
            return status == DiskAccessStatus.Abnormal ? HardwarePartsState.Disabled : HardwarePartsState.Enabled;
        }
    }

    public partial class HostSystem
    {
        public const string PROP_TriggeredAlarmState = "triggeredAlarmState";

        internal AlarmState[] TriggeredAlarmState { get { return this.GetProperty(PROP_TriggeredAlarmState) as AlarmState[]; } }

        internal AlarmState[] RefreshTriggeredAlarmState()
        {
            return this.Refresh(PROP_TriggeredAlarmState) as AlarmState[];
        }

        /// <summary>The host's mount of the datastore (as the datastore was last read); null when it has none.</summary>
        internal DatastoreHostMount GetHostMount(Datastore datastore)
        {
            return (datastore.Host ?? new DatastoreHostMount[0]).FirstOrDefault(m => m.key != null && m.key.Value == this.Self.Value);
        }

        /// <summary>
        /// Whether the host can write to the datastore: a directory made there and deleted again.
        /// A service that does not answer is a VMwareWebException when check is set, else abnormal.
        /// </summary>
        internal GeneralStatus CheckWritableDisk(Datastore datastore, bool check)
        {
            FileManager files = new FileManager(this.Conn, this.Conn.ServiceContent.fileManager);
            string name = "[" + datastore.Name + "] .pvm-diag-" + Guid.NewGuid().ToString("N");
            ManagedObjectReference dc = Datacenter.GetParentDatacenter(this).Self;
            try
            {
                files.MakeDirectory(name, dc);
            }
            catch (VimFault fault)
            {
                VMwareLogger.Trace3.Log(name + " : " + fault.Message);
                return GeneralStatus.Abnormal;
            }
            catch (VmwareSdkException ex)
            {
                if (check && ex.InnerException is System.Net.WebException)
                {
                    throw new VMwareWebException(ex.Message, ex);
                }
                VMwareLogger.Trace3.Log(name + " : " + ex.Message);
                return GeneralStatus.Abnormal;
            }
            Task task = files.DeleteDatastoreFile(name, dc);
            while (task.Info.state == TaskInfoState.queued || task.Info.state == TaskInfoState.running)
            {
                System.Threading.Thread.Sleep(200);
            }
            return GeneralStatus.Normal;
        }
    }

    public partial class Datastore
    {
        internal DatastoreHostMount[] RefreshHost()
        {
            return this.Refresh(PROP_Host) as DatastoreHostMount[];
        }
    }

    public partial class FileManager
    {
        internal void MakeDirectory(string name, ManagedObjectReference dc)
        {
            this.InvokeMethod(() => this.Conn.VimService.MakeDirectory(this.Self, name, dc, true));
        }
    }

    public static partial class VMwareHostMachine
    {
        /// <summary>A host's connection to its vCenter as a connection status.</summary>
        public static ConnectionStatus ConvertConnectionState(HostSystemConnectionState state)
        {
            switch (state)
            {
                case HostSystemConnectionState.connected:
                    return ConnectionStatus.Normal;
                case HostSystemConnectionState.disconnected:
                    return ConnectionStatus.Disconnected;
                default:
                    return ConnectionStatus.NotResponding;
            }
        }
    }

    internal static partial class DataAccessUtility
    {
        /// <summary>
        /// Records the state of the machine's part (its extended parameter
        /// "HardwarePartsStatus.&lt;part&gt;": pvminf has no table of them).
        /// </summary>
        internal static void UpdateHardwarePartsStatus(Machine machine, HardwarePartsStatusName part, HardwarePartsState state)
        {
            Machine stored = DbUtil.FindById<Machine, ConfigurationManagement.Dao.Machine>(machine.Identifier);
            stored.ExtendedParameters["HardwarePartsStatus." + part] = state.ToString();
            CmdbUtility.UpdateMachine(stored);
        }
    }

    internal static partial class DbUtil
    {
        /// <summary>The machine's part an alarm of the event catalog stands for; None for any other.</summary>
        internal static HardwarePartsStatusName Convert(string alarmIdentifier)
        {
            switch (alarmIdentifier)
            {
                case "HostConnectionStateAlarm":
                    return HardwarePartsStatusName.HostStatus;
                case "HostCpuUsageAlarm":
                    return HardwarePartsStatusName.HostCPUStatus;
                case "HostMemoryUsageAlarm":
                    return HardwarePartsStatusName.HostMemoryStatus;
                default:
                    return HardwarePartsStatusName.None;
            }
        }
    }
}
