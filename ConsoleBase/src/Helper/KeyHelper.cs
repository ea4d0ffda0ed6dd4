/*
 * Reads keyboard state for a WPF console and routes key events to hot keys. A HotKey is parsed
 * from a gesture string. HotKeyManager keeps the defined hot keys in order, and for each key event
 * it unmasks the real key with KeyHelper.UnmaskKey and compares it and the current modifiers with
 * each hot key. It calls the pressed or released handler of the first match. SystemInfo reads the
 * version of the assembly that declares a given type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace ZenvoNor.Gui.Helper
{
    /// <summary>
    /// Keyboard state and the real key behind a WPF key event.
    /// </summary>
    public static class KeyHelper
    {
        /// <summary>
        /// A key on either side counts. The Ctrl and Alt properties below work the same way.
        /// </summary>
        public static bool IsShiftPressed { get { return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift); } }
        public static bool IsCtrlPressed { get { return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl); } }
        public static bool IsAltPressed { get { return Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt); } }
        /// <summary>
        /// Checks the toggle, not whether the key is held: true while Caps Lock is on, even when
        /// the key is up.
        /// </summary>
        public static bool IsCapsLocked { get { return Keyboard.IsKeyToggled(Key.CapsLock); } }

        public static bool IsLetterKey(Key key)
        {
            // Relies on A to Z being consecutive values in the Key enum. Digits and all other keys
            // give false.
            return Key.A <= key && key <= Key.Z;
        }

        /// <summary>
        /// The key hidden behind Key.System (with Alt) or Key.ImeProcessed (through the IME).
        /// </summary>
        public static Key UnmaskKey(KeyEventArgs e)
        {
            // With Alt held, WPF reports Key.System and puts the real key in SystemKey. Without
            // this step, Alt+End would never match a hot key on End.
            if (e.Key == Key.System)
                return e.SystemKey;
            // Under an IME the key arrives as ImeProcessed, with the real key in ImeProcessedKey.
            if (e.Key == Key.ImeProcessed)
                return e.ImeProcessedKey;
            return e.Key;
        }
    }

    public class HotKeyEventArgs : EventArgs
    {
        public HotKey HotKey { get; private set; }
        public HotKeyEventArgs(HotKey hotKey) { HotKey = hotKey; }
    }

    /// <summary>
    /// A key with modifiers, written like "Ctrl+Alt+End".
    /// </summary>
    public class HotKey
    {
        public ModifierKeys Modifiers { get; private set; }
        public Key Key { get; private set; }
        /// <summary>
        /// Set by HotKeyManager.DefineHotKey. Being internal, they can be assigned only from this
        /// assembly.
        /// </summary>
        internal EventHandler<HotKeyEventArgs> Pressed;
        internal EventHandler<HotKeyEventArgs> Released;

        public HotKey(string gesture)
        {
            // Each part is trimmed, so "Ctrl + End" parses like "Ctrl+End". Every part except the
            // last is a modifier.
            var parts = gesture.Split('+').Select(e => e.Trim()).ToArray();
            // "Ctrl" is mapped by hand because the enum member is named Control. Other names parse
            // by name ignoring case, e.g. "Alt" or "shift", and an unknown name throws
            // ArgumentException.
            foreach (var modifier in parts.Take(parts.Length - 1))
                Modifiers |= modifier.Equals("Ctrl", StringComparison.OrdinalIgnoreCase) ? ModifierKeys.Control
                    : (ModifierKeys)Enum.Parse(typeof(ModifierKeys), modifier, true);
            // The last part is the key, so "Ctrl+Alt+End" gives Control|Alt and End. A trailing
            // '+' leaves an empty last part, and Parse throws.
            Key = (Key)Enum.Parse(typeof(Key), parts[parts.Length - 1], true);
        }

        public override string ToString()
        {
            // A flags ToString lists names like "Alt, Control", so Ctrl+Alt+End prints as
            // "Alt+Control+End". That text parses back to the same hot key.
            return Modifiers == ModifierKeys.None ? Key.ToString() : Modifiers.ToString().Replace(", ", "+") + "+" + Key;
        }
    }

    /// <summary>
    /// The application's hot keys: a key event that matches one runs its handler and goes no
    /// further.
    /// </summary>
    public class HotKeyManager
    {
        /// <summary>
        /// Kept in definition order. Process takes the first match, so a later duplicate gesture is
        /// never reached.
        /// </summary>
        private readonly List<HotKey> hotKeys = new List<HotKey>();

        /// <summary>
        /// gesture is parsed at once, so a bad string throws here before anything is added.
        /// </summary>
        public HotKey DefineHotKey(string gesture, EventHandler<HotKeyEventArgs> pressed, EventHandler<HotKeyEventArgs> released)
        {
            var hotKey = new HotKey(gesture) { Pressed = pressed, Released = released };
            hotKeys.Add(hotKey);
            return hotKey;
        }

        public bool Process(KeyEventArgs e)
        {
            var key = KeyHelper.UnmaskKey(e);
            // Modifiers must match exactly. With Ctrl+Shift held, a hot key defined as Ctrl+End
            // does not fire.
            var hotKey = hotKeys.FirstOrDefault(h => h.Key == key && h.Modifiers == Keyboard.Modifiers);
            if (hotKey == null)
                return false;
            // A key-down picks the pressed handler and a key-up picks the released handler.
            var handler = e.IsDown ? hotKey.Pressed : hotKey.Released;
            if (handler != null)
                handler(this, new HotKeyEventArgs(hotKey));
            // The event is marked handled even when the handler for this direction is null, so a
            // matched gesture never reaches other handlers.
            e.Handled = true;
            return true;
        }
    }

    public static class SystemInfo
    {
        public static Version GetAssemblyVersion(Type type)
        {
            return type.Assembly.GetName().Version;
        }
    }
}
