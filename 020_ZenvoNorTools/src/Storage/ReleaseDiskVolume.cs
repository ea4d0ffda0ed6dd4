/*
 * Implements the release diskvolume command, which builds removal requests for disk volumes on one
 * storage array and sends them to the server, either for a single machine or for the running
 * machines of a server group. ParseParams runs first and fills the fields with the target path,
 * array name, volume numbers or names, HBA numbers, serial number and detach flag. Invoke then
 * reads those fields along with OptionParamTable. It resolves the target, rejects virtual machines
 * and VM groups, and finds the array and the requested volumes. It then builds one MachineProfile
 * per machine, each holding StorageProfile entries; a failing machine is skipped for a group but
 * rethrown for a single machine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using ZenvoNor.DataAccess;

namespace ZenvoNor.Tools.Storage
{
    /// <summary>
    /// release diskvolumeコマンドクラス
    /// </summary>
    [CommandAttribute("release diskvolume", Help = "COMMANDReleaseDiskVolume", Description = "TargetReleaseDiskVolume")]
    [CommandAttribute("releasediskvolume", Alias = "release diskvolume")]
    [CommandConstantsAttribute(MinParamNumber = 2,
        Options = new string[] { "-num", "-name", "-hbanumber", "-serialno", "-host", "-force", "-nondetach" }
    )]
    class ReleaseDiskVolume : CommandBase
    {
        /// <summary>
        /// Target
        /// </summary>
        string machinePath = "";

        /// <summary>
        /// Storage名
        /// </summary>
        string diskArrayName = "";

        /// <summary>
        /// DiskVolume番号
        /// </summary>
        List<int> diskVolumeNumList = new List<int>();

        /// <summary>
        /// DiskVolume名
        /// </summary>
        List<string> diskVolumeNameList = new List<string>();

        /// <summary>
        /// HBA番号
        /// </summary>
        List<string> hbaNumList = new List<string>();

        /// <summary>
        /// SerialNumber
        /// </summary>
        string serialNum = "";

        /// <summary>
        /// DiskVolume解除強制実行モード
        /// </summary>
        private const string ForceReleaseDiskVolume = "ForceReleaseDiskVolume";

        // Culture used for every message and log string formatted in this class.
        CultureInfo culture = CultureInfo.CurrentCulture;

        /// <summary>
        /// IsSpecifyMachine
        /// </summary>
        bool machineTarget = false;

        /// <summary>
        /// IsDetach
        /// </summary>
        bool isDatach = false;

        /// <summary>
        /// パラメータチェックを行う。
        /// </summary>
        /// <param name="args">パラメータ</param>
        /// <returns>チェック結果</returns>
        protected override bool ParseParams(string[] args)
        {
            //Parameter Check
            // CommandParames Check
            if (CommandParams.Length != 2)
            {
                // Exactly two positional parameters are accepted, target and array name; options
                // are read separately from OptionParamTable.
                ParameterCheckErrorString = string.Format(culture, Resource.ParameterNumberError);
                return false;
            }

            machinePath = CommandParams[0]; //Target

            if (string.IsNullOrEmpty(machinePath))
            {
                // The target path is kept as given here; Invoke resolves it first as a tree node
                // and, failing that, as a server group.
                ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "Target(GroupName or MachineName)");
                return false;
            }

            diskArrayName = CommandParams[1]; //Storage名

            if (string.IsNullOrEmpty(diskArrayName))
            {
                ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "DiskArrayName");
                return false;
            }

            // Option Check
            // DiskVolume番号と、DiskVolume名　どちらか1つ必須
            if(OptionParamTable == null ||
                OptionParamTable.Count == 0 ||
                (!OptionParamTable.ContainsKey("-num") && !OptionParamTable.ContainsKey("-name")))
            {
                // At least one of -num or -name must be present; a missing table and an empty
                // table are both treated the same as neither option being given.
                ParameterCheckErrorString = string.Format(culture, Resource.SpecifiedError, "-num", "-name");
                return false;
            }

            // These locals are reset on each loop pass, so a failed parse of one value never
            // carries over to the next.
            int num = 0;
            bool numret = false;
            int hbanum = 0;
            bool hbanumret = false;

            if (OptionParamTable.ContainsKey("-num"))
            {
                // DiskVolume番号
                if (OptionParamTable["-num"].Length == 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-num");
                    return false;
                }
                foreach (string volumenum in OptionParamTable["-num"])
                {
                    //値がNullか、Empty
                    if (string.IsNullOrEmpty(volumenum))
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-num");
                        return false;
                    }
                    //値がint型か（対象値を確保しておく）
                    num = 0;
                    // Values such as "abc" or "1.5" fail TryParse and stop parsing with
                    // IllegalValueError naming the bad text.
                    numret = int.TryParse(volumenum, out num);
                    if (!numret)
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError, "-num", volumenum);
                        return false;
                    }
                    // int型の範囲チェック
                    if (num < 0 || int.MaxValue < num)
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError, "-num", volumenum);
                        return false;
                    }
                    // 値が重複していないか
                    if (diskVolumeNumList.Contains(num))
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.DuplicateSpecify, "-num", volumenum);
                        return false;
                    }
                    diskVolumeNumList.Add(num);
                }
            }

            if (OptionParamTable.ContainsKey("-name"))
            {
                //-numをしてしていない
                if (OptionParamTable.ContainsKey("-num"))
                {
                    // -num and -name cannot be combined; since one of them is required above,
                    // exactly one selection mode reaches Invoke.
                    ParameterCheckErrorString = string.Format(culture, Resource.CombinationError, "-num", "-name");
                    return false;
                }
                // DiskVolume名
                if (OptionParamTable["-name"].Length == 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-name");
                    return false;
                }
                foreach (string volumename in OptionParamTable["-name"])
                {
                    //値がNullか、Empty
                    if (string.IsNullOrEmpty(volumename))
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-name");
                        return false;
                    }
                    // 値が重複していないか
                    if (diskVolumeNameList.Contains(volumename))
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.DuplicateSpecify, "-name", volumename);
                        return false;
                    }
                    diskVolumeNameList.Add(volumename);
                }
            }

            if (OptionParamTable.ContainsKey("-hbanumber"))
            {
                // -hbanumber
                if (OptionParamTable["-hbanumber"].Length == 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-hbanumber");
                    return false;
                }
                foreach (string hba in OptionParamTable["-hbanumber"])
                {
                    //値がNullか、Empty
                    if (string.IsNullOrEmpty(hba))
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-hbanumber");
                        return false;
                    }
                    //値がint型か（対象値を確保しておく）
                    hbanum = 0;
                    // The text must parse as an integer, but the list keeps the original text,
                    // because Invoke matches it against the HBA part's Location string.
                    hbanumret = int.TryParse(hba, out hbanum);
                    if (!hbanumret)
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError, "-hbanumber", hba);
                        return false;
                    }
                    // int型の範囲チェック
                    if (hbanum < 0 || hbanum > 9999)
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, "-hbanumber", hba);
                        return false;
                    }
                    // 値が重複していないか
                    if (hbaNumList.Contains(hba))
                    {
                        ParameterCheckErrorString = string.Format(culture, Resource.DuplicateSpecify, "-hbanumber", hba);
                        return false;
                    }
                    hbaNumList.Add(hba);
                }
            }

            if (OptionParamTable.ContainsKey("-serialno"))
            {
                // -serialno
                if (OptionParamTable["-serialno"].Length == 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-serialno");
                    return false;
                }
                // -serialno takes exactly one value; when more are given, the error message quotes
                // the second one.
                if (OptionParamTable["-serialno"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, "-serialno", OptionParamTable["-serialno"][1]);
                    return false;
                }
                if (String.IsNullOrEmpty(OptionParamTable["-serialno"][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-serialno");
                    return false;
                }
                // The serial number narrows the array lookup in Invoke; when it is left empty, the
                // name alone is used.
                serialNum = OptionParamTable["-serialno"][0];
            }

            // -force
            if (OptionParamTable.ContainsKey("-force"))
            {
                // Empty指定不可。指定する場合に値を指定するとエラー
                if (OptionParamTable["-force"].Length > 0)
                {
                    // -force is a flag with no value; Invoke only checks whether the key is
                    // present.
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, "-force", OptionParamTable["-force"][0]);
                    return false;
                }

            }
            // -nondetach
            isDatach = !OptionParamTable.ContainsKey("-nondetach");

            // Options such as -host and -force are not stored in fields; Invoke reads them from
            // OptionParamTable directly.
            return true;
        }

        /// <summary>
        /// 処理の実行を行う。
        /// </summary>
        /// <returns>処理結果</returns>
        protected override string Invoke()
        {
            //Serverに対して照会処理を行う
            // OLIB接続 Proxy
            global::UniversalConnectorServerClient serv = Context.Instance.Proxy;

            //対象Targetにする物か？
            // MachineをGet
            int machineIdType = 0;
            // The out value machineIdType is not used afterwards; only the returned tree node
            // decides how the target is resolved.
            DataAccess.TreeNodeItem targetTreeNodeItem = Utility.GetTargetTreeNodeItem(DataAccess.ViewType.GroupView, machinePath, out machineIdType, true);
            if (targetTreeNodeItem == null)
            {
                throw new ArgumentException(string.Format(culture, Resource.NotFound, "Target", machinePath));

            }

            // -host
            if (OptionParamTable.ContainsKey("-host"))
            {
                // When -host is given, the node is replaced by the result of GetHost; a null
                // result is reported using the message left in ParameterCheckErrorString.
                targetTreeNodeItem = GetHost(targetTreeNodeItem);
                if (targetTreeNodeItem == null)
                {
                    // The exception reuses ParameterCheckErrorString, so the message depends on
                    // GetHost having set it before returning null.
                    throw new ArgumentException(ParameterCheckErrorString);
                }
            }


            //サーバ定義かマシンか
            ZenvoNor.Model.Machine machine = null;

            // A node with a nonzero MachineType is queried as a machine. A node whose machine,
            // group, physical group and manager types are all zero, with a non-empty Guid, is
            // treated as a server definition. Any other node leaves machine null and falls through
            // to the group search below.
            if (targetTreeNodeItem.MachineType != 0)
            {
                //Machine
                machine = serv.QueryMachine(targetTreeNodeItem.Guid);
            }
            else if (targetTreeNodeItem.MachineType == 0 &&
                    targetTreeNodeItem.GroupType == 0 &&
                    targetTreeNodeItem.PhysicalGroupType == 0 &&
                    targetTreeNodeItem.ManagerType == 0 &&
                    targetTreeNodeItem.Guid != Guid.Empty)
            {
                //ServerDefinition
                machine = serv.GetMachineByServerDefinitionId(targetTreeNodeItem.Guid);
            }

            // machineList receives the one resolved machine or the group's running machines;
            // machineTarget records which case applies and later decides both error handling and
            // which server call is made.
            ServerGroup group = null;
            List<ZenvoNor.Model.Machine> machineList = new List<ZenvoNor.Model.Machine>();
            //サーバグループならばサーバグループに所属する稼動中のマシンを対象とする。
            if (machine == null)
            {
                // The path is searched again as a server group, with '/' separators rewritten to
                // '\' first; for example, "A/B" is searched as "A\B".
                group = Utility.SearchGroup(machinePath.Replace('/', '\\'));
                if (group == null)
                {
                    //サーバ定義かサーバグループが存在しない。
                    throw new ArgumentException(string.Format(culture, Resource.NotFound, "Target", machinePath));
                }

                //サーバグループタイプチェック
                if (Utility.GetModelType(group) == ServerGroupType.VM)
                {
                    //VMが指定さた。VMに配備したディスクは解除できない
                    throw new ArgumentException(string.Format(culture, Resource.TypeError, group.Name, ServerGroupType.VM));
                }

                // Machine検索
                machineList.AddRange(serv.EnumerateRunningMachineByServerGroupId(group.Identifier));
            }
            else
            {
                //サーバ定義ならばマシンタイプチェック
                if ((machine.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine)
                {
                    //VMが指定さた。VMに配備したディスクは解除できない
                    throw new ArgumentException(string.Format(culture, Resource.TypeError, machine.Name, Util.ShowUtility.GetMachineTypeString(machine)));
                }

                // machineTarget makes any per-machine failure in the profile loop rethrow, and
                // selects the single-machine disconnect call at the end.
                machineTarget = true;

                // Machine追加
                machineList.Add(machine);
            }

            //Storage検索
            int countdiskArray = 0;
            // countdiskArray returns how many arrays matched; a match is still returned when there
            // are several, so the count check below is needed to reject ambiguous names.
            DiskArray diskArry = Util.StorageUtility.GetDiskArrayByName(diskArrayName, serialNum, ref countdiskArray);
            if (diskArry == null)
            {
                throw new ArgumentException(string.Format(culture, Resource.NotFound, "DiskArrayName", diskArrayName));
            }

            //DiskArray名が重複
            if (countdiskArray > 1)
            {
                throw new ArgumentException(string.Format(culture, Resource.DuplicateHit2, "DiskArrayName", diskArrayName));
            }

            // The storage type determines three things: whether -num is allowed, whether names are
            // compared with case, and whether HBAs are used.
            ManagerType managerType = Util.Utility.GetStorageTypeByDiskArry(diskArry);
            // Storage種別不明
            if ((managerType == ManagerType.None))
            {
                throw new ArgumentException(string.Format(culture, Resource.NotSpecify, diskArrayName));
            }

            // only symmetrix or NetApp
            if (managerType == ManagerType.Symmetrix ||
                managerType == ManagerType.NetAppStorage ||
                managerType == ManagerType.SmisService)
            {
                // -num　指定不可
                if (diskVolumeNumList.Count > 0)
                {
                    // Symmetrix, NetApp and SMI-S arrays only accept volume names, so -num is
                    // refused before any volume lookup.
                    throw new ArgumentException(string.Format(culture, Resource.NotSpecify, "-num"));
                }
            }

            // Names are compared ignoring case by default; NetApp and SMI-S arrays switch to exact
            // comparison.
            StringComparison compType = StringComparison.CurrentCultureIgnoreCase;
            if (managerType == ManagerType.NetAppStorage || managerType == ManagerType.SmisService)
            {
                compType = StringComparison.CurrentCulture;
            } 
            else
            {
                foreach (string volname in diskVolumeNameList)
                {
                    // Under case-insensitive comparison, "Vol1" and "vol1" count as the same name,
                    // so FindAll returns two entries and the first is reported as a duplicate;
                    // ParseParams only caught exact repeats.
                    List<string> disklist = diskVolumeNameList.FindAll((name) => name.Equals(volname, compType));
                    if (disklist.Count > 1)
                    {
                        throw new ArgumentException(string.Format(culture, Resource.DuplicateSpecify, "-name", disklist[0]));
                    }
                }
            }

            // Diskvolume検索
            List<DiskVolume> diskList = new List<DiskVolume>(serv.EnumerateDiskVolumeByDiskArray(diskArry));
            // configDisk holds only the array volumes that match a requested name or number; a
            // requested value that matches nothing is dropped silently, and only a complete
            // absence of matches causes an error, at the profile count check.
            List<DiskVolume> configDisk = new List<DiskVolume>();
            foreach (DiskVolume diskVolume in diskList)
            {
                //名前で検索
                string name = diskVolumeNameList.Find((volumeName) => volumeName.Equals(diskVolume.Name, compType));
                //番号で検索 OR 名前で検索出来た場合は、設定リストに追加
                if ((name != null) || diskVolumeNumList.Contains(diskVolume.Number))
                {
                    // A volume is added at most once, even when it matches both a name and a
                    // number.
                    configDisk.Add(diskVolume);
                }
            }

            //MachineProfiles生成
            List<MachineProfile> machineProfiles = new List<MachineProfile>();

            // Each machine is processed inside its own try block, so for a group one bad machine
            // does not stop the others.
            foreach (ZenvoNor.Model.Machine mc in machineList)
            {
                try
                {
                    ServerDefinition serverDef = serv.GetServerDefinitionByMachineId(mc.Identifier);
                    // HBA取得
                    Dictionary<string, string> hbaDict = new Dictionary<string, string>();
                    // NetApp profiles carry no HBA addresses, so HBAs are only collected for other
                    // storage types.
                    if (managerType != ManagerType.NetAppStorage)
                    {
                        //StorageがシンメトリックスのでHBA情報は使う
                        foreach (Parts hbaParts in serv.EnumeratePartsByMachineIdAndType(mc.Identifier, PartsType.Hba))
                        {
                            //parameter[8] HBA番号指定時チェック
                            if (hbaNumList.Count > 0 && !hbaNumList.Contains(hbaParts.Location))
                            {
                                // When -hbanumber is given, only HBAs whose Location text equals
                                // one of the listed values are used; otherwise every HBA of the
                                // machine is used.
                                continue;
                            }
                            // Null addresses are normalised to empty strings so that they can
                            // serve as dictionary keys and profile values.
                            String WWNN = String.IsNullOrEmpty(hbaParts.ExpandedAddress) ? "" : hbaParts.ExpandedAddress;
                            String WWPN = String.IsNullOrEmpty(hbaParts.Address) ? "" : hbaParts.Address;

                            // The dictionary is keyed by WWPN; two HBAs with the same WWPN,
                            // including two with no address, raise an error naming the second
                            // HBA's Location.
                            if (hbaDict.ContainsKey(WWPN))
                            {
                                throw new ArgumentException(string.Format(culture, Resource.NotSpecify, hbaParts.Location));
                            }
                            hbaDict.Add(WWPN, WWNN);
                        }
                    }

                    List<StorageProfile> storageProfile = new List<StorageProfile>();
                    // DiskVolumeLoop
                    foreach (DiskVolume disk in configDisk)
                    {
                        // Disk is Used SymmetrixRDM ?
                        if (Util.StorageUtility.IsRdmUsingDisk(mc, disk))
                        {
                            //Diskが使用中のSymmetrixRDM
                            throw new ArgumentException(string.Format(culture, Resource.NotSpecify, "RDM Disk (" + disk.Name + ")"));
                        }

                        //NetApp
                        if(managerType == ManagerType.NetAppStorage)
                        {
                            // For NetApp, one profile is made per volume and identified by name
                            // and array only, with empty host name and location.
                            StorageProfile sProfile = new StorageProfile();
                            //Request
                            sProfile.Request = ProfileRequest.Remove;
                            //DiskVolumeName
                            sProfile.Name = disk.Name;
                            sProfile.RemoteHostName = "";
                            sProfile.Location = "";
                            sProfile.TargetGuid = diskArry.Identifier;
                            //ExParameter
                            sProfile.ExtendedParameters = new Dictionary<string, string>();
                            //ExParameter:DiskArrayName
                            sProfile.ExtendedParameters["DiskArrayName"] = diskArry.Name;
                            storageProfile.Add(sProfile);
                            string volumeLog = string.Format(culture, "DiskVolume Name : {0}",
                                    (String.IsNullOrEmpty(sProfile.Name) ? "" : sProfile.Name));
                            // The NetApp branch logs only the volume name, because the profile
                            // carries no number or address.
                            Logger.DebugLogging(string.Format(culture, "{0}", volumeLog), "Release DiskVolume");
                        }
                        else
                        {
                            // HBA毎に処理を行う
                            foreach (KeyValuePair<string, string> e in hbaDict)
                            {
                                //十分に値構造があると考えられるのでインスタンスの生成は直接行う
                                StorageProfile sProfile = new StorageProfile();
                                //Request
                                sProfile.Request = ProfileRequest.Remove;
                                //DiskVolumeName
                                sProfile.Name = disk.Name;
                                //DiskVolume
                                sProfile.Number = disk.Number;
                                //WWPN
                                sProfile.Address = e.Key;
                                //WWNN
                                sProfile.ExtendedAddress = e.Value;
                                // For other arrays, one profile is made for every pair of volume
                                // and HBA; for example, 2 volumes and 3 HBAs give 6 profiles. If
                                // no HBA passes the filter, no profile is made.
                                sProfile.TargetGuid = diskArry.Identifier;
                                //ExParameter
                                sProfile.ExtendedParameters = new Dictionary<string, string>();
                                //ExParameter:DiskArrayName
                                sProfile.ExtendedParameters["DiskArrayName"] = diskArry.Name;
                                storageProfile.Add(sProfile);
                                string volumeLog = string.Format(culture, "DiskVolume Name : {0}",
                                    (String.IsNullOrEmpty(sProfile.Name) ? "" : sProfile.Name));
                                string diskNumberLog = string.Format(culture, "DiskVolume Number : {0}",
                                    (sProfile.Number == -1 ? "" : sProfile.Number.ToString()));
                                string lunLog = string.Format(culture, "DiskVolume Lun : {0}",
                                    (sProfile.IndexId == -1 ? "" : sProfile.IndexId.ToString()));
                                string hbaLog = string.Format(culture, "HBA : {0}",
                                    (string.IsNullOrEmpty(sProfile.ExtendedAddress) ? sProfile.Address : sProfile.ExtendedAddress + "/" + sProfile.Address));
                                // Each profile gets one debug line; the HBA part shows "WWNN/WWPN"
                                // when a WWNN is present, or the WWPN alone otherwise.
                                Logger.DebugLogging(string.Format(culture, "{0}, {1}, {2}, {3}", volumeLog, diskNumberLog, lunLog, hbaLog), "Release DiskVolume");
                            }
                        }
                    }

                    if (storageProfile.Count <= 0)
                    {
                        // An empty profile list means there were no matching volumes, or no usable
                        // HBAs on a non-NetApp array; for a group this only skips the machine.
                        throw new ArgumentException(string.Format(culture, Resource.NotFound3, "DiskVolume"));
                    }

                    MachineProfile mProfile = new MachineProfile();
                    mProfile.ComputerSystemProfile = new ComputerSystemProfile();
                    // The host name stays null when the machine has no server definition; TargetID
                    // and MachineName still identify the machine.
                    mProfile.ComputerSystemProfile.Name = (serverDef == null) ? null : serverDef.HostName;
                    // ExParameter
                    mProfile.ComputerSystemProfile.ExtendedParameters = new Dictionary<string, string>();
                    //ExParameter:TargetID
                    mProfile.ComputerSystemProfile.ExtendedParameters["TargetID"] = mc.Identifier.ToString();
                    mProfile.ComputerSystemProfile.ExtendedParameters["MachineName"] = mc.Name;

                    // The profiles are copied into an array before the -force loop; the loop still
                    // reaches the same ExtendedParameters dictionaries that were created above.
                    mProfile.StorageProfiles = storageProfile.ToArray();

                    // -force
                    if (OptionParamTable.ContainsKey("-force"))
                    {
                        //StorageProfile
                        foreach (StorageProfile storageProf in mProfile.StorageProfiles)
                        {
                            //ExParameter:ForceReleaseDiskVolume
                            storageProf.ExtendedParameters.Add(ForceReleaseDiskVolume, "True");
                        }
                    }

                    // DEBUG LOG
                    string machineLog = string.Format(culture, "Machine Id : {0}, Machine Name {1}",
                        mc.Identifier, (string.IsNullOrEmpty(mc.Name) ? "" : mc.Name));
                    string hostLog = string.Format(culture, "Host : {0}",
                        (serverDef != null ? serverDef.HostName : ""));
                    // This records the machine id, machine name and host name used for the
                    // request.
                    Logger.DebugLogging(string.Format(culture, "{0}, {1}", machineLog, hostLog), "Release DiskVolume");

                    // Detach
                    ZenvoNor.Model.Manager manager = serv.GetVirtualManagerByVMMachineId(mc.Identifier);
                    // The IsDetach key is added only when detach is on and the machine's virtual
                    // manager has a non-empty id and is a VirtualCenter manager; its value is
                    // empty, so only the key's presence carries meaning.
                    if (isDatach && manager.Identifier != Guid.Empty && manager.Type == ManagerType.VirtualCenter)
                    {
                        //ExParameter:IsDetach
                        mProfile.ComputerSystemProfile.ExtendedParameters["IsDetach"] = string.Empty;
                        Logger.DebugLogging("Set disk detach request.");
                    }

                    // A machine is added only after all of its checks have passed, so a machine
                    // that fails midway adds nothing.
                    machineProfiles.Add(mProfile);
                }
                catch (Exception ex)
                {
                    //machineエラー
                    if (machineTarget)
                    {
                        //エラー通知
                        throw;
                    }

                    //Group指定
                    Logger.DebugLogging(ex.ToString());
                    // For a group, the failure is written to the debug log with full detail and to
                    // the console, and the loop moves on to the next machine.
                    Logger.DebugLogging(string.Format(culture, Resource.ExecuteExceptionNotAction, mc.Name));

                    //コンソール出力
                    Logger.ConsoleWriteLine(string.Format(culture, Resource.ExecuteExceptionNotAction, mc.Name));
                    continue;
                }
            }

            // This fails when every machine was skipped, or when the group had no running
            // machines.
            if (machineProfiles.Count <= 0)
            {
                throw new ArgumentException(string.Format(culture, Resource.NotFound6, "Target", machinePath));
            }

            // A single machine sends its one profile with its own id; a group sends every profile
            // that was built, in a single call.
            if (machineTarget)
            {
                //Machine
                return serv.DisconnectDiskVolumeFromMachine(machineList[0].Identifier, machineProfiles[0]);
            }
            else
            {
                //Group
                return serv.DisconnectDiskVolumeFromMachines(machineProfiles.ToArray());
            }

        }
    }
}
