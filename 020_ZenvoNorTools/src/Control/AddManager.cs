/*
 * Registers a new manager with the shared proxy from a manager type name and the options -name,
 * -port, -url, -account and -p. ParseParams lowercases the type, checks which types may or must
 * carry options, and copies each option value into a field, rejecting bad name lengths and port
 * ranges. Invoke then fetches the license summary, maps the type string to a ManagerType through
 * Utility.IsManagerType and hands off to one Create method per group of types. Each Create method
 * checks a license flag in the stored summary, requires the options its type needs, and copies the
 * matching fields into a Manager that Invoke passes to CreateManager.
 */
namespace ZenvoNor.Tools.Control
{
    using System;
    using System.Globalization;
    using ZenvoNor.Model;
    using ZenvoNor.Tools.Util;

    /// <summary>
    /// AddManagerコマンドクラス<br />
    /// </summary>
    [CommandAttribute("add manager", Help = "COMMANDAddManager", Description = "TargetAddManager")]
    [CommandAttribute("addmanager" , Alias = "add manager")]
    [ConcealLog(Options = new[]{ "-p" })]
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 11, Options = new[] { "-p", "-account", "-name", "-port", "-url" })]
    internal class AddManager : CommandBase
    {
        /// <summary>
        /// ESXiマネージャのタイプ
        /// </summary>
        private const string ESXI = "esxi";

        /// <summary>
        /// Hyper-Vマネージャのタイプ
        /// </summary>
        private const string HYPERV = "hyper-v";

        /// <summary>
        /// KVMマネージャのタイプ
        /// </summary>
        private const string KVM = "kvm";

        /// <summary>NECストレージマネージャのタイプ。
        /// </summary>
        private const string ISTORAGE = "istorage";

        // Like istorage, this type may be given with or without options.
        private const string NECSTORAGE = "necstorage";
        /// <summary>
        /// Clarixマネージャのタイプ
        /// </summary>
        private const string CLARIX = "clarix";

        /// <summary>
        /// CLARiiONマネージャのタイプ
        /// </summary>
        private const string CLARIION = "clariion";

        /// <summary>
        /// Symmetrixマネージャのタイプ
        /// </summary>
        private const string SYMMETRIX = "symmetrix";

        /// <summary>
        /// NetAppストレージマネージャのタイプ
        /// </summary>
        private const string NETAPP = "netappstorage";

        /// <summary>ホスト名</summary>
        private string hostName;

        /// <summary>
        /// マネージャの種別
        /// </summary>
        private string type;

        /// <summary>
        /// パスワード
        /// </summary>
        private string password;

        /// <summary>
        /// ユーザID
        /// </summary>
        private string account;

        /// <summary>
        /// 説明
        /// </summary>
        private string description;

        /// <summary>
        /// URL
        /// </summary>
        private string url;

        /// <summary>
        /// ポート番号
        /// </summary>
        private int port;

        /// <summary>
        /// マネージャの種別を表すコントロール用列挙型。
        /// </summary>
        private ManagerType managerType;

        /// <summary>
        /// 保持しているライセンス情報
        /// </summary>
        private License license;

        /// <summary>
        /// パラメータ解析
        /// </summary>
        /// <param name="args">オプションの入力値</param>
        /// <returns>インボーク可能かどうか</returns>
        protected override bool ParseParams(string[] args)
        {
            // Fields are reset first so values from an earlier parse never carry into this one;
            // options that are not given stay empty, or zero for the port.
            this.hostName = string.Empty;
            this.type = string.Empty;
            this.password = string.Empty;
            this.account = string.Empty;
            this.description = string.Empty;
            this.url = string.Empty;
            this.port = 0;

            // Only one positional value, the manager type, is allowed.
            if (this.CommandParams.Length != 1)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }
            else if (string.IsNullOrEmpty(this.CommandParams[0]))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", this.CommandParams[0]);
                return false;
            }

            this.type = this.CommandParams[0].ToLower();
            // These seven types take no options at all: for example "esxi -name host1" fails with
            // a parameter count error.
            if (this.type == ESXI || this.type == HYPERV || this.type == KVM || this.type == CLARIX || this.type == CLARIION || this.type == SYMMETRIX || this.type == NETAPP)
            {
                if (this.OptionParamTable.Count > 0)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                    return false;
                }
            }
            else if (this.type != ISTORAGE && this.type != NECSTORAGE && this.OptionParamTable.Count == 0)
            {
                // Reached for a type that is outside the seven no-option types, is neither
                // istorage nor necstorage, and has no options; such types need at least one
                // option.
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            foreach (string option in this.OptionParamTable.Keys)
            {
                // Each option must carry one non-empty value; unlike the other checks, this one
                // throws an ArgumentException instead of returning false.
                if (this.OptionParamTable[option].Length != 1 || string.IsNullOrEmpty(this.OptionParamTable[option][0]))
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", option));
                }

                switch (option)
                {
                    case "-p":
                        // The password is stored but not logged, unlike the account, name, port
                        // and URL below.
                        this.password = this.OptionParamTable[option][0];
                        break;
                    case "-account":
                        this.account = this.OptionParamTable[option][0];
                        Logger.DebugLogging("Account : " + this.account);
                        break;
                    case "-name":
                        // Names longer than 63 characters are refused; a name of exactly 63 is
                        // accepted.
                        if (this.OptionParamTable[option][0].Length > 63)
                        {
                            this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, option, this.OptionParamTable[option][0]);
                            return false;
                        }

                        this.hostName = this.OptionParamTable[option][0];
                        Logger.DebugLogging("Name : " + this.hostName);
                        break;
                    case "-port":
                        // TryParse writes straight into the port field; non-numbers and values
                        // outside 1 to 65535, such as 0 or 70000, fail.
                        if (!int.TryParse(this.OptionParamTable[option][0], out port) || port < 1 || port > 65535)
                        {
                            this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, option, this.OptionParamTable[option][0]);
                            return false;
                        }

                        Logger.DebugLogging("PortNumber : " + this.port.ToString());
                        break;
                    case "-url":
                        // The URL is lowercased before it is stored and later turned into a Uri.
                        this.url = this.OptionParamTable[option][0].ToLower();
                        Logger.DebugLogging("Url : " + this.url);
                        break;
                    default:
                        // Only reached for an option that none of the cases above handles.
                        this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", option);
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Invoke
        /// </summary>
        /// <returns>実行文字列</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();
            // The license summary must be loaded before the switch, because every Create method
            // reads this.license to check its flag.
            this.license = Context.Instance.Proxy.GetLicenseSummary();
            // The switch below throws for any ManagerType it does not list.
            this.managerType = ZenvoNor.Tools.Util.Utility.IsManagerType(this.type);

            // Every branch that does not throw replaces this instance.
            Manager manager = new Manager();

            switch (this.managerType)
            {
                case ManagerType.DpmWinLinux:
                    manager = this.CreateDpmManager();
                    break;

                case ManagerType.VirtualCenter:
                case ManagerType.XenManager:
                    manager = this.CreateVirtualCenterManager();
                    break;

                case ManagerType.StandaloneEsxManager:
                case ManagerType.HyperVManager:
                case ManagerType.KvmManager:
                    manager = this.CreateEsxiManager();
                    break;

                case ManagerType.HyperVCluster:
                    manager = this.CreateHyperVClusterManager();
                    break;

                case ManagerType.NetvisorPro:
                    manager = this.CreateNetvisorProManager();
                    break;

                case ManagerType.SoftwareLoadBalancer:
                    manager = this.CreateSlbManager();
                    break;

                case ManagerType.ProgrammableFlowController:
                    manager = this.CreatePfcManager();
                    break;

                case ManagerType.CaltetixStorage:
                case ManagerType.Symmetrix:
                case ManagerType.Clarix:
                case ManagerType.NetAppStorage:
                case ManagerType.SmisService:
                    manager = this.CreateStorageManager();
                    break;

                case ManagerType.VCloudNetworkAndSecurity:
                    manager = this.CreateVcnsManager();
                    break;

                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", "Type"));
            }

            // The manager's own Identifier is passed to the proxy alongside the manager.
            Context.Instance.Proxy.CreateManager(manager, manager.Identifier);
            Logger.CompleteMessage();
            return null;
        }

        /// <summary>
        /// ESXiマネージャを作成
        /// </summary>
        /// <returns>ESXiマネージャ情報</returns>
        protected Manager CreateEsxiManager()
        {
            Logger.StartMessage();
            // Every bit of the VirtualMachine option flag must be set in the license, otherwise a
            // NotLicense error is thrown. The resulting manager carries only its type; no host,
            // port or credentials are copied.
            if ((this.license.Option & OptionLicenses.VirtualMachine) != OptionLicenses.VirtualMachine)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotLicense));
            }

            Manager manager = new Manager();
            manager.Type = managerType;
            Logger.CompleteMessage();
            return manager;
        }

        /// <summary>
        /// DPMマネージャを作成
        /// </summary>
        /// <returns>DPMマネージャ情報</returns>
        protected Manager CreateDpmManager()
        {
            Logger.StartMessage();
            // DPM managers need the Base option license and a -name value. The port stays 0 when
            // -port was not given.
            if ((this.license.Option & OptionLicenses.Base) != OptionLicenses.Base)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotLicense));
            }

            Manager manager = new Manager();
            if (string.IsNullOrEmpty(this.hostName))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.OptionError, "-name"));
            }

            // Port and password are copied as parsed; no account is set for this type.
            manager.HostName = hostName;
            manager.PortNo = this.port;
            manager.Password = this.password;
            manager.Type = managerType;
            Logger.CompleteMessage();
            return manager;
        }

        /// <summary>
        /// vCenterマネージャを作成
        /// </summary>
        /// <returns>vCenterマネージャ情報</returns>
        protected Manager CreateVirtualCenterManager()
        {
            Logger.StartMessage();
            // Both vCenter and Xen managers are built here and need the VirtualMachine license.
            if ((this.license.Option & OptionLicenses.VirtualMachine) != OptionLicenses.VirtualMachine)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotLicense));
            }

            Manager manager = new Manager();
            // At least one of -name or -url is required, and either one alone is enough.
            if (string.IsNullOrEmpty(hostName) && string.IsNullOrEmpty(this.url))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.OptionError, string.Empty));
            }

            manager.HostName = hostName;
            if (!string.IsNullOrEmpty(this.url))
            {
                // The Uri constructor throws for a string that is not a valid absolute URI, so a
                // bad -url surfaces here rather than during parsing.
                Uri uri = new Uri(this.url);
                manager.Url = uri;
            }
            else
            {
                // Url is set to null when only a host name was given.
                manager.Url = null;
            }

            manager.PortNo = this.port;
            manager.Password = this.password;
            manager.UserId = this.account;
            manager.Type = managerType;
            Logger.CompleteMessage();
            return manager;
        }

        /// <summary>
        /// Hyper-Vクラスタマネージャを作成
        /// </summary>
        /// <returns>Hyper-Vクラスタマネージャ情報</returns>
        private Manager CreateHyperVClusterManager()
        {
            Logger.StartMessage();
            // Hyper-V clusters need the VirtualMachine license and a host name; host, password and
            // account are copied, but no port.
            if ((this.license.Option & OptionLicenses.VirtualMachine) != OptionLicenses.VirtualMachine)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotLicense));
            }

            Manager manager = new Manager();
            if (string.IsNullOrEmpty(hostName))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.OptionError, string.Empty));
            }

            manager.HostName = hostName;
            manager.Password = this.password;
            manager.UserId = this.account;
            manager.Type = managerType;
            Logger.CompleteMessage();
            return manager;
        }

        /// <summary>
        /// NetvisorProマネージャを作成
        /// </summary>
        /// <returns>NetvisorProマネージャ情報</returns>
        private Manager CreateNetvisorProManager()
        {
            Logger.StartMessage();
            // NetvisorPro needs the Base license and -name; only host and port are copied, with no
            // credentials.
            if ((this.license.Option & OptionLicenses.Base) != OptionLicenses.Base)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotLicense));
            }

            Manager manager = new Manager();
            if (string.IsNullOrEmpty(hostName))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.OptionError, "-name"));
            }

            manager.HostName = hostName;
            manager.PortNo = this.port;
            manager.Type = managerType;
            Logger.CompleteMessage();
            return manager;
        }

        /// <summary>
        /// Software Load Balancerを作成
        /// </summary>
        /// <returns>Software Load Balancerマネージャ情報</returns>
        private Manager CreateSlbManager()
        {
            Logger.StartMessage();
            // The load balancer needs the Base license and -name, and takes host, password,
            // account and port.
            if ((this.license.Option & OptionLicenses.Base) != OptionLicenses.Base)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotLicense));
            }

            Manager manager = new Manager();
            if (string.IsNullOrEmpty(hostName))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.OptionError, "-name"));
            }

            manager.HostName = hostName;
            manager.Password = this.password;
            manager.UserId = this.account;
            manager.PortNo = this.port;
            manager.Type = managerType;
            Logger.CompleteMessage();
            return manager;
        }

        /// <summary>
        /// Programable Flow Controllerを作成
        /// </summary>
        /// <returns>Programmable Flow Controllerマネージャ情報</returns>
        private Manager CreatePfcManager()
        {
            Logger.StartMessage();
            // This type checks the Enterprise edition flag rather than an option flag.
            if ((this.license.Edition & EditionLicense.Enterprise) != EditionLicense.Enterprise)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotLicense));
            }

            Manager manager = new Manager();
            if (string.IsNullOrEmpty(hostName))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.OptionError, "-name"));
            }

            manager.HostName = hostName;
            manager.Password = this.password;
            manager.UserId = this.account;
            manager.PortNo = this.port;
            manager.Type = managerType;
            Logger.CompleteMessage();
            return manager;
        }

        /// <summary>
        /// ストレージマネージャを作成
        /// </summary>
        /// <returns>ストレージマネージャ情報</returns>
        protected Manager CreateStorageManager()
        {
            Logger.StartMessage();
            if ((this.license.Option & OptionLicenses.Base) != OptionLicenses.Base)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotLicense));
            }

            Manager manager = new Manager();

            // Host, user and password start as empty strings so that values a storage type does
            // not use are not left null.
            manager.Type = managerType;
            manager.HostName = "";
            manager.UserId = "";
            manager.Password = "";
            // SMI-S service managers require -url and use the given account and password; the
            // other storage types keep empty credentials.
            if (managerType == ManagerType.SmisService)
            {
                if (string.IsNullOrEmpty(this.url))
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.OptionError, "-url"));
                }

                manager.Url = new Uri(this.url);
                manager.UserId = this.account;
                manager.Password = this.password;
            }
            else
            {
                // Only CaltetixStorage takes an optional URL, and its host is always forced to
                // localhost, whatever -name held.
                if (managerType == ManagerType.CaltetixStorage && !string.IsNullOrEmpty(this.url))
                {
                    manager.Url = new Uri(this.url);
                }

                manager.HostName = "localhost";
            }

            Logger.CompleteMessage();
            return manager;
        }
        
        /// <summary>
        /// vCloud NetworkAndSecurityマネージャを作成
        /// </summary>
        /// <returns>vCloud NetworkAndSecurityマネージャ情報</returns>
        private Manager CreateVcnsManager()
        {
            Logger.StartMessage();
            // Like the flow controller, this type needs the Enterprise edition and a -name value.
            if ((this.license.Edition & EditionLicense.Enterprise) != EditionLicense.Enterprise)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotLicense));
            }

            Manager manager = new Manager();
            if (string.IsNullOrEmpty(hostName))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.OptionError, "-name"));
            }

            manager.HostName = hostName;
            manager.Password = this.password;
            manager.UserId = this.account;
            manager.PortNo = this.port;
            manager.Type = managerType;
            Logger.CompleteMessage();
            return manager;
        }

    }
}
