/*
 * Reads one command parameter and prints its encrypted form, produced by EncryptManager with the
 * Rijndael encoding type, to the console.
 */
using System;
using ZenvoNor.Encrypt;
using ZenvoNor.Tools;
using ZenvoNor.Tools.Encrypt;

namespace ZenvoNor.Tools.Encrypt {
    /// <summary>コマンド[EncryptString]を表します。</summary>
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 1)]
    [Command("encryptstring",Alias = "encrypt-string")]
    [UcConnection(Inhibit = true)]
    [Command("encrypt-string", Help = "COMMANDEncryptString", Description = "TargetEncryptString")]
    internal class EncryptString : CommandBase {
        private string encData;

        /// <summary>
        /// パラメータを解析します。
        /// </summary>
        /// <param name="args">コマンド入力文字列。</param>
        protected override bool ParseParams(string[] args) {
            encData = this.CommandParams[0];
            return true;
        }

        /// <summary>
        /// 指定された文字列を暗号化して出力します。
        /// </summary>
        protected override string Invoke() {

            // The result is written directly to standard output and not returned, so the caller
            // gets null.
            string cypherData = EncryptManager.Encode(EncodingType.RijndaelCipher, encData);
            Console.WriteLine(cypherData);
            return null;
        }
    }
}
