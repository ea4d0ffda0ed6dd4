using System.Collections.Generic;

namespace WebConsole.Plugins
{
    /// <summary>Life-cycle state of a perspective or view. New, NotInit and UnInitialize all name the
    /// state before the first Init.</summary>
    public enum PerspectiveStatus
    {
        NotInit = 0,
        New = NotInit,
        UnInitialize = NotInit,
        Init,
        Show,
        Hide,
        Destroy
    }

    /// <summary>One top-level perspective of the console (Operating, Resource, Virtual, ...) and its
    /// views by position.</summary>
    public interface IPerspective
    {
        string Name { get; set; }
        string Title { get; set; }
        IDictionary<string, string> Icon { get; }
        IDictionary<string, IView> Views { get; }
        PerspectiveStatus Status { get; }
        void Init();
        void Show();
        void Hide();
        void Destroy();
    }

    /// <summary>A view of a perspective, with its own sub-views and view data by key.</summary>
    public interface IView
    {
        string Url { get; set; }
        string ActionUrl { get; set; }
        IDictionary<string, IView> Views { get; }
        object this[object key] { get; set; }
        PerspectiveStatus Status { get; }
        void Init();
        void Show();
        void Hide();
        void Destroy();
    }

    /// <summary>The perspectives of one session, one of them current.</summary>
    public interface IPerspectiveManager
    {
        string DefaultPerspectiveName { get; }
        IPerspective CurrentPerspective { get; }
        void ChangePerspective(string perspectiveName);
    }

    /// <summary>Builds the tree of a tree view.</summary>
    public interface ITreeNodeProvider
    {
        WebConsole.Serialize.SSCTree CreateTree();
    }

    /// <summary>Decides whether an object is left out of a view.</summary>
    public interface IObjectFilter
    {
        bool IsFiltered(object obj);
    }

    /// <summary>Hides tree nodes from a tree.</summary>
    public interface ITreeNodeFilter
    {
        void SetTreeNodeInvisable(object obj);
        bool IsFiltered(object obj);
    }
}
