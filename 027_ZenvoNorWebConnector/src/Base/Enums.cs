using System;
using System.Security;
using System.Security.Cryptography;
using System.IO;
using System.Security.AccessControl;
using System.ComponentModel;
using System.Security.Principal;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text.RegularExpressions;

namespace ZenvoNor.WebConnector.Base
{
    /// <summary>
    /// 操作対象を指定するための列挙型です。
    /// </summary>
    public enum WebCollectTarget
    {
        /// <summary>
        /// 全ての情報を収集します。
        /// </summary>
        All = 127 ,

        /// <summary>
        /// 基本情報を収集します。
        /// </summary>
        Basic = 
            99 ,

        /// <summary>
        /// センサー情報を収集します。
        /// </summary>
        Sensor = 
            8 ,

        /// <summary>
        /// ソフトウェア情報を収集します。
        /// </summary>
        Software = 
            16 ,
    }

    /// <summary>
    /// 収集する情報のタイプを指定するための列挙型です。
    /// </summary>
    public enum WebCollectType
    {
        /// <summary>
        /// 全ての情報を収集します。
        /// </summary>
        All = 0 ,

        /// <summary>
        /// ストレージセンサー情報を対象とします。
        /// </summary>
        Storage = 1 ,

        /// <summary>
        /// スイッチセンサー情報を対象とします。
        /// </summary>
        Switch = 2 ,

        /// <summary>
        /// ロードバランサーセンサー情報を対象とします。
        /// </summary>
        LoadBalancer = 3 ,

        /// <summary>
        /// ソフトウェア情報を対象とします。
        /// </summary>
        Software = 4 ,

        /// <summary>
        /// シナリオを対象とします。
        /// </summary>
        Scenario = 5 ,

        /// <summary>
        /// スクリプトを対象とします。
        /// </summary>
        Script = 6 ,

        /// <summary>
        /// グループを対象とします。
        /// </summary>
        Group = 7 ,

        /// <summary>
        /// マシンを対象とします。
        /// </summary>
        Machine = 8 ,

        /// <summary>
        /// 仮想マネージャーの情報を対象とします。
        /// </summary>
        VirtualManager = 9 ,

        /// <summary>
        /// データセンターの情報を対象とします。
        /// </summary>
        Datacenter = 10 ,

        /// <summary>
        /// 仮想サーバー情報を対象とします。
        /// </summary>
        VMServer = 11 ,

        /// <summary>
        /// デプロイメントマネージャーの情報を対象とします。
        /// </summary>
        DeploymentManager = 12 ,
    }

    /// <summary>
    /// 操作の優先度を指定するための列挙型です。
    /// </summary>
    public enum WebCollectPriority
    {
        /// <summary>
        /// 標準の優先度で操作を行います。ジョブをキューに追加します。
        /// </summary>
        Default = 0,

        /// <summary>
        /// 高い優先度で操作を行います。他のジョブより先に操作を実行します。
        /// </summary>
        High = 1 ,

        /// <summary>
        /// 中間の優先度で操作を行います。ジョブをキューに追加します。
        /// </summary>
        Middle = 2,

        /// <summary>
        /// 低い優先度で操作を行います。他のジョブより後に操作を実行します。
        /// </summary>
        Low = 3,
    }

    /// <summary>
    /// パーミッションの適用を指定するための列挙型です。
    /// </summary>
    public enum WebPermissionRole
    {
        /// <summary>
        /// 所有者だけに適用します。
        /// </summary>
        Owner = 0,

        /// <summary>
        /// 所有グループに所属するメンバーに適用します。
        /// </summary>
        Group = 1,

        /// <summary>
        /// 所有グループに所属していないメンバーに適用します。
        /// </summary>
        Other = 2,
    }

    /// <summary>
    /// パーミッションの適用を指定するための列挙型です。
    /// </summary>
    public enum WebPermissionTarget
    {
        /// <summary>
        /// ディレクトリに適用します。
        /// </summary>
        Directory = 0,

