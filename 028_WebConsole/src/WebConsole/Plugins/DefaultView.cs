/*
 * Implements the IView lifecycle for a view that owns child views keyed by name and a key-value
 * store for data shared across the content area. Init, Show, Hide and Destroy each act only from
 * certain states, forward the call to every child view, then record the new status. Init runs from
 * NotInit or Destroy, Show from Init or Hide, Hide only from Show, and Destroy from any state
 * except NotInit or Destroy. A call made from any other state does nothing, so repeating a call is
 * a no-op.
 */
using System.Collections;
using System.Collections.Generic;

namespace WebConsole.Plugins
{
    /// <summary>
    /// IViewのデフォルト実装を表します。
    /// </summary>
    public class DefaultView : IView
    {
        /// <summary>
        /// コンテンツエリアのView(JSP)のURLを表します。
        /// </summary>
        private string url;

        /// <summary>
        /// AjaxリクエストのURLを表します。
        /// </summary>
        private string actionUrl;

        /// <summary>
        /// 現在のStatusを表します。
        /// </summary>
        private PerspectiveStatus status;

        /// <summary>
        /// コンテンツエリアのView(JSP)のURLを取得または設定します。
        /// </summary>
        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        /// <summary>
        /// AjaxリクエストのURLを取得または設定します。
        /// </summary>
        public string ActionUrl
        {
            get { return actionUrl; }
            set { actionUrl = value; }
        }
        /// <summary>
        /// コンテンツエリアで管理するViewの集合を表します。
        /// </summary>
        private Dictionary<string, IView> views = new Dictionary<string, IView>();

        /// <summary>
        /// コンテンツエリアで管理するViewの集合を取得します。
        /// </summary>
        public IDictionary<string, IView> Views
        {
            get { return this.views; }
        }

        /// <summary>
        /// コンテンツエリアで保持するコンテキスト情報(Modelのようなもの)を表します。
        /// コンテキスト情報には、ツリー情報など共通で利用したいModel(情報)を保持する領域です。
        /// </summary>
        private Hashtable viewData = new Hashtable();

        /// <summary>
        /// コンテンツエリアで保持するコンテキスト情報(Modelのようなもの)を取得または設定します。
        /// </summary>
        public object this[object key]
        {
            // A missing key yields null, so a stored null and an absent key look the same to
            // callers; Hashtable.ContainsKey throws ArgumentNullException for a null key in both
            // the getter and the setter.
            get
            {
                if (viewData.ContainsKey(key))
                {
                    return (object)viewData[key];
                }
                return null;
            }
            set
            {
                // Adding or overwriting in place means the setter never fails on an existing key;
                // the last value written wins.
                if (!viewData.ContainsKey(key))
                {
                    viewData.Add(key, value);
                }
                else
                {
                    viewData[key] = value;
                }
            }
        }

        /// <summary>
        /// 現在のStatusを取得します。
        /// </summary>
        public PerspectiveStatus Status
        {
            get { return status; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public virtual void Init()
        {
            if (status == PerspectiveStatus.NotInit || status == PerspectiveStatus.Destroy)
            {
                if (Views.Values != null && Views.Values.Count > 0)
                {
                    foreach (IView view in Views.Values)
                    {
                        // Children are initialized before this view's status changes, so if a
                        // child throws, this view keeps its previous status and a later Init call
                        // runs the loop again.
                        view.Init();
                    }
                }

                status = PerspectiveStatus.Init;
            }
        }

        /// <summary>
        /// 表示
        /// </summary>
        public virtual void Show()
        {
            if (status == PerspectiveStatus.Init || status == PerspectiveStatus.Hide)
            {
                if (Views.Values != null && Views.Values.Count > 0)
                {
                    foreach (IView view in Views.Values)
                    {
                        view.Show();
                    }
                }

                status = PerspectiveStatus.Show;
            }
        }

        /// <summary>
        /// 非表示
        /// </summary>
        public virtual void Hide()
        {
            if (status == PerspectiveStatus.Show)
            {
                if (Views.Values != null && Views.Values.Count > 0)
                {
                    foreach (IView view in Views.Values)
                    {
                        view.Hide();
                    }
                }

                status = PerspectiveStatus.Hide;
            }
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public virtual void Destroy()
        {
            if (status == PerspectiveStatus.NotInit || status == PerspectiveStatus.Destroy)
            {
                return;
            }

            // The shared data, including any tree a subclass stored, is dropped before the
            // children are destroyed; because Init accepts the Destroy status, the view can be
            // initialized again afterwards with an empty store.
            viewData.Clear();

            if (Views.Values != null && Views.Values.Count > 0)
            {
                foreach (IView view in Views.Values)
                {
                    view.Destroy();
                }
            }

            status = PerspectiveStatus.Destroy;
        }
    }
}
