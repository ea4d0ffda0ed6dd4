/*
 * Parses one keymap line into a key, its unshifted and shifted X11 symbols, and the RFB client
 * message type used to send it. The fields may be enum names, decimal numbers or 0x-prefixed hex.
 */
using System;
using System.Globalization;
using ZenvoNor.Net.Rfb;
using ZenvoNor.Net.Vnc.Commands;
using System.Text.RegularExpressions;
using Key = System.Windows.Input.Key;

namespace ZenvoNor.Gui.VncConsole.Keymaps
{
  public class KeymapEntry
  {
    public String KeyName { get; set; }

    public Key Key { get; set; }

    public X11KeyCode Bare { get; set; }

    public X11KeyCode Shift { get; set; }

    public RfbClientMessageType ClientMessageType { get; set; }

    internal static KeymapEntry Parse(string line)
    {
      // Splits on "|" and absorbs the surrounding whitespace. For example, "A | 0x61 | 0x41" gives
      // three items and the message type defaults to KeyEvent; any count other than three or four
      // is rejected.
      var items = Regex.Split(line, "\\s*\\|\\s*");
      if (items.Length != 3 && items.Length != 4)
      {
        throw new ArgumentException(string.Format("Invalid keymap definition: {0}", line));
      }

      return new KeymapEntry()
      {
        KeyName            = items[0],
        Key                = ParseEnum<Key>(items[0]),
        Bare               = ParseEnum<X11KeyCode>(items[1]),
        Shift              = ParseEnum<X11KeyCode>(items[2]),
        ClientMessageType  = items.Length == 4 ? ParseEnum<RfbClientMessageType>(items[3]) : RfbClientMessageType.KeyEvent
      };
    }

    private static T ParseEnum<T>(string value)
    {
      // Hex is rewritten as a decimal string for Enum.Parse, for example "0x61" becomes "97". Hex
      // values beyond the Int32 range make Int32.Parse throw OverflowException.
      Match m = Regex.Match(value, @"\A0x([a-fA-F0-9]+)\z"); // 0xabcd format

      if (m.Success)
      {
        value = Int32.Parse(m.Groups[1].Value, NumberStyles.HexNumber).ToString();
      }
      return (T)Enum.Parse(typeof(T), value);
    }

    public override string ToString()
    {
      return string.Format("<KeymapEntry {0}: {1} ({2})>", KeyName, Bare, Shift);
    }
  }
}
