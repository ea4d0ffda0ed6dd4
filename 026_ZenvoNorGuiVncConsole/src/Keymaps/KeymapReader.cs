/*
 * Loads keymap text from resources embedded in this assembly and fills a Key-to-entry dictionary.
 * Blank lines and lines starting with // are skipped. An #include line recursively reads another
 * resource into the same dictionary, and every other line is parsed as an entry. Later lines
 * overwrite earlier entries for the same key, so entries after an #include override the included
 * ones.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using Key = System.Windows.Input.Key;

namespace ZenvoNor.Gui.VncConsole.Keymaps
{
  public class KeymapReader
  {
    public Dictionary<Key, KeymapEntry> Mapping { get; set; }

    public KeymapReader()
    {
      this.Mapping = new Dictionary<Key, KeymapEntry>();
    }

    public void ReadKeymap(String resourceName)
    {
      var lines = ReadResource(resourceName);

      foreach (var line in lines)
      {
        if (Regex.IsMatch(line, @"\A\s*//") || Regex.IsMatch(line, @"\A\s*\z"))
        {
          continue;
        }

        // The #include directive must start at the very beginning of the line; with leading
        // whitespace, the line is parsed as an entry instead.
        var m = Regex.Match(line, @"\A#include\s+(.+)\z");
        if (m.Success)
        {
          ReadKeymap(m.Groups[1].Value);
        }
        else
        {
          // defalt keymap
          // 0: system-key-string (for WPF)
          // 1: bare keymap (int or hex)
          // 2: shift keymap (int or hex)
          // 3: client message type

          var entry = KeymapEntry.Parse(line);
          this.Mapping[entry.Key] = entry;
        }
      }
    }

    private List<string> ReadResource(String resourceName)
    {
      var ns       = this.GetType().Namespace;
      // Resource names are prefixed with the reader's namespace, for example "keymap-us.txt"
      // becomes "ZenvoNor.Gui.VncConsole.Keymaps.keymap-us.txt".
      var name     = String.Format("{0}.{1}", ns, resourceName);
      var contents = new List<string>();

      var a = Assembly.GetAssembly(this.GetType());

      using (Stream stream = a.GetManifestResourceStream(name))
      {
        if (stream == null)
          throw new ArgumentException(String.Format("{0} not found", name));

        using (var sr = new StreamReader(stream))
        {
          while (!sr.EndOfStream)
          {
            contents.Add(sr.ReadLine());
          }
        }
      }

      return contents;
    }
  }
}
