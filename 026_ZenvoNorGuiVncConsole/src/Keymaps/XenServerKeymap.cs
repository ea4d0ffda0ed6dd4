/*
 * Registers the US and Japanese Xen keymaps; every other input culture falls back to the US one.
 */
namespace ZenvoNor.Gui.VncConsole.Keymaps
{
  public class XenServerKeymap : DynamicKeymapBase
  {
    protected override void InstallKeymaps()
    {
      this.Install("en-us", "keymap-xenserver-us.txt");
      this.Install("ja-jp", "keymap-xenserver-ja.txt");
    }
  }
}
