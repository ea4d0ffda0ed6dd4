/*
 * Keeps a console window's size in step with the remote screen it shows. InitWindowSize stores the
 * content panel. After that, AdjustWindowSize records the remote size and resizes the window so
 * the panel matches it, and the viewport properties subtract scroll bars when the panel is smaller
 * than the screen. ToggleFullScreen saves the style and state on entry, restores them on exit and
 * raises the matching event. IgnoreMouseEventsJustAfterMaximized wires handlers that share the
 * maximizedAt time.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace ZenvoNor.Gui.Helper
{
    public class FullScreenEventArgs : EventArgs
    {
        /// <summary>The hot key that leaves full screen.</summary>
        public string HotKey { get; private set; }
        public FullScreenEventArgs(string hotKey) { HotKey = hotKey; }
    }

    /// <summary>
    /// Sizes a console window around its content panel (the remote screen), and switches it to
    /// and from full screen.
    /// </summary>
    public class WindowManager
    {
        private readonly Window window;
        private FrameworkElement content;
        private WindowStyle savedStyle;
        private WindowState savedState;
        /// <summary>
        /// MinValue keeps the half-second filter inactive until the window is first maximized.
        /// </summary>
        private DateTime maximizedAt = DateTime.MinValue;

        public event EventHandler<FullScreenEventArgs> EnterFullScreen;
        public event EventHandler<FullScreenEventArgs> LeaveFullScreen;

        public string FullScreenHotKey { get; set; }
        public bool IsFullScreen { get; private set; }
        /// <summary>
        /// A new 800x600 Size on every read. It is also the starting RemoteScreenSize.
        /// </summary>
        public Size DefaultScreenSize { get { return new Size(800, 600); } }
        public Size RemoteScreenSize { get; private set; }

        public WindowManager(Window window)
        {
            this.window = window;
            RemoteScreenSize = DefaultScreenSize;
        }

        /// <summary>
        /// Zero until InitWindowSize stores the panel.
        /// </summary>
        public int ContentWidth { get { return content == null ? 0 : (int)content.ActualWidth; } }
        public int ContentHeight { get { return content == null ? 0 : (int)content.ActualHeight; } }
        public int VerticalScrollBarWidth { get { return (int)SystemParameters.VerticalScrollBarWidth; } }
        public int HorizontalScrollBarHeight { get { return (int)SystemParameters.HorizontalScrollBarHeight; } }

        /// <summary>The content's size less the scroll bars the remote screen needs.</summary>
        public int ContentViewportWidth { get { return ContentWidth - (RemoteScreenSize.Height > ContentHeight ? VerticalScrollBarWidth : 0); } }
        /// <summary>
        /// A horizontal bar is needed when the remote screen is wider than the panel, so height
        /// loses the bar's thickness only then. Width above works the same way with the vertical
        /// bar and the heights. Example: a panel of 800x600 with a remote screen of 1024x768 loses
        /// both bars; with a remote screen of 800x600 it loses neither.
        /// </summary>
        public int ContentViewportHeight { get { return ContentHeight - (RemoteScreenSize.Width > ContentWidth ? HorizontalScrollBarHeight : 0); } }

        /// <summary>
        /// Must be called before any sizing has effect. It also resets the window to 800x600 of
        /// content.
        /// </summary>
        public void InitWindowSize(FrameworkElement mainPanel)
        {
            content = mainPanel;
            SetDefaultWindowSize();
        }

        public void SetDefaultWindowSize()
        {
            AdjustWindowSize(DefaultScreenSize.Width, DefaultScreenSize.Height);
        }

        /// <summary>
        /// Makes the content as large as the remote screen, unless the window is maximized or full
        /// screen.
        /// </summary>
        public void AdjustWindowSize(double width, double height)
        {
            // Recorded first, even when the resize is skipped, so OptimizeWindowSize and the
            // viewport properties use the latest remote size.
            RemoteScreenSize = new Size(width, height);
            // No resize happens in full screen, while maximized or minimized, or before the panel
            // is loaded, because its actual size is not known until then.
            if (IsFullScreen || window.WindowState != WindowState.Normal || content == null || !content.IsLoaded)
                return;
            // The window's extra size over the panel is its frame and any other elements around
            // the panel. With a window 816 wide and a panel 800 wide, a screen 1024 wide sets the
            // window width to 1040.
            window.Width = width + (window.ActualWidth - content.ActualWidth);
            window.Height = height + (window.ActualHeight - content.ActualHeight);
        }

        public bool IsOptimizedWindowSize()
        {
            // Both sides are ints, so a width of 1024.0 and a panel 1024 wide compare equal.
            return ContentWidth == (int)RemoteScreenSize.Width && ContentHeight == (int)RemoteScreenSize.Height;
        }

        public void OptimizeWindowSize()
        {
            // Returns to Normal first, because AdjustWindowSize does nothing while the window is
            // maximized.
            window.WindowState = WindowState.Normal;
            AdjustWindowSize(RemoteScreenSize.Width, RemoteScreenSize.Height);
        }

        public void ToggleFullScreen(bool fullScreen)
        {
            // A call with the current mode does nothing and raises no event.
            if (fullScreen == IsFullScreen)
                return;
            IsFullScreen = fullScreen;
            if (fullScreen)
            {
                // Saved only on entry, so leaving full screen restores the style and state the
                // window had before.
                savedStyle = window.WindowStyle;
                savedState = window.WindowState;
                window.WindowStyle = WindowStyle.None;
                // Going through Normal makes the next assignment a real state change even when the
                // window was already maximized, so it is maximized again with no border.
                window.WindowState = WindowState.Normal;
                window.WindowState = WindowState.Maximized;
                // Topmost keeps the window above other windows while in full screen.
                window.Topmost = true;
            }
            else
            {
                // Undoes entry: topmost off, then the saved style, then the saved state.
                window.Topmost = false;
                window.WindowStyle = savedStyle;
                window.WindowState = savedState;
            }
            // Raised after the window has changed. The arguments carry FullScreenHotKey.
            var handler = fullScreen ? EnterFullScreen : LeaveFullScreen;
            if (handler != null)
                handler(this, new FullScreenEventArgs(FullScreenHotKey));
        }

        /// <summary>
        /// A double click on the title bar maximizes the window and its second button-up lands on
        /// the element; mouse events there within half a second of maximizing are dropped.
        /// </summary>
        public void IgnoreMouseEventsJustAfterMaximized(UIElement element)
        {
            // Each call adds new handlers, so call it once per element.
            window.StateChanged += (s, e) =>
            {
                if (window.WindowState == WindowState.Maximized)
                    maximizedAt = DateTime.Now;
            };
            MouseButtonEventHandler drop = (s, e) =>
            {
                // Mouse down and up events within 500 ms of the last maximize are marked handled
                // and go no further.
                if (DateTime.Now - maximizedAt < TimeSpan.FromMilliseconds(500))
                    e.Handled = true;
            };
            element.PreviewMouseDown += drop;
            element.PreviewMouseUp += drop;
        }
    }
}
