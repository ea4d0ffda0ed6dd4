/*
 * Registers the US and Japanese X11 keymaps; every other input culture falls back to the US one.
 */
namespace ZenvoNor.Gui.VncConsole.Keymaps
{
  public class X11Keymap : DynamicKeymapBase
  {
    protected override void InstallKeymaps()
    {
      this.Install("en-us", "keymap-us.txt");
      this.Install("ja-jp", "keymap-ja.txt");
    }
  }
}
