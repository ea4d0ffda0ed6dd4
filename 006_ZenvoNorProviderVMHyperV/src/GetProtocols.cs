using System;
using System.Linq;
using System.Management;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// The protocols a Hyper-V VM's OS is reached with: its own OS account (over WMI) in band or to
    /// authenticate; a VM has no out-of-band management.
    /// </summary>
    public class GetProtocols : HyperVOperation, IGetProtocols
    {
        private readonly Machine machine;
        private readonly ConnectType connectType;
        private readonly ManagerType managerType;

        public GetProtocols(Machine machine, ConnectType connectType, ManagerType managerType)
            : base(null)
        {
            this.machine = machine;
            this.connectType = connectType;
            this.managerType = managerType;
        }

        public Protocol[] Protocols { get; private set; }

        internal static AccountProtocolType[] Supported(ConnectType connectType, ManagerType managerType)
        {
            if (managerType != ManagerType.VMManager || connectType == ConnectType.OOB)
            {
                return new AccountProtocolType[0];
            }
            return new[] { AccountProtocolType.OsAuth };
        }

        protected override void WorkerImpl()
        {
            Protocols = Supported(connectType, managerType).Select(p => new Protocol
            {
                Identifier = Guid.NewGuid(),
                AccountProtocol = p,
                ConnectStatus = ConnectionStatus.Unknown,
            }).ToArray();
            Debug.Log("{0} ({1}): {2} protocols", machine == null ? "" : machine.Name, connectType, Protocols.Length);
        }
    }

    /// <summary>
    /// Checks a protocol of a machine's account: one the provider does not reach the machine with
    /// is refused; an OS account is tried on the machine's WMI (root\cimv2 at the account's host
    /// name), and the protocol's connection status recorded.
    /// </summary>
    public class CheckProtocol : HyperVOperation, ICheckProtocol
    {
        private readonly Machine machine;
        private readonly MachineAccount account;
        private readonly ManagerType managerType;

        public CheckProtocol(Manager manager, Machine machine, MachineAccount account, Protocol protocol, ManagerType managerType)
            : base(manager)
        {
            this.machine = machine;
            this.account = account;
            this.managerType = managerType;
            Protocol = protocol;
        }

        public Protocol Protocol { get; private set; }

        protected override void WorkerImpl()
        {
            if (!GetProtocols.Supported(account.Type, managerType).Contains(Protocol.AccountProtocol))
            {
                throw new OperationException(string.Format(Resources.MSG_PROTOCOL_NOT_SUPPORTED, Protocol.AccountProtocol));
            }
            string host = string.IsNullOrEmpty(account.Hostname) ? machine.Name : account.Hostname;
            ManagementScope scope = new ManagementScope(@"\\" + host + @"\" + HyperVWMIBase.NAMESPACE_CIMV2, new ConnectionOptions
            {
                Username = account.UserName,
                Password = string.IsNullOrEmpty(account.Password) ? null : ZenvoNor.Encoding.Decode(account.Password),
            });
            try
            {
                scope.Connect();
                Protocol.ConnectStatus = ConnectionStatus.Normal;
            }
            catch (Exception e)
            {
                Debug.Log("{0}: {1}", host, e.Message);
                Protocol.ConnectStatus = ConnectionStatus.Disconnect;
            }
            Protocol.TimeOfLastChange = DateTime.Now;
        }
    }
}
