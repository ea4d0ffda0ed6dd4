/*
 * Contract that maps WPF keys, with shift state, to X11 key codes.
 */
using System.Windows.Input;
using ZenvoNor.Net.Vnc.Commands;

namespace ZenvoNor.Gui.VncConsole.Keymaps
{
    public interface IKeymap
    {
        X11KeyCode X11KeyFromKey(Key key, bool shiftPressed);
        bool IsXenKeyEvent(Key key);
    }
}
