using System;
using System.Collections.Generic;
using System.Threading;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// Base of the Hyper-V operations: Worker runs the operation's WorkerImpl and ends the
    /// operation with its outcome; the checks the operations share before they write the CMDB.
    /// </summary>
    public abstract class HyperVOperation : OperationBase
    {
        internal static readonly Logger Error = Logger.Error;
        internal static readonly Logger Warning = Logger.Warning;
        internal static readonly Logger Info = Logger.Info;
        internal static readonly Logger Trace = Logger.Trace;
        internal static readonly Logger Debug = Logger.Debug;
        internal static readonly Logger TraceAll = Logger.TraceAll;

        /// <summary>True while the operation waits on a watcher and goes on in its resume.</summary>
        protected bool suspended = false;

        protected HyperVOperation(Manager manager)
            : base(manager, false)
        {
        }

        protected abstract void WorkerImpl();

        protected override void Worker()
        {
            Trace.Log("{0} start.", GetType().Name);
            try
            {
                WorkerImpl();
                if (!suspended)
                {
                    OperationCompleted(false);
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                Error.Log("{0} failed: {1}", GetType().Name, e);
                OperationCompleted(false, e is OperationException ? e : new OperationException(e.Message, e));
            }
            Trace.Log("{0} end.", GetType().Name);
        }

        /// <summary>What cancelling the operation undoes; nothing unless the operation says.</summary>
        protected virtual void CancelProcessImpl()
        {
        }

        /// <summary>An account (user and password) is needed to reach a host or a cluster.</summary>
        protected void CheckIDPW(Manager manager)
        {
            if (string.IsNullOrEmpty(manager.UserId) || string.IsNullOrEmpty(manager.Password))
            {
                throw new OperationException(string.Format(Resources.MSG_PARAMETER_NULL, "UserId/Password"));
            }
        }

        /// <summary>The manager's host name (shown to the user as <paramref name="name"/>) is needed.</summary>
        protected void CheckHostname(Manager manager, string name)
        {
            if (string.IsNullOrEmpty(manager.HostName))
            {
                throw new OperationException(string.Format(Resources.MSG_PARAMETER_NULL, name));
            }
        }

        /// <summary>
        /// No other manager of the same type may stand for the same host (host name, any case, or
        /// IP address).
        /// </summary>
        protected void CheckNotAlreadyExists(Manager manager)
        {
            foreach (Manager other in DaoUtility.GetManagers(manager.Type))
            {
                if (other.Identifier == manager.Identifier) continue;
                if (string.Equals(other.HostName, manager.HostName, StringComparison.OrdinalIgnoreCase)
                    || (manager.IpAddress != null && manager.IpAddress.Equals(other.IpAddress)))
                {
                    throw new AddressConflictException(string.Format(Resources.MSG_ALREADY_EXISTS, manager.HostName));
                }
            }
        }

        /// <summary>No other datacenter of the operation's manager may have the same name.</summary>
        protected void CheckNotAlreadyExists(PhysicalGroup datacenter)
        {
            foreach (PhysicalGroup other in DaoUtility.GetDatacenters(Manager))
            {
                if (other.Identifier == datacenter.Identifier) continue;
                if (string.Equals(other.Name, datacenter.Name, StringComparison.OrdinalIgnoreCase))
                {
                    throw new DuplicateNameException(string.Format(Resources.MSG_ALREADY_EXISTS, datacenter.Name));
                }
            }
        }

        /// <summary>No other machine may have the same UUID.</summary>
        protected void CheckNotAlreadyExists(Machine machine)
        {
            Machine other = DaoUtility.GetVMByUuid(machine.Uuid);
            if (other != null && other.Identifier != machine.Identifier)
            {
                throw new AddressConflictException(string.Format(Resources.MSG_ALREADY_EXISTS, machine.Name));
            }
        }

        internal const string REGISTRY_PATH = @"SOFTWARE\CALTETIX\PVM\Provider\HyperV";

        /// <summary>A setting of the provider (HKLM\SOFTWARE\CALTETIX\PVM\Provider\HyperV), else the default.</summary>
        internal static int GetRegistryInt(string name, int defaultValue)
        {
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REGISTRY_PATH))
                {
                    object value = key == null ? null : key.GetValue(name);
                    return value is int ? (int)value : defaultValue;
                }
            }
            catch (Exception e)
            {
                Debug.Log("Registry {0}: {1}", name, e.Message);
                return defaultValue;
            }
        }

        /// <summary>A timeout in seconds (the setting of that name, else the default).</summary>
        internal static int GetTimeout(string name, int defaultValue)
        {
            return GetRegistryInt(name, defaultValue);
        }

        /// <summary>Records a host manager's connection status.</summary>
        internal static void UpdateManagerConnectionStatus(Manager manager, ConnectionStatus status)
        {
            manager.ConnectionStatus = status;
            CmdbUtility.UpdateManager(manager, false);
        }

        /// <summary>Logs what WMI answered to a failed call.</summary>
        protected void ManagementErrorException(string message, Exception e)
        {
            System.Management.ManagementException me = e as System.Management.ManagementException;
            if (me != null)
            {
                Error.Log("{0} (WMI: {1})", message, me.ErrorCode);
            }
            else
            {
                Error.Log("{0} ({1})", message, e);
            }
        }
    }
}
