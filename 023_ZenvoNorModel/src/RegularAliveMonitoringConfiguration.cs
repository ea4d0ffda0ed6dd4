/*
 * Holds the regular alive-monitoring settings as a data contract: on/off switches, which server
 * kinds are watched, ping and port check timing, thread counts and parallelism. The constructor
 * copies private DEFAULT_ constants into the properties, and ToCsv writes all seventeen properties
 * in a fixed order. The public KEY_ constants are registry value names, and
 * REGISTRY_PATH_ALIVEMONITOR is a registry key path; nothing in the class itself reads them.
 */
using System.Runtime.Serialization;
using System;

namespace ZenvoNor.Model
{
    /// 
    /// 通常死活監視設定情報を扱うクラス
    /// 
    [DataContract]
    public class RegularAliveMonitoringConfiguration
    {
        /// <summary>
        /// These defaults are private, unlike those of BmcAliveMonitoringConfiguration, so outside
        /// code sees them only through a new instance's property values.
        /// </summary>
        private const int DEFAULT_MONITORING_INTERVAL = 5;
        private const int DEFAULT_PING_TIMEOUT = 3;
        private const int DEFAULT_PING_RETRY = 3;
        private const int DEFAULT_PING_SEND_INTERVAL = 1;
        private const int DEFAULT_PORT_MIN_THREADS = 3;
        private const int DEFAULT_PORT_MAX_THREADS = 25;
        private const int DEFAULT_PORT_CONNECT_RETRY = 0;
        private const int DEFAULT_PORT_CONNECT_TIMEOUT = 4;
        /// <summary>
        /// This is the default for PortBlockBorder, in milliseconds per that property's
        /// description. Its registry key constant is named KEY_TCPPORT_BLOCK_BORDER, so the
        /// constant, property and key names all differ.
        /// </summary>
        private const int DEFAULT_CONNECT_PORT_POLL_TIME = 100;
        /// <summary>
        /// This is the default for MaxParallelOperations, the number of hosts that may be monitored
        /// at the same time per its description.
        /// </summary>
        private const int DEFAULT_MAX_PARALLEL_OPERATIONS = 10;
        /// 
        /// 通常監視設定のレジストリキー
        /// 
        public const string REGISTRY_PATH_ALIVEMONITOR = "Software\\CALTETIX\\PVM\\AliveMonitor";
        /// 
        /// 通常死活監視機能を有効化するかどうかを表すキー
        /// 
        public const string KEY_ENABLE_REGULAR_ALIVE_MONITOR = "EnableRegularAliveMonitor";
        /// 
        /// Ping監視機能を有効化するかどうかを表すキー
        /// 
        public const string KEY_ENABLE_PING_MONITOR = "EnablePingMonitor";
        /// 
        /// Port監視機能を有効化するかどうかを表すキー
        /// 
        public const string KEY_ENABLE_PORT_MONITOR = "EnablePortMonitor";
        /// 
        /// VMS監視監視機能を有効化するかどうかを表すキー
        /// 
        public const string KEY_ENABLE_VMS_MONITOR = "EnableVmsMonitor";
        /// 
        /// 監視間隔[分]
        /// 
        public const string KEY_MONITOR_INTERVAL = "MonitorInterval";
        /// 
        /// 物理サーバを監視対象とするかどうかを表すキー
        /// 
        public const string KEY_MONITOR_PHYSICAL = "MonitoringPhysical";
        /// 
        /// VM管理対象のVMサーバを監視対象とするかどうかを表すキー
        /// 
        public const string KEY_MONITOR_VMSERVER = "MonitoringVMServer";
        /// 
        /// VM管理対象のVMを監視対象とするかどうかを表すキー
        /// 
        public const string KEY_MONITOR_VM = "MonitoringVM";
        /// 
        /// IpmiPingタイムアウト期間[秒]、
        /// 
        public const string KEY_PING_TIMEOUT = "PingTimeout";
        /// 
        /// IpmiPingリトライ回数　
        /// 
        public const string KEY_PING_RETRY = "PingRetry";
        /// 
        /// IpmiPingリトライ間隔[秒]
        /// 
        public const string KEY_PING_SEND_INTERVAL = "PingSendInterval";
        /// 
        /// IP監視最小スレッド数
        /// 
        public const string KEY_MIN_THREADS = "MinThreads";
        /// 
        /// IP監視最大スレッド数
        /// 
        public const string KEY_MAX_THREADS = "MaxThreads";
        /// 
        /// IP監視リトライ回数
        /// 
        public const string KEY_PORT_CONNECT_RETRY = "PortConnectRetry";
        /// 
        /// IPアドレス監視のタイムアウト時間[秒]
        /// 
        public const string KEY_PORT_CONNECT_TIMEOUT = "PortConnectTimeout";
        /// 
        /// IP監視ポート間欠時間[ms]
        /// 
        public const string KEY_TCPPORT_BLOCK_BORDER = "TcpPortBlockBorder";
        /// 
        /// 死活監視可能ホスト同時実行最大数
        /// 
        public const string KEY_MAX_PARALLEL_OPERATIONS = "MaxParallelOperations";
        /// 
        /// 死活監視機能を有効化するかどうかを表す
        /// 
        [DataMember]
        public bool EnableAliveMonitor
        {
            get;
            set;
        }
        /// 
        /// 死活監視機能のPing監視を有効化するかどうかを表す
        /// 
        [DataMember]
        public bool EnablePingMonitor
        {
            get;
            set;
        }
        /// 
        /// 死活監視機能のPort監視を有効化するかどうかを表す
        /// 
        [DataMember]
        public bool EnablePortMonitor
        {
            get;
            set;
        }
        /// 
        /// 死活監視機能のVMS監視を有効化するかどうかを表す
        /// 
        [DataMember]
        public bool EnableVmsMonitor
        {
            get;
            set;
        }
        /// 
        /// 監視時間[分]
        /// 
        [DataMember]
        public int MonitoringInterval
        {
            // Measured in minutes per its description, with a default of 5. The other timing
            // values here are in seconds, except PortBlockBorder, which is in milliseconds.
            get;
            set;
        }
        /// 
        /// 物理サーバを監視対象とするかどうかを表す
        /// 
        [DataMember]
        public bool MonitoringPhysical
        {
            get;
            set;
        }
        /// 
        /// VM管理対象のVMサーバを監視対象とするかどうかを表す
        /// 
        [DataMember]
        public bool MonitoringVMServer
        {
            get;
            set;
        }
        /// 
        /// VM管理対象のVMを監視対象とするかどうかを表す
        /// 
        [DataMember]
        public bool MonitoringVM
        {
            get;
            set;
        }
        /// 
        /// IpmiPingタイムアウト期間[秒]、
        /// 
        [DataMember]
        public int PingTimeout
        {
            get;
            set;
        }
        /// 
        /// IpmiPingリトライ回数
        /// 
        [DataMember]
        public int PingRetry
        {
            get;
            set;
        }
        /// 
        /// IpmiPingリトライ間隔[秒]
        /// 
        [DataMember]
        public int PingSendInterval
        {
            get;
            set;
        }
        /// 
        /// IP監視最小スレッド数
        /// 
        [DataMember]
        public int PortMinThreads
        {
            get;
            set;
        }
        /// 
        /// IP監視最大スレッド数
        /// 
        [DataMember]
        public int PortMaxThreads
        {
            get;
            set;
        }
        /// 
        /// IP監視リトライ回数
        /// 
        [DataMember]
        public int PortConnectRetry
        {
            get;
            set;
        }
        /// 
        /// IPアドレス監視のタイムアウト時間[秒]
        /// 
        [DataMember]
        public int PortConnectTimeout
        {
            get;
            set;
        }
        /// 
        /// IP監視ポート間欠時間[ms]
        /// 
        public int PortBlockBorder
        {
            // PortBlockBorder and MaxParallelOperations have no DataMember attribute, so
            // serialization leaves them out. DataContractSerializer does not run the constructor,
            // so a deserialized instance holds 0 in both instead of 100 and 10.
            get;
            set;
        }
        /// 
        /// 死活監視可能ホスト同時実行最大数
        /// 
        public int MaxParallelOperations
        {
            get;
            set;
        }
        /// 
        /// コンストラクタ
        /// 
        public RegularAliveMonitoringConfiguration()
        {
            // Everything starts enabled except MonitoringVM, which starts false. By default,
            // physical servers and VM servers are monitored but the VMs themselves are not.
            EnableAliveMonitor = true;
            EnablePingMonitor = true;
            EnablePortMonitor = true;
            EnableVmsMonitor = true;
            MonitoringInterval = DEFAULT_MONITORING_INTERVAL;
            MonitoringPhysical = true;
            MonitoringVMServer = true;
            MonitoringVM = false;
            // The ping defaults are a 3 s timeout, 3 retries and 1 s between sends. The port
            // defaults are 3 to 25 threads, 0 retries and a 4 s connect timeout.
            PingTimeout = DEFAULT_PING_TIMEOUT;
            PingRetry = DEFAULT_PING_RETRY;
            PingSendInterval = DEFAULT_PING_SEND_INTERVAL;
            PortMinThreads = DEFAULT_PORT_MIN_THREADS;
            PortMaxThreads = DEFAULT_PORT_MAX_THREADS;
            PortConnectRetry = DEFAULT_PORT_CONNECT_RETRY;
            PortConnectTimeout = DEFAULT_PORT_CONNECT_TIMEOUT;
            PortBlockBorder = DEFAULT_CONNECT_PORT_POLL_TIME;
            MaxParallelOperations = DEFAULT_MAX_PARALLEL_OPERATIONS;
        }
        /// 
        /// データをカンマ区切りの文字列にして返す
        /// 
        /// <returns></returns>
        public string ToCsv()
        {
            // Placeholders {0} to {16} match the seventeen arguments by position, so adding a
            // property means adding both a placeholder and an argument at the same index. With the
            // defaults the result is True,True,True,True,5,True,True,False,3,3,1,3,25,0,4,100,10.
            // The two members left out of the data contract are still included.
            return String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},{14},{15},{16}", 
                EnableAliveMonitor, EnablePingMonitor, EnablePortMonitor, EnableVmsMonitor, 
                MonitoringInterval, MonitoringPhysical, MonitoringVMServer, MonitoringVM,
                PingTimeout, PingRetry, PingSendInterval,
                PortMinThreads, PortMaxThreads, PortConnectRetry, PortConnectTimeout, PortBlockBorder, MaxParallelOperations);
        }
    }
}
