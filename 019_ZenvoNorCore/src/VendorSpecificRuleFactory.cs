/*
 * Holds vendor rules keyed by enterprise and hands out the rule for a given enterprise, or null
 * when none is registered.
 */
using System;
using SystemProvisioning;
using System.Collections.Generic;

namespace ZenvoNor.Core
{
    // ベンダ固有ルールのファクトリ
    class VendorSpecificRuleFactory
    {
        /// <summary>
        /// Rules keyed by enterprise string; the dictionary is kept as passed in, not copied.
        /// </summary>
        private Dictionary<string, VendorSpecificRule> ruleList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ruleList">ベンダ固有ルールのリスト</param>
        internal VendorSpecificRuleFactory(Dictionary<string, VendorSpecificRule> ruleList)
        {
            this.ruleList = ruleList;
        }

        /// <summary>
        /// ベンダ固有ルールを取得する。
        /// </summary>
        /// <param name="enterprise">エンタープライズ</param>
        /// <returns>ベンダ固有ルール</returns>
        internal VendorSpecificRule GetVendorRule(string enterprise)
        {
            EventManagerLog.DebugLog("VSRF.GetVendorRule", DLevel.DEBUG, "Called. Enterprise:" + enterprise);

            try
            {
                // An empty list or an unknown enterprise gives null. With a non-empty list, a null
                // enterprise makes ContainsKey throw ArgumentNullException, which is logged and
                // rethrown.
                if (ruleList.Count > 0 && ruleList.ContainsKey(enterprise))
                {
                    EventManagerLog.DebugLog("VSRF.GetVendorRule", DLevel.DEBUG, "Rule list exists.");
                    return ruleList[enterprise];
                }
                else
                {
                    EventManagerLog.DebugLog("VSRF.GetVendorRule", DLevel.DEBUG, "Specified rule list does not exists.");
                    return null;
                }
            }
            catch (Exception ex)
            {
                EventManagerLog.ExceptionLog("VSRF.GetVendorRule", DLevel.INFO, ex);
                // Rethrowing with a bare throw keeps the original stack trace after logging.
                throw;
            }
        }
    }
}
