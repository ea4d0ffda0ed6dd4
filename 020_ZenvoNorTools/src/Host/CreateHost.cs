/*
 * Creates one or more hosts in a general server group through a single CreateHost service call.
 * ParseParams resets every option field and reads the group path and host name. It then walks the
 * remaining arguments for -hc, -monitor, -product, -p, -tag, -emergency, -priority,
 * -evacuationpolicy and -autostartup, and finally reads optional address parts and checks the
 * product key format. Invoke loads the group and checks that the group and its default model fit
 * the chosen options. It builds a ServerDefinition and, when an address was given, an
 * IpAddressDefinition, and sends both to the service with the host count and tag. The fields
 * filled by ParseParams are what Invoke sends, so the two must run in that order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using ZenvoNor.Tools.Util;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;

namespace ZenvoNor.Tools.Host
{
    /// <summary>
    /// クライアント管理のコマンド実行クラスです。
    /// </summary>
    [Command("addhost", Alias = "create host")]
    [CommandConstants(MinParamNumber = 2, Options = new string[] { "-monitor", "-hc", "-product", "-p", "-emergency", "-priority", "-evacuationpolicy", "-autostartup" })]
    [Command( "add host" , Alias = "create host" )]
    [Command( "createhost" , Alias = "create host" )]
    [Command( "create host" , Help = "COMMANDCreateHost" , Description = "TargetCreateHost" )]
    [ConcealLog(Options = new string[] { "-p" } )]
    internal class CreateHost : CommandBase
    {
        /// <summary>
        /// 処理対象のホストの個数
        /// </summary>
        private UInt64 maxHostCount;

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
        /// プロダクトキー
        /// </summary>
        private string productKey;

        /// <summary>
        /// パスワード
        /// </summary>
        private string password;

        /// <summary>
        /// サーバ監視の行い有無
        /// </summary>
        private bool monitor;

        /// <summary>
        /// カウントフラグ用バッファ
        /// </summary>
        bool countFlg;

        /// <summary>
        /// 生成したホスト名保持用バッファ
        /// </summary>
        private List<string> hostList = new List<string>();

        /// <summary>
        /// タグ
        /// </summary>
        private string tag;

        /// <summary>
        /// 緊急避難オプション
        /// </summary>
        private OptimizedPlacementFlag optimizedPlacementFlag;

        /// <summary>
        /// 緊急避難オプション設定されたか？
        /// </summary>
        private bool isSetEmergency;

        /// <summary>
        /// 自動起動
        /// </summary>
        private bool isSetAutoStartup;

        /// <summary>
        /// プレフィックス値
        /// </summary>
        private int subnetPrefixLength;

        /// <summary>
        /// サーバ起動優先度
        /// </summary>
        private int priority;

        /// <summary>
        /// パラメータの解析を行います。
        /// </summary>
        /// <param name="args">パラメータ配列</param>
        /// <returns>処理結果</returns>
        protected override bool  ParseParams(string[] args)
        {
            Logger.StartMessage();

            // コマンドラインパラメータの数チェック
            if (this.CommandParams.Length > 5)
            {
                // More than five command parameters are rejected before the fields are reset.
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            // サーバグループパス
            this.groupPath = "";

            // ホスト名
            this.hostName = null;

            // 処理対象のホストの個数
            this.maxHostCount = 1;

            // IPアドレス
            this.ipAddress = null;

            // サブネットマスク
            this.netMask = null;

            // ゲートウェイ
            this.gateway = null;
            
            // サーバ監視
            this.monitor = false;

            // プロダクトキー
            this.productKey = null;

            // パスワード
            this.password = null;

            // カウントフラグ
            this.countFlg = false;

            // タグ
            this.tag = "";

            // 緊急避難オプション
            this.optimizedPlacementFlag = OptimizedPlacementFlag.None;

            // 緊急避難オプション設定フラグ
            this.isSetEmergency = false;

            // 自動起動
            this.isSetAutoStartup = false;

            // プレフィックス値
            this.subnetPrefixLength = 0;

            // サーバ起動優先度
            this.priority = -1;

            // パラメータセット
            this.groupPath = args[0].Replace("/", "\\");
            // Slashes in the group path become backslashes. The first two arguments are always the
            // group and the host.
            Logger.DebugLogging(" GroupName : "+args[0]);
            this.hostName = args[1];
            Logger.DebugLogging(" HostName : " + args[1]);

            // Options are matched case-insensitively under the current culture. Each option that
            // takes a value advances i past it, so the value is not read as another token.
            for (int i = 2; i < args.Length; i++)
            {
                switch (args[i].ToLower(CultureInfo.CurrentCulture))
                {
                    // オプション"-hc"
                    case "-hc":
                        // countFlg records that -hc was seen. The count itself starts at 1 and is
                        // overwritten by GetCount.
                        Utility.CheckFlg(ref this.countFlg, args[i]);
                        if ((++i) >= args.Length)
                        {
                            // When an option is the last argument, i-1 points back at the option,
                            // so the error names it.
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[i - 1]);
                            return false;
                        }
                        else if (!Utility.GetCount(args, i, ref this.maxHostCount))
                        {
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, args[i-1], args[i]);
                            return false;
                        }
                        Logger.DebugLogging(" "+args[i-1]+" : "+args[i]);
                        break;

                    // オプション"-monitor"
                    case "-monitor":
                        Utility.CheckFlg(ref this.monitor, args[i]);
                        break;

                    // オプション"-product"
                    case "-product":
                        // 既に入力されているかどうかの確認
                        if (!String.IsNullOrEmpty(productKey))
                        {
                            // productKey stays null or empty until -product has been read, so a
                            // second -product is rejected. An empty first value leaves this check
                            // passing.
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[i]);
                            return false;
                        }
                        if ((++i) >= args.Length)
                        {
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[i - 1]);
                            return false;
                        }

                        // 値をセット
                        this.productKey = args[i];
                        Logger.DebugLogging(" " + args[i - 1] + " : " + args[i]);
                        break;

                    // オプション"-p"
                    case "-p":
                        // 既に入力されているかどうかの確認
                        if (!String.IsNullOrEmpty(password))
                        {
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[i]);
                            return false;
                        }
                        if ((++i) >= args.Length)
                        {
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[i - 1]);
                            return false;
                        }

                        // 値をセット
                        this.password = args[i];
                        // The password is written to the debug log as asterisks, never as its
                        // value.
                        Logger.DebugLogging(" " + args[i - 1] + " : ********");
                        break;

                    // オプション"-tag"
                    case "-tag":
                        if ((++i) >= args.Length)
                        {
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[i - 1]);
                            return false;
                        }
                        // -tag may be repeated and the last value wins. Without it, an empty tag
                        // is sent.
                        this.tag = args[i];
                        break;

                    // オプション"-emergency"
                    case "-emergency":
                        if ((++i) >= args.Length)
                        {
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[i - 1]);
                            return false;
                        }
                        // -emergency accepts on, off or opened in any case. on adds Reserved,
                        // opened adds Reserved and Opened, and off adds nothing.
                        String value = args[i].ToLower();
                        switch (value)
                        {
                            case "on":
                                this.optimizedPlacementFlag |= OptimizedPlacementFlag.Reserved;
                                break;
                            case "off":
                                break;
                            case "opened":
                                this.optimizedPlacementFlag |= OptimizedPlacementFlag.Reserved | OptimizedPlacementFlag.Opened;
                                break;
                            default:
                                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-emergency", args[i]);
                                return false;
                        }
                        // Any accepted -emergency value, off included, makes Invoke require a
                        // VMServer default model.
                        this.isSetEmergency = true;
                        break;

                    // オプション"-priority"
                    case "-priority":
                        if ((++i) >= args.Length)
                        {
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[i - 1]);
                            return false;
                        }

                        // 1..5
                        try
                        {
                            // Any parse failure of int.Parse, including overflow, is caught and
                            // reported as a format error for -priority.
                            this.priority = int.Parse( args[ i ] );
                        }
                        catch
                        {
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "-priority", args[i]);
                            return false;
                        }
                        // Only values from 1 to 5 are accepted. When -priority is absent, the
                        // field stays -1 and that value is sent as the server priority.
                        if (this.priority < 1 || this.priority > 5)
                        {
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-priority", args[i]);
                            return false;
                        }

                        break;

                    // オプション"-evacuationpolicy"
                    case "-evacuationpolicy":
                        if ((++i) >= args.Length)
                        {
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[i - 1]);
                            return false;
                        }
                        // open adds no flag and keep adds KeepReserved. Flags from -emergency and
                        // -evacuationpolicy are ORed into the same field, so their order on the
                        // command line does not matter.
                        String value2 = args[i].ToLower();
                        switch (value2)
                        {
                            case "open":
                                break;
                            case "keep":
                                this.optimizedPlacementFlag |= OptimizedPlacementFlag.KeepReserved;
                                break;
                            default:
                                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-evacuationpolicy", args[i]);
                                return false;
                        }
                        // Like -emergency, this option makes Invoke require a VMServer default
                        // model, even for open.
                        this.isSetEmergency = true;
                        break;

                    // オプション"-autostartup"
                    case "-autostartup":
                        if ((++i) >= args.Length)
                        {
                            this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[i - 1]);
                            return false;
                        }
                        // on adds AutoStartup and off adds nothing. Either value marks the option
                        // as set, so Invoke then requires a VM default model.
                        String value3 = args[i].ToLower();
                        switch (value3)
                        {
                            case "on":
                                this.optimizedPlacementFlag |= OptimizedPlacementFlag.AutoStartup;
                                break;
                            case "off":
                                break;
                            default:
                                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-autostartup", args[i]);
                                return false;
                        }
                        this.isSetAutoStartup = true;
                        break;

                    // 上記条件以外
                    default:
                        // Any other argument is skipped here; address parts are read afterwards
                        // from CommandParams.
                        continue;
                }
            }

            // Address parts are read only when there is a third command parameter.
            // TryGetIPAddressFromCommandParams starts at index 2, after the group and host.
            if (CommandParams.Length > 2)
            {
                Dictionary<string, object> IPAddresses;
                if (!TryGetIPAddressFromCommandParams(2, out IPAddresses))
                {
                    return false;
                }

                this.ipAddress = IPAddresses.ContainsKey(IP_Address) ? (IPAddress)IPAddresses[IP_Address] : null;
                this.netMask = IPAddresses.ContainsKey(SubNetMask) ? (IPAddress)IPAddresses[SubNetMask] : null;
                this.gateway = IPAddresses.ContainsKey(DefaultGateway) ? (IPAddress)IPAddresses[DefaultGateway] : null;
                this.subnetPrefixLength = IPAddresses.ContainsKey(SubNetPrefixLength) ? (int)IPAddresses[SubNetPrefixLength] : 0;
            }

            // IsValidIPAddress also runs when no address was given, with every part null and a
            // prefix of 0.
            if (!IsValidIPAddress(this.ipAddress, this.netMask, this.gateway, this.monitor, this.subnetPrefixLength))
            {
                return false;
            }

            // プロダクトキーのフォーマットチェック
            if (!String.IsNullOrEmpty(productKey) && !Regex.IsMatch(productKey, "^\\w{5}(-\\w{5}){4}$"))
            {
                // A key must be five groups of five word characters joined by hyphens, for example
                // AAAAA-BBBBB-CCCCC-DDDDD-EEEEE. A null or empty key skips the check.
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "ProductKey", productKey);
                return false;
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

            // サーバグループの取得
            ServerGroup group = Context.Instance.Proxy.QueryGroupByPath(ViewType.GroupView, groupPath);
            // Only general groups can hold new hosts. Any other type raises an ArgumentException
            // before anything is created.
            if (group.Type != ServerGroupType.General)
            {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
            }
            // The group's default model decides which placement options are allowed.
            ServerGroup defaultModel = Utility.GetDefaultModel(group);

            if (this.isSetEmergency)
            {
                if (defaultModel == null || defaultModel.Type != ServerGroupType.VMServer)
                {
                    // With -emergency or -evacuationpolicy, the default model must exist and be a
                    // VMServer. The error shows the model's type, or an empty string when there is
                    // none.
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.TypeError, "MachineType", defaultModel != null ? (object)defaultModel.Type : String.Empty));
                }
            }

            if (this.isSetAutoStartup)
            {
                // With -autostartup, the default model must be a VM. One model cannot be both
                // types, so combining -autostartup with -emergency or -evacuationpolicy always
                // ends in one of these errors.
                if (defaultModel == null || defaultModel.Type != ServerGroupType.VM)
                {
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.TypeError, "MachineType", defaultModel != null ? (object)defaultModel.Type : String.Empty));
                }
            }

            // サービスに依頼する情報の組み立て
            ServerDefinition serverDefinition = new ServerDefinition();
            serverDefinition.HostName = this.hostName;
            serverDefinition.ProductKey = this.productKey;
            if (serverDefinition.ProductKey != null)
            {
                // A product key is accepted only for groups whose OS type is Windows client,
                // Windows IPF or Windows server.
                if (group.OperatingSystemType != OperatingSystemType.WindowsClient
                 && group.OperatingSystemType != OperatingSystemType.WindowsIpf
                 && group.OperatingSystemType != OperatingSystemType.WindowsServer)
                {
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.TypeError, "OSType", group.OperatingSystemType));
                }
            }
            if (!String.IsNullOrEmpty(password))
            {
                // The password is set only when non-empty, so an empty -p value sends no password.
                serverDefinition.Password = password;
            }
            // The combined placement flags and the priority are sent as they are, including None
            // and -1 when their options were omitted.
            serverDefinition.OptimizedPlacementFlag = this.optimizedPlacementFlag;
            serverDefinition.Priority = this.priority ;

            IpAddressDefinition ipAddressDefinition = null;
            // Without an address, no IpAddressDefinition is built and null is passed to the
            // service.
            if (this.ipAddress != null)
            {
                ipAddressDefinition = new IpAddressDefinition();
                ipAddressDefinition.Identifier = Guid.Empty;
                ipAddressDefinition.IpAddress = this.ipAddress;
                if (this.netMask != null)
                {
                    ipAddressDefinition.NetMask = this.netMask;
                }
                if (this.gateway != null)
                {
                    ipAddressDefinition.Gateway = this.gateway;
                }
                // The address is placed on NIC number 1 with index 1, whatever the host count.
                ipAddressDefinition.NicNumber = 1;
                ipAddressDefinition.NicIndex = 1;
                ipAddressDefinition.Monitoring = this.monitor;

                // IPv6アドレスの場合、サブネットプレフィックス値を設定する
                if (this.ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    // The prefix length is set only for IPv6 addresses; IPv4 relies on the mask.
                    ipAddressDefinition.SubnetPrefixLength = this.subnetPrefixLength;
                }
            }

            // サービスのメソッドを呼ぶ
            Context.Instance.Proxy.CreateHost(group.Identifier, serverDefinition, (int)this.maxHostCount, ipAddressDefinition, this.tag);
            // A single service call above creates maxHostCount hosts from this one definition and
            // address, tagged with tag.
            Logger.CompleteMessage();
            // Returns null; nothing is printed on success.
            return null;
        }
    }
}
