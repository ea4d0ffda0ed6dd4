/*
 * Removes a named address range from a network's address pools. ParseParams stores the network
 * name and range name from exactly two positional arguments, plus an optional -ipversion filter.
 * Invoke loads the network settings, and SetDeletedIpRangeList strips the matching range from each
 * eligible pool in place. The changed settings then go back to the proxy with the tag fetched for
 * that network's identifier. A missing network, an empty pool list or no match in any pool ends
 * the command with ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// アドレスレンジを削除
    /// </summary>
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 4, Options = new string[] { IPVERSION, })]
    [Command("network delete-addresspool", Help = "COMMANDNetworkDeleteAddresspool", Description = "TargetNetworkDeleteAddresspool")]
    class NetworkDeleteAddresspool : CommandBase
    {
        #region フィールド

        /// <summary>
        /// パラメータ文字列
        /// </summary>
        private const string NETWORKNAME = "NetworkName";
        private const string RANGENAME = "RangeName";
        // Option key. Its value is compared with ipv4 and ipv6 through
        // NetworkUtility.CompareString.
        private const string IPVERSION = "-ipversion";

        /// <summary>
        /// ネットワーク名
        /// </summary>
        private string networkName = string.Empty;

        /// <summary>
        /// アドレスレンジ名
        /// </summary>
        private string rangeName = string.Empty;

        /// <summary>
        /// IPバージョンの有無
        /// </summary>
        private bool setIpVersion = false;

        /// <summary>
        /// 指定した場合のIPバージョン
        /// </summary>
        private IpVersionType ipVersion;

        #endregion フィールド

        #region 処理

        protected override bool ParseParams(string[] args)
        {
            //パラメータチェック
            if (this.CommandParams.Length != 2)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            //ネットワーク名
            this.networkName = this.CommandParams[0];
            
            //アドレスレンジ名
            this.rangeName = this.CommandParams[1];

            // The option may be left out, in which case setIpVersion stays false and every pool is
            // examined. When it is given, it must carry exactly one value, either ipv4 or ipv6.
            if (this.OptionParamTable.ContainsKey(IPVERSION))
            {
                //パラメータチェック
                if (this.OptionParamTable[IPVERSION].Length != 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, IPVERSION);
                    return false;
                }
                if (!NetworkUtility.CompareString(this.OptionParamTable[IPVERSION][0], "ipv4") && !NetworkUtility.CompareString(this.OptionParamTable[IPVERSION][0], "ipv6"))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, IPVERSION, this.OptionParamTable[IPVERSION][0]);
                    return false;
                }

                this.setIpVersion = true;
                // The value is already known to be one of the two, so anything that is not ipv4
                // here is ipv6. For example, -ipversion ipv6 sets IPv6, and only IPv6 pools are
                // searched later.
                this.ipVersion = NetworkUtility.CompareString(this.OptionParamTable[IPVERSION][0], "ipv4") ? IpVersionType.IPv4 : IpVersionType.IPv6;
            }

            return true;
        }

        protected override string Invoke()
        {
            this.Logger.StartMessage();

            //ネットワーク構成情報の取得
            NetworkSetting networkSetting = NetworkUtility.GetNetworkSetting(this.networkName);
            // SetDeletedIpRangeList below changes this same settings object, which is then passed
            // to UpdateNetworkSetting. A null here stops the command before anything is changed.
            if (networkSetting == null)
            {
                //コマンドが中断する時は、ArgumentExceptionを設定します
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, NETWORKNAME, this.networkName));
            }

            //削除対象のアドレスレンジの取得
            this.SetDeletedIpRangeList(networkSetting);

            //プロキシ呼び出し
            Context.Instance.Proxy.UpdateNetworkSetting(networkSetting, Context.Instance.Proxy.GetTagByNetworkId(networkSetting.Network.Identifier));

            this.Logger.CompleteMessage();

            return null;
        }

        /// <summary>        
        /// 削除対象のアドレスレンジを取得
        /// </summary>
        /// <param name="network">ネットワーク構成情報</param>
        private void SetDeletedIpRangeList(NetworkSetting network)
        {
            // A network with no pools at all is reported with the same not-found message as a
            // missing range.
            if (network.IpAddressPools.Length < 1)
            {
                //コマンドが中断する時は、ArgumentExceptionを設定します
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound2, RANGENAME, this.rangeName, network.Network.Name));
            }
            
            // Set to true once a matching range has been removed from any pool. If it is still
            // false after the loop, the command fails.
            bool notFound = false;
            foreach (IpAddressPool pool in network.IpAddressPools)
            {
                //IPバージョンの指定がある場合
                if (this.setIpVersion && pool.IpVersion != this.ipVersion)
                {
                    // Pools of the other IP version are skipped only when -ipversion was given.
                    continue;
                }

                //登録済みのアドレスレンジの取得
                List<IpAddressRange> list = new List<IpAddressRange>(pool.IpAddressRanges);

                //入力されたアドレスレンジ名から該当のアドレスレンジの取得
                IpAddressRange range = NetworkUtility.GetIpAddressRange(this.rangeName, list);

                //削除対象の決定
                if (range != null)
                {
                    // Every eligible pool is searched, so a range name found in both an IPv4 and
                    // an IPv6 pool is removed from each, unless -ipversion narrows the search. The
                    // pool's array is replaced with the shortened copy.
                    list.Remove(range);
                    notFound = true;
                    pool.IpAddressRanges = list.ToArray();
                }
            }

            //存在しない場合エラー
            if (!notFound)
            {
                //コマンドが中断する時は、ArgumentExceptionを設定します
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound2, RANGENAME, this.rangeName, network.Network.Name));
            }
        }

        #endregion 処理
    }
}
