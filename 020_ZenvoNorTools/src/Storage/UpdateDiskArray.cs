/*
 * Changes the stored settings of one disk array: its IP address, account, password, scope, and
 * whether the IOPS capability is used. ParseParams checks the array name and each option, and
 * records both the values and per-option flags. Invoke looks the array up by name and optional
 * serial number, and requires it to be managed. It then checks the given options against the
 * array's manufacturer and manager type, and applies only the flagged changes to the fetched
 * DiskArray object. Finally it logs the values (leaving out the password) and sends the object
 * through the server proxy. The flags, not the values, decide what changes, so an empty password
 * still counts as an update.
 */
using System;
using ZenvoNor.Model;
using System.Net;
using System.Globalization;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Storage
{
    /// <summary>
    /// DiskArray情報更新コマンド
    /// </summary>
    [Command("updatediskarray", Alias = "update diskarray")]
    [CommandConstants(MaxParamNumber = 11, Options = new string[]{
        IPADDRESS,ACCOUNT,PASSWORD,SCOPE,IOPS,SERIALNO })]
    [ConcealLog(Options = new string[] { PASSWORD })]
    [Command("update diskarray", Help = "COMMANDUpdateDiskArray", Description = "TargetUpdateDiskArray")]
    class UpdateDiskArray : CommandBase
    {

        /// <summary>
        /// IPアドレス
        /// </summary>
        private const string IPADDRESS = "-ip";
        /// <summary>
        /// 管理用アカウント
        /// </summary>
        private const string ACCOUNT = "-account";
        /// <summary>
        /// パスワード
        /// </summary>
        private const string PASSWORD = "-p";
        /// <summary>
        /// スコープ
        /// </summary>
        private const string SCOPE = "-scope";
        /// <summary>
        /// IOPS
        /// </summary>
        private const string IOPS = "-iops";

        /// <summary>
        /// シリアル番号
        /// </summary>
        private const string SERIALNO = "-serialno";

        /// <summary>
        /// IPアドレスの値
        /// </summary>
        private IPAddress hardwareIp = null;
        /// <summary>
        /// 否かのフラグ
        /// </summary>
        private bool isUpdateAccount = false;
        /// <summary>
        /// 否かのフラグ
        /// </summary>
        private bool isUpdatePassword = false;
        /// <summary>
        /// 否かのフラグ
        /// </summary>
        private bool isUpdateScope = false;
        /// <summary>
        /// スコープの値
        /// </summary>
        private int scope;
        /// <summary>
        ///  更新フラグ
        /// </summary>
        private bool isUpdateIOPS = false;
        /// <summary>
        /// IOPS有効無効フラグ
        /// </summary>
        private bool IOPSFlag = false;
        /// <summary>
        /// DiskArray名称
        /// </summary>
        private string diskArrayName = "";
        /// <summary>
        /// アカウントの値
        /// </summary>
        private string account = "";
        /// <summary>
        /// パスワードの値
        /// </summary>
        private string password = "";
        /// <summary>
        /// シリアル番号文字列
        /// </summary>
        private string serialNum = "";

        /// <summary>
        /// Cultureのフィールド
        /// </summary>
        private CultureInfo culture = CultureInfo.CurrentCulture;

        /// <summary>
        /// オプション解析
        /// </summary>
        /// <param name="args">引数</param>
        /// <returns>解析結果</returns>
        protected override bool ParseParams(string[] args)
        {
            // 第一引数
            if (CommandParams.Length != 1)
            {
                // 引数の数が不正なとき
                ParameterCheckErrorString = string.Format(culture, Resource.ParameterNumberError);
                return false;
            }
            // The single positional argument is the array name, and it must not be empty.
            this.diskArrayName = CommandParams[0];
            if (string.IsNullOrEmpty(this.diskArrayName))
            {
                ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "DiskArrayName");
                return false;
            }

            // ip, account, password, iops はいずれか一つは指定されていなければならない
            if ( false == OptionParamTable.ContainsKey(IPADDRESS) &&
                 false == OptionParamTable.ContainsKey(ACCOUNT) &&
                 false == OptionParamTable.ContainsKey(PASSWORD) &&
                 false == OptionParamTable.ContainsKey(IOPS) )
            {
                // Only -ip, -account, -p and -iops count here. '-scope 1' or '-serialno X' given
                // alone still fails with the argument-count error, so scope can only change
                // together with one of these.
                ParameterCheckErrorString = string.Format(culture, Resource.ParameterNumberError);
                return false;
            }

            // オプション引数
            // ip
            if (OptionParamTable.ContainsKey(IPADDRESS))
            {
                // A missing or empty value for -ip is an option error. More than one value is a
                // wrong value, quoted by its second entry.
                if (OptionParamTable[IPADDRESS].Length == 0 || string.IsNullOrEmpty(OptionParamTable[IPADDRESS][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, IPADDRESS);
                    return false;
                }
                if (OptionParamTable[IPADDRESS].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, IPADDRESS, OptionParamTable[IPADDRESS][1]);
                    return false;
                }

                // IPアドレスの入力チェック
                if (false == IPAddress.TryParse(OptionParamTable[IPADDRESS][0], out this.hardwareIp))
                {
                    // hardwareIp is non-null only after a successful parse. Invoke uses that
                    // non-null value as the sign that -ip was given, instead of a separate flag.
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, IPADDRESS, OptionParamTable[IPADDRESS][0]);
                    return false;
                }
            }

            // account
            if (OptionParamTable.ContainsKey(ACCOUNT))
            {
                if (OptionParamTable[ACCOUNT].Length == 0 || string.IsNullOrEmpty(OptionParamTable[ACCOUNT][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, ACCOUNT);
                    return false;
                }
                if (OptionParamTable[ACCOUNT].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, ACCOUNT, OptionParamTable[ACCOUNT][1]);
                    return false;
                }
                // Invoke applies the account only through this flag, so the stored value alone has
                // no effect.
                this.isUpdateAccount = true;
                this.account = OptionParamTable[ACCOUNT][0];
            }

            // password
            if (OptionParamTable.ContainsKey(PASSWORD))
            {
                if (OptionParamTable[PASSWORD].Length > 1)
                {
                    // password引数は長さは 0 以上（値指定なしで入力要求を出す仕様があるため）
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, PASSWORD, OptionParamTable[PASSWORD][1]);
                    return false;
                }
                // The flag is set even when -p has no value. In that case password stays empty and
                // is still written to the array object in Invoke.
                this.isUpdatePassword = true;
                if (OptionParamTable[PASSWORD].Length == 1)
                {
                    this.password = OptionParamTable[PASSWORD][0];
                }
            }

            // scope
            if (OptionParamTable.ContainsKey(SCOPE))
            {
                if (OptionParamTable[SCOPE].Length == 0 || string.IsNullOrEmpty(OptionParamTable[SCOPE][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, SCOPE);
                    return false;
                }
                if (OptionParamTable[SCOPE].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, SCOPE, OptionParamTable[SCOPE][1]);
                    return false;
                }

                // Scope must parse as an integer from 0 to 2 inclusive: '2' passes, while '3',
                // '-1' and 'x' are rejected.
                if (false == int.TryParse(OptionParamTable[SCOPE][0], out scope) || scope < 0 || 2 < scope)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError, SCOPE, OptionParamTable[SCOPE][0]);
                    return false;
                }
                this.isUpdateScope = true;
            }

            // iops
            if (OptionParamTable.ContainsKey(IOPS))
            {
                if (OptionParamTable[IOPS].Length == 0 || string.IsNullOrEmpty(OptionParamTable[IOPS][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, IOPS);
                    return false;
                }
                if (OptionParamTable[IOPS].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, IOPS, OptionParamTable[IOPS][1]);
                    return false;
                }

                // on/offチェック
                isUpdateIOPS = true;
                // The comparison ignores case through ToLower, so 'ON' enables and 'Off' disables.
                // isUpdateIOPS is already set at this point, but any other word makes the method
                // return false.
                string str = OptionParamTable[IOPS][0].ToLower();
                if (str.Equals("on"))
                {
                    IOPSFlag = true;
                }
                else if (!(str.Equals("off")))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, IOPS, OptionParamTable[IOPS][0]);
                    return false;
                }
            }
            // -serialno
            if (OptionParamTable.ContainsKey(SERIALNO))
            {
                if (OptionParamTable[SERIALNO].Length == 0 || string.IsNullOrEmpty(OptionParamTable[SERIALNO][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, SERIALNO);
                    return false;
                }
                if (OptionParamTable[SERIALNO].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, SERIALNO, OptionParamTable[SERIALNO][1]);
                    return false;
                }

                // The serial number only narrows the name lookup in Invoke. It is never written to
                // the array.
                this.serialNum = OptionParamTable[SERIALNO][0];
            }

            return true;
        }

        /// <summary>
        /// サーバのメソッドの実行
        /// </summary>
        /// <returns>サーバのメソッドの実行結果</returns>
        protected override string Invoke()
        {
            //DiskArray名称からDiskArrayを取得する
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;
            int errCount = 0;
            // A serial number given with -serialno takes part in the lookup. A null result is
            // reported as not found, and an errCount above one as a duplicate.
            DiskArray diskArray = StorageUtility.GetDiskArrayByName(diskArrayName, serialNum, ref errCount);
            if (diskArray == null)
            {
                throw new ArgumentException(string.Format(culture, Resource.NotFound, "DiskArrayName", diskArrayName));
            }
            else if (errCount > 1)
            {
                throw new ArgumentException(string.Format(culture, Resource.DuplicateHit2, "DiskArrayName", diskArrayName));
            }

            //1-2-1Managedチェック
            if (diskArray.ManagedStatus != ManagedStatus.Managed)
            {
                // Only managed arrays are accepted. This is checked before any option is compared
                // with the manufacturer.
                throw new ArgumentException(string.Format(culture, Resource.NotManaged, "DiskArrayName", diskArrayName));
            }

            //製造元取得
            ManufacturerId manufacturerId = ManufacturerId.Unknown;
            // A manufacturer string that matches no enum value counts as Unknown, so it falls on
            // the non-CALTETIX side of the checks below.
            if (!Enum.TryParse(diskArray.Manufacturer, out manufacturerId))
            {
                // On failure, Enum.TryParse leaves the default value of the enum, so this
                // assignment pins the fallback to Unknown explicitly.
                manufacturerId = ManufacturerId.Unknown;
            }

            //SSC-16027-7-1-7.不正値チェック
            //-iopsを使用する場合はNECのストレージのみ
            if ((isUpdateIOPS) && (manufacturerId != ManufacturerId.CALTETIX))
            {
                // -iops is allowed only when the manufacturer parses to CALTETIX, while -ip,
                // -account and -p below are refused for it. For example, an Unknown manufacturer
                // with '-iops on' fails here.
                throw new ArgumentException(string.Format(culture, Resource.NotSpecify2, diskArrayName, IOPS));
            }

            //SSC-16027-7-2-7.不正値チェック
            //-ipを使用する場合はNEC以外のストレージ
            if ((hardwareIp != null) && (manufacturerId == ManufacturerId.CALTETIX))
            {
                throw new ArgumentException(string.Format(culture, Resource.NotSpecify2, diskArrayName, IPADDRESS));
            }

            //SSC-16027-7-3-7.不正値チェック
            //-accountを使用する場合はNEC以外のストレージ
            if ((isUpdateAccount) && (manufacturerId == ManufacturerId.CALTETIX))
            {
                throw new ArgumentException(string.Format(culture, Resource.NotSpecify2, diskArrayName, ACCOUNT));
            }

            //SSC-16027-7-4-7.不正値チェック
            //-pを使用する場合はNEC以外のストレージ
            if ((isUpdatePassword) && (manufacturerId == ManufacturerId.CALTETIX))
            {
                throw new ArgumentException(string.Format(culture, Resource.NotSpecify2, diskArrayName, PASSWORD));
            }

            //SSC-16027-7-4-16.利用可能コマンドチェック
            //SymmetrixおよびNEC以外のSMI-Sストレージは更新不可
            ManagerType managerType = Utility.GetStorageTypeByDiskArry(diskArray);
            // Symmetrix arrays and non-CALTETIX SMI-S arrays cannot be updated at all, whatever
            // options were given.
            if ((managerType == ManagerType.Symmetrix)||(
                (managerType == ManagerType.SmisService)&&(manufacturerId != ManufacturerId.CALTETIX)))
            {
                // This test comes after the option checks, so a mismatched option on such an array
                // reports that option's error first.
                throw new ArgumentException(string.Format(culture, Resource.NotModified, diskArrayName));
            }

            //IPアドレスの設定
            if (hardwareIp != null)
            {
                // Changes are made on the fetched object, so fields without a flag keep the values
                // the lookup returned.
                diskArray.IpAddress = hardwareIp;
            }

            //アカウントの設定
            if (isUpdateAccount)
            {
                diskArray.UserId = account;
            }

            //パスワードの設定
            if (isUpdatePassword)
            {
                diskArray.Password = password;
            }

            //スコープの設定
            if (isUpdateScope && managerType == ManagerType.Clarix)
            {
                // Scope is applied for only one manager type. For any other type, a valid -scope
                // passes ParseParams but is not applied.
                diskArray.Scope = scope;
            }

            //IOPSの設定
            if (isUpdateIOPS)
            {
                if (IOPSFlag)
                {
                    // Only the IOPS bit is set or cleared, and other capability bits stay as they
                    // are. For example, with IOPS and one other bit set, 'off' leaves just the
                    // other bit.
                    diskArray.UsesCapability |= StorageCapability.IOPS;
                }
                else
                {
                    diskArray.UsesCapability &= (~StorageCapability.IOPS);
                }
            }

            //引数のLog出力
            string Id = String.Format(culture, "DiskArray Id: {0}, DiskArray Name : {1}"
                                    , diskArray.Identifier, diskArray.Name);
            // Options that were not given are logged with their defaults: a null IP prints as
            // empty, and scope prints as 0.
            string IPAddress = String.Format(culture, "IPAddress : {0}", hardwareIp);
            string Account = String.Format(culture, "UserName : {0}", account);
            string Scope = String.Format(culture, "Scope : {0}", scope);
            string IOPSFlag_ = String.Format(culture, "IOPS : {0}", IOPSFlag);
            // The password is not part of the log string, only the id, name, IP, account, scope
            // and IOPS flag.
            string logStr = String.Format(culture, "{0}, {1}, {2}, {3}, {4}"
                                        , Id, IPAddress, Account, Scope,IOPSFlag_ );
            Logger.DebugLogging(logStr, "Update DiskArray");

            //指定した情報で更新を行う
            string result = proxy.UpdateDiskArray(diskArray, isUpdatePassword);
            // The password flag is sent together with the object, and the server's result string
            // is returned unchanged.
            return result;
        }
    }
}
