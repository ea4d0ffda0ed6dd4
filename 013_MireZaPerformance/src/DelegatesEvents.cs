using System.Windows.Forms;

namespace MireZa.Performance {
    /// <summary>
    /// ルートノードのPathに変更が発生した時のイベント用デリゲート
    /// </summary>
    public delegate void RootChangedEventHandler();

    /// <summary>
    /// サーバーグループへの変更が発生したことを伝達する為に
    /// </summary>
    public delegate void ServerGroupChangedEventHandler();


    /// <summary>
    /// サーバーグループの削除が行われたことを伝達する為の
    /// ﾃﾞﾘｹﾞｰﾄ、画面上のﾘｽﾄビューのノードを忘れ去る時に使用する
    /// </summary>
    public delegate void ServerGroupRemovedEventHandler();

    /// <summary>
    /// グループからグループへのノードが移動に関するデリゲート
    /// </summary>
    public delegate void ServerMovedEventHandler();

    /// <summary>
    /// 監視対象リソース情報テーブルへのディレクトリの追加が行われたことを表すデリゲート
    /// </summary>
    public delegate void ResourcesChangedEventHandler();

    /// <summary>
    /// 接続要求に関するデリゲート
    /// </summary>
    public delegate void ConnectHandler();

    /// <summary>
    /// 監視サーバ削除情報テーブルへの変更が行われたことを表すデリゲート
    /// </summary>
    public delegate void RemovedServersChangedEventHandler();

    /// <summary>
    /// 動的な情報収集周期の間隔を設定からコンポーネントへ反映させるためのイベント
    /// </summary>
    public delegate void PerformanceSettingChangedEventHandler();

    /// <summary>
    /// 動的な閾値判定間隔を設定からコンポーネントへ反映させるためのイベント
    /// </summary>
    public delegate void ThresholdSettingChangedEventHandler();

    /// <summary>
    /// サービスの状態変更を通知するイベント
    /// </summary>
    public delegate void ServiceStatusChangedEventHandler();

    /// <summary>
    /// 閾値ステータスが変化した場合に送信されるイベント
    /// </summary>
    /// <param name="nodepath"></param>
    public delegate void ThresholdStatusChangedEventHandler(string nodepath);

    /// <summary>
    /// イベントメッセージの発生を通知するイベント
    /// </summary>
    /// <param name="eArgs"></param>
    public delegate void EventOccurredEventHandler(EventMessage eArgs);

    /// <summary>
    /// ログオン確認の結果を通知するイベント
    /// </summary>
    /// <param name="manager"></param>
    /// <param name="isSuccess"></param>
    /// <param name="addmsg"></param>
    public delegate void LogonCheckedEventHandler(ManagementServerManager manager, bool isSuccess, string addmsg);

    /// <summary>
    /// PVM情報の取得を通知するイベント
    /// </summary>
    /// <param name="pvminf"></param>
    public delegate void PvmInformationGotEventHandler(PvmInformation pvminf);
}
