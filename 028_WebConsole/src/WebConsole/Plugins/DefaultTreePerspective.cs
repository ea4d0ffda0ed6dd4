/*
 * Holds a named set of views, with a title and an icon map, and moves them together through a
 * lifecycle of Init, Show, Hide and Destroy. Each lifecycle method checks the current status,
 * forwards the call to every view in Views, and only then records the new status, so a view that
 * throws leaves the status unchanged. Calls made in the wrong order are ignored without error:
 * Show works only after Init or Hide, Hide only after Show, and Init only from New or Destroy,
 * which lets a destroyed perspective be set up again.
 */
using System.Collections.Generic;

namespace WebConsole.Plugins
{
    /// <summary>
    ///IPerspectiveのデフォルト実装
    /// </summary>

    public class DefaultTreePerspective : IPerspective
    {
        private string name;
        private string title;
        private Dictionary<string, string> icon = new Dictionary<string, string>();
        /// <summary>
        /// Views and Icon return these dictionaries themselves, so callers fill them directly;
        /// nothing in this class adds entries.
        /// </summary>
        private Dictionary<string, IView> views = new Dictionary<string, IView>();
        /// <summary>
        /// Changed only by the four lifecycle methods; there is no setter.
        /// </summary>
        private PerspectiveStatus status;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public virtual string Title
        {
            get { return title; }
            set { title = value; }
        }

        public IDictionary<string, string> Icon
        {
            get { return icon; }
        }

        public IDictionary<string, IView> Views
        {
            get { return views; }
        }
        
        public PerspectiveStatus Status
        {
            get { return status; }
        }

        public virtual void Init()
        {
            if (status == PerspectiveStatus.New
                || status == PerspectiveStatus.Destroy)
            {
                if (Views.Values != null && Views.Values.Count > 0)
                {
                    foreach (IView view in Views.Values)
                    {
                        view.Init();
                    }
                }

                status = PerspectiveStatus.Init;
            }
        }

        public virtual void Show()
        {
            if (status == PerspectiveStatus.Init
                || status == PerspectiveStatus.Hide)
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
        /// Runs from any status other than New or Destroy, so a shown perspective is destroyed
        /// without its views getting Hide first.
        /// </summary>
        public virtual void Destroy()
        {
            if (status == PerspectiveStatus.New
                || status == PerspectiveStatus.Destroy)
            {
                return;
            }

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
