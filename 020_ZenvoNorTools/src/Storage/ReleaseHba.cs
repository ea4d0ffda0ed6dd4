/*
 * Implements the release hba command, which asks the server to release one HBA, given by its WWPN
 * and an optional WWNN, from a named disk controller of a named disk array. ParseParams stores the
 * three positional values and the option values in fields, and Invoke then uses those fields.
 * Invoke finds the single array that matches by name and optional serial number, then the
 * controller by name, and sends a new HBA part record to the server.
 */
using System;
using System.Globalization;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Storage
{
    /// <summary>
    /// release hbaコマンドクラス
    /// </summary>
    [CommandAttribute("release hba", Help = "COMMANDReleaseHba", Description = "TargetReleaseHba")]
    [CommandAttribute("releaseHba", Alias = "release hba")]
    [CommandConstantsAttribute(MinParamNumber = 3, MaxParamNumber = 7, Options = new string[] { "-wwnn", "-serialno" })]
    class ReleaseHba : CommandBase
    {
        // WWPN
        private String wwpn;
        // WWNN
        private String wwnn;
        // DiskController
        private String diskcontroller;
        // DiskArray
        private String diskarray;
        // SerialNumber
        private String serialNumber;

        /// <summary>
        /// パラメータチェックを行う。
        /// </summary>
        /// <param name="args">パラメータ</param>
        /// <returns>チェック結果</returns>
        protected override Boolean ParseParams(String[] args)
        {
            // StartMessage here and CompleteMessage at the end bracket successful parsing; each
            // early return skips CompleteMessage.
            Logger.StartMessage();
            // 必須パラメータ
            if (CommandParams.Length != 3)
            {
                // Exactly three positional values are required, in the order array name,
                // controller name and WWPN.
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }
            // 空白不許可
            foreach (String parameter in CommandParams)
            {
                if (String.IsNullOrEmpty(parameter))
                {
                    this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "Parameter");
                    return false;
                }
            }

            // DiskArray
            diskarray = Utility.Logging("DiskArray     ", CommandParams[0]);
            // DiskController
            diskcontroller = Utility.Logging("DiskController", CommandParams[1]);
            // WWPN
            wwpn = Utility.Logging("WWPN          ", CommandParams[2]);

            foreach (String optionKey in OptionParamTable.Keys)
            {
                //値の数のチェック
                if (OptionParamTable[optionKey].Length != 1)
                {
                    this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                    return false;
                }
                //値の空白チェック
                if (String.IsNullOrEmpty(OptionParamTable[optionKey][0]))
                {
                    this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.OptionError, optionKey);
                    return false;
                }
                // Option keys are compared in lower case; any key other than -wwnn or -serialno is
                // rejected with OptionNoExistError.
                switch (optionKey.ToLower())
                {
                    case "-wwnn":
                        // WWNN
                        wwnn = Utility.Logging("WWNN          ", OptionParamTable[optionKey][0]);
                        break;
                    case "-serialno":
                        // SerialNumber
                        serialNumber = Utility.Logging("SerialNumber  ", OptionParamTable[optionKey][0]);
                        break;
                    default:
                        this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.OptionNoExistError, optionKey);
                        return false;
                }
            }
            Logger.CompleteMessage();
            return true;
        }

        /// <summary>
        /// 処理の実行を行う。
        /// </summary>
        /// <returns>処理結果</returns>
        protected override String Invoke()
        {
            // OLIB接続 Proxy
            global::UniversalConnectorServerClient serv = Context.Instance.Proxy;

            // DiskArray取得
            DiskArray diskArry = null;

            // Every array is scanned: the name must match ignoring case, and when a serial number
            // is given it must match too.
            foreach (DiskArray da in serv.EnumerateDiskArray())
            {
                //名前で検索
                if (!diskarray.Equals(da.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    continue;
                }
                //シリアル指定ありで検索
                if (!String.IsNullOrEmpty(serialNumber) &&
                    !serialNumber.Equals(da.SerialNumber, StringComparison.CurrentCultureIgnoreCase))
                {
                    continue;
                }
                // A second array that passes both filters throws DuplicateHit, so an ambiguous
                // name has to be resolved with -serialno.
                if (diskArry != null)
                {
                    //既に見つかっているので重複エラー
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.DuplicateHit));
                }
                diskArry = da;
            }

            if (diskArry == null)
            {
                //見つからないのでエラー
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotFound3, diskarray));
            }

            // DiskController取得
            DiskController diskCot = null;
            // Controllers are matched by name ignoring case; if several share a name, the last one
            // enumerated is kept, with no duplicate error.
            foreach (DiskController dc in serv.EnumerateDiskControllerByDiskArrayId(diskArry.Identifier))
            {
                if (!diskcontroller.Equals(dc.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    continue;
                }
                diskCot = dc;
            }

            if (diskCot == null)
            {
                //見つからないのでエラー
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotFound3, diskcontroller));
            }

            // The HBA is described by a new part record with status Discovered; the WWNN stays
            // null when -wwnn was not given.
            Parts hbaParts = new Parts();
            hbaParts.Type = PartsType.Hba;
            hbaParts.Address = wwpn;
            hbaParts.ExpandedAddress = wwnn;
            hbaParts.ManagedStatus = ManagedStatus.Discovered;

            // Hba解除処理
            String ret = serv.ReleaseHba(diskArry.Identifier, diskCot.Identifier, hbaParts);

            // The server's reply is returned unchanged as the command result.
            return ret;
        }

    }
}
