/*
 * Deletes one network by name. ParseParams takes the single positional argument as the network
 * name. Invoke then looks up that network's settings and asks the proxy to delete its identifier.
 * It throws ArgumentException when no setting matches the name.
 */
using System;
using System.Globalization;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// ネットワークを削除する
    /// </summary>
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 1)]
    [Command("network delete", Help = "COMMANDNetworkDelete", Description = "TargetNetworkDelete")]
    class NetworkDelete : CommandBase
    {
        /// <summary>
        /// パラメータ文字列
        /// </summary>
        private const string NETWORKNAME = "NetworkName";

        /// <summary>
        /// ネットワーク名
        /// </summary>
        private string networkName = string.Empty;

        /// <summary>
        /// The check for more than one argument runs before the check for none, so each case gets
        /// its own message. On success the first argument is kept for Invoke.
        /// </summary>
        protected override bool ParseParams(string[] args)
        {
            //パラメータチェック
            if (CommandParams.Length > 1)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            if (CommandParams.Length < 1)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, NETWORKNAME);
                return false;
            }

            //ネットワーク名
            this.networkName = CommandParams[0];
            
            return true;
        }

        protected override string Invoke()
        {
            this.Logger.StartMessage();

            //ネットワーク構成情報の取得
            NetworkSetting networkSetting = NetworkUtility.GetNetworkSetting(this.networkName);
            // A null setting means no network matched the name. The exception stops the command
            // before the proxy is called, so nothing is deleted.
            if (networkSetting == null)
            {
                //コマンドが中断する時は、ArgumentExceptionを設定します
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, NETWORKNAME, this.networkName));
            }

            //プロキシ呼び出し
            Context.Instance.Proxy.DeleteNetwork(new Guid[] { networkSetting.Network.Identifier });

            this.Logger.CompleteMessage();

            return null;
        }
    }
}
