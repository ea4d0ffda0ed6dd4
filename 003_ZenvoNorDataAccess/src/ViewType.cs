namespace ZenvoNor.DataAccess
{
    /// <summary>
    /// The numbers are fixed and must be kept unchanged, because the views are identified by their
    /// int value.
    /// </summary>
    public enum ViewType : int
    {
        /// <summary>
        /// モニタリングビュー
        /// </summary>
        MonitoringView = 0,
        /// <summary>
        /// リソースビュー
        /// </summary>
        ResourceView = 1,
        /// <summary>
        /// グループビュー
        /// </summary>
        GroupView = 2,
        /// <summary>
        /// 仮想ビュー
        /// </summary>
        VirtualView = 3,
        /// <summary>
        /// 制御ビュー
        /// </summary>
        ControlView = 4,
        /// <summary>
        /// ポータルウィンドウ
        /// </summary>
        PortalView = 5,
        // No view (020 CreateDatastore starts from it).
        NONE = -1
    }
}
