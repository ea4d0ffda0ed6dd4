/*
 * Holds the BMC alive-monitoring settings as a serializable data contract. Public constants give
 * each setting's default, the constructor copies them into the properties, and two
 * reflection-based methods export the current values. ToCsv and ToDictionary both walk
 * GetType().GetProperties(), so every public instance property is exported, including any a
 * subclass adds, and the constants are not. GetName turns a property-access lambda into the
 * property's name, so a setting can be named without a string literal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// 
    /// BMC死活監視設定情報を扱うクラス
    /// 
    [DataContract]
    public class BmcAliveMonitoringConfiguration
    {
        /// 
        /// 死活監視機能の有効フラグデフォルト値
        /// 
        public const bool DEFAULT_MONITORING_ENABLE = true;
        /// 
        /// 死活監視機能のデフォルト値
        /// 
        public const bool DEFAULT_MONITORING_DEFAULT = true;
        /// 
        /// 死活監視設定変更反映時間のデフォルト値
        /// 
        public const int DEFAULT_MONITORING_INTERVAL = 30;
        /// 
        /// SCSMウォッチドッグ常駐時、BMC監視を行わないモード時間
        /// 
        public const int DEFAULT_MONITORING_SKIP_INTERVAL = 15;
        /// 
        /// IpmiPingリトライ回数　
        /// 
        public const int DEFAULT_MONITORING_RETRY = 3;
        /// 
        /// IpmiPingリトライ間隔
        /// 
        public const int DEFAULT_MONITORING_RETRY_INTERVAL = 50;
        /// 
        /// 監視スレッド動作数
        /// 
        public const int DEFAULT_MONITORING_THREADS = 3;
        /// 
        /// コマンドタイムアウト時間[秒]
        /// 
        public const int DEFAULT_COMMAND_TIMEOUT = 5;
        /// 
        /// 死活監視機能を有効化するかどうかを表す
        /// 
        [DataMember]
        public bool BmcEnableAliveMonitor
        {
            get;
            set;
        }
        /// 
        /// SCSM登録時のBMC監視有効/無効値
        /// 
        [DataMember]
        public bool BmcDefaultEnableMonitor
        {
            get;
            set;
        }
        /// 
        /// BMC死活監視間隔[秒]
        /// 
        [DataMember]
        public int BmcMonitoringInterval
        {
            get;
            set;
        }
        /// 
        /// SCSMウォッチドッグ常駐時、BMC監視を行わないモード時間[秒]
        /// 
        [DataMember]
        public int BmcMonitoringSkipInterval
        {
            get;
            set;
        }
        /// 
        /// BMC死活リトライ回数
        /// 
        [DataMember]
        public int BmcMonitoringRetry
        {
            get;
            set;
        }
        /// 
        /// BMCリトライ間隔[ms]、
        /// 
        [DataMember]
        public int BmcMonitoringRetryInterval
        {
            get;
            set;
        }
        /// 
        /// BMC監視実行スレッド数
        /// 
        [DataMember]
        public int BmcMonitoringThreads
        {
            get;
            set;
        }
        /// 
        /// コマンドタイムアウト[秒]
        /// 
        [DataMember]
        public int BmcCommandTimeout
        {
            get;
            set;
        }
        /// 
        /// BMCモード動作時の動作ポリシー
        /// 
        [DataMember]
        public string BmcMonitoringPolicy
        {
            get;
            set;
        }
        /// <summary>
        /// Fills every property from its DEFAULT_ constant, for example BmcMonitoringInterval 30
        /// and BmcMonitoringRetryInterval 50. DataContractSerializer does not run constructors when
        /// it deserializes, so a member absent from the incoming data ends up false, 0 or null
        /// instead of these defaults.
        /// </summary>
        public BmcAliveMonitoringConfiguration()
        {
            BmcEnableAliveMonitor = DEFAULT_MONITORING_ENABLE;
            BmcDefaultEnableMonitor = DEFAULT_MONITORING_DEFAULT;
            BmcMonitoringInterval = DEFAULT_MONITORING_INTERVAL;
            BmcMonitoringSkipInterval = DEFAULT_MONITORING_SKIP_INTERVAL;
            BmcMonitoringRetry = DEFAULT_MONITORING_RETRY;
            BmcMonitoringRetryInterval = DEFAULT_MONITORING_RETRY_INTERVAL;
            BmcMonitoringThreads = DEFAULT_MONITORING_THREADS;
            BmcCommandTimeout = DEFAULT_COMMAND_TIMEOUT;
            // An empty string rather than null keeps ToCsv and ToDictionary from meeting a null
            // here; ToCsv calls ToString on each value, and a null value would throw
            // NullReferenceException.
            BmcMonitoringPolicy = "";
        }
        /// 
        /// データをカンマ区切りの文字列にして返す
        /// 
        /// <returns></returns>
        public string ToCsv()
        {
            // Each value is converted with ToString and joined with commas in the order reflection
            // returns the properties, which .NET does not guarantee. Booleans print as True or
            // False, and the default empty policy adds an empty field. Values are not quoted or
            // escaped, so a policy containing a comma yields extra fields.
            return String.Join(",", GetType().GetProperties().Select(x => x.GetValue(this).ToString()).ToArray());
        }
        /// 
        /// Dictionary形式に変換する
        /// 
        /// <returns></returns>
        public Dictionary<string, object> ToDictionary()
        {
            var dic = new Dictionary<string, object>();
            foreach (var property in GetType().GetProperties())
            {
                // The indexer keeps one entry per property name, and a null property value is
                // stored as null rather than skipped.
                dic[property.Name] = property.GetValue(this);
            }
            return dic;
        }
        /// 
        /// 変数名の文字列を返す
        /// 
        /// <param name="e"></param>
        /// <returns></returns>
        public static string GetName<T>(System.Linq.Expressions.Expression<Func<T>> e)
        {
            // For () => config.BmcMonitoringInterval the body is a MemberExpression and the result
            // is "BmcMonitoringInterval". A body of any other kind, such as a method call, throws
            // InvalidCastException at this cast.
            return ((System.Linq.Expressions.MemberExpression)e.Body).Member.Name;
        }
    }
}
