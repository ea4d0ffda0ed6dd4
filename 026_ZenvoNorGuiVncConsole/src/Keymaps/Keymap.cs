/*
 * Wraps the key-to-X11 mapping loaded from one embedded keymap resource for one input culture, and
 * answers per-key lookups. The constructor reads the resource, together with any resources it
 * includes, through KeymapReader. X11KeyFromKey picks the shifted or unshifted symbol and returns
 * XK_VoidSymbol for unmapped keys. IsXenKeyEvent reports whether a key's entry is marked for the
 * NvramConsoleKeyEvent message.
 */
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Gui.Helper;
using ZenvoNor.Gui.Logger;
using ZenvoNor.Net.Rfb;
using ZenvoNor.Net.Vnc.Commands;
using Key = System.Windows.Input.Key;

namespace ZenvoNor.Gui.VncConsole.Keymaps
{
  using Mapping = Dictionary<Key, KeymapEntry>;

  public class Keymap : IKeymap
  {
    private static readonly ILogger logger = LogManager.Default.GetLogger(typeof(Keymap));

    public string ResoruceName { get; private set; }

    public CultureInfo InputCulture { get; private set; }

    public Mapping Mapping { get; private set; }

    public Keymap(string resourceName, CultureInfo inputCulture)
    {
      var keymapReader = new KeymapReader();
      keymapReader.ReadKeymap(resourceName);

      this.Mapping = keymapReader.Mapping;
      this.ResoruceName = resourceName;
      this.InputCulture = inputCulture;
    }

    public virtual X11KeyCode X11KeyFromKey(Key key, bool shiftKeymap)
    {
      X11KeyCode ret = X11KeyCode.XK_VoidSymbol;

      if (Mapping.ContainsKey(key))
      {
        ret = shiftKeymap ? Mapping[key].Shift : Mapping[key].Bare;
      }

      // The warning fires both for unmapped keys and for mapped keys whose chosen symbol is itself
      // XK_VoidSymbol.
      if (ret == X11KeyCode.XK_VoidSymbol)
      {
        logger.Warn("Keymap for {0} is XK_VoidSymbol: shift keymap={1} (shift {2}, ctrl {3}, alt {4}, capslock {5})",
          key, shiftKeymap, KeyHelper.IsShiftPressed, KeyHelper.IsCtrlPressed, KeyHelper.IsAltPressed, KeyHelper.IsCapsLocked);
      }

      return ret;
    }

    public bool IsXenKeyEvent(Key key)
    {
      if (!Mapping.ContainsKey(key)) return false;

      return Mapping[key].ClientMessageType == RfbClientMessageType.NvramConsoleKeyEvent;
    }

    public override string ToString()
    {
      return string.Format("<Keymap {0}: {1}>", InputCulture, ResoruceName);
    }
  }
}
