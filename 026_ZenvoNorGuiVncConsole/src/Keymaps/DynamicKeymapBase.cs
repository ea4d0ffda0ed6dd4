/*
 * Holds one keymap per input culture and picks the one that matches the Windows input language in
 * effect at each key lookup. Subclasses register keymaps in InstallKeymaps, which the constructor
 * calls before the first selection so that selection has keymaps to choose from. Each lookup
 * re-checks the culture and swaps CurrentKeymap only when it has changed. Unknown cultures fall
 * back to the en-us keymap, and a missing en-us keymap raises ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using ZenvoNor.Gui.Logger;
using ZenvoNor.Gui.VncConsole.Models;
using ZenvoNor.Net.Rfb;
using ZenvoNor.Net.Vnc;
using ZenvoNor.Net.Vnc.Commands;
using Key = System.Windows.Input.Key;

namespace ZenvoNor.Gui.VncConsole.Keymaps
{

  public abstract class DynamicKeymapBase : IDynamicKeymap, IKeymap
  {
    private static readonly ILogger logger = LogManager.Default.GetLogger(typeof(DynamicKeymapBase));

    /// <summary>
    /// The fallback culture used by GetKeymap when the requested culture has no keymap installed.
    /// </summary>
    private static readonly CultureInfo DefaultCulture = new CultureInfo("en-us");

    protected Dictionary<CultureInfo, Keymap> Keymaps { get; set; }

    public Keymap CurrentKeymap { get; private set; }

    public CultureInfo CurrentInputCulture { get; private set; }

    public DynamicKeymapBase()
    {
      this.Keymaps = new Dictionary<CultureInfo, Keymap>();
      this.InstallKeymaps();
      SwitchKeymap(InputLanguage.CurrentInputLanguage.Culture);
    }

    protected abstract void InstallKeymaps();

    protected void Install(string inputCulture, string resourceName)
    {
      this.Install(new Keymap(resourceName, new CultureInfo(inputCulture)));
    }

    protected void Install(Keymap keymap)
    {
      // Keyed by the keymap's culture, so a later Install for the same culture replaces the
      // earlier one.
      this.Keymaps[keymap.InputCulture] = keymap;
    }

    public virtual X11KeyCode X11KeyFromKey(Key key, bool shiftPressed)
    {
      return this.X11KeyFromKey(key, shiftPressed, InputLanguage.CurrentInputLanguage.Culture);
    }

    public virtual X11KeyCode X11KeyFromKey(Key key, bool shiftPressed, CultureInfo inputCulture)
    {
      SwitchKeymap(inputCulture);
      return CurrentKeymap.X11KeyFromKey(key, shiftPressed);
    }

    public virtual bool IsXenKeyEvent(Key key)
    {
      return this.IsXenKeyEvent(key, InputLanguage.CurrentInputLanguage.Culture);
    }

    public virtual bool IsXenKeyEvent(Key key, CultureInfo inputCulture)
    {
      SwitchKeymap(inputCulture);
      return CurrentKeymap.IsXenKeyEvent(key);
    }

    private void SwitchKeymap(CultureInfo inputCulture)
    {
      // CurrentInputCulture is null before the first call, so the first call always performs a
      // switch.
      if (inputCulture.Equals(CurrentInputCulture))
      {
        // skip
        return;
      }

      var input = InputLanguage.CurrentInputLanguage;
      var keymap = GetKeymap(inputCulture);

      logger.Info("Current input language: culture={0}, layout={1}", input.Culture, input.LayoutName);

      if (CurrentKeymap != null)
      {
        logger.Info("Old keymap: {0}", CurrentKeymap);
      }

      // Example: with en-us and ja-jp installed, a de-de input takes the else branch, warns, and
      // uses the en-us map.
      if (inputCulture.Equals(keymap.InputCulture))
      {
        logger.Info("Use keymap: {0}", keymap);
      }
      else
      {
        logger.Warn("Input culture {0} not supported. Use default keymap: {1}", inputCulture, keymap);
      }

      CurrentKeymap = keymap;
      // Records the requested culture rather than the keymap's culture, so a fallback such as
      // de-de is not re-resolved or re-warned on every key.
      CurrentInputCulture = inputCulture;
    }

    private Keymap GetKeymap(CultureInfo inputCulture)
    {
      if (this.Keymaps.ContainsKey(inputCulture))
      {
        return this.Keymaps[inputCulture];
      }

      if (this.Keymaps.ContainsKey(DefaultCulture))
      {
        return this.Keymaps[DefaultCulture];
      }

      throw new ArgumentException("Default keymap not defined.");
    }
  }
}
