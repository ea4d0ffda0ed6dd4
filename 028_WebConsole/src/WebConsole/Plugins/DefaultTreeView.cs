/*
 * Extends DefaultView so that Init first builds a tree through the assigned TreeNodeProvider and
 * stores it under the "TreeModel" key, then runs the base lifecycle.
 */
using WebConsole.Serialize;

namespace WebConsole.Plugins
{
    /// <summary>
    /// DefaultViewを拡張し、ツリー情報を初期時にロードするViewを表します。
    /// </summary>
    public class DefaultTreeView : DefaultView
    {
        public const string TreeModel = "TreeModel";

        /// <summary>
        /// ツリー情報を生成するプロバイダを表します。
        /// </summary>
        private ITreeNodeProvider treeNodeProvider;

        /// <summary>
        /// ツリー情報を生成するプロバイダを取得または設定します。
        /// </summary>
        public ITreeNodeProvider TreeNodeProvider
        {
            get { return treeNodeProvider; }
            set { treeNodeProvider = value; }
        }

        /// <summary>
        /// ツリー情報を生成し、コンテンツエリアで保持するコンテキスト情報に格納してからデフォルトの初期化処理を行います。
        /// </summary>
        public override void Init()
        {
            // ツリー生成
            SSCTree tree = TreeNodeProvider.CreateTree();
            // Stored before base.Init so the tree is in place before any child view's Init runs;
            // TreeNodeProvider must be set beforehand, or Init throws NullReferenceException.
            this[TreeModel] = tree;

            // 初期化
            base.Init();
        }
    }
}