        /// <summary>
        /// ファイルに適用します。
        /// </summary>
        File = 1,
    }

    /// <summary>
    /// ロードバランサーの種類を指定するための列挙型です。
    /// </summary>
    enum WebLoadBalancerType
    {
        /// <summary>
        /// The numeric values are the type codes exchanged with the web API, so reordering or
        /// renumbering changes what a stored or sent value means.
        /// </summary>
        LoadBalancer = 0,
        LinuxVirtualServer = 1,
        InterSecVMLB = 2,
    }

    /// <summary>
    /// OSの種類を指定するための列挙型です。
    /// </summary>
    enum WebOSType
    {
        /// <summary>
        /// マシンタイプを自動に設定します。
        /// </summary>
        None ,

        /// <summary>
        /// Windows Serverを対象とします。
        /// </summary>
        WindowsServer = 1 ,

        /// <summary>
        /// クライアントOSを対象とします。
        /// </summary>
        WindowsClient = 8 ,

        /// <summary>
        /// Windowsを対象とします。使われません。
        /// </summary>
        Windows = WindowsClient ,

        /// <summary>
        /// Linuxを対象とします。
        /// </summary>
        Linux = 2 ,
    }

    /// <summary>
    /// 配布イメージを指定するための列挙型です。
    /// </summary>
    enum CreateDiskVolume_OSType
    {
        /// <summary>
        /// OSの配布イメージであることを指定しません。
        /// </summary>
        None = 0,

        /// <summary>
        /// データファイルであることを指定します。
        /// </summary>
        DF = None ,

        /// <summary>
        /// Windows配布イメージであることを指定します。
        /// </summary>
        WN = 1 << 25 ,

        /// <summary>
        /// Windowsグロベでシャル配布イメージであることを指定します。
        /// </summary>
        WG = 1 << 26 ,

        /// <summary>
        /// Linux配布イメージであることを指定します。
        /// </summary>
        LX = 1 << 24 , // 16777216
    }

    /// <summary>
    /// 配布イメージを指定するための列挙型です。
    /// </summary>
    enum AssignDiskVolume_OSType
    {
        /// <summary>
        /// OSの配布イメージであることを指定しません。
        /// </summary>
        None = 0 ,

        /// <summary>
        /// Windows配布イメージであることを指定します。
        /// </summary>
        WN = 1 << 25 ,

        /// <summary>
        /// Linux配布イメージであることを指定します。
        /// </summary>
        LX = 1 << 24 ,
    }

    /// <summary>
    /// ストレージの種類を指定するための列挙型です。
    /// </summary>
    internal enum WebStorageType
    {
        /// <summary>
        /// SystemDisk
        /// </summary>
        SystemDisk = 1 ,

        /// <summary>
        /// ExtendedDisk
        /// </summary>
        ExtendedDisk = 2 ,
    }

    /// <summary>
    /// Thin and Thick share their values with WebDiskType.Thin and WebDiskType.Thick, so a cast
    /// between the two enums keeps the disk kind; None is 0 and matches neither.
    /// </summary>
    enum DiskVolume_DiskType
    {
        /// <summary>
        /// Zero means no disk type was given.
        /// </summary>
        None = 0,
        /// <summary>
        /// Diskの種類を「thin」と指定します。
        /// </summary>
        Thin = 0x1000 ,

        /// <summary>
        /// Diskの種類を「thick」と指定します。
        /// </summary>
        Thick = 0x2000 ,
    }

    /// <summary>
    /// Values are explicit out of declaration order: Modify is 3 and Disconnect is 4, so a cast
    /// from an integer must follow the numbers, not the position in the list.
    /// </summary>
    enum WebDiskProfileRequest
    {
        None ,
        Add ,
        Delete ,
        Disconnect = 4 ,
        Modify = 3 ,
    }

    /// <summary>
    /// Values are implicit: None 0, Add 1, Delete 2, Modify 3. Here Modify is 3, the same as in
    /// WebDiskProfileRequest, but inserting a member would shift it.
    /// </summary>
    enum WebNetworkProfileRequest
    {
        None ,
        Add ,
        Delete ,
        Modify ,
    }

