/*
 * Deletes virtual machines through Context.Instance.Proxy. Targets are chosen in one of four ways:
 * hosts of a named group (by host name, IP address or a numbered range), the "operations:" side of
 * a smart group path, its "resource:" side, or tree paths given with -path. ParseParams runs first
 * and fills the option fields and flags. Invoke then reads them to pick one branch and resolves
 * target IDs through the GetHostIdentifierList overloads, which also fill machineNameList. When -i
 * was given it asks for confirmation through CheckDelete, then issues the delete call. Invoke
 * returns a job ID for the caller to wait on, or null when there is nothing left to wait for.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Tools.Properties;
using System.Xml.Serialization;
using ZenvoNor.Tools.Util;
using ZenvoNor.Model;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.UniversalConnector;
using ZenvoNor.Common;
using System.Linq;

namespace ZenvoNor.Tools.VM
{
    /// <summary>
    /// VM削除コマンドのクラスです。
    /// </summary>
    [CommandConstants(
        MinParamNumber = 1,
        PollingInterval = 10000,
        Options = new string[] { "-host", "-index", "-path", "-diskdelete", "-auto", "-smartgroup", "-i" }
    )]
    [Command("delete machine",
        Help = "COMMANDDeleteMachine",
        Description = "TargetDeleteMachine")]
    internal class DeleteMachine : CommandBase
    {
        #region フラグ

        /// <summary>連番指定フラグ</summary>
        private bool isIndex;
        /// <summary>自動実行フラグ</summary>
        private bool isAuto;
        /// <summary>ディスク削除フラグ</summary>
        private bool isDiskdelete;
        /// <summary>確認有りフラグ</summary>
        private bool confirm;

        #endregion

        #region 定数（オプション）

        /// <summary>ホスト名オプション</summary>
        private readonly string hostOption = "-host";
        /// <summary>HWファームからの連番オプション</summary>
        private readonly string indexOption = "-index";
        /// <summary>パス指定オプション</summary>
        private readonly string pathOption = "-path";
        /// <summary>ディスク削除オプション</summary>
        private readonly string diskOption = "-diskdelete";
        /// <summary>自動実行オプション</summary>
        private readonly string autoOption = "-auto";
        /// <summary>スマート稼動ツリーの情報取得オプション</summary>
        private readonly string smartGroupOption = "-smartgroup";
        /// <summary>確認有り情報取得オプション</summary>
        private readonly string confirmOption = "-i";

        #endregion


        #region 定数（オプション指定値）

        //指定グループ名
        private string serverGroupPath = string.Empty;
        //ホスト名
        private List<string> hostNameList = new List<string>();
        //パス名リスト
        List<string> pathList = new List<string>();

        #endregion

        #region 定数(HW指定連番情報)
        //HWファームからの連番指定情報-連番開始
        private Int32 indexStart = Int32.MinValue;
        //HWファームからの連番指定情報-連番桁数
        private Int32 ketaNumber = Int32.MinValue;
        //HWファームからの連番指定情報-連番終了
        private Int32 indexEnd = Int32.MinValue;
        //HWファームからの連番指定情報-連番数
        private Int32 indexCount = Int32.MinValue;

        #endregion

        #region 定数(スマート稼動ツリー情報)
        //スマート稼動ツリー情報-operationsパス
        string smartGroupPath_Running = "";
        //スマート稼動ツリー情報-resourceパス
        string smartGroupPath_NotRunning = "";
        #endregion


        // Maps machine ID to machine name for every machine chosen for deletion. It is filled by
        // the three GetHostIdentifierList overloads and by the resource and path branches of
        // Invoke, and CheckDelete lists its values. Each insert is guarded by ContainsKey, so a
        // machine reached twice is listed once. It must be complete before CheckDelete runs, which
        // is why every confirmation comes after target resolution.
        private Dictionary<Guid, string> machineNameList = new Dictionary<Guid, string>();


        // Used for formatting most messages; the smart group checks in ParseParams use
        // CultureInfo.CurrentCulture directly, which is the same value.
        private CultureInfo culture = CultureInfo.CurrentCulture;

        /// <summary>
        /// VM削除コマンドのパラメータ解析を行います。
        /// </summary>
        /// <param name="args">パラメータ配列</param>
        /// <returns>実行可否</returns>
        protected override bool ParseParams(string[] args)
        {
            // The group name is the only positional parameter, so a second one is rejected before
            // any option is looked at.
            if (this.CommandParams.Length > 1)
            {
                ParameterCheckErrorString = string.Format(this.culture, Resource.NotSpecifiedTwoOrMore, "GroupName");
                Logger.DebugLogging(ParameterCheckErrorString);
                return false;
            }

            // Group mode: -path is rejected here, and -host, -index and -auto select which hosts
            // of the group are deleted. The else branch handles the modes without a group name.
            if (this.CommandParams.Length == 1)
            {
                #region パラメータ解析1

                // -path names machines by tree path and so cannot be combined with a group name.
                if (OptionParamTable.ContainsKey(pathOption))
                {
                    ParameterCheckErrorString = string.Format(
                         this.culture,
                         Resource.CombinationError,
                         "GroupName",
                          pathOption
                    );
                    return false;
                }
                this.serverGroupPath = CommandParams[0];

                #endregion

                #region パラメータ解析2

                if (OptionParamTable.ContainsKey(hostOption))
                {
                    // Every value given to -host is taken; -host with no value leaves the list
                    // empty and is reported as an option error.
                    this.hostNameList.AddRange(this.OptionParamTable[hostOption]);
                    if (hostNameList.Count == 0)
                    {
                        ParameterCheckErrorString = string.Format(
                            this.culture,
                            Resource.OptionError,
                            hostOption
                         );
                        return false;
                    }
                }


                if (OptionParamTable.ContainsKey(indexOption))
                {
                    // isIndex is set before the values are checked, but any failure below returns
                    // false, so the flag only matters once parsing has succeeded.
                    isIndex = true;

                    string indexEndText = string.Empty;

                    foreach (string targetText in OptionParamTable[indexOption])
                    {
                        #region パラメータ解析＜連番指示情報（-index option）＞

                        // Each -index value has the form key=value, for example "start=001",
                        // "end=5" or "count=3". The split must give exactly two parts, so "start"
                        // or "start=1=2" fails.
                        string[] indextext = targetText.Split('=');
                        if (indextext.Length != 2)
                        {
                            ParameterCheckErrorString = string.Format(
                                this.culture,
                                Resource.InvalidValueError,
                                indexOption,
                                targetText
                            );
                            return false;
                        }


                        int workIndex;
                        // The value must parse as an int; "start=abc" fails here. A key given
                        // twice keeps its last value.
                        if (int.TryParse(indextext[1], out workIndex) == false)
                        {
                            ParameterCheckErrorString = string.Format(
                                this.culture,
                                Resource.InvalidValueError,
                                indexOption,
                                targetText
                            );
                            return false;
                        }

                        // Keys are compared after ToLower, so "START=1" is accepted.
                        if (indextext[0].ToLower() == "start")
                        {
                            //開始
                            this.indexStart = workIndex;
                            // ketaNumber is the length of the start text exactly as typed, leading
                            // zeros included: "start=001" gives indexStart 1 and ketaNumber 3.
                            // Invoke uses it later as the zero-padding width of generated host
                            // names.
                            this.ketaNumber = indextext[1].Length;
                        }
                        else if (indextext[0].ToLower() == "end")
                        {
                            //終了
                            this.indexEnd = workIndex;
                            // The raw end text is kept only so the start/end error below can show
                            // what was typed.
                            indexEndText = indextext[1];
                        }
                        else if (indextext[0].ToLower() == "count")
                        {
                            //数
                            this.indexCount = workIndex;
                        }
                        else
                        {
                            ParameterCheckErrorString = string.Format(
                                this.culture,
                                Resource.InvalidValueError,
                                indexOption,
                                targetText
                            );
                            return false;
                        }

                        #endregion 
                    }

                    #region パラメータ解析＜連番指示情報（-index option）＞

                    // Int32.MinValue is the "not given" sentinel for all four index fields, so
                    // this means no start key appeared.
                    if (this.indexStart == Int32.MinValue)
                    {
                        //startの指定がない
                        ParameterCheckErrorString = string.Format(
                            this.culture,
                            Resource.NotOmissible,
                            "index start");
                        return false;
                    }

                    // At least one of end or count must be given; the next check forbids giving
                    // both.
                    if (this.indexEnd == Int32.MinValue && this.indexCount == Int32.MinValue)
                    {
                        //終了が指定がない
                        //数の指定がない
                        ParameterCheckErrorString = string.Format(
                            this.culture,
                            Resource.SpecifiedError,
                            "index end",
                            "index count");
                        return false;
                    }

                    if (this.indexEnd > Int32.MinValue && this.indexCount > Int32.MinValue)
                    {
                        //終了と数の指定がダブル
                        ParameterCheckErrorString = string.Format(
                            this.culture,
                            Resource.CombinationError,
                            "index end",
                            "index count");
                        return false;
                    }

                    // Start may be 0 but not negative; "start=-1" is rejected here.
                    if (this.indexStart > Int32.MinValue && this.indexStart < 0)
                    {
                        //開始の不正
                        ParameterCheckErrorString = string.Format(
                            this.culture,
                            Resource.InvalidValueError,
                            indexOption,
                            string.Format(this.culture, "start={0}", this.indexStart)
                        );
                        return false;
                    }

                    // End may equal start, so start=3,end=3 selects one host, while start=3,end=2
                    // is rejected.
                    if (this.indexEnd > Int32.MinValue && this.indexStart > this.indexEnd)
                    {
                        //開始と終了の不正
                        ParameterCheckErrorString = string.Format(
                            this.culture,
                            Resource.IllegalValueError,
                            "index end",
                            indexEndText
                        );
                        return false;
                    }


                    // Count must be at least 1; "count=0" is rejected here.
                    if (this.indexCount > Int32.MinValue && this.indexCount < 1)
                    {
                        //数のの不正
                        ParameterCheckErrorString = string.Format(
                            this.culture,
                            Resource.InvalidValueError,
                            indexOption,
                            string.Format(this.culture, "count={0}", this.indexCount)
                        );
                        return false;
                    }

                    #endregion
                }

                if (OptionParamTable.ContainsKey(autoOption))
                {
                    // -auto is a bare flag; any value attached to it is a format error.
                    if (OptionParamTable[autoOption].Length > 0)
                    {
                        ParameterCheckErrorString = string.Format(
                            this.culture,
                            Resource.FormatError,
                            autoOption,
                            this.OptionParamTable[autoOption][0]
                        );
                        return false;
                    }
                    isAuto = true;
                }


                // With -index, -host supplies at most one name, which is used as the prefix for
                // generated names. A prefix that parses as an IP address is rejected.
                if (isIndex)
                {
                    if (hostNameList.Count > 1)
                    {
                        ParameterCheckErrorString = string.Format(
                            this.culture,
                            Resource.CombinationError,
                            "HostName(multiple)",
                            "Index");
                        return false;
                    }

                    if (hostNameList.Count == 1)
                    {
                        IPAddress addr;
                        if (IPAddress.TryParse(hostNameList[0], out addr))
                        {
                            ParameterCheckErrorString = string.Format(
                                this.culture,
                                Resource.CombinationError,
                                "HostName(IP address)",
                                "Index");
                            return false;
                        }
                    }
                }

                if (isAuto)
                {
                    // -auto deletes without naming hosts, so it excludes -host and -index. Without
                    // -auto, at least one of them is required.
                    if (hostNameList.Count > 0 || isIndex)
                    {
                        //autoオプションとhost/indexオプションの組み合わせ
                        ParameterCheckErrorString = string.Format(
                            this.culture,
                            Resource.CombinationError,
                            autoOption,
                            "-host and -index");
                        return false;
                    }
                }
                else if( hostNameList.Count == 0 && isIndex == false )
                {
                    //削除対象が未指定
                    ParameterCheckErrorString = string.Format(
                        this.culture,
                        Resource.NotOmissible,
                        "-host or -index or -auto");
                    return false;
                }

                #endregion

            }
            else
            {
                #region パラメータ解析3
                // No group name: the targets come from either -smartgroup or -path.
                if (OptionParamTable.ContainsKey(smartGroupOption))
                {
                    // -smartgroup needs at least one value; only the first is used.
                    if (OptionParamTable[smartGroupOption].Length <= 0)
                    {
                        //スマート稼動ツリーオプションパラメータの不正
                        ParameterCheckErrorString = string.Format(
                            System.Globalization.CultureInfo.CurrentCulture,
                            Resource.IllegalValueError,
                            "Parameter",
                            smartGroupOption
                        );
                        return false;
                    }

                    // Slashes are turned into backslashes. The prefix picks the branch:
                    // "operations:" fills the running path and "resource:" fills the not-running
                    // path. Any other prefix is rejected.
                    string data = OptionParamTable[smartGroupOption][0].Replace('/', '\\');
                    if (data.StartsWith("operations:"))
                    {
                        smartGroupPath_Running = data;
                    }
                    else if (data.StartsWith("resource:"))
                    {
                        smartGroupPath_NotRunning = data;
                    }
                    else
                    {
                        //スマート稼動ツリーオプションパラメータの不正
                        ParameterCheckErrorString = string.Format(
                            System.Globalization.CultureInfo.CurrentCulture,
                            Resource.IllegalValueError,
                            "Parameter",
                            smartGroupOption
                        );
                        return false;
                    }

                    // In smart group mode, -auto, -host, -index and -path are each rejected; only
                    // -i and -diskdelete may be added.
                    if (OptionParamTable.ContainsKey(autoOption))
                    {
                        //組み合わせエラー
                        ParameterCheckErrorString = string.Format(
                            System.Globalization.CultureInfo.CurrentCulture,
                            Resource.CombinationError,
                            smartGroupOption,
                            autoOption
                        );
                        return false;
                    }

                    if (OptionParamTable.ContainsKey(hostOption))
                    {
                        //組み合わせエラー
                        ParameterCheckErrorString = string.Format(
                            System.Globalization.CultureInfo.CurrentCulture,
                            Resource.CombinationError,
                            smartGroupOption,
                            hostOption
                        );
                        return false;
                    }

                    if (OptionParamTable.ContainsKey(indexOption))
                    {
                        //組み合わせエラー
                        ParameterCheckErrorString = string.Format(
                            System.Globalization.CultureInfo.CurrentCulture,
                            Resource.CombinationError,
                            smartGroupOption,
                            indexOption
                        );
                        return false;
                    }

                    if (OptionParamTable.ContainsKey(pathOption))
                    {
                        //組み合わせエラー
                        ParameterCheckErrorString = string.Format(
                            System.Globalization.CultureInfo.CurrentCulture,
                            Resource.CombinationError,
                            smartGroupOption,
                            pathOption
                        );
                        return false;
                    }
                }
                else
                {
                    // パラメーターチェック
                    if (OptionParamTable.ContainsKey(pathOption) == false)
                    {
                        // With neither a group name nor -smartgroup, -path is required.
                        ParameterCheckErrorString = string.Format(
                            this.culture,
                            Resource.NotOmissible,
                            pathOption
                        );
                        return false;
                    }
                    else
                    {
                        // In path mode, every option other than -path, -diskdelete and -i is
                        // rejected as a combination with -path.
                        foreach (string key in OptionParamTable.Keys)
                        {
                            if (key != pathOption
                                && key != diskOption
                                && key != confirmOption)
                            {
                                //組合せは指定できません。{0}:指定パラメータ {1}:組み合わせ エラー
                                ParameterCheckErrorString = string.Format(
                                this.culture,
                                Resource.CombinationError,
                                key,
                                pathOption
                            );
                                return false;
                            }
                        }
                        // Every -path value is kept, and each is searched separately in Invoke.
                        pathList.AddRange(OptionParamTable[pathOption]);
                    }
                }
                #endregion
            }
            #region パラメータ解析4

            // The -i and -diskdelete checks run in every mode. Both are bare flags, so any
            // attached value is a format error.
            if (OptionParamTable.ContainsKey(confirmOption))
            {
                if (OptionParamTable[confirmOption].Length > 0)
                {
                    //形式エラー
                    ParameterCheckErrorString = string.Format(
                        this.culture,
                        Resource.FormatError,
                        confirmOption,
                        this.OptionParamTable[confirmOption][0]
                    );
                    return false;
                }
                confirm = true;
            }

            if (OptionParamTable.ContainsKey(diskOption))
            {
                if (OptionParamTable[diskOption].Length > 0)
                {
                    //形式エラー
                    ParameterCheckErrorString = string.Format(
                        this.culture,
                        Resource.FormatError,
                        diskOption,
                        this.OptionParamTable[diskOption][0]
                    );
                    return false;
                }
                isDiskdelete = true;
            }

            #endregion

            // All fields and flags now hold a consistent selection for Invoke.
            return true;
        }

        /// <summary>
        /// VM削除コマンドを実行します。
        /// </summary>
        /// <returns>戻り値が格納されます。</returns>
        protected override string Invoke()
        {
            // Stays null on branches that end without a job for the caller to wait on.
            string jobId = null;
            // The branches are tried in this order: group name, running smart path, not-running
            // smart path, then the path list. ParseParams leaves only one of these filled.
            if (this.serverGroupPath != string.Empty)
            {
                // グループの存在確認
                ServerGroup group = Utility.GetGroupFromPath(this.serverGroupPath.Replace('/', '\\'));
                // Slashes in the group path are turned into backslashes before lookup; an unknown
                // group stops the command.
                if (group == null)
                {
                    // グループが存在しない場合、対象が見つかりませんエラー。
                    throw new SscCliArgumentException(
                        string.Format(this.culture, Resource.NotFound, "GroupName", this.serverGroupPath));
                }

                // カテゴリの場合
                if (group.Type == ZenvoNor.ServerGroupType.Category)
                {
                    // A category group only accepts -auto. Host names or an index range are
                    // rejected here, after the group has been found.
                    if (this.hostNameList.Count > 0 || isIndex)
                    {
                        //組合せは指定できません。{0}:指定パラメータ {1}:組み合わせ
                        throw new SscCliArgumentException(
                            string.Format(
                                this.culture,
                                Resource.CombinationError,
                                "Group Type(Category)",
                                "HostName")
                        );
                    }
                }

                // グループがVMか確認
                if (!IsVmType(group))
                {
                    // グループがVM でない場合、形式エラー。
                    throw new SscCliArgumentException(
                        string.Format(this.culture, Resource.TypeError, "GroupName", this.serverGroupPath));
                }

                //HWファームからの連番指定の補正処理
                if (isIndex)
                {
                    // With no prefix, start=0 combined with end=0 or count=1 is rejected. Trace:
                    // start=0,end=0 gives a target end of 0, and GetHostIdentifierList(group)
                    // turns start into 1. Its loop then runs no times and its count check expects
                    // 0, so an empty list would reach the delete call.
                    if (hostNameList.Count == 0 && indexStart == 0)
                    {
                        if (indexEnd == 0 || indexCount == 1)
                        {
                            //index=startが不正
                            throw new SscCliArgumentException(
                                string.Format(
                                    this.culture,
                                    Resource.InvalidValueError,
                                    indexOption,
                                    string.Format(this.culture, "start={0}", indexStart)
                                )
                            );
                        }
                    }

                    // With one host prefix, the range becomes concrete names. For "-host web
                    // -index start=01 count=3", ketaNumber is 2 and end is 1+3-1=3. The inner
                    // Format builds the pattern "{0:00}", so the names are web01, web02 and web03.
                    if (hostNameList.Count == 1)
                    {
                        string head = hostNameList[0];
                        int end = indexEnd;
                        if (indexCount > 0)
                        {
                            // When count is given, end was never set (it is still the sentinel),
                            // so it is derived from start and count.
                            end = indexStart + indexCount - 1;
                        }
                        // The prefix is removed from the list, and the generated names replace it.
                        hostNameList.Clear();

                        for (int i = indexStart; i <= end; i++)
                        {
                            this.hostNameList.Add(string.Format(CultureInfo.CurrentCulture, head + string.Format(CultureInfo.CurrentCulture, "{{0:{0}}}", new string('0', ketaNumber)), i));
                        }

                        foreach (string hostname in hostNameList)
                        {
                            Logger.DebugLogging("hostname=" + hostname);
                        }
                    }
                }

                List<Guid> identifierList = null;
                // Only an index range without a prefix selects hosts by position in the group's
                // host list. Every other case, -auto included, resolves by name; an empty name
                // list yields an empty ID list.
                if (this.hostNameList.Count == 0 && isIndex)
                {
                    //HWファームから指定の场合
                    identifierList = GetHostIdentifierList(group);
                }
                else
                {
                    //それ以外の场合
                    identifierList = GetHostIdentifierList(group, hostNameList);
                }

                // Confirmation lists the names gathered during resolution. Declining returns null
                // before any delete call, so nothing is deleted.
                if (this.confirm && !CheckDelete(this.machineNameList.Values))
                {
                    return null;
                }

                // A non-empty list deletes only those host definitions.
                if (identifierList.Count > 0)
                {
                    jobId = Context.Instance.Proxy.DeleteRunningVirtualMachines(group.Identifier, identifierList.ToArray(), this.isDiskdelete);
                }
                else
                {
                    // An empty list is passed as null rather than as an empty array. This is the
                    // call reached by -auto and by category groups, whose name lookup always comes
                    // back empty.
                    jobId = Context.Instance.Proxy.DeleteRunningVirtualMachines(group.Identifier, null, this.isDiskdelete);
                }
            }
            else if (smartGroupPath_Running.Length > 0)
            {
                //1.スマートグループパスに該当するホスト
                List<Guid> machineId_Running = new List<Guid>(Context.Instance.Proxy.EnumerateHostIdBySmartGroupPath("", smartGroupPath_Running));

                //2.スマートグループパスに紐づくグループ
                List<Guid> operationGroupIdList = new List<Guid>(Context.Instance.Proxy.GetTargetGroup(smartGroupPath_Running));

                //3.グループごとの削除対象ホスト
                Dictionary<Guid, List<Guid>> groupHostDict = new Dictionary<Guid, List<Guid>>();

                foreach (Guid operationGroupId in operationGroupIdList)
                {

                    // The ContainsKey guard keeps a group ID returned twice from being queried and
                    // added twice.
                    if (!groupHostDict.ContainsKey(operationGroupId))
                    {
                        ServerGroup opGroup = Context.Instance.Proxy.QueryGroup(operationGroupId);
                        List<Guid> hostIdList = this.GetHostIdentifierList(opGroup, machineId_Running);
                        if (hostIdList.Count > 0)
                        {
                            groupHostDict.Add(operationGroupId, hostIdList);
                        }
                    }
                }

                // When no group has a matching host, the command ends quietly without confirmation
                // or deletion.
                if (groupHostDict.Count == 0)
                {
                    //削除対象なし
                    return null;
                }

                // One confirmation covers the machines of all groups.
                if (this.confirm && !CheckDelete(this.machineNameList.Values))
                {
                    return null;
                }

                // One delete job is started per group, and each is waited on here with WaitJob
                // before the next one starts, so the groups are processed one after another.
                foreach (var item in groupHostDict)
                {
                    jobId = null;

                    jobId = Context.Instance.Proxy.DeleteRunningVirtualMachines(item.Key, item.Value.ToArray(), this.isDiskdelete);

                    if (jobId != null)
                    {
                        WaitJob(jobId);
                    }
                }

                //ジョブは個別に待機済み
                jobId = null;
            }
            else if (smartGroupPath_NotRunning.Length > 0)
            {
                //スマートグループパスに該当するマシンがターゲット
                List<Guid> machineId_delete = new List<Guid>();

                // Machine IDs under the resource path; unlike the operations branch, these are
                // machine IDs and are deleted directly.
                List<Guid> machineId_NotRunning = new List<Guid>(Context.Instance.Proxy.EnumerateMachineIdBySmartGroupPath("", smartGroupPath_NotRunning));

                List<MachineDetail> machineDetailList = new List<MachineDetail>(Context.Instance.Proxy.EnumerateMachineDetailByMachineIds(machineId_NotRunning.ToArray()));
                foreach (MachineDetail detail in machineDetailList)
                {
                    // Every machine must be a virtual machine and must not be running. A single
                    // violation throws and stops the whole command before anything is deleted.
                    if ((detail.Machine.Type & MachineType.VirtualMachine) != MachineType.VirtualMachine)
                    {
                        //管理対象外のマシンが含まれています。
                        throw new SscCliArgumentException(string.Format(this.culture, Resource.TypeError, detail.Machine.Name, "MachineType"));
                    }

                    if (detail.Machine.RunningStatus == RunningStatus.On)
                    {
                        throw new SscCliArgumentException(string.Format(this.culture, Resource.ExecuteExceptionRunning, detail.Machine.Name));
                    }

                    machineId_delete.Add(detail.Machine.Identifier);
                    if (!this.machineNameList.ContainsKey(detail.Machine.Identifier))
                    {
                        machineNameList.Add(detail.Machine.Identifier, detail.Machine.Name);
                    }
                }

                // With no machines under the path, jobId stays null and no confirmation is shown.
                if (machineId_delete.Count > 0)
                {
                    if (this.confirm && !CheckDelete(this.machineNameList.Values))
                    {
                        return null;
                    }
                    jobId = Context.Instance.Proxy.DeleteVirtualMachine(machineId_delete.ToArray(), this.isDiskdelete);
                }
            }
            else
            {
                //VMのパスで指定されているので、
                //    該当する仮装マシンを集める処理を実行します。
                List<string> runningErrorList = new List<string>();
                List<Guid> deleteIdList = new List<Guid>();

                foreach (string path in pathList)
                {
                    // Each path is looked up in the virtual view; a path that finds nothing
                    // returns null and is skipped without an error.
                    Guid[] ids = Utility.SearchTreeNodeIds(ViewType.VirtualView, path, true);

                    // 物理検索
                    if (ids != null)
                    {
                        Dictionary<Guid, ZenvoNor.Model.Machine> machineList = new Dictionary<Guid, ZenvoNor.Model.Machine>();
                        foreach (MachineDetail detail in Context.Instance.Proxy.EnumerateMachineDetailByMachineIds(ids))
                        {
                            // A VM server node stands for all the machines it hosts. The continue
                            // keeps the server itself out of the candidate list.
                            if ((detail.Machine.Type & MachineType.VMServer) == MachineType.VMServer)
                            {
                                foreach (ZenvoNor.Model.Machine workMachine in Context.Instance.Proxy.EnumerateMachineByVMServerMachineId(detail.Machine.Identifier))
                                {
                                    // The dictionary removes machines reached both directly and
                                    // through their server within the same path.
                                    if (!machineList.ContainsKey(workMachine.Identifier))
                                    {
                                        machineList.Add(workMachine.Identifier, workMachine);
                                    }
                                }
                                continue;
                            }

                            if (!machineList.ContainsKey(detail.Machine.Identifier))
                            {
                                machineList.Add(detail.Machine.Identifier, detail.Machine);
                            }
                        }

                        foreach (ZenvoNor.Model.Machine workMachine2 in machineList.Values)
                        {
                            // A machine already chosen through an earlier path is skipped.
                            if (deleteIdList.Contains(workMachine2.Identifier))
                            {
                                continue;
                            }

                            // Any machine that is not a virtual machine throws and stops the whole
                            // command, even if other paths were fine.
                            if ((workMachine2.Type & MachineType.VirtualMachine) != MachineType.VirtualMachine)
                            {
                                //管理対象外のマシンが含まれています。
                                throw new SscCliArgumentException(string.Format(this.culture, Resource.TypeError, workMachine2.Name, "MachineType"));
                            }

                            // Running machines are not deleted and do not stop the command; they
                            // are collected and reported below, while the stopped ones go on.
                            if (workMachine2.RunningStatus == RunningStatus.On)
                            {
                                runningErrorList.Add(workMachine2.Name);
                            }
                            else
                            {
                                deleteIdList.Add(workMachine2.Identifier);
                                if (!machineNameList.ContainsKey(workMachine2.Identifier))
                                {
                                    machineNameList.Add(workMachine2.Identifier, workMachine2.Name);
                                }
                            }
                        }
                    }
                }

                // Each running machine is written to the debug log and the console, followed by a
                // blank line.
                if (runningErrorList.Count > 0)
                {
                    foreach (string item in runningErrorList)
                    {
                        Logger.DebugLogging(string.Format(this.culture, Resource.ExecuteExceptionNotAction, item));
                        Logger.ConsoleWriteLine(string.Format(this.culture, Resource.ExecuteExceptionNotAction, item), null);
                    }

                    Console.WriteLine();
                }

                // When nothing is left to delete the run reports no success, the running machines
                // as failures, and returns without a job.
                if (deleteIdList.Count < 1)
                {
                    Logger.DebugLogging(string.Format(this.culture, Resource.ExecuteWarning));
                    Logger.ConsoleWriteLine(string.Format(this.culture, Resource.ExecuteWarning), null);
                    Logger.ConsoleWriteLine(string.Format(this.culture, Resource.SuccessEnd + " : {0}", deleteIdList.Count), null);
                    Logger.ConsoleWriteLine(string.Format(this.culture, Resource.FailureEnd + " : {0}", runningErrorList.Count), null);
                    return null;
                }

                // Confirmation shows every name in machineNameList, which in this branch holds
                // only the stopped machines chosen for deletion.
                if (this.confirm && !CheckDelete(this.machineNameList.Values))
                {
                    return null;
                }

                // A single job deletes every chosen machine from all the paths.
                jobId = Context.Instance.Proxy.DeleteVirtualMachine(deleteIdList.ToArray(), this.isDiskdelete);
            }

            // The caller waits on this job ID; null means the branch has already finished or had
            // nothing to delete.
            return jobId;
        }

        /// <summary>
        /// 指定グループがVM種別か確認します。
        /// </summary>
        /// <param name="group">対象グループ情報</param>
        /// <returns>true:VM種別,false:VM種別以外</returns>
        private bool IsVmType(ServerGroup group)
        {
            // A null group counts as not VM.
            if (group == null)
            {
                return false;
            }

            bool result = false;
            switch (group.Type)
            {
                // A category is VM if any subgroup, searched recursively, is VM; the search stops
                // at the first match. A category with no subgroups is not VM.
                case ServerGroupType.Category:
                     foreach (ServerGroup subGroup in Context.Instance.Proxy.EnumerateSubgroup(group.Identifier))
                    {
                        result = IsVmType(subGroup);
                        if (result)
                        {
                            break;
                        }
                    }
                    break;
                // For a general group, only the first subgroup is examined, because both branches
                // break. The result is true only when that first subgroup is of VM type, and false
                // when there are no subgroups.
                case ServerGroupType.General:
                    foreach (ServerGroup subGroup in Context.Instance.Proxy.EnumerateSubgroup(group.Identifier))
                    {
                        if (subGroup.Type != ServerGroupType.VM)
                        {
                            break;
                        }
                        else
                        {
                            result = true;
                            break;
                        }
                    }
                    break;

                // Any group type not handled above returns false.
                case ServerGroupType.VM:
                    result = true;
                    break;
            }

            return result;
        }

        /// <summary>
        /// 指定グループから、ホスト情報のIDリストを取得します。
        /// </summary>
        /// <param name="group">指定グループ情報</param>
        /// <param name="hostNameList">ホスト名</param>
        /// <returns>ホスト情報のIDリスト</returns>
        private List<Guid> GetHostIdentifierList(ServerGroup group, List<string> hostNameList)
        {
            Logger.StartMessage();
            // An empty or null name list, a null group or a category returns an empty list. Invoke
            // depends on this to send null IDs for -auto.
            if (hostNameList == null || hostNameList.Count == 0 || group == null || group.Type == ServerGroupType.Category)
            {
                return new List<Guid>();
            }
            
            ServerGroup parentGroup = group;

            // Host configurations belong to the general group. Any other group type is replaced by
            // its parent before they are enumerated.
            if (group.Type != ServerGroupType.General)
            {
                parentGroup = Context.Instance.Proxy.GetParentGroup(group.Identifier);
            }

            HostConfigInfo[] hostConfigInfos = Context.Instance.Proxy.EnumerateHostConfigInfoByGroupId(parentGroup.Identifier);
            List<Guid> identifierList= new List<Guid>();

            foreach(string hostName in hostNameList)
            {
                ZenvoNor.Model.Machine machine = null;
                Guid hostdefinitionId = Guid.Empty;

                bool isIPAddress;

                IPAddress ipA;
                // An IP-form name is matched against each configuration's IP address text. Any
                // other name is matched against the configuration name, ignoring case.
                isIPAddress=IPAddress.TryParse(hostName, out ipA);
                bool errCheck = false;
                foreach (HostConfigInfo info in hostConfigInfos)
                {
                    // Only hosts with at least one resource entry can match, so naming a host that
                    // has no resources ends in the error below.
                    if (info.ResourceInfo != null && info.ResourceInfo.Count != 0)
                    {
                        Logger.DebugLogging(string.Format("Enumerate Host Name is {0}", info.Name));
                        Logger.DebugLogging(string.Format("Target Host Name is {0}", hostName));
                        Logger.DebugLogging(string.Format("isIPAddress = {0}", isIPAddress));
                        if (isIPAddress)
                        {
                            if (info.IpAddress != null
                                && string.Equals(info.IpAddress.ToString(), ipA.ToString(), StringComparison.OrdinalIgnoreCase))
                            {
                                errCheck = true;
                            }
                        }
                        else if (info.Name.Equals(hostName, StringComparison.OrdinalIgnoreCase))
                        {
                            errCheck = true;
                        }

                        // The first matching configuration wins. Its definition ID is kept, and
                        // its resource entries (machine ID and name) are added to machineNameList
                        // for confirmation.
                        if (errCheck)
                        {
                            machine = Context.Instance.Proxy.GetMachineByServerDefinitionId(info.Identifier);
                            hostdefinitionId = info.Identifier;
                            foreach (KeyValuePair<Guid, string> keyValue in info.ResourceInfo)
                            {
                                if (!machineNameList.ContainsKey(keyValue.Key))
                                {
                                    machineNameList.Add(keyValue.Key, keyValue.Value);
                                }
                            }
                            break;
                        }
                    }
                }
                // A name counts only if it matched and a machine exists for that definition. The
                // list holds host definition IDs, not machine IDs. Any unmatched name throws and
                // aborts the whole lookup.
                if (errCheck && machine != null)
                {
                    identifierList.Add(hostdefinitionId);
                }
                else
                {
                    //存在しないホスト名の指定
                    throw new SscCliArgumentException(
                                string.Format(
                                    this.culture,
                                    Resource.InvalidValueError,
                                    hostOption,
                                    hostName
                         )
                    );
                }

            }
           
            Logger.CompleteMessage();

            return identifierList;
        }


        /// <summary>
        /// HWファームからの連番指定で、ホスト情報のIDリストを取得します。
        /// </summary>
        /// <param name="group">指定グループ情報</param>
        /// <returns>ホスト情報のIDリスト</returns>
        private List<Guid> GetHostIdentifierList(ServerGroup group)
        {
            ServerGroup parentGroup = group;

            // A VM group's host configurations are read from its parent group; any other group is
            // used as is.
            if (group.Type == ServerGroupType.VM)
            {
                parentGroup = Context.Instance.Proxy.GetParentGroup(group.Identifier);
            }

            // With no parent group, the result is empty.
            if (null == parentGroup)
            {
                return new List<Guid>();
            }

            HostConfigInfo[] hostConfigInfos = Context.Instance.Proxy.EnumerateHostConfigInfoByGroupId(parentGroup.Identifier);
            List<Guid> identifierList = new List<Guid>();

            //
            // 連番指定の範囲で
            //  リソースが割り当てられているホストを
            // 対象リストに含める
            //
            int targetEndCount = this.indexEnd;
            // Count takes precedence: start=2,count=3 gives a target end of 4.
            if (this.indexCount > 0)
            {
                targetEndCount = this.indexStart + this.indexCount - 1;
            }

            try
            {
                // The range is 1-based over the enumerated host list, and start 0 is treated as 1.
                // This assignment changes the indexStart field itself, which the count checks
                // below then use. For start=2,end=4, i runs 1, 2, 3, covering the second to fourth
                // hosts.
                this.indexStart = this.indexStart == 0 ? 1 : this.indexStart;
                for (int i = this.indexStart - 1; i < targetEndCount; i++)
                {
                    // Only hosts with resources are taken, and their machines are added to
                    // machineNameList for confirmation.
                    if (hostConfigInfos[i].ResourceInfo != null && hostConfigInfos[i].ResourceInfo.Count != 0)
                    {
                        identifierList.Add(hostConfigInfos[i].Identifier);

                        foreach (KeyValuePair<Guid, string> info in hostConfigInfos[i].ResourceInfo)
                        {
                            if (!machineNameList.ContainsKey(info.Key))
                            {
                                machineNameList.Add(info.Key, info.Value);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A range past the end of the host array, or any other exception in the loop,
                // becomes the same error. That error reports the requested count.
                Logger.DebugLogging(ex.Message);
                throw new SscCliArgumentException(string.Format(this.culture, Resource.SpecifiedCountCannotUseErrorForDelete, targetEndCount - this.indexStart + 1));
            }
            // Every position must have yielded a host. For start=2,end=4 the expected count is 3;
            // if the third host has no resources, only 2 are found and the command fails.
            if (identifierList.Count != targetEndCount - this.indexStart  + 1)
            {
                throw new SscCliArgumentException(string.Format(this.culture, Resource.SpecifiedCountCannotUseErrorForDelete, targetEndCount - this.indexStart + 1));
            }

            return identifierList;
        }

        /// <summary>
        /// 指定グループから、ホスト情報のIDリストを取得します。
        /// </summary>
        /// <param name="group">指定グループ情報</param>
        /// <param name="filterHostIds">対象ホストのIDリスト</param>
        /// <returns>ホスト情報のIDリスト</returns>
        private List<Guid> GetHostIdentifierList(ServerGroup group, List<Guid> filterHostIds)
        {
            List<Guid> identifierList = new List<Guid>();

            // Only general groups contribute; other group types return an empty list.
            if (group != null && group.Type == ServerGroupType.General)
            {
                List<HostConfigInfo> hostConfigInfoList = new List<HostConfigInfo>(Context.Instance.Proxy.EnumerateHostConfigInfoByGroupId(group.Identifier));

                foreach (HostConfigInfo hostInfo in hostConfigInfoList)
                {
                    // A host is kept only if it has resources and its ID is among the smart path's
                    // host IDs. The list holds host configuration IDs.
                    if (hostInfo.ResourceInfo != null && hostInfo.ResourceInfo.Count > 0
                        && filterHostIds.Contains(hostInfo.Identifier))
                    {
                        identifierList.Add(hostInfo.Identifier);

                        foreach (KeyValuePair<Guid, string> info in hostInfo.ResourceInfo)
                        {
                            if (!machineNameList.ContainsKey(info.Key))
                            {
                                machineNameList.Add(info.Key, info.Value);
                            }
                        }
                    }
                }
            }
            return identifierList;
        }


        // The parameter shadows the field of the same name; Invoke always passes that field's
        // values.
        private bool CheckDelete(IEnumerable<string> machineNameList)
        {
            if (machineNameList != null)
            {
                // Each target machine is printed on its own line before the question.
                foreach (string kVMName in machineNameList)
                {
                    string writeMessage = string.Format(this.culture, Resource.TargetMachine, kVMName);
                    Console.WriteLine(writeMessage);

                }
            }

            //確認
            Console.WriteLine(Resource.Confirmation);
            // Only "y", in either case, continues; any other answer, "yes" included, aborts with
            // the Break message.
            string inp = Console.ReadLine();
            //Nが入力された場合
            if (!inp.Equals("y", StringComparison.CurrentCultureIgnoreCase))
            {
                //【「N」が入力されたら処理中止】
                Console.WriteLine(Resource.Break);
                return false;
            }

            Console.WriteLine(Resource.Continue);
            return true;

        }

    }
}
