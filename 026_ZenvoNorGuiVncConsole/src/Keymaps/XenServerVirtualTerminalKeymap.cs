/*
 * Registers the US and Japanese Xen virtual-terminal keymaps; every other input culture falls back
 * to the US one.
 */
namespace ZenvoNor.Gui.VncConsole.Keymaps
{
  public class XenServerVirtualTerminalKeymap : DynamicKeymapBase
  {
    protected override void InstallKeymaps()
    {
      this.Install("en-us", "keymap-xenserver-vt-us.txt");
      this.Install("ja-jp", "keymap-xenserver-vt-ja.txt");
    }
  }
}