    /// <summary>
    /// リソースの種類を指定する列挙型です。
    /// </summary>
    public enum WebResourceType
    {
        /// <summary>
        /// 不明なリソース
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// CPU
        /// </summary>
        CPU = 3,

        /// <summary>
        /// vCPU is 37 while CPU is 3; the values are not ordered by declaration, so casts must use
        /// the numbers.
        /// </summary>
        vCPU = 37,
        /// <summary>
        /// メモリ
        /// </summary>
        Memory = 4 ,
        /// <summary>
        /// ストレージ
        /// </summary>
        Storage = 31 ,
        /// <summary>
        /// 仮想マシン
        /// </summary>
        VM = 2 ,
        /// <summary>
        /// LUN
        /// </summary>
        LUN = 32
    }

    /// <summary>
    /// 仮想Cpuリソースの割り当てタイプを表す列挙型です。
    /// </summary>
    enum WebVcpuAllocationType
    {
        /// <summary>
        /// CPUクロックの上限・下限・割り当て比率を指定して、使用するリソース量を割り当てます。
        /// </summary>
        Speed,

        /// <summary>
        /// コア上限数を指定して、使用するリソース量を割り当てます。
        /// </summary>
        PerCore
    }

    /// <summary>
    /// メモリリソースの割り当てタイプを表す列挙型です。
    /// </summary>
    enum MemoryShare
    {
        /// <summary>
        /// 予約率・割り当て比率を指定して、使用するリソース量を割り当てます
        /// </summary>
        Custom ,

        /// <summary>
        /// The share levels are relative weights: High is twice Normal and Normal is twice Low
        /// (2000, 1000, 500). Custom is 0, so the default value of this enum means custom
        /// reservation and ratio.
        /// </summary>
        High = 2000,
        Normal = 1000,
        Low = 500,
    }


    /// <summary>
    /// Weights double at each step, from 250 for Lowest to 4000 for Highest. Custom is 0 and is the
    /// default value.
    /// </summary>
    enum CpuShare
    {
        /// <summary>
        /// 予約率・割り当て比率を指定して、使用するリソース量を割り当てます
        /// </summary>
        Custom,

        Highest = 4000,
        High = 2000,
        Normal = 1000,
        Low = 500,
        Lowest = 250
    }

    /// <summary>
    /// 仮想サーバーからみたOSのブータブル状態を指定します。
    /// </summary>
    internal enum WebOptimizedStartupType
    {
        /// <summary>
        /// ブータブル状態を指定しません。
        /// </summary>
        Enable,
        /// <summary>
        /// 自動的に非ブータブル状態に設定されます。
        /// </summary>
        Disable
    }

    /// <summary>
    /// 各出力指定。
    /// </summary>
    public enum WebScenarioPoint
    {
        /// <summary>
        /// ホストの状態が物理的にオンライン化の直前に呼び出されます。
        /// </summary>
        PreOnlineHost = 1 ,

        /// <summary>
        /// ホストの状態が物理的にオンライン化のタイミングで呼び出されます。
        /// </summary>
        OnlineHost = 3 ,

        /// <summary>
        /// ホストの状態が物理的にオンライン化の直後に呼び出されます。
        /// </summary>
        PostOnlineHost = 4 ,

        /// <summary>
        /// ホストの状態が物理的にオフライン化の直前に呼び出されます。
        /// </summary>
        PreOfflineHost = 7 ,

        /// <summary>
        /// ホストの状態が物理的にオフライン化のタイミングで呼び出されます。
        /// </summary>
        OfflineHost = 9 ,

        /// <summary>
        /// ホストの状態が物理的にオフライン化の直後に呼び出されます。
        /// </summary>
        PostOfflineHost = 10 ,

        /// <summary>
        /// ホストのOSがシャットダウンした直後に呼び出されます。
        /// </summary>
        AfterShutdown = 12 ,

