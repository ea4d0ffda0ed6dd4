namespace ZenvoNor.Core
{
    /// <summary>
    ///  リソース監視からの通報を受け取るインタフェース
    /// </summary>
    public interface IMachineEventListener : IResourceEventFilter, IEventListener
    {
        /// <summary>
        ///  メッセージを処理する
        /// </summary>
        /// <param name="item">マシンイベント</param>
        void Notify(MachineEvent item);
    }
}
