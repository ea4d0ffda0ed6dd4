/*
 * Keeps one shared ledger of capacity cost reserved on each hypervisor, so that placement can
 * count VMs and amounts that are promised but not yet powered on in the configuration database.
 * Callers reserve either a plain amount, which returns a ticket, or specific VMs, which are
 * reference-counted per VM. Each request is checked against the hypervisor's capacity minus
 * powered-on VM cost and earlier reservations. The singleton holds one VMServerCostManager per
 * hypervisor identifier, created on the first successful reservation and dropped once it holds
 * nothing. Ticket operations lock the ticket list and then the table, and every other public call
 * locks only the table.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using MachineDao = ZenvoNor.ConfigurationManagement.Dao.Machine;
using PartsDao = ZenvoNor.ConfigurationManagement.Dao.Parts;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// DCとハイパーバイザーの負荷に基づきVMのコストを予約する
    /// </summary>
    public class CostReservation
    {
        /// <summary>
        /// Created eagerly by the static initializer, so every caller shares the same tables.
        /// </summary>
        private static CostReservation instance = new CostReservation();

        /// <summary>
        /// シングルトンインスタンスを取得する。
        /// </summary>
        public static CostReservation Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Per-hypervisor reservation state keyed by the hypervisor's Identifier; an entry is kept
        /// only while it holds a VM or a positive amount, and every read or write happens under a
        /// lock on this dictionary.
        /// </summary>
        private Dictionary<Guid, VMServerCostManager> reservationTable =
            new Dictionary<Guid, VMServerCostManager>();

        /// <summary>
        /// Tickets handed out and not yet released; membership here is what lets a ticket's cost be
        /// released only once.
        /// </summary>
        private List<CostReservationTicket> reservationTicketList =
            new List<CostReservationTicket>();

        /// <summary>
        /// Private so that Instance is the only way to reach the ledger.
        /// </summary>
        private CostReservation()
        {
            // Do nothing.
        }

        /// <summary>
        /// ハイパーバイザーの負荷にコストを予約する。
        /// </summary>
        /// 
        /// <param name="vmServer">予約先のハイパーバイザー</param>
        /// <param name="cost">予約するコスト</param>
        /// <param name="ticket">予約結果を解放するためのチケット</param>
        /// 
        /// <returns>予約できた場合はtrue、そうでない場合はfalse。</returns>
        public bool Reserve(Manager vmServer, int cost, out CostReservationTicket ticket)
        {
            // The ticket list stays locked across the reservation, so a ticket is listed only when
            // its cost was actually reserved.
            lock (reservationTicketList)
            {
                if (!Reserve(vmServer, cost))
                {
                    ticket = null;
                    return false;
                }

                // The ticket records the cost as passed, not as clamped; releasing it clamps it
                // the same way, so a negative cost reserves and releases nothing.
                ticket = new CostReservationTicket(vmServer, cost);
                reservationTicketList.Add(ticket);
                return true;
            }
        }

        /// <summary>
        /// Plain-amount reservation without a ticket, reached only through the ticket overload.
        /// </summary>
        private bool Reserve(Manager vmServer, int cost)
        {
            CheckArgumentIsNotNull(vmServer, "vmServer");

            return ReserveWork(vmServer,
                costManager => costManager.Reserve(cost));
        }

        /// <summary>
        /// ハイパーバイザーの負荷にVMのコストを予約する。
        /// </summary>
        /// 
        /// <param name="vmServer">予約先のハイパーバイザー</param>
        /// <param name="vm">予約するVM</param>
        /// 
        /// <returns>予約できた場合はtrue、そうでない場合はfalse。</returns>
        public bool Reserve(Manager vmServer, Machine vm)
        {
            CheckArgumentIsNotNull(vmServer, "vmServer");
            CheckArgumentIsNotNull(vm, "vm");

            return ReserveWork(vmServer,
                costManager => costManager.Reserve(vm));
        }

        /// <summary>
        /// ハイパーバイザーの負荷にVMのコストを予約する。
        /// 予約できない場合、1つも予約しない。
        /// </summary>
        /// 
        /// <param name="vmServer">予約先のハイパーバイザー</param>
        /// <param name="vmCollection">予約するVMのリスト</param>
        /// 
        /// <returns>予約できた場合はtrue、そうでない場合はfalse。</returns>
        public bool Reserve(Manager vmServer, ICollection<Machine> vmCollection)
        {
            CheckArgumentIsNotNull(vmServer, "vmServer");
            CheckArgumentIsNotNull(vmCollection, "vmCollection");

            // The whole batch runs inside one ReserveWork call, so the table lock is held for
            // every VM and no other reservation can interleave.
            return ReserveWork(vmServer,
                delegate(VMServerCostManager costManager)
                {
                    // Only VMs reserved by this call are tracked, so the rollback undoes exactly
                    // this call's work; a VM that was already reserved only had its count raised
                    // and loses just that increment.
                    List<Machine> reservedMachines = new List<Machine>();

                    foreach (Machine vm in vmCollection)
                    {
                        if (!costManager.Reserve(vm))
                        {
                            // Example: for A, B and C where C does not fit, A and B are released
                            // again and false is returned, leaving counts and costs as they were
                            // before the call.
                            foreach (Machine excludedVM in reservedMachines)
                            {
                                costManager.Unreserve(excludedVM);
                            }
                            return false;
                        }

                        reservedMachines.Add(vm);
                    }

                    return true;
                });
        }

        /// <summary>
        /// ハイパーバイザーの負荷に対する予約を解除する。
        /// </summary>
        /// 
        /// <param name="ticket">予約の解除を行うチケット</param>
        public void Unreserve(CostReservationTicket ticket)
        {
            // A null ticket is ignored rather than rejected, unlike the other arguments.
            if (ticket == null)
            {
                return;
            }

            lock (reservationTicketList)
            {
                // A ticket that is not listed was already released, so its cost is not subtracted
                // a second time.
                if (!reservationTicketList.Remove(ticket))
                {
                    return;
                }
                Unreserve(ticket.VMServer, ticket.Cost);
            }
        }

        /// <summary>
        /// Releases a plain amount; UnreserveWork does nothing if the hypervisor has no entry.
        /// </summary>
        private void Unreserve(Manager vmServer, int cost)
        {
            CheckArgumentIsNotNull(vmServer, "vmServer");

            UnreserveWork(vmServer, costManager => costManager.Unreserve(cost));
        }

        /// <summary>
        /// ハイパーバイザーの負荷からVMのコストの予約を解除する。
        /// </summary>
        /// 
        /// <param name="vmServer">予約を解除するハイパーバイザー</param>
        /// <param name="vm">予約を解除するVM</param>
        public void Unreserve(Manager vmServer, Machine vm)
        {
            CheckArgumentIsNotNull(vmServer, "vmServer");
            CheckArgumentIsNotNull(vm, "vm");

            UnreserveWork(vmServer,
                costManager => costManager.Unreserve(vm));
        }

        /// <summary>
        /// ハイパーバイザーの負荷からVMのコストの予約を解除する。
        /// </summary>
        /// 
        /// <param name="vmServer">予約を解除するハイパーバイザー</param>
        /// <param name="vmCollection">予約を解除するVMのリスト</param>
        public void Unreserve(Manager vmServer, ICollection<Machine> vmCollection)
        {
            CheckArgumentIsNotNull(vmServer, "vmServer");
            CheckArgumentIsNotNull(vmCollection, "vmCollection");

            // The cost manager skips VMs it has no entry for, so the list may include VMs that
            // were never reserved.
            UnreserveWork(vmServer,
                delegate(VMServerCostManager costManager)
                {
                    foreach (Machine vm in vmCollection)
                    {
                        // Each call lowers the VM's count by one, so a VM reserved twice through
                        // separate calls stays reserved after one release.
                        costManager.Unreserve(vm);
                    }
                });
        }

        /// <summary>
        /// すでに予約されたコストへの新たな予約を追加し、コストの予約を解除する。
        /// </summary>
        /// 
        /// <param name="ticketToUnreserve">予約の解除を行うチケット</param>
        /// <param name="vmToReserve">新たに予約するVM</param>
        public bool UnreserveAndReserve(CostReservationTicket ticketToUnreserve, Machine vmToReserve)
        {
            // A null ticket returns false without reserving the VM.
            if (ticketToUnreserve == null)
            {
                return false;
            }

            lock (reservationTicketList)
            {
                // The ticket leaves the list whether or not the swap succeeds; when the swap
                // returns false the cost manager has still released the ticket's amount, so the
                // ticket's cost is gone either way.
                if (reservationTicketList.Remove(ticketToUnreserve))
                {
                    return UnreserveAndReserve(ticketToUnreserve.VMServer, ticketToUnreserve.Cost, vmToReserve);
                }
                else
                {
                    // The ticket was already released or was never issued here, so the VM is
                    // reserved on its own against current capacity.
                    return Reserve(ticketToUnreserve.VMServer, vmToReserve);
                }
            }
        }

        /// <summary>
        /// If the hypervisor has no entry, ReserveWork hands the swap a fresh manager with nothing
        /// reserved, so nothing is released and the VM is checked in full.
        /// </summary>
        private bool UnreserveAndReserve(Manager vmServer, int costToUnreserve, Machine vmToReserve)
        {
            CheckArgumentIsNotNull(vmServer, "vmServer");
            CheckArgumentIsNotNull(vmToReserve, "vmToReserve"); 
            
            return ReserveWork(vmServer,
                costManager => costManager.UnreserveAndReserve(costToUnreserve, vmToReserve));
        }

        /// <summary>
        /// VMServerの総コストを算出する。
        /// </summary>
        /// 
        /// <param name="vmServer">総コストを取得するハイパーバイザー</param>
        public int GetTotalCost(Manager vmServer)
        {
            CheckArgumentIsNotNull(vmServer, "vmServer");

            // The table lock keeps the reserved amount consistent with concurrent reservations
            // while the database is read.
            lock (reservationTable)
            {
                VMServerCostManager costManager;
                if (!reservationTable.TryGetValue(vmServer.Identifier, out costManager))
                {
                    // A hypervisor with no entry gets a temporary manager that is not stored, so
                    // the result is just the powered-on VM cost with zero reserved.
                    costManager = new VMServerCostManager(vmServer);
                }

                return costManager.GetTotalCost();
            }
        }

        /// <summary>
        /// VMServerの総コストと総リソース量を算出する。
        /// </summary>
        /// 
        /// <param name="vmServer">総コストを取得するハイパーバイザー</param>
        /// <param name="costOnly">総コストのみ取得する場合はtrue、総リソース量も取得する場合はfalse。</param>
        public void GetTotalCostAndResources(Manager vmServer, bool costOnly, out TotalCost active, out TotalCost activeOrMaintenance, out TotalCost activeOrRunning, out TotalResources activeResources)
        {
            CheckArgumentIsNotNull(vmServer, "vmServer");

            lock (reservationTable)
            {
                VMServerCostManager costManager;
                if (!reservationTable.TryGetValue(vmServer.Identifier, out costManager))
                {
                    costManager = new VMServerCostManager(vmServer);
                }

                costManager.GetTotalCostAndResources(costOnly, out active, out activeOrMaintenance, out activeOrRunning, out activeResources);
            }
        }

        /// <summary>
        /// Runs a reservation against the hypervisor's manager under the table lock and keeps the
        /// rule that only non-empty managers are stored.
        /// </summary>
        private bool ReserveWork(Manager vmServer, Func<VMServerCostManager, bool> reserve)
        {
            lock (reservationTable)
            {
                try
                {
                    VMServerCostManager costManager;
                    if (reservationTable.TryGetValue(vmServer.Identifier, out costManager))
                    {
                        if (reserve(costManager))
                        {
                            return true;
                        }
                        else
                        {
                            // A failed attempt may have left an existing entry empty, for example
                            // a swap that released the ticket's amount but could not reserve the
                            // VM, so the entry is removed then.
                            if (costManager.IsEmpty())
                            {
                                reservationTable.Remove(vmServer.Identifier);
                            }

                            return false;
                        }
                    }
                    else
                    {
                        // A new manager joins the table only after the reservation succeeds, so a
                        // false result or a thrown exception, such as the ArgumentException for a
                        // hypervisor whose machine record is missing, leaves no entry behind.
                        costManager = new VMServerCostManager(vmServer);
                        if (!reserve(costManager))
                        {
                            return false;
                        }

                        reservationTable[vmServer.Identifier] = costManager;
                        return true;
                    }
                }
                finally
                {
                    // Logged in finally so the table size is traced on success, failure and
                    // exceptions alike.
                    Logger.Trace(Resource.ReservationTableCount, reservationTable.Count);
                }
            }
        }

        /// <summary>
        /// Release counterpart of ReserveWork; a hypervisor with no entry has nothing reserved, so
        /// the action is skipped.
        /// </summary>
        private void UnreserveWork(Manager vmServer, Action<VMServerCostManager> unreserve)
        {
            lock (reservationTable)
            {
                try
                {
                    VMServerCostManager costManager;
                    if (reservationTable.TryGetValue(vmServer.Identifier, out costManager))
                    {
                        unreserve(costManager);
                        // Removing the emptied manager keeps the rule that stored managers hold
                        // something.
                        if (costManager.IsEmpty())
                        {
                            reservationTable.Remove(vmServer.Identifier);
                        }
                    }
                }
                finally
                {
                    Logger.Trace(Resource.ReservationTableCount, reservationTable.Count);
                }
            }
        }

        /// <summary>
        /// Throws ArgumentNullException naming the parameter; called before any lock or lookup.
        /// </summary>
        private void CheckArgumentIsNotNull(object argValue, string argName)
        {
            if (argValue == null)
            {
                throw new ArgumentNullException(argName);
            }
        }

        /// <summary>
        /// Cost bookkeeping for one hypervisor: a plain reserved amount, a sum for reserved VMs,
        /// and a per-VM table with reference counts. Capacity and powered-on VM cost are read from
        /// the configuration database on each check, not cached.
        /// </summary>
        private class VMServerCostManager
        {
            private Manager vmServer;
            /// <summary>
            /// Sum of amounts reserved through tickets, kept at zero or above.
            /// </summary>
            private int reservedCostByNumeric;
            /// <summary>
            /// Equals the sum of the costs stored in reservedCostTable entries.
            /// </summary>
            private int reservedCostByVM;

            private int ReservedCostByNumeric
            {
                get
                {
                    return reservedCostByNumeric;
                }
                set
                {
                    // Clamping means releasing more than is reserved leaves zero; for example 30
                    // reserved and 50 released gives 0.
                    reservedCostByNumeric = (value > 0) ? value : 0;
                }
            }

            private int ReservedCostByVM
            {
                get
                {
                    return reservedCostByVM;
                }
                set
                {
                    reservedCostByVM = (value > 0) ? value : 0;
                }
            }

            /// <summary>
            /// Both kinds of reservation together; every capacity check adds this to the powered-on
            /// cost.
            /// </summary>
            private int ReservedCost
            {
                get
                {
                    return reservedCostByNumeric + reservedCostByVM;
                }
            }

            public int GetTotalCost()
            {
                using (Transaction session = Cmdb.Default.GetTransaction())
                {
                    // Powered-on VMs already in reservedCostTable are left out of the active cost,
                    // because ReservedCost already includes them.
                    return GetActiveVMCost(session.GetDao<MachineDao>()) + ReservedCost;
                }
            }

            /// <summary>
            /// VM identifier to the cost booked for it and how many reservations share it; storing
            /// the cost lets a release subtract the same value even if the VM's Capacity has
            /// changed since.
            /// </summary>
            private Dictionary<Guid, CostAndCount> reservedCostTable = 
                new Dictionary<Guid, CostAndCount>();

            public VMServerCostManager(Manager vmServer)
            {
                this.vmServer = vmServer;
            }

            public bool IsEmpty()
            {
                // reservedCostByVM is not checked because it is the sum of table entries and so is
                // zero whenever the table is empty.
                return reservedCostTable.Count <= 0 && !(reservedCostByNumeric > 0);
            }

            public bool Reserve(Machine vm)
            {
                CostAndCount reservedCostAndCount;
                // An already reserved VM only gets its count raised, with no capacity check, since
                // its cost is already in ReservedCostByVM.
                if (reservedCostTable.TryGetValue(vm.Identifier, out reservedCostAndCount))
                {
                    // CostAndCount is a class, so raising the count on this reference updates the
                    // stored entry.
                    reservedCostAndCount.count++;
                    return true;
                }

                int vmServerCapacity;
                int activeVMCost;
                using (Transaction session = Cmdb.Default.GetTransaction())
                {
                    MachineDao machineDao = session.GetDao<MachineDao>();
                    // The hypervisor's capacity comes from the Machine record it is installed on.
                    vmServerCapacity = GetVMServerCapacity(machineDao);
                    // The VM itself is left out of the active cost, so a VM that is already
                    // powered on is not counted twice once its own cost is added.
                    activeVMCost = GetActiveVMCost(machineDao, vm);
                }

                // A VM with zero or negative Capacity books zero cost, which CanReserve always
                // accepts; it still gets a table entry.
                int vmCost = (vm.Capacity > 0) ? vm.Capacity : 0;
                if (!CanReserve(vmCost, vmServerCapacity, activeVMCost))
                {
                    Logger.Trace(Resource.CostReservation_FailedToReserveVM,
                        vm.Name, vmCost, vmServer.HostName,
                        vmServerCapacity, ReservedCost, activeVMCost);
                    return false;
                }

                // Example: ReservedCostByVM of 20 plus a VM costing 30 gives 50, and the new entry
                // stores cost 30 with count 1.
                ReservedCostByVM += vmCost;
                reservedCostTable.Add(vm.Identifier, new CostAndCount(vmCost, 1));

                Logger.Trace(Resource.CostReservation_ReservedVM,
                    vm.Name, vmCost, vmServer.HostName,
                    vmServerCapacity, ReservedCost, activeVMCost);

                return true;
            }

            /// <summary>
            /// Plain amounts are not reference-counted, so each call adds to the total.
            /// </summary>
            public bool Reserve(int cost)
            {
                int vmServerCapacity;
                int activeVMCost;
                using (Transaction session = Cmdb.Default.GetTransaction())
                {
                    MachineDao machineDao = session.GetDao<MachineDao>();
                    vmServerCapacity = GetVMServerCapacity(machineDao);
                    // Every powered-on VM counts here, since no VM is being reserved.
                    activeVMCost = GetActiveVMCost(machineDao);
                }

                // Negative amounts are treated as zero and always succeed.
                int costToReserve = (cost > 0) ? cost : 0;
                if (!CanReserve(costToReserve, vmServerCapacity, activeVMCost))
                {
                    Logger.Trace(Resource.CostReservation_FailedToReserve,
                        costToReserve, vmServer.HostName,
                        vmServerCapacity, ReservedCost, activeVMCost);
                    return false;
                }

                ReservedCostByNumeric += costToReserve;

                Logger.Trace(Resource.CostReservation_Reserved,
                    costToReserve, vmServer.HostName,
                    vmServerCapacity, ReservedCost, activeVMCost);

                return true;
            }

            /// <summary>
            /// Releases one reference; the cost comes off only when the last reference goes, and
            /// unknown VMs are ignored.
            /// </summary>
            public void Unreserve(Machine vm)
            {
                CostAndCount reservedCostAndCount;
                if (!reservedCostTable.TryGetValue(vm.Identifier, out reservedCostAndCount))
                {
                    return;
                }

                // Example: a VM reserved twice has count 2; the first release leaves 1 and keeps
                // its cost booked, the second subtracts the cost and removes the entry.
                reservedCostAndCount.count--;

                if (reservedCostAndCount.count > 0)
                {
                    return;
                }

                ReservedCostByVM -= reservedCostAndCount.cost;
                reservedCostTable.Remove(vm.Identifier);

                Logger.Trace(Resource.CostReservation_UnreservedVM,
                    vm.Name, reservedCostAndCount.cost, vmServer.HostName, ReservedCost);
            }

            public void Unreserve(int cost)
            {
                int costToUnreserve = (cost > 0) ? cost : 0;
                // Which tickets contributed is not tracked here; the amount just comes off the
                // total, floored at zero.
                ReservedCostByNumeric -= costToUnreserve;

                Logger.Trace(Resource.CostReservation_Unreserved,
                    costToUnreserve, vmServer.HostName, ReservedCost);
            }

            /// <summary>
            /// Swaps a plain amount for a VM, checking capacity only for the part of the VM's cost
            /// that the released amount does not cover.
            /// </summary>
            public bool UnreserveAndReserve(int costToUnreserve, Machine vmToReserve)
            {
                CostAndCount reservedCostAndCount;
                // For a VM already reserved, the count is raised and the full amount released,
                // with no capacity check.
                if (reservedCostTable.TryGetValue(vmToReserve.Identifier, out reservedCostAndCount))
                {
                    reservedCostAndCount.count++;

                    Unreserve(costToUnreserve);
                    return true;
                }

                // Amount that can really come off: the requested amount floored at zero and capped
                // at ReservedCostByNumeric. Example: 30 requested with 20 reserved gives 20; -5
                // requested gives 0.
                int maxCanUnreserve = (costToUnreserve < ReservedCostByNumeric) ? ((costToUnreserve > 0) ? costToUnreserve : 0) : ReservedCostByNumeric;
                int vmCost = (vmToReserve.Capacity > 0) ? vmToReserve.Capacity : 0;
                // When the released amount covers the VM's cost the total cannot grow, so the
                // database is not read.
                if (maxCanUnreserve < vmCost)
                {
                    int vmServerCapacity;
                    int activeVMCost;
                    using (Transaction session = Cmdb.Default.GetTransaction())
                    {
                        MachineDao machineDao = session.GetDao<MachineDao>();
                        vmServerCapacity = GetVMServerCapacity(machineDao);
                        activeVMCost = GetActiveVMCost(machineDao, vmToReserve);
                    }

                    // Only the shortfall is passed, while ReservedCost still includes the amount
                    // being released, so the net test is VM cost plus active cost plus the
                    // remaining reserved total. Example: capacity 100, active 40, plain 30,
                    // VM-reserved 10, swapping 30 for a VM costing 50: shortfall 20, and 20 + 40 +
                    // 40 = 100 fits.
                    if (!CanReserve(vmCost - maxCanUnreserve, vmServerCapacity, activeVMCost))
                    {
                        // On a false result the plain amount is still released, matching the
                        // caller having already dropped the ticket.
                        ReservedCostByNumeric -= maxCanUnreserve;
                        Logger.Trace(Resource.CostReservation_UnreservedButFailedToReserveVM,
                            costToUnreserve, vmToReserve.Name, vmCost, vmServer.HostName,
                            vmServerCapacity, ReservedCost, activeVMCost);
                        return false;
                    }
                }

                // In the example above this leaves plain 0 and VM-reserved 60, so reserved plus
                // active cost is exactly 100.
                ReservedCostByNumeric -= maxCanUnreserve;
                ReservedCostByVM += vmCost;
                reservedCostTable.Add(vmToReserve.Identifier, new CostAndCount(vmCost, 1));

                Logger.Trace(Resource.CostReservation_UnreservedAndReservedVM,
                    costToUnreserve, vmToReserve.Name, vmCost, vmServer.HostName, ReservedCost);

                return true;
            }

            /// <summary>
            /// Zero or negative cost always passes; otherwise the cost, the powered-on cost and
            /// everything reserved must fit in capacity. Example: capacity 100, active 50, reserved
            /// 20: 30 fits, 31 does not.
            /// </summary>
            private bool CanReserve(int cost, int capacity, int usedCost)
            {
                if (cost <= 0)
                {
                    return true;
                }

                return (cost + usedCost + ReservedCost <= capacity);
            }

            private int GetVMServerCapacity(MachineDao machineDao)
            {
                // A missing record raises ArgumentException, which ReserveWork lets propagate to
                // the caller.
                Machine vmServerVM = machineDao.Read(vmServer.InstalledMachineId);
                if (vmServerVM == null)
                {
                    throw new ArgumentException("Not VMServer.", "vmServer");
                }
                return vmServerVM.Capacity;
            }

            private int GetActiveVMCost(MachineDao machineDao)
            {
                return GetActiveVMCost(machineDao, null);
            }

            /// <summary>
            /// Sums Capacity of powered-on VMs on this hypervisor, skipping excludedVM, VMs without
            /// positive Capacity and VMs booked in reservedCostTable.
            /// </summary>
            private int GetActiveVMCost(MachineDao machineDao, Machine excludedVM)
            {
                int activeVMCost = 0;

                foreach (Machine vm in machineDao.Enumerate(vmServer))
                {
                    if (excludedVM != null && vm.Identifier == excludedVM.Identifier)
                    {
                        continue;
                    }

                    if (vm.PowerStatus == PowerStatus.ON &&
                        vm.Capacity > 0 &&
                        !reservedCostTable.ContainsKey(vm.Identifier))
                    {
                        activeVMCost += vm.Capacity;
                    }
                }

                return activeVMCost;
            }

            public void GetTotalCostAndResources(bool costOnly, out TotalCost active, out TotalCost activeOrMaintenance, out TotalCost activeOrRunning, out TotalResources activeResources)
            {
                // One transaction serves the whole enumeration, both machine and parts reads.
                using (Transaction session = Cmdb.Default.GetTransaction())
                {
                    GetTotalCostAndResources(session, costOnly, out active, out activeOrMaintenance, out activeOrRunning, out activeResources);
                }
            }

            /// <summary>
            /// Builds three cost totals with different inclusion rules and, unless costOnly, the
            /// resource totals of powered-on VMs.
            /// </summary>
            private void GetTotalCostAndResources(Transaction session, bool costOnly, out TotalCost active, out TotalCost activeOrMaintenance, out TotalCost activeOrRunning, out TotalResources activeResources)
            {
                active = new TotalCost();
                activeOrMaintenance = new TotalCost();
                activeOrRunning = new TotalCost();
                activeResources = new TotalResources();

                MachineDao machineDao = session.GetDao<MachineDao>();

                foreach (Machine vm in machineDao.Enumerate(vmServer))
                {
                    // Resources are summed for every powered-on VM, including reserved ones and
                    // those without Capacity, because this comes before the skip below.
                    if (!costOnly)
                    {
                        // リソース量、パーツの予約値
                        if (vm.PowerStatus == PowerStatus.ON)
                        {
                            AddResources(session, vm, activeResources);
                        }
                    }

                    // Reserved VMs are skipped because ReservedCost, added at the end, already
                    // includes them.
                    if (vm.Capacity <= 0 || reservedCostTable.ContainsKey(vm.Identifier))
                    {
                        continue;
                    }

                    // コスト
                    if (vm.PowerStatus == PowerStatus.ON)
                    {
                        // A powered-on VM counts in all three totals.
                        active.Add(vm);
                        activeOrMaintenance.Add(vm);
                        activeOrRunning.Add(vm);
                    }
                    else if (vm.RunningStatus == RunningStatus.Running)
                    {
                        // A running VM that is not powered on counts in activeOrRunning, and in
                        // activeOrMaintenance only when its maintenance flag is on.
                        if (vm.MaintenanceStatus == MaintenanceStatus.ON)
                        {
                            activeOrMaintenance.Add(vm);
                        }
                        activeOrRunning.Add(vm);
                    }

                }

                // The reserved total is added to all three, so each figure includes promised cost;
                // Add(int) is not deduplicated.
                active.Add(ReservedCost);
                activeOrMaintenance.Add(ReservedCost);
                activeOrRunning.Add(ReservedCost);
            }

            /// <summary>
            /// Only the first CPU part and first memory part are read; missing or non-positive
            /// values contribute zero.
            /// </summary>
            private void AddResources(Transaction session, Machine vm, TotalResources resources)
            {
                int cpuReserv = 0;
                int memoryReserv = 0;
                int memorySize = 0;

                PartsDao partsDao = session.GetDao<PartsDao>();

                // CPUパーツには値が設定されていないので、予約値のみ取得する。
                // 予約値が入っているCPUパーツは最大で1つなので、最初に見つかったら終了とする。
                foreach (Parts cpu in partsDao.Enumerate(vm, PartsType.CPU))
                {
                    if (cpu.Reservation <= 0)
                    {
                        break;
                    }
                    cpuReserv = cpu.Reservation;
                    break;
                }

                // メモリパーツの値と予約値を取得する。
                // 値または予約値が入っているメモリパーツは最大で1つなので、最初に見つかったら終了とする。
                foreach (Parts mem in partsDao.Enumerate(vm, PartsType.Memory))
                {
                    // The memory reservation is taken before the size check, so it still counts
                    // when the size is zero or missing.
                    if (mem.Reservation > 0)
                    {
                        memoryReserv = mem.Reservation;
                    }
                    if (mem.Spec <= 0)
                    {
                        break;
                    }
                    memorySize = mem.Spec;
                    break;
                }

                resources.Add(vm, cpuReserv, memoryReserv, memorySize);
            }
        }

        /// <summary>
        /// Mutable holder shared by reference through reservedCostTable, so count changes on a
        /// fetched entry persist.
        /// </summary>
        private class CostAndCount
        {
            public int cost;
            public int count;

            public CostAndCount(int cost, int count)
            {
                this.cost = cost;
                this.count = count;
            }
        }
    }

    /// <summary>
    /// コストの予約を解除するチケット
    /// </summary>
    public class CostReservationTicket
    {
        private int cost;
        private Manager vmServer;

        /// <summary>
        /// 予約しているコスト
        /// </summary>
        public int Cost
        {
            get
            {
                return cost;
            }
        }

        /// <summary>
        /// 予約している対象となるハイパーバイザー
        /// </summary>
        public Manager VMServer
        {
            get
            {
                return vmServer;
            }
        }

        /// <summary>
        /// Internal so tickets come only from Reserve.
        /// </summary>
        internal CostReservationTicket(Manager vmServer, int cost)
        {
            this.vmServer = vmServer;
            this.cost = cost;
        }
    }

    /// <summary>
    /// コスト
    /// </summary>
    public class TotalCost
    {
        private int total;
        /// <summary>
        /// Identifiers of VMs already added, so each VM contributes once; plain amounts bypass this
        /// set.
        /// </summary>
        private HashSet<Guid> countedVMs =
            new HashSet<Guid>();
        
        /// <summary>
        /// コストの総和
        /// </summary>
        public int Total
        {
            get
            {
                return total;
            }
        }

        /// <summary>
        /// コストを加算する。
        /// </summary>
        /// 
        /// <param name="vm">加算する対象のVM</param>　
        public void Add(Machine vm)
        {
            // Adding the same VM again is ignored, so a VM matched by several rules adds its
            // Capacity once.
            if (countedVMs.Contains(vm.Identifier))
            {
                return;
            }

            total += vm.Capacity;
            countedVMs.Add(vm.Identifier);
        }

        /// <summary>
        /// コストを加算する。
        /// </summary>
        /// 
        /// <param name="cost">加算する対象のコスト</param>　
        public void Add(int cost)
        {
            total += cost;
        }
    }

    /// <summary>
    /// リソース量（リソースの総和の値が入っている）を求めるのに使用する。
    /// </summary>
    public class TotalResources
    {
        private int totalCpuReservation;
        private int totalMemoryReservation;
        private int totalMemorySize;

        /// <summary>
        /// Identifiers of VMs already added, so each VM's resources are counted once.
        /// </summary>
        private HashSet<Guid> countedVMs =
            new HashSet<Guid>();

        /// <summary>
        /// CPU
        /// </summary>
        public int TotalCpuReservation
        {
            get
            {
                return totalCpuReservation;
            }
        }

        /// <summary>
        /// メモリ予約値
        /// </summary>
        public int TotalMemoryReservation
        {
            get
            {
                return totalMemoryReservation;
            }
        }

        /// <summary>
        /// メモリサイズ
        /// </summary>
        public int TotalMemorySize
        {
            get
            {
                return totalMemorySize;
            }
        }

        /// <summary>
        /// リソースを加算する。
        /// </summary>
        /// 
        /// <param name="vm">加算する対象のVM</param>　
        public void Add(Machine vm, int cpuReservation, int memoryReservation, int memorySize)
        {
            // Same per-VM deduplication as TotalCost; the three values are added together or not
            // at all.
            if (countedVMs.Contains(vm.Identifier))
            {
                return;
            }

            Add(cpuReservation, memoryReservation, memorySize);
            countedVMs.Add(vm.Identifier);
        }

        /// <summary>
        /// リソースを加算する。
        /// </summary>
        /// 
        /// <param name="cpuReservation">加算するCPUの予約値(Mhz)</param>　
        /// <param name="memoryReservation">加算するメモリの予約値(Mhz)</param>
        /// <param name="memorySize">加算するメモリサイズ(MB)</param>
        public void Add(int cpuReservation, int memoryReservation, int memorySize)
        {
            totalCpuReservation += cpuReservation;
            totalMemoryReservation += memoryReservation;
            totalMemorySize += memorySize;
        }
    }
}