        /// <summary>
        /// ホストのOSが起動した直後に呼び出されます。
        /// </summary>
        Startup = 21 ,

        /// <summary>
        /// These values are not sequential with the points above (14 to 19 fall between 12 and 21),
        /// so compare and store them by number, not by order.
        /// </summary>
        OnlineAtReplace = 18 ,
        OnlineAtAssign = 19 ,
        OnBackupImage = 14 ,
        OnRestoreImage = 15 ,
        OnApplyConfiguration = 16 ,
        OnReleaseConfiguration = 17
    }

    /// <summary>
    /// Implicit values: Password 0, HostName 1, IPAddress 2.
    /// </summary>
    enum WebSystemConfigurationTarget
    {
        Password,
        HostName,
        IPAddress,
    }

    enum SignatureVersion
    {
        /// <summary>
        /// Unknown is 0, so an unset SignatureVersion reads as Unknown, not SharedKeyLite.
        /// </summary>
        Unknown,
        /// <summary>
        /// HMAC-SHA1 hashing algorithm that signs only a portion of the message and then encodes the result using Base64.
        /// </summary>
        SharedKeyLite,
    }

    /// <summary>
    /// ロードバランサのパケット追加方式
    /// </summary>
    enum WebLbForwardType
    {
        /// <summary>
        /// None is 0 and is the default; DSR and NAT start at 1.
        /// </summary>
        None = 0 ,
        DSR = 1 ,
        NAT = 2 ,
    }

    /// <summary>
    /// ロードバランサの通信プロトコルの種類
    /// </summary>
    enum WebLbProtocolType
    {
        /// <summary>
        /// There is no zero member, so a default-initialised value matches neither TCP nor UDP.
        /// </summary>
        TCP = 1 ,
        UDP = 2 ,
    }

    /// <summary>
    /// ロードバランサの均等化方式
    /// </summary>
    enum WebLbBalanceType
    {
        /// <summary>
        /// Starts at 1 with no zero member; a default value of 0 is not a named balance type.
        /// </summary>
        RoundRobin = 1 ,
        LeastConnection = 2 ,
        Weight = 3 ,
        ResponseTime = 4 ,
    }

    /// <summary>
    /// ロードバランサのセッションタイプ
    /// </summary>
    enum WebLbSessionType
    {
        /// <summary>
        /// Starts at 1 with NoSetting; 0 is not a named session type.
        /// </summary>
        NoSetting = 1 ,
        Cookie = 2 ,
        SSL = 3 ,
        Sticky = 4 ,
        SingleIPAddress = 5 ,
        RangeIPAddress = 6 ,
        URL = 7 ,
        ClientContentType = 8 ,
    }

    /// <summary>
    /// クライアントコンテンツタイプ
    /// </summary>
    enum WebLbClientContentType
    {
        /// <summary>
        /// Implicit values: None 0, PC 1, imode 2.
        /// </summary>
        None ,
        PC ,
        imode ,
    }

    /// <summary>
    /// ファイアウォール、Ｌ７フィルタのプロトコルの種類
    /// </summary>
    enum WebFwProtocolType
    {
        /// <summary>
        /// Starts at 1, and All is 4 rather than a combination of the other flags.
        /// </summary>
        TCP = 1 ,
        UDP = 2 ,
        ICMP = 3 ,
        All = 4 ,
    }

    /// <summary>
    /// ネットワークの種類
    /// </summary>
    enum WebNetworkType
    {
        /// <summary>
        /// PublicLan is 0 and therefore the default; AdminLan is 1.
        /// </summary>
        PublicLan ,
        AdminLan ,
    }


    /// <summary>
    /// マシンの種類
    /// </summary>
    enum WebMachineType
    {
        /// <summary>
        /// 物理マシン
        /// </summary>
        Physical = 3 ,

        /// <summary>
        /// 仮想マシン
        /// </summary>
        VM = 4 ,

        /// <summary>
        /// 仮想サーバ
        /// </summary>
        VMServer = 5
    }

