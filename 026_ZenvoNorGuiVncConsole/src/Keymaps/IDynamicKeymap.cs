/*
 * Adds overloads of both keymap lookups that also take the input culture.
 */
using System.Windows.Input;
using ZenvoNor.Net.Vnc.Commands;
using System.Globalization;

namespace ZenvoNor.Gui.VncConsole.Keymaps
{
    public interface IDynamicKeymap : IKeymap
    {
        /// <summary>
        /// Overloads the base lookup, so implementers also receive the input culture.
        /// </summary>
        X11KeyCode X11KeyFromKey(Key key, bool shiftPressed, CultureInfo inputCulture);

        bool IsXenKeyEvent(Key key, CultureInfo inputCulture);
    }
}
