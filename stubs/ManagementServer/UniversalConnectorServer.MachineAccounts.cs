// Part of the management-server stand-in: the machines' accounts (TBL_MachineAccount, the machine its
// ParentId; the password stored encoded) and the protocols each is used for (TBL_Protocol).
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The protocols an account of the connection type serves, the first its default.</summary>
        private static AccountProtocolType[] ProtocolsOf(ConnectType type)
        {
            switch (type)
            {
                case ConnectType.OOB: return new[] { AccountProtocolType.IPMI };
                case ConnectType.IB: return new[] { AccountProtocolType.OsAuth };
                default: return new[] { AccountProtocolType.VSPHERE_GUEST, AccountProtocolType.OsAuth };
            }
        }

        private static List<MachineAccount> Accounts(Transaction t, Guid machineId)
        {
            List<MachineAccount> accounts = t.GetDao<Dao.MachineAccount>().Enumerate(ReadMachine(t, machineId)).ToList();
            accounts.ForEach(a => a.Password = null);
            return accounts;
        }

        /// <summary>Deletes the account with its protocols.</summary>
        private static void DeleteAccount(Transaction t, MachineAccount account)
        {
            t.GetDao<Dao.Protocol>().Delete(t.GetDao<Dao.Protocol>().Enumerate(account));
            t.GetDao<Dao.MachineAccount>().Delete(account);
        }

        /// <summary>
        /// Stores the account's protocols: those given (Instracted), the type's default ones (DefaultRange), or none. One it had
        /// keeps its connection status and the time that last changed; a new one's status is unknown from now.
        /// </summary>
        private static void SetProtocols(Transaction t, MachineAccount account, TargetRange range, IEnumerable<Protocol> given)
        {
            List<Protocol> had = t.GetDao<Dao.Protocol>().Enumerate(account).ToList();
            t.GetDao<Dao.Protocol>().Delete(had);
            List<Protocol> protocols = range == TargetRange.Instracted ? (given ?? new Protocol[0]).ToList()
                : range == TargetRange.DefaultRange ? ProtocolsOf(account.Type).Take(1).Select(p => new Protocol { AccountProtocol = p }).ToList()
                : new List<Protocol>();
            foreach (Protocol protocol in protocols)
            {
                protocol.Identifier = Guid.Empty;
                Protocol kept = had.FirstOrDefault(p => p.AccountProtocol == protocol.AccountProtocol);
                protocol.ConnectStatus = kept == null ? ConnectionStatus.Unknown : kept.ConnectStatus;
                protocol.TimeOfLastChange = kept == null ? DateTime.Now : kept.TimeOfLastChange;
                t.GetDao<Dao.Protocol>().Create(protocol);
                Relate(t, "Protocol", "ParentId", account.Identifier, protocol.Identifier);
            }
        }

        /// <summary>
        /// Gives the machine the account of its connection type (a job): an account of that type
        /// is replaced only with isOverwrite.
        /// </summary>
        public string CreateMachineAccount(Guid machineId, MachineAccount machineAccount, TargetRange targetRange, Protocol[] protocols, bool isForce, bool isOverwrite)
        {
            string number = null;
            Change(t =>
            {
                Machine machine = ReadMachine(t, machineId);
                MachineAccount stored = t.GetDao<Dao.MachineAccount>().Enumerate(machine).FirstOrDefault(a => a.Type == machineAccount.Type);
                if (stored != null && !isOverwrite)
                {
                    string message = string.Format("The machine {0} has an account of the type {1} already.", machine.Name, machineAccount.Type);
                    throw new FaultException<ExecuteException>(new ExecuteException { Message = message }, message);
                }
                if (stored != null)
                {
                    DeleteAccount(t, stored);
                }
                machineAccount.Identifier = Guid.Empty;
                machineAccount.ParentId = machine.Identifier;
                machineAccount.Password = ZenvoNor.Encoding.Encode(machineAccount.Password ?? string.Empty);
                t.GetDao<Dao.MachineAccount>().Create(machineAccount);
                SetProtocols(t, machineAccount, targetRange, protocols);
                number = RecordJob(t, "CreateMachineAccount", machine.Identifier, machine.Name);
            });
            return number;
        }

        /// <summary>
        /// Changes the account: its user, password and host name where given (the console's confirm of its status gives
        /// none) and its protocols (each pair: the protocol, whether it is removed; one kept or added is false).
        /// </summary>
        public string UpdateMachineAccountEx(UpdateMachineAccountSpec spec)
        {
            string number = null;
            Change(t =>
            {
                Machine machine = ReadMachine(t, spec.MachineId);
                MachineAccount stored = t.GetDao<Dao.MachineAccount>().Enumerate(machine).FirstOrDefault(a => a.Identifier == spec.MachineAccountId);
                if (stored == null)
                {
                    throw NotFound("Machine account", spec.MachineAccountId);
                }
                MachineAccount account = spec.Account ?? stored;
                account.Identifier = stored.Identifier;
                account.ParentId = machine.Identifier;
                account.Password = string.IsNullOrEmpty(account.Password) ? stored.Password : ZenvoNor.Encoding.Encode(account.Password);
                account.UserName = account.UserName ?? stored.UserName;
                account.Hostname = account.Hostname ?? stored.Hostname;
                t.GetDao<Dao.MachineAccount>().Update(account);
                if (spec.ProtocolList != null)
                {
                    SetProtocols(t, account, TargetRange.Instracted, spec.ProtocolList.Where(p => !p.Value && p.Key != null).Select(p => p.Key));
                }
                else if (spec.TargetRange != TargetRange.Instracted)
                {
                    SetProtocols(t, account, spec.TargetRange, null);
                }
                number = RecordJob(t, "UpdateMachineAccount", machine.Identifier, machine.Name);
            });
            return number;
        }

        /// <summary>Deletes the machine's accounts given (a job).</summary>
        public string DeleteMachineAccountEx(DeleteMachineAccountSpec spec)
        {
            string number = null;
            Change(t =>
            {
                Machine machine = ReadMachine(t, spec.MachineId);
                List<MachineAccount> accounts = t.GetDao<Dao.MachineAccount>().Enumerate(machine).ToList();
                foreach (Guid id in spec.MachineAccountIds ?? new Guid[0])
                {
                    MachineAccount account = accounts.FirstOrDefault(a => a.Identifier == id);
                    if (account == null)
                    {
                        throw NotFound("Machine account", id);
                    }
                    DeleteAccount(t, account);
                }
                number = RecordJob(t, "DeleteMachineAccount", machine.Identifier, machine.Name);
            });
            return number;
        }

        /// <summary>Every machine's accounts (no passwords).</summary>
        public MachineAccount[] EnumerateMachineAccount()
        {
            return Read(t => t.GetDao<Dao.MachineAccount>().Enumerate().Select(a => a.ParentId).Distinct().ToList()
                .Where(id => t.GetDao<Dao.Machine>().Read(id) != null).SelectMany(id => Accounts(t, id)).ToArray());
        }

        public MachineAccount[] EnumerateMachineAccountByParentId(Guid parentId)
        {
            return Read(t => Accounts(t, parentId).ToArray());
        }

        /// <summary>The machine's account of the type, or null.</summary>
        public MachineAccount QueryMachineAccountByParentId(Guid parentId, ConnectType type)
        {
            return Read(t => Accounts(t, parentId).FirstOrDefault(a => a.Type == type));
        }

        /// <summary>The protocols an account of the type serves on the machine (its account's own where it has one), the type's default marked.</summary>
        public KeyValuePair<Protocol, ProtocolStatus>[] EnumerateTargetProtocolByAccount(Guid machineId, ConnectType type)
        {
            return Read(t =>
            {
                MachineAccount account = Accounts(t, machineId).FirstOrDefault(a => a.Type == type);
                List<Protocol> stored = account == null ? new List<Protocol>() : t.GetDao<Dao.Protocol>().Enumerate(account).ToList();
                AccountProtocolType[] kinds = ProtocolsOf(type);
                return kinds.Select(k => new KeyValuePair<Protocol, ProtocolStatus>(
                    stored.FirstOrDefault(p => p.AccountProtocol == k) ?? new Protocol { AccountProtocol = k },
                    k == kinds[0] ? ProtocolStatus.IsDefault : ProtocolStatus.None)).ToArray();
            });
        }
    }
}