    /// <summary>
    /// リストア、バックアップジョブに関連するスクリプトの状態
    /// </summary>
    public enum WebSoftwareType
    {
        /// <summary>
        /// 未定義のスクリプト
        /// </summary>
        Unknown = 0 ,
        /// <summary>
        /// シャットダウン後執行ファイル
        /// </summary>
        Script = 0x0004 ,
        /// <summary>
        /// ローカルスクリプト
        /// </summary>
        LocalScript = 0x0008 ,
        /// <summary>
        /// デプロイファイル
        /// </summary>
        DeployFile = 0x0010 ,
        /// <summary>更新モジュール</summary>
        Update = 0x400,
        /// <summary>業務モジュール</summary>
        Application = 0x800,
        /// <summary>バックアップモジュール</summary>
        Backup = 0x1000,
        /// <summary>リストアモジュール</summary>
        Restore = 0x2000,
        /// <summary>解析モジュール</summary>
        Analyze = 0x4000,
        /// <summary>コンフィグテンプレート</summary>
        Template = 0x0002,
        /// <summary>OSイメージ</summary>
        OsImage = 0x0080,
    }

    /// <summary>
    /// スイッチの種類
    /// </summary>
    public enum WebSwitchType
    {
        /// <summary>
        /// 不明なスイッチ
        /// </summary>
        Unknown = 0 ,
        /// <summary>
        /// 物理的なスイッチ
        /// </summary>
        PhysicalSwitch = 1 ,
        /// <summary>
        /// 仮想化スイッチ
        /// </summary>
        VirtualSwitch = 2 ,
        /// <summary>
        /// 分散スイッチ
        /// </summary>
        DistributedVirtualSwitch = 3,
    }

    /// <summary>
    /// 制約グループの種類
    /// </summary>
    public enum WebRestrictionGroupType
    {
        /// <summary>
        /// 制約グループ：制約グループ以外の作成を許可（デフォルト）
        /// </summary>
        None = 0 ,
        /// <summary>
        /// 制約グループ：VMのみの作成を許可
        /// </summary>
        VM = 1 ,
        /// <summary>
        /// 制約グループ：VMサーバのみの作成を許可
        /// </summary>
        VMServer = 2
    }

    /// <summary>
    /// グループ配下のアイテムタイプ 
    /// </summary>
    public enum WebRestrictionItemType
    {
        /// <summary>
        /// None 
        /// </summary>
        None = 0 ,
        /// <summary>
        /// 仮想マシンまたは仮想サーバ
        /// </summary>
        Host = 1 ,
        /// <summary>
        /// 制約グループ
        /// </summary>
        RestrictionGroup = 2
    }

    /// <summary>
    /// グループの種類
    /// </summary>
    enum WebGroupType
    {
        /// <summary>
        /// テナント
        /// </summary>
        Tenant = 0 ,

        /// <summary>
        /// カテゴリー
        /// </summary>
        Category = 1 ,

        /// <summary>
        /// グループ
        /// </summary>
        Group = 2 ,
    }

    /// <summary>
    /// 有効・無効・未指定の三状態を表す列挙型です。
    /// </summary>
    enum TriBool
    {
        /// <summary>
        /// None (0) is the default and means not specified, which differs from Disable (2).
        /// </summary>
        None = 0 ,
        Enable = 1 ,
        Disable = 2 ,
    }

    /// <summary>
    /// ディスクの種類
    /// </summary>
    enum WebDiskType
    {
        /// <summary>
        /// Thin and Thick match DiskVolume_DiskType, so a cast keeps them. The two raw kinds carry
        /// larger values that are not plain powers of two.
        /// </summary>
        Thin = 0x1000 ,
        Thick = 0x2000 ,
        Raw_Physical = 262148 ,
        Raw_Virtual = 131076 ,
    }

    /// <summary>
    /// 論理ネットワークの公開範囲
    /// </summary>
    enum WebLogicalNetworkScope
    {
        Public = 0 ,
        Private = 1 ,
    }
}
