/*
 * Wraps one HostNetworkInfo taken from the vSphere API and answers questions about it: which
 * physical NICs are free or in use and by which virtual switch, which VMkernel port and device
 * belong together, and which switch or port group name can be created next. The constructor takes
 * the name, port-key and sorted device lists, plus a device-to-switch map, once from the info. The
 * recommendation methods then add each name they return to those lists. GetFreePhysicalNics,
 * ExistsVMkernel and the vnic lookups read netInfo again on every call. Instances are not
 * synchronized, so share one only where calls do not overlap.
 */
using System;
using System.Collections.Generic;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// vSphere APIのHostNetworkInfoクラスを使用するためのクラス
    /// </summary>
    internal class HostNetworkInfoManager
    {
        /// <summary>
        /// 仮想スイッチのプレフィックス
        /// </summary>
        private const string SWITCH_PREFIX = "vSwitch";

        /// <summary>
        /// IP Storage Port Group(VMKernel)の規定名
        /// </summary>
        private const string VMKERNEL_PREFIX = "VMkernel";

        /// <summary>
        /// Service Console Port Group の規定名
        /// </summary>
        private const string SERVICE_CONSOLE_PREFIX = "Service Console";

        /// <summary>
        /// VM Port Group の規定名
        /// </summary>
        private const string VM_PORTGROUP_PREFIX = "Virtual Machine Network";

        /// <summary>
        /// dvSwitchを考慮した仮想スイッチの最大値
        /// </summary>
        private const int MAX_SWITCH = 999;

        /// <summary>
        /// このクラスのインスタンスを生成する際に渡されたHostNetworkInfo
        /// </summary>
        private HostNetworkInfo netInfo = null;

        /// <summary>
        /// HostVirtualSwitch[].nameの一覧
        /// </summary>
        private List<string> swNames = null;

        /// <summary>
        /// HostPortGroup[].spec.nameの一覧
        /// </summary>
        private List<string> pGroupNames = null;

        /// <summary>
        /// HostPortGroup[].port.keyの一覧
        /// </summary>
        private List<string> vmKernelNames = null;

        /// <summary>
        /// PhysicalNic[].deviceの一覧
        /// </summary>
        private List<string> deviceNames = null;

        /// <summary>
        /// 使用中の"PhysicalNic device名"をキーとして、
        /// 個々の要素にそのnic deviceを使用しているHostVirtualSwitchインスタンスを値として
        /// 格納したディクショナリ。
        /// </summary>
        private Dictionary<string, HostVirtualSwitch> deviceSwitchMap = null;

        /// <summary>
        /// typeがhostであるHostPortGroup[].port.keyの一覧を返却します。
        /// </summary>
        internal string[] VMkernelNames
        {
            get
            {
                // ToArray builds a new array on each call, so callers cannot change the internal
                // list through it.
                return vmKernelNames.ToArray();
            }
        }

        /// <summary>
        /// HostNetworkInfoManager.cs クラスのコンストラクタ。
        /// 引数にnullが渡された場合はException。
        /// </summary>
        /// <param name="info">HostNetworkInfo</param>
        internal HostNetworkInfoManager(HostNetworkInfo info)
        {
            // Rejecting null here lets every other method use netInfo without a check.
            // deviceSwitchMap must be built after deviceNames, because GetDeviceSwitchMap takes
            // its keys from that list.
            if (info == null)
            {
                throw new OperationException(Resource.VimApiUnexpectedNullError);
            }

            // 本体のHostNetworkInfo
            this.netInfo = info;

            // HostVirtualSwitch.nameの一覧を取得
            this.swNames = GetVirtualSwithcNames(this.netInfo.vswitch);

            // HostPortGroup[].spec.nameの一覧
            this.pGroupNames = GetPortGroupName(this.netInfo.portgroup);

            // VMkernel port group
            this.vmKernelNames = GetVMkernelName(this.netInfo.portgroup);

            // nic deviceの一覧を名前でソートして取得
            this.deviceNames = GetSortedPhysicalNic(this.netInfo.pnic);

            // HostVirtualSwitch別に使用中のPhysicalNic deviceを対応付ける
            this.deviceSwitchMap = GetDeviceSwitchMap(this.netInfo.vswitch);
        }

        /// <summary>
        /// 取得したHostVirtualNic[].portをキーにするデバイス名を返却する。
        /// </summary>
        /// <param name="portKey">取得したHostVirtualNic[].port</param>
        /// <returns>取得したHostVirtualNic[].portをキーにするデバイス名</returns>
        internal string GetExistVMkernelDeviceName(string portKey)
        {
            if (string.IsNullOrEmpty(portKey)) //対象の文字列がnullでもしくは空の場合
            {
                return null;
            }
            //HostVirtualNic[]情報がない場合
            if (this.netInfo.vnic == null)
            {
                return null;
            }

            // Returns the device of the first vnic, in vnic order, whose port equals the key. It
            // returns null when none matches.
            foreach (HostVirtualNic vnic in this.netInfo.vnic)
            {
                if (vnic.port == portKey)
                {
                    return vnic.device;
                }
            }
            return null;
        }

        /// <summary>
        /// 取得したHostVirtualNic[].portをキーにするデバイス名を返却する。
        /// </summary>
        /// <param name="portKeys">取得したHostVirtualNic[].port</param>
        /// <returns>取得したHostVirtualNic[].portをキーにするデバイス名</returns>
        internal string GetExistVMkernelDeviceName(string[] portKeys)
        {
            if (portKeys == null || portKeys.Length == 0) //対象の文字列がnullでもしくは空の場合
            {
                return null;
            }
            //HostVirtualNic[]情報がない場合
            if (this.netInfo.vnic == null)
            {
                return null;
            }

            foreach (HostVirtualNic vnic in this.netInfo.vnic)
            {
                // The vnic order decides the result, not the key order. For keys {"a","b"}, a vnic
                // on "b" that comes first wins over a later vnic on "a". The MAC prefix check
                // against InitializeVMServer.OuiList also passes over vnics that have no spec or
                // an empty MAC.
                if (System.Array.Exists(portKeys, target => vnic.port == target) //port keyが一致し、
                && vnic.spec != null && !string.IsNullOrEmpty(vnic.spec.mac) //macアドレスが空でなく、
                && System.Array.Exists(InitializeVMServer.OuiList, oui => vnic.spec.mac.StartsWith(oui))) //空でない先頭部分がOUI一覧のいずれか一つに一致する場合
                {
                    return vnic.device;
                }
            }
            return null;
        }

        /// <summary>
        /// HostNetworkInfoに含まれるPhysicalNic[]から
        /// HostVirtualSwitch[].spec.bridge.nicDeviceを元に、仮想スイッチで未使用のデバイス名一覧を返却します。
        /// </summary>
        /// <returns>未使用のデバイス名一覧</returns>
        internal string[] GetFreePhysicalNics()
        {
            // The used list is rebuilt from netInfo.vswitch on each call and covers both bond and
            // simple bridges.
            List<string> usedNics = GetUsedPhysicalNic(this.netInfo.vswitch);

            if (this.netInfo.pnic == null)
            {
                return new string[] { };
            }

            List<string> result = new List<string>();
            foreach (PhysicalNic nic in this.netInfo.pnic)
            {
                if (nic == null) //ループ内でnull帰ってきたらcontinueで極力次にいく
                {
                    continue;
                }
                // Example: pnics vmnic0, vmnic1, vmnic2 with one bond bridge on {vmnic0, vmnic2}
                // give {"vmnic1"}. The result keeps the pnic order, not the sorted order.
                if (!usedNics.Contains(nic.device))
                {
                    result.Add(nic.device);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// ソート済みの物理NIC名一覧からindexで指定された名前を取得する
        /// </summary>
        /// <param name="index">ソート済み物理NIC名一覧のindex</param>
        /// <returns>ソート済み物理NIC名一覧から切り出した文字列</returns>
        internal string GetPhysicalNic(int index)
        {
            // The index refers to the list sorted in GetSortedPhysicalNic. For devices {vmnic2,
            // vmnic10, vmnic0}, index 1 gives "vmnic10", because string sorting places "vmnic10"
            // before "vmnic2". An index out of range returns null.
            if (index < 0 || index >= this.deviceNames.Count)
            {
                return null;
            }
            return this.deviceNames[index];
        }

        /// <summary>
        /// 指定の物理NICが使用中であるかを判定します。
        /// </summary>
        /// <param name="deviceName">物理NIC名</param>
        /// <returns></returns>
        internal bool IsPhysicalNicInUse(string deviceName)
        {
            if (null == deviceName)
            {
                throw new OperationInternalException("deviceName is null.");
            }

            string[] freeNics = GetFreePhysicalNics();

            // This is true for any name missing from the free list, which includes a name that no
            // physical NIC on the host has.
            return Array.Exists(freeNics, deviceName.Equals) == false;
        }

        /// <summary>
        /// ポートグループ名が使用中であるかを判定します
        /// </summary>
        /// <param name="pgName"></param>
        /// <returns></returns>
        internal bool IsPortGroupNameInUse(string pgName)
        {
            // pGroupNames grows with every name that CreatePortGroupName hands out, so names
            // recommended earlier also count as in use here.
            return pGroupNames.Contains(pgName);
        }

        /// <summary>
        /// 推奨する新規作成の仮想スイッチ名を返却します。
        /// HostNetworkInfo[].vswitch[].nameに"vSwitch"で始まる値が格納されていた場合は最も若い値が使用された"vSwitch<n>"の+nを返却します。
        /// 存在しない場合は"vSwitch0"を返却します。
        /// </summary>
        /// <returns>推奨する新規作成の仮想スイッチ名</returns>
        internal string GetRecommendSwitchName()
        {
            //nameが登録されていない場合("null"ではない)
            //"vSwitch0"を返送
            if (swNames.Count <= 0)
            {
                return SWITCH_PREFIX + "0";
            }
            //swNames.Count > 0 の場合
            for (int i = 0; i <= MAX_SWITCH; i++)
            {
                // The first unused name from vSwitch0 upward wins. For {"vSwitch0","vSwitch2"} the
                // result is "vSwitch1".
                string newSwitchName = SWITCH_PREFIX + i.ToString();
                if (!swNames.Contains(newSwitchName))
                {
                    // The name is recorded so that the next call on this instance moves on to a
                    // different number.
                    swNames.Add(newSwitchName);
                    return newSwitchName;
                }
            }
            // Reached only when all 1000 names from vSwitch0 to vSwitch999 are taken.
            throw new OperationException(Resource.VimApiTooManySwitches);
        }

        /// <summary>
        /// 推奨する新規作成のネットワークアダプタ名を返却します。
        /// HostNetworkInfo[].portgroup[].spec.nameに"VMkernel"が存在する場合は、2以上で始まる数値のサフィックス文字列を
        /// 付加した名前のうち未使用で最も若い値"VMkernel n"を返却します。
        /// 存在しない場合は"VMkernel"を返却します。
        /// </summary>
        /// <returns>推奨する新規作成のポートグループ名</returns>
        internal string GetRecommendVMkernelName()
        {
            return CreatePortGroupName(VMKERNEL_PREFIX);
        }

        /// <summary>
        /// 指定された物理NIC名に紐付き仮想スイッチ名を返却します。
        /// </summary>
        /// <param name="pnic">仮想スイッチを探したい物理NIC名</param>
        /// <returns>物理NIC名に紐付く仮想スイッチ名</returns>
        internal string GetSwitchNameByPhysicalNic(string pnic)
        {
            // ContainsKey is checked first so the indexer cannot throw KeyNotFoundException. A
            // null value means the NIC exists on the host but no switch uses it; both cases return
            // null.
            if (this.deviceSwitchMap.ContainsKey(pnic) == false || this.deviceSwitchMap[pnic] == null)
            {
                //該当なし
                return null;
            }
            //該当あり
            return this.deviceSwitchMap[pnic].name;
        }

        /// <summary>
        /// 指定のスイッチにtypeがhostであるポートを持つPortGroup(VMkernel)が存在するか判定する。
        /// </summary>
        /// <param name="switchName">VMkernel対象のスイッチ名</param>
        /// <returns></returns>
        internal bool ExistsVMkernel(string switchName)
        {
            if (this.netInfo.vswitch == null || this.netInfo.vswitch.Length <= 0)
            {
                return false;
            }

            foreach (HostVirtualSwitch vswitch in this.netInfo.vswitch)
            {
                // Only the first switch with a matching name is checked. Its portgroup entries are
                // port group keys, which ExistsPortGroup resolves against netInfo.portgroup.
                if (vswitch.name == switchName)
                {
                    return ExistsPortGroup(vswitch.portgroup, PortGroupType.host);
                }
            }
            return false;
        }

        /// <summary>
        /// 指定のスイッチのVMkernelデバイス名を返却する。
        /// 常にnullを返却する。
        /// </summary>
        /// <param name="switchName">VMkernel対象のスイッチ名</param>
        /// <returns></returns>
        internal string GetVMkernelDeviceName(string switchName)
        {
            return null;
        }

        /// <summary>
        /// 既存のHostPortGroupsおよび"Service Console <SERVICE_CONSOLE_PREFIX>"接頭辞に基づき発番された名前に整形した結果を返却します。
        /// </summary>
        /// <returns>推奨する新規作成のサービスコンソール名</returns>
        internal string GetRecommendServiceConsoleName()
        {
            return CreatePortGroupName(SERVICE_CONSOLE_PREFIX);
        }

        /// <summary>
        /// 既存のHostPortGroupsおよび"Virtual Machine Network <VM_PORTGROUP_PREFIX>"接頭辞に基づき発番された名前に整形した結果を返却します。
        /// </summary>
        /// <returns></returns>
        internal string GetRecommendVMPortGroupName()
        {
            return CreatePortGroupName(VM_PORTGROUP_PREFIX);
        }

        /// <summary>
        /// 指定のPrefixで始まるHostPortGroups[].spec.name値を元に新規の名前を作成して返却します。
        /// </summary>
        /// <param name="prefix">新規に作成する名前の接頭辞</param>
        /// <returns>新規に作成することが可能な接頭辞のportgroup名</returns>
        private string CreatePortGroupName(string prefix)
        {
            // Numbering starts only when the bare prefix already exists, and it begins at 2. With
            // {"VMkernel","VMkernel 2"} the result is "VMkernel 3"; with only {"VMkernel 2"} the
            // bare "VMkernel" is returned.
            if (this.pGroupNames.Count > 0 && this.pGroupNames.Contains(prefix))
            {
                //既存のPortGroupがあり、"prefix"というPortGroupnameがNetworkに含まれているとき
                //prefix+連番を返却
                for (int i = 2; i <= MAX_SWITCH; i++)
                {
                    string newGroupName = prefix + " " + i.ToString();
                    if (!this.pGroupNames.Contains(newGroupName))
                    {
                        // Recording the name lets repeated calls, and IsPortGroupNameInUse, see it
                        // as taken.
                        this.pGroupNames.Add(newGroupName);
                        return newGroupName;
                    }
                }
                // Reached when every suffix from 2 to 999 is taken. The same message appears for
                // all three prefixes.
                throw new OperationException(Resource.VimApiTooManyVMkernelPortGroups);
            }
            //prefix + "XXX"がnetInfoに含まれていない、またはpGroupName一覧がない場合("null"では無く要素数が0)
            //"prefix"を返送
            return prefix;
        }

        /// <summary>
        /// 渡されたHostVirtualSwitch[]から使用されている物理nic名称一覧を抜き出して返却します。
        /// 引数にnullや既に使用されておらず何も記載がない場合は空のListを返却します。
        /// </summary>
        /// <param name="vswitch"></param>
        /// <returns></returns>
        private List<string> GetUsedPhysicalNic(HostVirtualSwitch[] vswitch)
        {
            if (vswitch == null)
            {
                return new List<string>();
            }

            List<string> result = new List<string>();
            foreach (HostVirtualSwitch hvs in vswitch)
            {
                if (hvs.spec != null && hvs.spec.bridge != null)
                {
                    // A bond bridge lists several devices and a simple bridge lists one. Other
                    // bridge types add nothing, so their NICs count as free.
                    if (hvs.spec.bridge is HostVirtualSwitchBondBridge)
                    {
                        HostVirtualSwitchBondBridge bridge = (HostVirtualSwitchBondBridge)hvs.spec.bridge;
                        if (bridge.nicDevice != null)
                        {
                            foreach (string device in bridge.nicDevice)
                            {
                                if (device == null || device == "") //ループ内でnull帰ってきたらcontinueで極力次にいく
                                {
                                    continue;
                                }
                                result.Add(device);
                            }
                        }
                    }
                    else if (hvs.spec.bridge is HostVirtualSwitchSimpleBridge)
                    {
                        HostVirtualSwitchSimpleBridge bridge = (HostVirtualSwitchSimpleBridge)hvs.spec.bridge;
                        if (bridge.nicDevice != null) //devices.Length <= 0 ではなくnicDevice != "" でテスト実施
                        {
                            if (bridge.nicDevice == "") //"null"では無く "空"
                            {
                                // This continue moves on to the next switch, which has the same
                                // effect as ending this switch's processing here.
                                continue;
                            }
                            result.Add(bridge.nicDevice);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 渡されたHostVirtualSwitch[]から仮想スイッチ名一覧を抜き出して返却します。
        /// </summary>
        /// <param name="vswitch"></param>
        /// <returns></returns>
        private List<string> GetVirtualSwithcNames(HostVirtualSwitch[] vswitch)
        {
            if (vswitch == null)
            {
                return new List<string>();
            }

            List<string> result = new List<string>();
            foreach (HostVirtualSwitch sw in vswitch)
            {
                // Null switch entries are skipped, but a switch whose name is null still adds a
                // null entry.
                if (sw == null) //ループ内でnull帰ってきたらcontinueで極力次にいく
                {
                    continue;
                }
                //name各項目の情報を追加
                result.Add(sw.name);
            }
            return result;
        }

        /// <summary>
        /// 対象となるスイッチに存在するPortGroupが指定種別のポートを持っているかを判定します。
        /// </summary>
        /// <param name="groupNames">対象となるスイッチのportGroup情報一覧</param>
        /// <param name="type">ポートの種別</param>
        /// <returns></returns>
        private bool ExistsPortGroup(String[] groupNames, PortGroupType type)
        {
            if (groupNames == null || this.netInfo.portgroup == null || this.netInfo.portgroup.Length <= 0)
            {
                return false;
            }

            foreach (HostPortGroup pGroup in this.netInfo.portgroup)
            {
                // HostPortGroup.key is compared with the key strings listed on the switch. The
                // port type is then compared with the enum member's name, so PortGroupType.host
                // matches the text "host".
                if (Array.Exists(groupNames, pGroup.key.Equals))
                {
                    //対象となる情報が存在する場合
                    if (null != pGroup.port)
                    {
                        foreach (HostPortGroupPort p in pGroup.port)
                        {
                            if (p.type == type.ToString())
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 渡されたHostPortGroup[]から使用されているspec.name一覧を抜き出して返却します。
        /// </summary>
        /// <param name="groups"></param>
        /// <returns></returns>
        private List<string> GetPortGroupName(HostPortGroup[] groups)
        {
            if (groups == null)
            {
                return new List<string>();
            }

            List<string> result = new List<string>();

            foreach (HostPortGroup pg in groups) //ループ内でnull帰ってきたらcontinueで極力次にいく
            {
                // Groups without a spec are left out, so their names are neither counted as in use
                // nor avoided when new names are created.
                if (pg == null || pg.spec == null)
                {
                    continue;
                }
                result.Add(pg.spec.name);
            }

            return result;
        }

        /// <summary>
        /// 渡されたHostPortGroup[]から使用されているVMkernelport group一覧を抜き出して返却します。
        /// </summary>
        /// <param name="groups"></param>
        /// <returns></returns>
        private List<string> GetVMkernelName(HostPortGroup[] groups)
        {
            if (groups == null)
            {
                return new List<string>();
            }

            List<string> result = new List<string>();

            foreach (HostPortGroup port_group in groups)
            {
                if (port_group == null || port_group.port == null) //ループ内でnullのものが帰ってきたらそれは取り出さずに continueで次にいくため
                {
                    continue;
                }
                foreach (HostPortGroupPort group in port_group.port)
                {
                    // Only ports of type "host" are VMkernel ports here; their port keys, not the
                    // group names, are collected.
                    if (group.type != PortGroupType.host.ToString()) //typeがhostでない場合
                    {
                        continue;
                    }
                    result.Add(group.key);
                }
            }
            return result;
        }

        /// <summary>
        /// 渡されたPhysicalNic[]からdevice一覧を抜き出し、ソートして返却します。
        /// </summary>
        /// <param name="nics"></param>
        /// <returns></returns>
        private List<string> GetSortedPhysicalNic(PhysicalNic[] nics)
        {
            if (nics == null)
            {
                return new List<string>();
            }

            List<string> result = new List<string>(nics.Length);
            foreach (PhysicalNic nic in nics)
            {
                result.Add(nic.device);
            }

            // List.Sort uses the default string comparer, which orders by character and not by
            // numeric suffix: vmnic0, vmnic10, vmnic2.
            result.Sort();

            return result;
        }

        /// <summary>
        /// Device名をキーとして、使用中のHostVirutalSwitchインスタンス
        /// を値としたディクショナリを作成して返却していします。
        ///
        /// 未使用のdevice名は、ディクショナリの値にnullを設定します。
        ///
        /// <remarks>
        /// 複数の仮想スイッチが同じ物理NICデバイスを使用した場合、
        /// ディクショナリには後に処理された仮想スイッチのインスタンスが設定される。
        /// </remarks>
        /// </summary>
        /// <param name="vswitchs"></param>
        /// <returns></returns>
        private Dictionary<string, HostVirtualSwitch> GetDeviceSwitchMap(HostVirtualSwitch[] vswitchs)
        {
            Dictionary<string, HostVirtualSwitch> deviceMap = new Dictionary<string, HostVirtualSwitch>(this.deviceNames.Count);

            // 未使用のdevice名をディクショナリに格納する。
            foreach (string deviceName in this.deviceNames)
            {
                // Every known device starts out mapped to null, meaning unused. Dictionary.Add
                // throws ArgumentException if the pnic list holds the same device name twice.
                deviceMap.Add(deviceName, null);
            }

            // 引数nullで、仮想スイッチが参照するdevice名が存在しないので、
            // 全て未使用のまま返却する
            if (vswitchs == null)
            {
                return deviceMap;
            }

            // 使用中のdevice名をインスタンスを対で格納する。
            foreach (HostVirtualSwitch vswitch in vswitchs)
            {
                if (vswitch.spec != null && vswitch.spec.bridge != null)
                {
                    if (vswitch.spec.bridge is HostVirtualSwitchBondBridge)
                    {
                        HostVirtualSwitchBondBridge bridge = (HostVirtualSwitchBondBridge)vswitch.spec.bridge;
                        if (bridge.nicDevice != null)
                        {
                            foreach (string nicDevice in bridge.nicDevice)
                            {
                                if (nicDevice == null || nicDevice == "") //ループ内でnull帰ってきたらcontinueで極力次にいく
                                {
                                    continue;
                                }
                                // The indexer adds or overwrites the entry. A device that is not
                                // among the pnics still gets an entry, and when devices are shared
                                // the last switch wins.
                                deviceMap[nicDevice] = vswitch;
                            }
                        }
                    }
                    else if (vswitch.spec.bridge is HostVirtualSwitchSimpleBridge)
                    {
                        HostVirtualSwitchSimpleBridge bridge = (HostVirtualSwitchSimpleBridge)vswitch.spec.bridge;
                        if (bridge.nicDevice != null) //devices.Length > 0 ではなくnicDevice != "" でテスト実施
                        {
                            if (bridge.nicDevice == "") //"null"では無く "空"
                            {
                                continue;
                            }
                            // Same as for bond bridges: a simple-bridge device is added or
                            // overwritten in the map.
                            deviceMap[bridge.nicDevice] = vswitch;
                        }
                    }
                }
            }

            return deviceMap;
        }
    }
}
