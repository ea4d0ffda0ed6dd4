/*
 * Implements the show storagetopology command, which prints the storage topology rows of one disk
 * array as CSV, reduced by default to what each managed volume serves. ParseParams validates the
 * disk array name and the options into fields. Invoke resolves the array, pool or disk volume with
 * the same checks as list storagetopology, then calls showCsvMode. Unless -all was given, that
 * method keeps managed volumes only and blanks unmanaged machine and virtual machine values in
 * place through clearMachine and clearVirtualMachine. For each volume it then keeps either a
 * machine's virtual machine rows or a single row for that machine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Model;
using ZenvoNor.Common;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Storage
{
    /// <summary>
    /// ParseParams requires exactly one positional parameter; -all is a flag that takes no value.
    /// </summary>
    [Command("show storagetopology", Help = "COMMANDShowStorageTopology", Description = "TargetShowStorageTopology"),
        CommandConstants(MinParamNumber = 1, MaxParamNumber = 6, Options = new string[] { "-poolid", "-num", "-name", "-serialno", "-all" }),
        Command("showstoragetopology", Alias = "show storagetopology")]
    class ShowStorageTopology : CommandBase
    {
        string diskArrayName = "";
        string poolId = "";
        int? diskVolumeNumber = null;
        string diskVolumeName = "";
        string serialNum = "";
        bool allData = false;
        string showMode = ShowUtility.showMode_CSV;

        CultureInfo culture = CultureInfo.CurrentCulture;

        // Returns false with ParameterCheckErrorString set on the first failed check. Unlike list
        // storagetopology, a -poolid without a value is an error here. -poolid excludes -num and
        // -name, -num and -name exclude each other, and -serialno and -all combine with any of
        // them.
        protected override bool ParseParams(string[] args)
        {
            if (CommandParams.Length != 1) {
                ParameterCheckErrorString = String.Format(culture, Resource.ParameterNumberError);
                return false;
            }
                
            diskArrayName = CommandParams[0];
            if (String.IsNullOrEmpty(diskArrayName)) {
                ParameterCheckErrorString = String.Format(culture, Resource.NotOmissible, "DiskArrayName");
                return false;
            }

            // None options mode
            if ((OptionParamTable == null) || (OptionParamTable.Count == 0)) {
                return true;
            }

            // -poolid option
            if (OptionParamTable.ContainsKey("-poolid")) {
                if ((OptionParamTable["-poolid"].Length == 0) || (String.IsNullOrEmpty(OptionParamTable["-poolid"][0]))) {
                    ParameterCheckErrorString = String.Format(culture, Resource.OptionError, "-poolid");
                    return false;
                }
                if (OptionParamTable["-poolid"].Length > 1) {
                    ParameterCheckErrorString = String.Format(culture, Resource.InvalidValueError, "-poolid", OptionParamTable["-poolid"][1]);
                    return false;
                }

                poolId = OptionParamTable["-poolid"][0];
            }

            // -num option
            if (OptionParamTable.ContainsKey("-num")) {
                if (OptionParamTable.ContainsKey("-poolid")) {
                    ParameterCheckErrorString = String.Format(culture, Resource.CombinationError, "-poolid", "-num");
                    return false;
                }
                if ((OptionParamTable["-num"].Length == 0) || (String.IsNullOrEmpty(OptionParamTable["-num"][0]))) {
                    ParameterCheckErrorString = String.Format(culture, Resource.OptionError, "-num");
                    return false;
                }
                if (OptionParamTable["-num"].Length > 1) {
                    ParameterCheckErrorString = String.Format(culture, Resource.InvalidValueError, "-num", OptionParamTable["-num"][1]);
                    return false;
                }
                int ret = 0;
                // The value must parse as an int, so a value such as 12x, or a number outside the
                // int range, is rejected.
                if (!int.TryParse(OptionParamTable["-num"][0], out ret)) {
                    ParameterCheckErrorString = String.Format(culture, Resource.InvalidValueError, "-num", OptionParamTable["-num"][0]);
                    return false;
                }
                diskVolumeNumber = ret;
            }

            // -name option
            if (OptionParamTable.ContainsKey("-name")) {
                if (OptionParamTable.ContainsKey("-poolid")) {
                    ParameterCheckErrorString = String.Format(culture, Resource.CombinationError, "-poolid", "-name");
                    return false;
                }
                if (OptionParamTable.ContainsKey("-num")) {
                    ParameterCheckErrorString = String.Format(culture, Resource.CombinationError, "-num", "-name");
                    return false;
                }
                if ((OptionParamTable["-name"].Length == 0) || (String.IsNullOrEmpty(OptionParamTable["-name"][0]))) {
                    ParameterCheckErrorString = String.Format(culture, Resource.OptionError, "-name");
                    return false;
                }
                if(OptionParamTable["-name"].Length > 1) {
                    ParameterCheckErrorString = String.Format(culture, Resource.InvalidValueError, "-name", OptionParamTable["-name"][1]);
                    return false;
                }

                diskVolumeName = OptionParamTable["-name"][0];
            }

            // -serialno option
            if (OptionParamTable.ContainsKey("-serialno")) {
                if ((OptionParamTable["-serialno"].Length == 0) || (String.IsNullOrEmpty(OptionParamTable["-serialno"][0]))) {
                    ParameterCheckErrorString = String.Format(culture, Resource.OptionError, "-serialno");
                    return false;
                }
                if (OptionParamTable["-serialno"].Length > 1) {
                    ParameterCheckErrorString = String.Format(culture, Resource.InvalidValueError, "-serialno", OptionParamTable["-serialno"][1]);
                    return false;
                }

                serialNum = OptionParamTable["-serialno"][0];
            }

            // -all option
            if (OptionParamTable.ContainsKey("-all")) {
                // -all must carry no value; giving one is reported as a parameter count error.
                if (OptionParamTable["-all"].Length != 0) {
                    ParameterCheckErrorString = String.Format(culture, Resource.ParameterNumberError);
                    return false;
                }
                allData = true;
            }

            showMode = ShowUtility.showMode_CSV;

            return true;
        }

        protected override string Invoke()
        {
			var count = 0;
			// 指定されたディスクアレイを取得
			var targetDiskArray = StorageUtility.GetDiskArrayByName(diskArrayName, serialNum, ref count);
			// Both no match and more than one match stop the command; count is filled by the
			// lookup through ref.
			if (targetDiskArray == null) {
				throw new ArgumentException(String.Format(culture, Resource.NotFound, "DiskArrayName", diskArrayName));
			}
			if (count > 1) {
				throw new ArgumentException(String.Format(culture, Resource.DuplicateHit2, "DiskArrayName", diskArrayName));
			}

			var managerType = Util.Utility.GetStorageTypeByDiskArry(targetDiskArray);
			if (managerType == ManagerType.None) {
				throw new ArgumentException(String.Format(culture, Resource.NotSpecify, diskArrayName));
			}

            // poolIdは除外。
            switch (managerType) {
                case ManagerType.Symmetrix:
                case ManagerType.NetAppStorage:
                case ManagerType.SmisService:
                {
                    // For these three manager types, selection by volume number is refused; -name
                    // and -poolid still pass.
                    if ( diskVolumeNumber != null ) {
                        throw new ArgumentException(String.Format(culture, Resource.NotSpecify, "-num"));
                    }
                }
                break;
            }

            // 必要であれば指定されたストレージプールを取得
            StoragePool targetStoragePool = null;
            DiskVolume targetDiskVolume = null;
            if (!String.IsNullOrEmpty(poolId))
            {
                // The pool is looked up only to prove it exists; showCsvMode receives the id
                // string, not this object.
                targetStoragePool = StorageUtility.GetStoragePool(targetDiskArray, poolId, ref count);
                if (targetStoragePool == null)
                {
                    throw new ArgumentException(String.Format(culture, Resource.NotFound, "PoolId", poolId));
                }
		    }
            else  if(diskVolumeNumber != null || !String.IsNullOrEmpty(diskVolumeName)) {
                // 指定されたディスクボリュームを取得
                targetDiskVolume =
                    StorageUtility.GetDiskVolume(targetDiskArray, diskVolumeNumber, diskVolumeName,
                        ((managerType != ManagerType.NetAppStorage) && (managerType != ManagerType.SmisService)), ref count);
                // The flag passed to GetDiskVolume is false only for NetAppStorage and
                // SmisService. An empty name means -num was the key, since the two options exclude
                // each other.
                if (targetDiskVolume == null)
                {
					if(String.IsNullOrEmpty(diskVolumeName)) {
						throw new ArgumentException(String.Format(culture, Resource.NotFound, "DiskVolumeNumber", diskVolumeNumber));
					} else {
						throw new ArgumentException(String.Format(culture, Resource.NotFound, "DiskVolumeName", diskVolumeName));
					}
                }
                // count is passed by ref into the volume lookup as well and is checked again after
                // it; more than one hit is refused.
                if(count > 1) {
					if(String.IsNullOrEmpty(diskVolumeName)) {
						throw new ArgumentException(String.Format(culture, Resource.DuplicateHit2, "DiskVolumeNumber", diskVolumeNumber));
					} else {
						throw new ArgumentException(String.Format(culture, Resource.DuplicateHit2, "DiskVolumeName", diskVolumeName));
					}
				}
            }

            showCsvMode(targetDiskArray, poolId, targetDiskVolume);

            return null;
        }

        // Fetches rows for the pool, the volume or the whole array, in that priority. Unless -all
        // was given, it then filters them and modifies the kept row objects in place before
        // printing.
        void showCsvMode(DiskArray targetDiskArray, string poolId, DiskVolume targetDiskVolume) {

			var client = Context.Instance.Proxy;

			List<StorageTopology> topologies = null;
			if (!String.IsNullOrEmpty(poolId))
			{
				topologies = new List<StorageTopology>(
					client.EnumerateStorageTopologyByStoragePool(targetDiskArray, poolId));
			}
			else if (targetDiskVolume != null)
			{
					topologies = new List<StorageTopology>(
						client.EnumerateStorageTopologyByDiskVolume(targetDiskVolume));
			}
			else
			{
                topologies = new List<StorageTopology>(
					client.EnumerateStorageTopologyByDiskArray(targetDiskArray));
			}
			if ( topologies.Count <= 0 ) {
				throw new ArgumentException(String.Format(culture, Resource.NoMoreData));
			}

			List<StorageTopology> filteredTopologies = null;
			Dictionary<Guid, List<StorageTopology>> displayTopologies;
			Dictionary<Guid, int> machineTable;

			// With -all, every fetched row is printed as returned, with no grouping and no
			// clearing.
			if(allData) {
				filteredTopologies = topologies;
			} else {
				filteredTopologies = new List<StorageTopology>();
				displayTopologies = new Dictionary<Guid, List<StorageTopology>>();
				foreach(var topology in topologies) {
					// Rows whose volume is not Managed are dropped. The rest are grouped by
					// VolumeIdentifier so that each volume is reduced on its own.
					if (topology.VolumeManagedStatus != ManagedStatus.Managed) {
						continue;
					}
					if (!displayTopologies.ContainsKey(topology.VolumeIdentifier)) {
						displayTopologies.Add(topology.VolumeIdentifier, new List<StorageTopology>());
					}
					displayTopologies[topology.VolumeIdentifier].Add(topology);
				}
				foreach(var topologyList in displayTopologies.Values) {
					// machineTable is rebuilt for each volume. It maps each managed machine in the
					// group to its number of rows with a managed virtual machine, and later to -1
					// once that machine's single row has been emitted.
					machineTable = new Dictionary<Guid, int>();
					// 物理と仮想でフィルタリング
					foreach (var topology in topologyList) {
						//物理サーバでないものを除外
						if (topology.MachineManagedStatus != ManagedStatus.Managed) {
							// clearMachine also sets VmManagedStatus to Unknown, so the check
							// below always takes the clear branch for this row. As a result, the
							// increment only ever hits a machine that was added to the table.
							clearMachine(topology);
						} else if(machineTable.ContainsKey(topology.MachineIdentifier) == false) {
							machineTable.Add(topology.MachineIdentifier, 0);
						}
						//仮想サーバでないものをクリア
						if (topology.VmManagedStatus != ManagedStatus.Managed) {
							clearVirtualMachine(topology);
						} else {
							machineTable[topology.MachineIdentifier]++;
						}
					}
					// No managed machine uses this volume, so one row stands for it; every row in
					// the group has already had its machine and virtual machine values blanked.
					if(machineTable.Count == 0) {
						filteredTopologies.Add(topologyList[0]);
					} else {
						//同じKeyで違うトポロジーが表示がある
						foreach (var topology in topologyList) {
							// Rows whose machine was blanked carry Guid.Empty and are skipped
							// unless a managed machine has that id; -1 marks a machine that has
							// already been emitted.
							if (machineTable.ContainsKey(topology.MachineIdentifier) == false || machineTable[topology.MachineIdentifier] == -1) {
								continue;
							}
							// A machine without managed virtual machines gets only its first row
							// on this volume.
							if (machineTable[topology.MachineIdentifier] == 0) {
								// 仮想が無い場合は物理に所属しているストレージ情報を表示する。
								filteredTopologies.Add(topology);
								machineTable[topology.MachineIdentifier] = -1;
							} else if (machineTable[topology.MachineIdentifier] > 0) {
								// 仮想がある場合はトポロジーに仮想サーバ情報があるものを表示する。
								var virtualtopology = topology;
								// A machine with managed virtual machines gets every row whose
								// virtual machine is still Managed. Its other rows were cleared
								// above and drop out. Example: rows (M1,vmA), (M1,vmB), (M1,none),
								// (M2,none), (M2,none), with M1 and M2 managed, give the table
								// M1=2, M2=0 and output M1/vmA, M1/vmB and the first M2 row.
								if (virtualtopology.VmManagedStatus == ManagedStatus.Managed) {
									filteredTopologies.Add(topology);
								}
							}
						}
					}
				}
			}
			// Filtering can remove every row, for example when no volume is Managed, and that is
			// reported as NoMoreData too.
			if ( filteredTopologies.Count <= 0 ) {
				throw new ArgumentException(String.Format(culture, Resource.NoMoreData));
			}

            var fmtHeader = ShowUtility.GetFormatHeader(null, ElementType.StorageTopology, null);

            ShowUtility.ShowFormatHeader(fmtHeader);
            // The header is written once, then one CSV row for each kept topology, in the order
            // the rows were added.
            foreach (var topology in filteredTopologies) {
                var requiredColumns = ShowUtility.GetModelInfo(topology, null,false);
                ShowUtility.ShowData(ShowUtility.showMode_CSV, requiredColumns, fmtHeader, "");
            }
        }

        // Blanks the virtual machine, datastore, partition type and machine values of a row in
        // place and marks the machine Unknown, so later checks no longer treat the machine as
        // managed.
        private static void clearMachine(StorageTopology topology) {
            clearVirtualMachine(topology);
            topology.DatastoreIdentifier = Guid.Empty;
            topology.DatastoreName = "";
            topology.PartitionType = DiskType.None;

            topology.MachineIdentifier = Guid.Empty;
            topology.MachineName = "";
            topology.MachineType = MachineType.None;
            topology.MachineSubType = MachineSubType.None;
            topology.MachineManagedStatus = ManagedStatus.Unknown;
            topology.MachineManagedSubStatus = ManagedSubStatus.None;
        }

        // Blanks the virtual machine and virtual disk values of a row and sets their status to
        // Unknown. It is called directly for rows with an unmanaged virtual machine and at the
        // start of clearMachine.
        private static void clearVirtualMachine(StorageTopology topology) {
            topology.VmDiskIdentifier = Guid.Empty;
            topology.VmDiskName = "";
            topology.VmIdentifier = Guid.Empty;
            topology.VmName = "";
            topology.VmMachineType = MachineType.None;
            topology.VmMachineSubType = MachineSubType.None;
            topology.VmManagedStatus = ManagedStatus.Unknown;
            topology.VmManagedSubStatus = ManagedSubStatus.None;
        }


    }
}
