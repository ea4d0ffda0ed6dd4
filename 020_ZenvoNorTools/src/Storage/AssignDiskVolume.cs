/*
 * Validates a command's two positional arguments (a target group or machine path and a disk array
 * name) and its options, then builds connection requests that attach disk volumes from that array
 * to machines. ParseParams checks every value and stores it in the instance fields; Invoke relies
 * on those fields to resolve the target, find exactly one disk array, pick the matching volumes
 * and build one machine profile per machine. Each machine profile holds one storage profile per
 * pairing of a selected volume with an HBA address or a network host entry. A single-machine
 * target stops on the first error and calls ConnectDiskVolumeToMachine; a group target logs and
 * skips failing machines and sends the remaining profiles to ConnectDiskVolumeToMachines.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using System.Globalization;
using System.Net;

namespace ZenvoNor.Tools.Storage
{
    /// <summary>
    /// AssignDiskVolumeクラス
    /// </summary>
    [CommandAttribute("assigndiskvolume",
              Alias = "assign diskvolume")]
    [CommandAttribute("assign diskvolume",
                  Help = "COMMANDAssignDiskVolume",
          Description = "TargetAssignDiskVolume")]
    [CommandConstants(MinParamNumber = 2,
        Options = new string[] {
            "-num",
            "-name",
            "-ostype",
            "-lun",
            "-hbanumber",
            "-serialno",
            "-hostip",
            "-host",
            "-force"
    })]
    internal class AssignDiskVolume : CommandBase
    {
        /// <summary>
        /// マシンパス
        /// </summary>
        private string machinePath = "";

        /// <summary>
        /// ディスクアレイパス
        /// </summary>
        private string diskArrayName = "";

        /// <summary>
        /// ディスクボリューム番号リスト
        /// </summary>
        private List<int> diskVolumeNumList = new List<int>();

        /// <summary>
        /// ディスクボリューム名リスト
        /// </summary>
        private List<string> diskVolumeNameList = new List<string>();

        /// <summary>
        /// 論理デバイスタイプ
        /// </summary>
        private DiskType ldType;

        /// <summary>
        /// 論理デバイス番号
        /// </summary>
        private int lun = -1;

        /// <summary>
        /// HBA番号リスト
        /// </summary>
        private List<string> hbaNumList = new List<string>();

        /// <summary>
        /// シリアル番号
        /// </summary>
        private string serialNum = "";

        /// <summary>
        /// CultureInfo
        /// </summary>
        private CultureInfo culture = CultureInfo.CurrentCulture;

        /// <summary>
        /// RemoteHostName
        /// </summary>
        private string hostIp = "";

        /// <summary>
        /// 強制ダイナミック接続
        /// </summary>
        private const string ForceAssignDiskVolume = "ForceAssignDiskVolume";

        /// <summary>
        /// ダイナミックボリュームのグループ接続判定
        /// </summary>
        private bool machineTarget = false;

        /// <summary>
        /// コマンドのパラメータを解析します。
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        protected override bool ParseParams(string[] args)
        {
            // Exactly two positional parameters are accepted, so extra ones are rejected here as
            // well. Every check in this method fails the same way: it sets
            // ParameterCheckErrorString and returns false, and the first failing check wins.
            if (this.CommandParams.Length != 2)
            {
                // エラー
                this.ParameterCheckErrorString =
                    string.Format(this.culture,
                                  Resource.ParameterNumberError);
                return false;
            }

            // マシンパス
            this.machinePath = this.CommandParams[0];

            // 必須チェック
            if (string.IsNullOrEmpty(this.machinePath))
            {
                // エラー
                this.ParameterCheckErrorString =
                    string.Format(this.culture,
                                  Resource.NotOmissible,
                                  "Target(GroupName or MachineName)");
                return false;
            }

            // ディスクアレイパス
            this.diskArrayName = this.CommandParams[1];

            // 必須チェック
            if (string.IsNullOrEmpty(this.diskArrayName))
            {
                // エラー
                this.ParameterCheckErrorString =
                    string.Format(this.culture,
                                  Resource.NotOmissible,
                                  "DiskArrayName");
                return false;
            }

            // A null or empty option table counts as neither option given. Together with the
            // combination check on -name further down, exactly one of -num or -name reaches
            // Invoke, so only one of the two volume lists is ever filled.
            if (this.OptionParamTable == null ||
                this.OptionParamTable.Count == 0 ||
                (!this.OptionParamTable.ContainsKey("-num") && !this.OptionParamTable.ContainsKey("-name")))
            {
                // エラー
                this.ParameterCheckErrorString =
                    string.Format(this.culture,
                                  Resource.SpecifiedError,
                                  "-num",
                                  "-name");
                return false;
            }

            // These scratch variables are shared by the -num, -lun and -hbanumber parsing below,
            // and each TryParse call resets them first.
            int intTryResult;
            bool blnTryResult;
            // ディスクボリューム番号
            if (this.OptionParamTable.ContainsKey("-num"))
            {
                // The option key is present but has no values, as in a bare "-num". Each option
                // below rejects this case in the same way.
                if (this.OptionParamTable["-num"].Length == 0)
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture, Resource.OptionError,
                                      "-num");
                    return false;
                }

                // Values are handled in order. A failure returns at once, so diskVolumeNumList may
                // keep the values added before it. For example, "-num 3 5 3" adds 3 and 5, then
                // fails on the second 3 with DuplicateSpecify.
                foreach (string strNum in this.OptionParamTable["-num"])
                {
                    if (string.IsNullOrEmpty(strNum))
                    {
                        // エラー
                        this.ParameterCheckErrorString =
                            string.Format(this.culture, Resource.OptionError,
                                          "-num");
                        return false;
                    }

                    // 数値チェック
                    intTryResult = 0;
                    // With the current culture, int.TryParse accepts surrounding white space and a
                    // leading sign. "1.0" or "abc" fails here, while "-2" parses and is then
                    // rejected because it is negative.
                    blnTryResult = int.TryParse(strNum, out intTryResult);
                    if (!blnTryResult)
                    {
                        // エラー
                        this.ParameterCheckErrorString =
                            string.Format(this.culture,
                                          Resource.IllegalValueError,
                                          "-num",
                                          strNum);
                        return false;
                    }

                    // 範囲チェック
                    if (intTryResult < 0 || intTryResult > Int32.MaxValue)
                    {
                        // エラー
                        this.ParameterCheckErrorString =
                            string.Format(this.culture,
                                          Resource.IllegalValueError,
                                          "-num",
                                          strNum);
                        return false;
                    }

                    // 重複チェック
                    if (this.diskVolumeNumList.Contains(intTryResult))
                    {
                        // エラー
                        this.ParameterCheckErrorString =
                            string.Format(this.culture,
                                          Resource.DuplicateSpecify,
                                          "-num",
                                          strNum);
                        // Duplicates are compared as parsed integers, so "5" and "05" collide here
                        // even though the strings differ.
                        return false;
                    }
                    else
                    {
                        // Listに設定
                        this.diskVolumeNumList.Add(intTryResult);
                    }
                }
            }

            // ディスクボリューム名
            if (this.OptionParamTable.ContainsKey("-name"))
            {
                // Volumes are chosen either by number or by name, never by both in one command.
                if (this.OptionParamTable.ContainsKey("-num"))
                {
                    //正しくない組み合わせです。 {0}に {1}を組み合わせて指定することはできません。
                    this.ParameterCheckErrorString =
                        string.Format(this.culture, Resource.CombinationError,
                                      "-num",
                                      "-name");
                    return false;
                }
                if (this.OptionParamTable["-name"].Length == 0)
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture, Resource.OptionError,
                                      "-name");
                    return false;
                }

                // The duplicate check uses List.Contains, which compares strings exactly. Names
                // that differ only in case, such as "vol1" and "VOL1", pass here. Invoke rejects
                // them later when the storage type matches names without regard to case.
                foreach (string strName in this.OptionParamTable["-name"])
                {
                    if (string.IsNullOrEmpty(strName))
                    {
                        // エラー
                        this.ParameterCheckErrorString =
                            string.Format(this.culture, Resource.OptionError,
                                          "-name");
                        return false;
                    }

                    // 重複チェック
                    if (this.diskVolumeNameList.Contains(strName))
                    {
                        // エラー
                        this.ParameterCheckErrorString =
                            string.Format(this.culture,
                                          Resource.DuplicateSpecify,
                                          "-name",
                                          strName);
                        return false;
                    }
                    else
                    {
                        // Listに設定
                        this.diskVolumeNameList.Add(strName);
                    }
                }
            }

            // OSタイプ
            if (this.OptionParamTable.ContainsKey("-ostype"))
            {
                if (this.OptionParamTable["-ostype"].Length == 0)
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture, Resource.OptionError,
                                      "-ostype");
                    return false;
                }

                // -ostype takes one value. For "-ostype wn lx" the error cites the second value,
                // "lx".
                if (this.OptionParamTable["-ostype"].Length > 1)
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture,
                                      Resource.InvalidValueError,
                                      "-ostype",
                                      this.OptionParamTable["-ostype"][1]);
                    return false;
                }

                if (string.IsNullOrEmpty(this.OptionParamTable["-ostype"][0]))
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture, Resource.OptionError,
                                      "-ostype");
                    return false;
                }

                // The value is lowered with the current culture. "WN" or "wn" maps to DiskType.WN
                // and "LX" or "lx" maps to DiskType.LX. Any other value fails, including "nx",
                // even though a host profile can later produce DiskType.NX.
                if (this.OptionParamTable["-ostype"][0].ToLower() == "wn")
                {
                    this.ldType = DiskType.WN;
                }
                else if (this.OptionParamTable["-ostype"][0].ToLower() == "lx")
                {
                    this.ldType = DiskType.LX;
                }
                else
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture,
                                      Resource.IllegalValueError,
                                      "-ostype",
                                      this.OptionParamTable["-ostype"][0]);
                    return false;
                }
            }

            // 論理デバイス番号
            if (this.OptionParamTable.ContainsKey("-lun"))
            {
                if (this.OptionParamTable["-lun"].Length == 0)
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture, Resource.OptionError,
                                      "-lun");
                    return false;
                }

                // -lun is single-valued like -ostype, and the error cites the surplus second
                // value.
                if (this.OptionParamTable["-lun"].Length > 1)
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture,
                                      Resource.InvalidValueError,
                                      "-lun",
                                      this.OptionParamTable["-lun"][1]);
                    return false;
                }

                if (string.IsNullOrEmpty(this.OptionParamTable["-lun"][0]))
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture, Resource.OptionError,
                                      "-lun");
                    return false;
                }

                // 数値チェック
                intTryResult = 0;
                // The range check below caps the LUN at Int32.MaxValue minus the number of
                // requested volumes. It can do this because -num and -name have already been
                // parsed at this point.
                blnTryResult = int.TryParse(this.OptionParamTable["-lun"][0],
                                            out intTryResult);
                if (!blnTryResult)
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture,
                                      Resource.IllegalValueError,
                                      "-lun",
                                      this.OptionParamTable["-lun"][0]);
                    return false;
                }

                // 範囲チェック
                if (intTryResult < 0 ||
                    intTryResult > Int32.MaxValue - (this.diskVolumeNameList.Count + this.diskVolumeNumList.Count))
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture,
                                      Resource.InvalidValueError,
                                      "-lun",
                                      this.OptionParamTable["-lun"][0]);
                    return false;
                }

                // lun stays -1 when the option is absent. Invoke starts each machine at this value
                // and adds 1 per selected volume, so the cap keeps the numbers within Int32. For
                // example, with three names, values up to Int32.MaxValue - 3 are accepted.
                this.lun = intTryResult;
            }

            // HBA番号
            if (this.OptionParamTable.ContainsKey("-hbanumber"))
            {
                if (this.OptionParamTable["-hbanumber"].Length == 0)
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture, Resource.OptionError,
                                      "-hbanumber");
                    return false;
                }

                // Each HBA number must parse as an integer from 0 to 9999. The list stores the
                // original string rather than the parsed number.
                foreach (string strNum in this.OptionParamTable["-hbanumber"])
                {
                    if (string.IsNullOrEmpty(strNum))
                    {
                        // エラー
                        this.ParameterCheckErrorString =
                            string.Format(this.culture, Resource.OptionError,
                                          "-hbanumber");
                        return false;
                    }

                    // 数値チェック
                    intTryResult = 0;
                    // The parse only validates the value. Duplicate checks and later matching
                    // against an HBA's Location both use the raw string. So "1" and "01" are both
                    // accepted as different entries, and each matches only a Location written
                    // exactly that way.
                    blnTryResult = int.TryParse(strNum, out intTryResult);
                    if (!blnTryResult)
                    {
                        // エラー
                        this.ParameterCheckErrorString =
                            string.Format(this.culture,
                                          Resource.IllegalValueError,
                                          "-hbanumber",
                                          strNum);
                        return false;
                    }

                    // 範囲チェック
                    // FC-HBAの段番には機番が付与されるため0000~9999となる。
                    if (intTryResult < 0 || intTryResult > 9999)
                    {
                        // エラー
                        this.ParameterCheckErrorString =
                            string.Format(this.culture,
                                          Resource.InvalidValueError,
                                          "-hbanumber",
                                          strNum);
                        return false;
                    }

                    // 重複チェック
                    if (this.hbaNumList.Contains(strNum))
                    {
                        // エラー
                        this.ParameterCheckErrorString =
                            string.Format(this.culture,
                                          Resource.DuplicateSpecify,
                                          "-hbanumber",
                                          strNum);
                        // The same HBA string given twice fails here with DuplicateSpecify, citing
                        // the repeated value.
                        return false;
                    }
                    else
                    {
                        // Listに設定
                        this.hbaNumList.Add(strNum);
                    }
                }
            }

            // ストレージ連携IP/シリアル番号
            if (this.OptionParamTable.ContainsKey("-serialno"))
            {
                if (this.OptionParamTable["-serialno"].Length == 0)
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture, Resource.OptionError,
                                      "-serialno");
                    return false;
                }

                if (this.OptionParamTable["-serialno"].Length > 1)
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture,
                                      Resource.InvalidValueError,
                                      "-serialno",
                                      this.OptionParamTable["-serialno"][1]);
                    return false;
                }

                if (string.IsNullOrEmpty(this.OptionParamTable["-serialno"][0]))
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture, Resource.OptionError,
                                      "-serialno");
                    return false;
                }

                // The serial number is passed with the disk array name to GetDiskArrayByName in
                // Invoke, where it takes part in choosing among arrays that share a name.
                this.serialNum = this.OptionParamTable["-serialno"][0];
            }

            // HostName/IPアドレス(NetApp)
            if (this.OptionParamTable.ContainsKey("-hostip"))
            {
                if (this.OptionParamTable["-hostip"].Length == 0)
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture, Resource.OptionError,
                                      "-hostip");
                    return false;
                }

                if (this.OptionParamTable["-hostip"].Length > 1)
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture,
                                      Resource.InvalidValueError,
                                      "-hostip",
                                      this.OptionParamTable["-hostip"][1]);
                    return false;
                }

                if (string.IsNullOrEmpty(this.OptionParamTable["-hostip"][0]))
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture, Resource.OptionError,
                                      "-hostip");
                    return false;
                }

                IPAddress address = null;

                // IPAddress.TryParse accepts IPv4 and IPv6 literals but not host names. The
                // original text is stored, and Invoke compares it to each defined address's
                // ToString form, ignoring case. An address that parses here but is written in a
                // different form than that output will not match later.
                if (!IPAddress.TryParse(this.OptionParamTable["-hostip"][0], out address))
                {
                    // エラー
                    this.ParameterCheckErrorString =
                        string.Format(this.culture,
                                      Resource.IllegalValueError,
                                      "-hostip",
                                      this.OptionParamTable["-hostip"][0]);
                    return false;
                }
                this.hostIp = this.OptionParamTable["-hostip"][0];
            }

            // 強制ダイナミック接続
            if (this.OptionParamTable.ContainsKey("-force") &&
                this.OptionParamTable["-force"].Length > 0)
            {
                // エラー
                this.ParameterCheckErrorString =
                    string.Format(this.culture,
                                  Resource.InvalidValueError,
                                  "-force",
                                  this.OptionParamTable["-force"][0]);
                // -force is a flag and takes no value, so "-force x" fails citing "x". Invoke
                // checks only whether the key is present.
                return false;
            }

            // -host is not examined in this method. Invoke reads its presence when resolving the
            // target node.
            return true;
        }

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <returns></returns>
        protected override string Invoke()
        {

            // Every server query and the final connect request in this method go through this one
            // proxy.
            UniversalConnectorServerClient univClient = Context.Instance.Proxy;

            int index = 0;
            // The path is resolved in the group view. The returned index is not used afterwards,
            // and an unresolved path ends the command with NotFound.
            TreeNodeItem node =
                Util.Utility.GetTargetTreeNodeItem(ViewType.GroupView,
                                                   this.machinePath,
                                                   out index,
                                                   true);
            if (node == null)
            {
                throw new ArgumentException(
                    string.Format(this.culture, Resource.NotFound, "Target", this.machinePath));
            }

            // [MACHINE]ホスト指定
            if (this.OptionParamTable.ContainsKey("-host"))
            {
                // When -host is given, the resolved node is swapped for the node GetHost returns.
                // On null, the exception carries whatever text ParameterCheckErrorString holds at
                // that moment.
                node = this.GetHost(node);
                if (node == null)
                {
                    throw new ArgumentException(this.ParameterCheckErrorString);
                }
            }

            ZenvoNor.Model.Machine machine = null;
            // There are three cases. A node with a machine type is queried directly. A node with
            // every type None but a non-empty Guid is looked up as a server definition. Any other
            // node leaves machine null, and the path is then treated as a server group.
            if (node.MachineType != MachineType.None)
            {
                machine = univClient.QueryMachine(node.Guid);
            }
            else if (node.MachineType == MachineType.None &&
                node.GroupType == ServerGroupType.None &&
                node.PhysicalGroupType == PhysicalGroupType.None &&
                node.ManagerType == ManagerType.None &&
                node.Guid != Guid.Empty)
            {
                // Host を指定するとサーバ定義のIDになっているので
                // マシンを取得する
                machine = univClient.GetMachineByServerDefinitionId(node.Guid);
            }

            ServerGroup serverGroup = null;
            List<ZenvoNor.Model.Machine> machines = new List<ZenvoNor.Model.Machine>();
            if (machine == null)
            {

                // Group search uses backslash separators, so "grp/sub" is searched as "grp\sub".
                // Groups of type VM are refused, and only the group's running machines are
                // collected.
                serverGroup = Util.Utility.SearchGroup(machinePath.Replace('/', '\\'));
                if (serverGroup == null)
                {
                    throw new ArgumentException(
                        string.Format(this.culture, Resource.NotFound, "Target", machinePath));
                }

                // ローカルディスク接続先の種別がVM管理サーバのグループだった場合
                if (Util.Utility.GetModelType(serverGroup) == ServerGroupType.VM)
                {
                    // 処理を終了する
                    throw new ArgumentException(
                        string.Format(this.culture, Resource.TypeError, serverGroup.Name, ServerGroupType.VM));
                }

                // サーバグループ所属のマシンを取得
                machines.AddRange(univClient.EnumerateRunningMachineByServerGroupId(serverGroup.Identifier));
            }
            else
            {
                // Machine.Type is tested as a bit set, so any machine carrying the VirtualMachine
                // bit is refused, whatever other bits it has.
                if ((machine.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine)
                {
                    throw new ArgumentException(string.Format(this.culture,
                                                              Resource.TypeError,
                                                              machine.Name,
                                                              Util.ShowUtility.GetMachineTypeString(machine)));
                }

                // This flag switches the per-machine catch block to rethrow and picks the
                // single-machine connect call at the end.
                this.machineTarget = true;
                machines.Add(machine);
            }

            // GetDiskArrayByName reports through count how many arrays matched. Only one match is
            // accepted: a null result fails with NotFound, and more than one fails with
            // DuplicateHit2.
            int count = 0;
            // ディスクアレイを取得する
            DiskArray diskArry = StorageUtility.GetDiskArrayByName(this.diskArrayName,
                                                                   this.serialNum,
                                                                   ref count);

            if (diskArry == null)
            {
                // DiskArrayが見つからない
                throw new ArgumentException(
                    string.Format(this.culture,
                                  Resource.NotFound,
                                  "DiskArrayName",
                                  this.diskArrayName));
            }

            if (count > 1)
            {
                // DiskArrayが複数存在する
                throw new ArgumentException(
                    string.Format(this.culture, Resource.DuplicateHit2,
                                  "DiskArrayName",
                                  this.diskArrayName));
            }

            // ストレージ系統の判定
            ManagerType managerType = Util.Utility.GetStorageTypeByDiskArry(diskArry);
            // ManagerType.None means the array's storage type could not be determined, so no
            // profile can be built for it.
            if (managerType == ManagerType.None)
            {
                throw new ArgumentException(
                    string.Format(this.culture, Resource.NotSpecify,
                                  this.diskArrayName));
            }

            // Symmetrix, NetAppStorage and SmisService arrays cannot be addressed by volume
            // number, so for them volumes must be chosen with -name.
            if (((managerType == ManagerType.Symmetrix) ||
                (managerType == ManagerType.NetAppStorage) ||
                (managerType == ManagerType.SmisService)) &&
                this.diskVolumeNumList.Count > 0)
            {
                // ディスクボリューム番号では連携できないストレージ
                throw new ArgumentException(
                    string.Format(this.culture, Resource.NotSpecify,
                                  "-num"));
            }

            // ディスクアレイがNetApp以外でIP指定がある場合
            if ((managerType != ManagerType.NetAppStorage) &&
                !string.IsNullOrEmpty(this.hostIp))
            {
                // -hostip only applies to NetAppStorage arrays, and giving it for any other type
                // is refused.
                throw new ArgumentException(
                    string.Format(this.culture, Resource.NotSpecify,
                                  "-hostip"));
            }

            // Names are matched ignoring case by default. For NetAppStorage and SmisService they
            // must match exactly under the current culture, so the duplicate check below runs only
            // for the case-insensitive types.
            StringComparison compType = StringComparison.CurrentCultureIgnoreCase;

            if (managerType == ManagerType.NetAppStorage ||
                managerType == ManagerType.SmisService)
            {
                compType = StringComparison.CurrentCulture;
            }
            else
            {
                // Each requested name is counted against the whole list with the chosen
                // comparison. "vol1" and "VOL1" each find two matches, so the command fails before
                // either of them could select the same array volume twice.
                foreach (string volname in diskVolumeNameList)
                {
                    // 大文字小文字無視で複数処理の場合
                    List<string> temps = this.diskVolumeNameList.FindAll(
                        (name) =>
                        {
                            return (name.Equals(volname,
                                                compType));
                        });

                    // The error cites temps[0], which is the first list entry equal to the current
                    // name ignoring case.
                    if (temps.Count > 1)
                    {
                        throw new ArgumentException(
                            string.Format(this.culture,
                                          Resource.DuplicateSpecify,
                                          "-name",
                                          temps[0]));
                    }
                }
            }

            // ディスクボリューム一覧
            List<DiskVolume> diskVolumes =
                new List<DiskVolume>(univClient.EnumerateDiskVolumeByDiskArray(diskArry));

            // 指定されたディスクボリューム一覧
            List<DiskVolume> connectDiskVolumes = new List<DiskVolume>();

            // A volume is selected if its name matches any requested name or its number is in the
            // number list. The order follows the server's enumeration, not the command line, so
            // LUNs are handed out in that order. Requested names or numbers with no matching
            // volume are dropped without an error here.
            foreach (DiskVolume diskVolume in diskVolumes)
            {
                string temp = this.diskVolumeNameList.Find((name) =>
                    {
                        return (name.Equals(diskVolume.Name,
                                            compType));
                    });

                if ((temp != null) ||
                    (this.diskVolumeNumList.Contains(diskVolume.Number)))
                {
                    connectDiskVolumes.Add(diskVolume);
                }
            }

            // プロファイル一覧
            List<MachineProfile> machineProfiles = new List<MachineProfile>();

            // machines = マシン
            foreach (ZenvoNor.Model.Machine machineTemp in machines)
            {
                // Each machine is handled inside its own try block. index1 restarts at the -lun
                // value for every machine, so each machine in a group receives the same LUN
                // sequence.
                try
                {
                    // LUN(物理デバイス番号)
                    int index1 = this.lun;

                    // サーバ定義を取得
                    ServerDefinition serverDefinition =
                        univClient.GetServerDefinitionByMachineId(machineTemp.Identifier);

                    // NetAppの場合
                    if (managerType == ManagerType.NetAppStorage)
                    {
                        // A NetAppStorage profile is keyed by host name or IP address. That
                        // requires a running machine with a server definition, and this check also
                        // guarantees serverDefinition is non-null in the NetApp branch below.
                        if (machineTemp.RunningStatus != RunningStatus.On ||
                            serverDefinition == null)
                        {
                            // サーバ定義がない場合
                            throw new ArgumentException(string.Format(this.culture,
                                                                      Resource.NotFound4,
                                                                      machineTemp.Name));
                        }
                    }

                    // For types other than NetApp, the disk type comes from the host's OS profile.
                    // A machine with no server definition skips this, keeps the current ldType,
                    // and then needs -ostype for Caltetix storage.
                    if (serverDefinition != null &&
                        managerType != ManagerType.NetAppStorage)
                    {
                        // OSプロファイル取得
                        CustomProfile profile = univClient.GetHostProfile(ElementType.ServerDefinition,
                                                                          serverDefinition.Identifier);

                        // Without an OS custom setting, the disk type cannot be derived, so the
                        // machine fails.
                        if (profile == null ||
                            profile.OsCustomSetting == null)
                        {
                            // プロファイルがない場合
                            throw new ArgumentException(string.Format(this.culture,
                                                                      Resource.NotFound4,
                                                                      machineTemp.Name));
                        }

                        DiskType type = DiskType.None;
                        // The OS type is tested as flags in a fixed order: the Windows variants
                        // give WN, the Linux variants give LX, and Hpux gives NX. A value carrying
                        // both Windows and Linux bits therefore yields WN, and an OS matching none
                        // of these is refused.
                        if ((profile.OsCustomSetting.OperatingSystemType & OperatingSystemType.WindowsServer) == OperatingSystemType.WindowsServer ||
                            (profile.OsCustomSetting.OperatingSystemType & OperatingSystemType.WindowsIpf) == OperatingSystemType.WindowsIpf ||
                            (profile.OsCustomSetting.OperatingSystemType & OperatingSystemType.WindowsClient) == OperatingSystemType.WindowsClient)
                        {
                            type = DiskType.WN;
                        }
                        else if ((profile.OsCustomSetting.OperatingSystemType & OperatingSystemType.Linux) == OperatingSystemType.Linux ||
                            (profile.OsCustomSetting.OperatingSystemType & OperatingSystemType.LinuxIpf) == OperatingSystemType.LinuxIpf)
                        {
                            type = DiskType.LX;
                        }
                        else if ((profile.OsCustomSetting.OperatingSystemType & OperatingSystemType.Hpux) == OperatingSystemType.Hpux)
                        {
                            type = DiskType.NX;
                        }
                        else
                        {
                            throw new ArgumentException(string.Format(this.culture,
                                                                      Resource.SpecifiedHostCannotUseError,
                                                                      serverDefinition.HostName));
                        }

                        // A given -ostype must agree with the host's OS, so "-ostype lx" against a
                        // Windows host fails. The assignment below writes the shared field. In a
                        // group, the first machine's OS therefore fixes ldType, and a later
                        // machine with a different OS fails this check and is skipped.
                        if (((this.ldType != DiskType.None) && (this.ldType != type)))
                        {
                            throw new ArgumentException(string.Format(this.culture,
                                                                      Resource.NotSpecify,
                                                                      "-ostype"));
                        }

                        this.ldType = type;
                    }

                    // Caltetix storage needs a disk type. It comes either from -ostype or from the
                    // host profile above.
                    if ((managerType == ManagerType.CaltetixStorage) && (this.ldType == DiskType.None))
                    {
                        // CALTETIX ストレージの場合 OSの種別(WN or LX)
                        throw new ArgumentException(string.Format(this.culture,
                                                                  Resource.NotOmissible,
                                                                  "-ostype"));
                    }

                    // The dictionary maps each connection key to a companion value. For non-NetApp
                    // types the key is an HBA's WWPN and the value its WWNN; for NetAppStorage the
                    // key is a host name or IP address and the value a NIC number.
                    Dictionary<string, string> parts_number = new Dictionary<string, string>();

                    // NetAppそれ以外で分岐
                    if (managerType != ManagerType.NetAppStorage)
                    {
                        IEnumerable<Parts> hbas;
                        hbas = univClient.EnumeratePartsByMachineIdAndType(machineTemp.Identifier,
                                                                           PartsType.Hba);
                        // HBA番号の指定がある場合は該当HBAのみ
                        foreach (Parts hba in hbas)
                        {
                            // With no -hbanumber, every HBA on the machine is used. Otherwise only
                            // HBAs whose Location string equals one of the given numbers are used.
                            if (this.hbaNumList.Count <= 0 ||
                                this.hbaNumList.Contains(hba.Location))
                            {
                                // Null addresses become "" because a dictionary key cannot be
                                // null. Two HBAs that both lack a WWPN therefore collide on the ""
                                // key.
                                string wwnn = string.IsNullOrEmpty(hba.ExpandedAddress) ? "" : hba.ExpandedAddress;
                                string wwpn = string.IsNullOrEmpty(hba.Address) ? "" : hba.Address;

                                if (parts_number.ContainsKey(wwpn))
                                {
                                    // The same WWPN reached from two selected HBAs is refused, and
                                    // the error cites the second HBA's Location.
                                    throw new ArgumentException(
                                            string.Format(this.culture,
                                                          Resource.NotSpecify,
                                                          hba.Location));

                                }
                                else
                                {
                                    parts_number.Add(wwpn, wwnn);
                                }
                            }
                        }

                        // No usable HBA was found, either because the machine has none or because
                        // none matched -hbanumber, so nothing can be mapped.
                        if (parts_number.Count <= 0)
                        {
                            // HBAが見つからない場合
                            throw new ArgumentException(
                                string.Format(this.culture,
                                              Resource.NotFound2,
                                              "WWPN",
                                              "WWNN",
                                              machineTemp.Name));
                        }
                    }
                    else
                    {
                        // NetAppの場合
                        if (string.IsNullOrEmpty(this.hostIp))
                        {
                            // Without -hostip, the host name is the key and NIC "1" is assumed, so
                            // the machine must have a NIC whose Location is exactly "1".
                            parts_number.Add(serverDefinition.HostName, "1");
                        }
                        else
                        {
                            List<IpAddressDefinition> ipDefs = new
                            List<IpAddressDefinition>(univClient.EnumerateIPAddressDefinitionByMachineId(
                                machineTemp.Identifier));

                            // The given IP is matched against the machine's defined addresses by
                            // their string form, ignoring case. The matching definition supplies
                            // the NIC number.
                            IpAddressDefinition ipDef = ipDefs.Find(
                                (ip) =>
                                {
                                    return (ip.IpAddress.ToString().Equals(this.hostIp,
                                                                           StringComparison.CurrentCultureIgnoreCase));
                                });

                            if (ipDef == null)
                            {
                                throw new ArgumentException(
                                        string.Format(this.culture,
                                                      Resource.NotDefined,
                                                      "-hostip",
                                                      this.hostIp));
                            }

                            parts_number.Add(ipDef.IpAddress.ToString(),
                                             ipDef.NicNumber.ToString());
                        }

                        // Every NIC number collected above must exist as a NIC Location on this
                        // machine. The check compares exact, non-empty strings.
                        List<Parts> nics = new
                        List<Parts>(univClient.EnumeratePartsByMachineIdAndType(machineTemp.Identifier,
                                                                                PartsType.Nic));

                        foreach (string nicno in parts_number.Values)
                        {
                            Parts nic = nics.Find(
                                (parts) =>
                                {
                                    return (!string.IsNullOrEmpty(parts.Location) &&
                                            parts.Location == nicno);
                                });

                            if (nic == null)
                            {
                                throw new ArgumentException(
                                        string.Format(this.culture,
                                                      Resource.NotFound,
                                                      "NIC",
                                                      nicno));
                            }
                        }
                    }

                    // One profile is built for every pairing of a selected volume with a
                    // dictionary entry. For example, two volumes and two HBAs give four profiles,
                    // and both HBA profiles for one volume carry the same LUN.
                    List<StorageProfile> diskvolumes = new
                    List<StorageProfile>();

                    // DiskVolumes
                    foreach (DiskVolume diskVolume in connectDiskVolumes)
                    {
                        // id
                        foreach (KeyValuePair<string, string> pair in parts_number)
                        {
                            // DiskVolume作成
                            StorageProfile diskVolumeProfile = new StorageProfile();

                            // ディスクボリュームプロファイルをAddにする
                            diskVolumeProfile.Request = ProfileRequest.Add;

                            // ディスク ボリューム名
                            diskVolumeProfile.Name = diskVolume.Name;

                            // ディスク ボリューム番号
                            diskVolumeProfile.Number = diskVolume.Number;

                            // 論理デバイスの種類
                            diskVolumeProfile.DiskType = this.ldType;

                            // LUN(物理デバイス番号)
                            if ((managerType == ManagerType.Symmetrix) ||
                                (managerType == ManagerType.SmisService))
                            {
                                // Symmetrix and SmisService profiles always carry -1 as the LUN.
                                // NetAppStorage is set to -1 just below, and every other type uses
                                // index1, which is -1 when -lun was not given.
                                diskVolumeProfile.IndexId = -1;
                            }
                            else
                            {
                                diskVolumeProfile.IndexId = index1;
                            }

                            // NetAppStorage profiles store the host name or IP address and the NIC
                            // number. The other types store the WWPN in Address and the WWNN in
                            // ExtendedAddress.
                            if (managerType == ManagerType.NetAppStorage)
                            {
                                diskVolumeProfile.IndexId = -1;
                                diskVolumeProfile.RemoteHostName = pair.Key;
                                diskVolumeProfile.Location = pair.Value;
                            }
                            else
                            {
                                diskVolumeProfile.Address = pair.Key;
                                diskVolumeProfile.ExtendedAddress = pair.Value;
                            }

                            // ターゲットのID
                            diskVolumeProfile.TargetGuid = diskArry.Identifier;

                            // ExtendedParametersに一時的にストレージ名を入れておく。連携解除時に使用
                            diskVolumeProfile.ExtendedParameters = new
                            Dictionary<string, string>();
                            // Setting the value with the indexer on the new dictionary cannot
                            // throw on a duplicate key.
                            diskVolumeProfile.ExtendedParameters["DiskArrayName"] = diskArry.Name;

                            // 強制ダイナミック接続
                            if (this.OptionParamTable.ContainsKey("-force"))
                            {
                                // Only the key's presence is decided by -force, and its value is
                                // always the string "True".
                                diskVolumeProfile.ExtendedParameters.Add(ForceAssignDiskVolume,
                                                                         bool.TrueString);
                            }

                            // ディスクボリュームリストに
                            // ディスクボリュームを設定
                            diskvolumes.Add(diskVolumeProfile);

                            // デバッグログ出力用処理
                            string agent1 = string.Format(this.culture,
                                                           "DiskVolume Name : {0}",
                                                           string.IsNullOrEmpty(diskVolumeProfile.Name) ? "" : diskVolumeProfile.Name);
                            // In the log, a volume number of -1 is shown as blank. The LUN below
                            // is treated the same way.
                            string agent2 = string.Format(this.culture,
                                                           "DiskVolume Number : {0}",
                                                           diskVolumeProfile.Number == -1 ? "" : diskVolumeProfile.Number.ToString());
                            string agent3 = string.Format(this.culture,
                                                           "DiskVolume Type : {0}",
                                                           this.ldType.ToString());
                            string agent4 = string.Format(this.culture,
                                                           "DiskVolume Lun : {0}",
                                                           diskVolumeProfile.IndexId == -1 ? "" :
                                                           diskVolumeProfile.IndexId.ToString());
                            // The HBA is logged as "WWNN/WWPN", or as the WWPN alone when there is
                            // no WWNN. For NetAppStorage profiles both fields are unset.
                            string agent5 = string.Format(this.culture,
                                                           "HBA : {0}",
                                                           string.IsNullOrEmpty(diskVolumeProfile.ExtendedAddress) ?
                                                           diskVolumeProfile.Address :
                                                           diskVolumeProfile.ExtendedAddress + "/" + diskVolumeProfile.Address);
                            string agent6 = string.Format(this.culture,
                                                           "IP : {0}",
                                                           string.IsNullOrEmpty(diskVolumeProfile.RemoteHostName) ? "" :
                                                           diskVolumeProfile.RemoteHostName + "/" + diskVolumeProfile.Location);

                            // デバッグログ出力
                            Logger.DebugLogging(string.Format(this.culture,
                                                              "{0}, {1}, {2}, {3}, {4}, {5}",
                                                              agent1, agent2, agent3, agent4, agent5, agent6),
                                                "Assign DiskVolume");
                        }

                        // -1(固定)の場合インクリメントしない
                        if (index1 != -1)
                        {
                            // The LUN advances once per volume, not once per dictionary entry.
                            // With -lun 5 and volumes A and B, A gets 5 and B gets 6 for every
                            // HBA. For Symmetrix and SmisService it still advances, but those
                            // profiles keep -1.
                            index1 += 1;
                        }
                    }

                    // The list is empty only when no array volume matched the requested names or
                    // numbers.
                    if (diskvolumes.Count <= 0)
                    {
                        // DiskVolumeが見つからない場合
                        throw new ArgumentException(
                            string.Format(this.culture, Resource.NotFound3,
                                          "DiskVolume"));
                    }

                    MachineProfile machineProfile = new MachineProfile();
                    machineProfile.ComputerSystemProfile =
                        new ComputerSystemProfile();

                    // The host name is null for a machine that has no server definition.
                    machineProfile.ComputerSystemProfile.Name =
                        (serverDefinition == null) ? null : serverDefinition.HostName;

                    machineProfile.ComputerSystemProfile.ExtendedParameters =
                        new Dictionary<string, string>();

                    machineProfile.ComputerSystemProfile.ExtendedParameters["TargetID"] =
                        machineTemp.Identifier.ToString();

                    machineProfile.ComputerSystemProfile.ExtendedParameters["MachineName"] =
                        machineTemp.Name;

                    // ディスクボリューム
                    machineProfile.StorageProfiles = diskvolumes.ToArray();

                    // デバッグログ出力用処理
                    string logdata1 = string.Format(this.culture,
                                                    "Machine Id : {0}, Machine Name {1}",
                                                    machineTemp.Identifier,
                                                    string.IsNullOrEmpty(machineTemp.Name) ? "" : machineTemp.Name);
                    string logdata2 = string.Format(this.culture,
                                                    "Host : {0}",
                                                    serverDefinition != null ? serverDefinition.HostName : "");
                    // デバッグログ出力
                    Logger.DebugLogging(string.Format(this.culture,
                                                      "{0}, {1}",
                                                      logdata1, logdata2),
                                        "Assign DiskVolume");

                    // プロファイルリストに設定
                    machineProfiles.Add(machineProfile);

                }
                catch (Exception ex)
                {
                    // A single-machine target rethrows the original exception unchanged. A group
                    // target logs the failure, prints a notice to the console, and moves on,
                    // leaving that machine without a profile.
                    if (machineTarget)
                    {
                        throw;
                    }

                    Logger.DebugLogging(ex.ToString());
                    // Resource.ExecuteExceptionNotAction
                    // マシン　{0} は、一部の設定に失敗しました（アクションは実行されません）
                    Logger.DebugLogging(string.Format(this.culture,
                                                      Resource.ExecuteExceptionNotAction,
                                                      machineTemp.Name));
                    Logger.ConsoleWriteLine(string.Format(this.culture,
                                                          Resource.ExecuteExceptionNotAction,
                                                          machineTemp.Name));
                }
            }

            // This is reached when the group had no running machines or every machine failed
            // above.
            if (machineProfiles.Count <= 0)
            {
                // マシン0台
                throw new ArgumentException(
                    string.Format(this.culture, Resource.NotFound6,
                                  "Target",
                                  this.machinePath));
            }

            // WebAPI名
            // ConnectDiskVolumeToMachines
            if (this.machineTarget == true)
            {
                // In single-machine mode, machines and machineProfiles each hold exactly one entry
                // at this point, so index 0 addresses both.
                return univClient.ConnectDiskVolumeToMachine(machines[0].Identifier,
                                                             machineProfiles[0]);
            }
            // In group mode, all collected profiles go in one request. Machines skipped above are
            // simply absent from it.
            return univClient.ConnectDiskVolumeToMachines(machineProfiles.ToArray());

        }


    }
}
