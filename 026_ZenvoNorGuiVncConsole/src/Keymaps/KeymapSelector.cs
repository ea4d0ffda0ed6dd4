/*
 * Chooses the keymap family for a session. Xen RFB consoles get the virtual-terminal keymap when
 * the server desktop name is exactly "XenServer Virtual Terminal" and the plain Xen keymap
 * otherwise, while every other console gets the X11 keymap.
 */
using ZenvoNor.Gui.Logger;
using ZenvoNor.Gui.VncConsole.Models;
using ZenvoNor.Net.Rfb;
using ZenvoNor.Net.Vnc;
using ZenvoNor.Net.Vnc.Commands;

namespace ZenvoNor.Gui.VncConsole.Keymaps
{
  public static class KeymapSelector
  {
    static readonly string XenServerVirtualTerminal = "XenServer Virtual Terminal";

    public static IDynamicKeymap Select(VncConsoleArguments args, VncClient vnc)
    {
      if (args.IsXenRfbConsole)
      {
        if (IsXenVirtualTerminal(vnc))
        {
          return new XenServerVirtualTerminalKeymap();
        }
        else
        {
          return new XenServerKeymap();
        }
      }
      else
      {
        return new X11Keymap();
      }
    }

    // Xen serverは、Xen Virtual Terminal (WinXP, Win2000,2003)と、それ以外で異なる方式を使う
    private static bool IsXenVirtualTerminal(VncClient vnc)
    {
      // A missing client or server desktop counts as not a virtual terminal.
      if (vnc == null || vnc.ServerDesktop == null) return false;

      return vnc.ServerDesktop.Name == XenServerVirtualTerminal;
    }
  }
}
