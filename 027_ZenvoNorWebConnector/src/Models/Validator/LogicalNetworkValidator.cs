using System;
using System.Linq;

using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Requests.LogicalNetworks.v20140410;

namespace ZenvoNor.WebConnector.Models.Validator{
    using Base = ZenvoNor.WebConnector.Models.Validator.BaseValidator;

    public static class LogicalNetworkValidator{
        /// <summary>
        /// UpdateOrCreateLogicalNetwork 用の Validator メソッド.
        /// </summary>
        /// <param name="model">UpdateOrCreateLogicalNetwork モデル</param>
        /// <param name="update"></param>
        public static void Validate(this UpdateOrCreateLogicalNetwork model, bool update){
            // Only the presence of the body is checked. The update flag is ignored, so create and
            // update pass the same way.
            if(model == null){
                throw new HttpBadRequestException("Missing request body.");
            }
        }

        /// <summary>
        /// 文字列がブランクでない場合に FirewallSetting で利用可能な IPAddrを検証する (空文字、空白のみの場合は検証しない)
        /// </summary>
        /// <param name="v">文字列</param>
        /// <param name="paramName">変数名 (検証エラー用)</param>
        public static void ValidateFirewallSettingIPAddressIfNotBlank(this string v, string paramName){
            if(v.IsNotBlank()){
                ValidateFirewallSettingIPAddress(v, paramName);
            }
        }

        /// <summary>
        /// 文字列が FirewallSetting で利用可能な IPAddrであるかどうかを検証する
        /// </summary>
        /// <param name="v">文字列</param>
        /// <param name="paramName">変数名 (検証エラー用)</param>
        public static void ValidateFirewallSettingIPAddress(this string v, string paramName){
            // v must not be null here, because Contains is called on it directly; the IfNotBlank
            // variant filters that case out. The format is chosen by marker: any "/" means CIDR,
            // otherwise any "-" means a range, otherwise a single address. A value holding both
            // markers goes to the CIDR check.
            if(v.Contains("/")){
                Base.ValidateCidrBlockIPAddress(v, paramName);
                return;
            }
            if(v.Contains("-")){
                Base.ValidateMultiIPAddress(v, paramName);
                return;
            }
            Base.ValidateSingleIPAddress(v, paramName);
        }
    }
}
