/*
 * Registers license keys through the shared proxy, taken either from one command-line value or
 * from a text file with one key per line. ParseParams runs first and fills one of two fields:
 * licenseKey for a positional value, or licenseKeys when -filepath is given, in which case
 * GetFileLines checks and reads the file. Invoke then sends whichever field was filled, preferring
 * the single key. Any check that fails sets ParameterCheckErrorString and makes ParseParams return
 * false, which keeps Invoke from running.
 */
namespace ZenvoNor.Tools.Control {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>
    /// AddLicenseコマンドクラス<br />
    /// </summary>
    [CommandAttribute("add license", Help = "COMMANDAddLicense", Description = "TargetAddLicense")]
    [CommandAttribute("addlicense" , Alias = "add license")]
    [CommandConstants(MaxParamNumber = 2, MinParamNumber = 1, Options = new[] { "-filepath" })]
    internal class AddLicense : CommandBase
    {
        /// <summary>
        /// ファイルパス<br />
        /// </summary>
        private const string FilePath = "-filepath";
        
        /// <summary>
        /// ファイルのエンコード<br />
        /// </summary>
        private const string Encoding = "shift_jis";
        
        /// <summary>
        /// 最大のファイルサイズ<br />
        /// </summary>
        private const int MaxFileSize = 512;

        /// <summary>
        /// ライセンスキー<br />
        /// </summary>
        private string licenseKey;

        /// <summary>
        /// ファイルから受け取ったライセンスキー群<br />
        /// </summary>
        private string[] licenseKeys;

        /// <summary>
        /// AvailableExtensionフィールド<br />
        /// </summary>
        /// <remarks>
        /// 利用可能な拡張子.<br />
        /// </remarks>
        private List<string> AvailableExtensions = new List<string> {
            ".txt"
        };

        /// <summary>
        /// パラメーターをチェックします。<br />
        /// </summary>
        /// <returns>チェック結果を返します。<br />
        /// 真：Invokeメソッドに移行する場合。<br />
        /// 偽：Invokeメソッドに移行しない場合。<br />
        /// </returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();
            // When -filepath is present, the file is the only source of keys and no positional
            // value is read. GetFileLines has already set the error text whenever it returns null.
            if (OptionParamTable.ContainsKey(FilePath))
            {
                this.licenseKeys = this.GetFileLines();
                if (this.licenseKeys == null)
                {
                    return false;
                }
            }
            else
            {
                // Without a file, only one positional value is accepted; two or more fail here
                // before any key is read.
                if (this.CommandParams.Length > 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                    return false;
                }

                this.licenseKey = this.CommandParams[0];
                // A key that is empty or only whitespace, such as "  ", is rejected.
                if (string.IsNullOrWhiteSpace(this.licenseKey))
                {
                    this.ParameterCheckErrorString = 
                        string.Format(
                            CultureInfo.CurrentCulture,
                            Resource.FormatError,
                            "Parameter",
                            "LicenseKey");
                    return false;
                }
            }

            Logger.CompleteMessage();
            return true;
        }

        /// <summary>
        /// ファイルから各行を取得する。
        /// </summary>
        /// <returns>各行の文字列情報</returns>
        private string[] GetFileLines()
        {
            // The option may appear with no value after it; when values are present, only the
            // first is used as the path.
            if (OptionParamTable[FilePath].Length == 0)
            {
                this.ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture,
                    Resource.FormatError,
                    "Parameter",
                    FilePath);
                return null;
            }

            string path = OptionParamTable[FilePath][0];
            var file = new FileInfo(path);
            if (!file.Exists)
            {
                this.ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture,
                    Resource.NotFound,
                    FilePath,
                    path);
                return null;
            }

            // The extension is lowered before the lookup, so "KEYS.TXT" passes while "keys.csv"
            // fails with a message listing the allowed extensions.
            if (!this.AvailableExtensions.Contains(file.Extension.ToLower()))
            {
                this.ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture,
                    Resource.ExtensionError,
                    string.Join(",", this.AvailableExtensions));
                return null;
            }

            // An empty file is rejected before it is opened, with the same message as a file
            // holding only blank lines.
            if (file.Length == 0)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NoLicenseKeyError);
                return null;
            }

            // The limit is in kilobytes: 512 * 1024 = 524288 bytes, so a 524289-byte file fails
            // while one of exactly 524288 bytes is read.
            if (file.Length > MaxFileSize * 1024)
            {
                this.ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture,
                    Resource.FileSizeError,
                    MaxFileSize,
                    Resource.SizeUnitKB);
                return null;
            }

            var lines = new List<string>();
            // Inside this class the constant named Encoding hides System.Text.Encoding, which is
            // why the type is written with its full name; the file is decoded as Shift_JIS.
            using (var stream = new StreamReader(path, System.Text.Encoding.GetEncoding(Encoding)))
            {
                string line;
                while ((line = stream.ReadLine()) != null)
                {
                    // Blank and whitespace-only lines are skipped, but kept lines are not trimmed,
                    // so surrounding spaces stay part of the key.
                    if (!string.IsNullOrWhiteSpace(line))
                    {
                        lines.Add(line);
                    }
                }

                stream.Close();
            }

            // Reached when the file has bytes but every line was blank, for example a file of only
            // line breaks.
            if (lines.Count == 0)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NoLicenseKeyError);
                return null;
            }

            return lines.ToArray();
        }

        /// <summary>
        /// 処理
        /// </summary>
        /// <returns>実行文字列</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();
            var proxy = Context.Instance.Proxy;

            // The single key wins if both fields are set; ParseParams fills only one of them, so
            // at most one proxy call is made.
            if (!string.IsNullOrEmpty(this.licenseKey))
            {
                proxy.AddLicense(this.licenseKey);
            }
            else if (this.licenseKeys != null)
            {
                proxy.AddLicenseKeys(this.licenseKeys);
            }

            Logger.CompleteMessage();
            // The command produces no output string.
            return null;
        }
    }
}
