/*
 * Registers one IP address definition on each of one or more existing hosts in a general server
 * group. ParseParams reads the group path, host name, NIC number and the -monitor and -hc options,
 * then takes the address, mask, gateway and prefix from the command parameters after the NIC
 * number. For IPv4 it also checks that the requested host count fits in the subnet. Invoke then
 * walks the hosts, raising the trailing number of the host name for each further host, and passes
 * every host it finds to AddIPAddressDefinition with the current address. The parsed values live
 * in instance fields, so ParseParams must run before Invoke, and Invoke changes hostName and
 * ipAddress as it goes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using ZenvoNor.Tools.Util;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;

namespace ZenvoNor.Tools.Host
{
    /// <summary>
    /// クライアント管理のコマンド実行クラスです。
    /// </summary>
    [Command("addipaddress", Alias = "add ipaddress")]
    [CommandConstants(MinParamNumber = 4, MaxParamNumber = 9, Options = new string[] { "-monitor", "-hc"  })]
    [Command( "add ipaddress" , Help = "COMMANDAddIPAddress" , Description = "TargetAddIPAddress" )]
    internal class AddIPAddress : CommandBase
    {

        /// <summary>
        /// サーバグループ
        /// </summary>
        private ServerGroup group;

        /// <summary>
        /// IPアドレス
        /// </summary>
        private IPAddress ipAddress;

        /// <summary>
        /// サブネットマスク
        /// </summary>
        private IPAddress netMask;

        /// <summary>
        /// ゲートウェイ
        /// </summary>
        private IPAddress gateway;

        /// <summary>
        /// サーバグループのパス
        /// </summary>
        private string groupPath;

        /// <summary>
        /// ホスト名
        /// </summary>
        private string hostName;

        /// <summary>
        /// 処理対象のホストの個数
        /// </summary>
        private UInt64 maxHostCount;

        /// <summary>
        /// NIC番号
        /// </summary>
        private int nicNumber;

        /// <summary>
        /// サーバ監視の行い有無
        /// </summary>
        private bool monitor;

        /// <summary>
        /// プレフィックス値
        /// </summary>
        private int subnetPrefixLength;

        /// <summary>
        /// パラメータの解析を行います。
        /// </summary>
        /// <param name="args">パラメータ配列</param>
        /// <returns>処理結果</returns>
        protected override bool  ParseParams(string[] args)
        {
            Logger.StartMessage();

            // コマンドラインパラメータの数チェック
            if (this.CommandParams.Length > 6)
            {
                // Reached when more than six command parameters were given; this return comes
                // before the fields below are reset.
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            // サーバグループ
            this.group = null;

            // サーバグループパス
            this.groupPath = "";

            // ホスト名
            this.hostName = null;

            // 処理対象のホストの個数
            this.maxHostCount = 0;

            // NIC番号
            this.nicNumber = 0;

            // IPアドレス
            this.ipAddress = null;

            // サブネットマスク
            this.netMask = null;

            //ゲートウェイ
            this.gateway = null;

            // サーバ監視
            this.monitor = false;

            // プレフィックス値
            this.subnetPrefixLength = 0;

            // パラメータセット
            this.groupPath = args[0].Replace("/", "\\");
            // Slashes in the group path become backslashes, but the log shows the path as it was
            // typed.
            Logger.DebugLogging(" GroupName : " + args[0]);
            this.hostName = args[1];
            Logger.DebugLogging(" HostName : " + args[1]);
            // The third argument is the NIC number. Its value in nicNumber later decides both the
            // NicNumber and the NicIndex of the new definition.
            Utility.CheckNicNumber(args[2], out nicNumber);

            int i;
            // Only arguments from index 3 that start with '-' are handled here; other tokens are
            // left for TryGetIPAddressFromCommandParams.
            for (i = 3; i < args.Length; i++)
            {
                if (args[i][0] == '-')
                {
                    // オプション "-monitor"
                    if (args[i].Equals("-monitor", StringComparison.CurrentCultureIgnoreCase))
                    {
                        Utility.CheckFlg(ref this.monitor, args[i]);
                    }

                    // オプション "-hc"
                    else if (args[i].Equals("-hc", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // 2回以上指定されたらエラー
                        if (this.maxHostCount > 0)
                        {
                            // maxHostCount stays 0 until -hc has been read, so any nonzero value
                            // here means the option was already given.
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[i]);
                            return false;
                        }

                        // The count is the next argument. The index is advanced so the loop does
                        // not read the value again as a token.
                        i++;
                        if (i >= args.Length)
                        {
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[i - 1]);
                            return false;
                        }

                        else if (!Utility.GetCount(args, i, ref this.maxHostCount))
                        {
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, args[i-1], args[i]);
                            return false;
                        }
                    }
                    else
                    {
                        // Any other token starting with '-' is rejected, and the message names
                        // that token.
                        this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", args[i]);
                        return false;
                    }
                }
            }

            // 処理対象のホストの個数未設定時は ”1” を割り当てる
            if (this.maxHostCount == 0)
            {
                // Without -hc, exactly one host is processed.
                this.maxHostCount = 1;
            }

            Dictionary<string, object> IPAddresses;
            // Address parts are read from index 3 on, after the group, host and NIC number. This
            // method returns false without setting an error text of its own.
            if (!TryGetIPAddressFromCommandParams(3, out IPAddresses))
            {
                return false;
            }

            this.ipAddress = IPAddresses.ContainsKey(IP_Address) ? (IPAddress)IPAddresses[IP_Address] : null;
            this.netMask = IPAddresses.ContainsKey(SubNetMask) ? (IPAddress)IPAddresses[SubNetMask] : null;
            this.gateway = IPAddresses.ContainsKey(DefaultGateway) ? (IPAddress)IPAddresses[DefaultGateway] : null;
            // The prefix length is 0 when none was given. AddIPAddressDefinition uses it only for
            // IPv6 addresses.
            this.subnetPrefixLength = IPAddresses.ContainsKey(SubNetPrefixLength) ? (int)IPAddresses[SubNetPrefixLength] : 0;

            // The address, mask, gateway, monitor flag and prefix are validated together. A
            // missing address is checked separately right after.
            if (!IsValidIPAddress(this.ipAddress, this.netMask, this.gateway, this.monitor, this.subnetPrefixLength))
            {
                return false;
            }

            // IPアドレスが指定されていない場合はエラー
            if (this.ipAddress == null)
            {
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotDefined, "Parameter", IP_Address);
                return false;
            }
            else
            {
                // IPアドレスが IPv4 の場合、以下のチェックを行います
                if (this.ipAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    // IPv4 の場合 使用可能なホスト数の計算を行います。

                    UInt32 usableHostCount = 0;

                    // 使用可能なホスト数計算
                    if (!Utility.GetHostCount(this.ipAddress, this.netMask, ref usableHostCount))
                    {
                        // If GetHostCount cannot work out the usable host count from the address
                        // and mask, the address itself is reported as invalid.
                        this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, IP_Address, this.ipAddress.ToString());

                        return false;
                    }

                    // ホスト数の上限チェックを行います。
                    if (this.maxHostCount > usableHostCount)
                    {
                        // For example, if GetHostCount reports 6 usable hosts, -hc 6 passes and
                        // -hc 7 is rejected here, before any service call. IPv6 addresses skip
                        // this check.
                        this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.IpAddressOver);
                        return false;
                    }
                }
            }

            Logger.CompleteMessage();

            return true;
        }

        /// <summary>
        /// コマンドを実行します。 
        /// </summary>
        /// <returns>処理結果</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();

            ServerDefinition machineDefinition = null;

            // サービスとの接続を取得します。
            UniversalConnectorServerClient client = Context.Instance.Proxy;

            // サーバグループの取得
            group = client.QueryGroupByPath(ViewType.GroupView, groupPath);

            // Only general groups accept address definitions. Any other type stops the command
            // with an ArgumentException before any host is changed.
            if (group.Type != ServerGroupType.General)
            {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
            }

            // サーバ定義取得
            ServerDefinitionCollection targetList = client.EnumerateServerDefinitionOfGroup(group.Identifier);

            // 処理対象のホストの個数分処理を行う

            for (UInt64 j = 1; j <= this.maxHostCount; j++)
            {
                // 処理対象のホストの個数が 2 以上かつ、今回がループ初回時の場合：ホスト名の正当性チェックを行う
                if (this.maxHostCount > 1)
                {
                    // On the first pass, a name that already ends in digits is used as typed; any
                    // other name is numbered first. After that, every pass raises the number. For
                    // example, 'web01' with -hc 3 targets 'web01', 'web02' and 'web03', assuming
                    // SplitNameAndNumber splits off the trailing digits.
                    if (j == 1)
                    {
                        // ホスト名が "xxx[-_0-9]n" 以外の形式の場合：通番を付与する
                        if (!Regex.IsMatch(hostName, "^(.*?)([0-9]+)$"))
                        {
                            hostName = GetNextHostName(hostName, targetList);
                        }
                    }
                    // ループ２回目以降は必ず通番を付与する
                    else
                    {
                        hostName = GetNextHostName(hostName, targetList);
                    }
                }

                // Reset on every pass, so a host matched on an earlier pass is not reused when the
                // current name is missing.
                machineDefinition = null;

                // 取得したサーバ定義コレクションの中から、指定されたホスト名と一致するものを取得する
                foreach (ServerDefinition m in targetList)
                {
                    // Host names are compared case-insensitively under the current culture, and
                    // the first match wins.
                    if (m.HostName.Equals(hostName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        machineDefinition = m;
                        break;
                    }
                }

                if (machineDefinition == null)
                {
                    // A missing host is reported on the console and in the debug log. The loop
                    // then moves on without stopping the command.
                    String errMsg = String.Format(CultureInfo.CurrentCulture, Resource.NotFound2, "HostName", hostName, "Group");

                    Logger.ConsoleWriteLine(errMsg, null);

                    Logger.DebugLogging(errMsg);
                    continue;
                }
                else
                {
                    // ループ２回目以降の場合：IPアドレスを加算する
                    if (j > 1)
                    {
                        // From the second pass on, the address is advanced only when a host was
                        // found, so a missing host does not use up an address. GetNextIPAddress
                        // updates the field in place and is given the mask.
                        Utility.GetNextIPAddress(ref ipAddress, netMask);
                    }

                    // Each found host gets the shared mask, gateway, NIC number and monitor flag,
                    // together with the current address.
                    AddIPAddressDefinition(client, machineDefinition);
                }
            }

            Logger.CompleteMessage();
            // Always returns null; progress and misses are reported only through Logger.
            return null;
        }

        /// <summary>
        /// IPアドレス、サブネットマスクの正当性を判定する。
        /// </summary>
        private bool CheckIPAddress()
        {
            Logger.StartMessage();
            this.ipAddress.GetAddressBytes();
            this.netMask.GetAddressBytes();

            Logger.CompleteMessage();
            return true;
        }

        /// <summary>
        /// ＩＰアドレスデータ保持クラスに設定する
        /// </summary>
        /// <param name="uc_Client">サービスへの接続</param>
        /// <param name="serverDefinition">サーバ定義</param>
        private void AddIPAddressDefinition(UniversalConnectorServerClient uc_Client, ServerDefinition serverDefinition)
        {
            Logger.StartMessage();
            IpAddressDefinition ipdef = new IpAddressDefinition();

            // サーバ定義に紐づくIPアドレス定義を取得する
            int nicIndex = 1;
            // The host's existing definitions are fetched so that the new one can be numbered
            // within its NIC.
            IpAddressDefinitionCollection ipdef_list = uc_Client.EnumerateIPAddressDefinitionByServerDefinitionId(serverDefinition.Identifier);

            // 取得したIPアドレス定義コレクションの中から、NIC番号が指定された値と一致するものをカウントする
            foreach (IpAddressDefinition m in ipdef_list)
            {
                // nicIndex starts at 1 and grows by one for each existing definition on the same
                // NIC. With two definitions already on NIC 1, a new one on NIC 1 gets index 3.
                if (nicNumber == m.NicNumber)
                {
                    nicIndex++;
                }
            }

            // The identifier is left empty when the definition is handed to
            // CreateIPAddressDefinition. The mask and gateway are set only when given; otherwise
            // the object's own defaults stay.
            ipdef.Identifier = Guid.Empty;
            ipdef.IpAddress = ipAddress;
            if (netMask != null)
            {
                ipdef.NetMask = netMask;
            }
            if (gateway != null)
            {
                ipdef.Gateway = gateway;
            }
            ipdef.NicNumber = nicNumber;
            ipdef.NicIndex = nicIndex;
            ipdef.Monitoring = monitor;

            // IPv6アドレスの場合、サブネットプレフィックス値を設定する
            if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
            {
                // The prefix length is set only for IPv6 addresses; IPv4 relies on the mask.
                ipdef.SubnetPrefixLength = subnetPrefixLength;
            }

            uc_Client.CreateIPAddressDefinition(serverDefinition.Identifier, ipdef);

            // After the service call, every non-public instance field of the definition is written
            // to the debug log by reflection.
            FieldInfo[] ipdefinft = ipdef.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);

            foreach (FieldInfo fi in ipdefinft)
            {
                Logger.DebugLogging(fi.Name + " : " + fi.GetValue(ipdef));
            }
            Logger.CompleteMessage();
        }

        /// <summary>
        /// ホスト名の通番を１増やす。
        /// </summary>
        /// <param name="hostName">ホスト名</param>
        /// <param name="serverDefList">サーバ定義コレクション</param>
        /// <returns>通番を増やしたホスト名</returns>
        private static string GetNextHostName(string hostName, ServerDefinitionCollection serverDefList)
        {
            string name = "";
            decimal num = 0;
            int fm = 1;

            // ホスト名を名前と通番に分け、通番を +1 にする
            num = Utility.SplitNameAndNumber(hostName, out name, out fm);
            ++num;

            // マシン名のフォーマットを作成
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Builds a composite format such as 'web{0:00}' from name 'web' and width 2. The
            // doubled braces survive as a placeholder, and the number is zero-padded to the
            // original width. So 'web09' becomes 'web10', and 'web99' becomes 'web100', because
            // padding never truncates.
            string fmt = String.Format(CultureInfo.CurrentCulture, "{0}{{0:{1}}}", name, new string( '0', fm ) );

            // 数値をマシン名のフォーマットに置き換える
            string newhostName = String.Format(culture, fmt, num);

            return newhostName;
        }
    }
}
