/*
 * Loads settings grouped by section from an XML file once, into a case-insensitive dictionary
 * keyed "section/key", and serves typed reads and in-memory writes over it. Instance builds the
 * shared object lazily from the file under the site root, falling back to the application base
 * directory when there is no hosting path. Typed getters all go through GetStringValue and parse
 * with the invariant culture. Typed adders format with that same culture, so a value written by
 * AddDoubleValue reads back through GetDoubleValue. Writes change only memory, never the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Web;
using System.Xml;
using WebConsole.Config;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// The console's own settings by section and key (page sizes, update intervals, console
    /// options), read from Config/CustomConfig.xml in the site:
    /// &lt;settings&gt;&lt;section name="Monitor"&gt;&lt;add key="..." value="..." /&gt;&lt;/section&gt;&lt;/settings&gt;.
    /// A setting that is absent or does not parse gives the caller's default.
    /// </summary>
    public class CustomConfigManager : ICustomConfigManager
    {
        private static readonly object sync = new object();
        private static CustomConfigManager instance;
        /// <summary>
        /// Keys look like "Monitor/PageSize"; case is ignored, so "monitor/pagesize" finds the same
        /// entry.
        /// </summary>
        private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static CustomConfigManager Instance
        {
            get
            {
                // The lock keeps two first requests from each loading the file. If loading throws,
                // instance stays null and the next access tries again.
                lock (sync)
                {
                    if (instance == null)
                    {
                        instance = new CustomConfigManager(Path.Combine(HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory, "Config/CustomConfig.xml"));
                    }
                    return instance;
                }
            }
        }

        public CustomConfigManager(string path)
        {
            // A missing file leaves the dictionary empty, so every getter returns its caller's
            // default.
            if (!File.Exists(path))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            // Only section elements directly under the root, and add elements directly under
            // those, are read. A later duplicate key overwrites an earlier one, and a missing
            // attribute counts as an empty string.
            foreach (XmlElement section in doc.DocumentElement.SelectNodes("section"))
            {
                foreach (XmlElement add in section.SelectNodes("add"))
                {
                    values[Key(section.GetAttribute("name"), add.GetAttribute("key"))] = add.GetAttribute("value");
                }
            }
        }

        private static string Key(string section, string key)
        {
            return section + "/" + key;
        }

        public string GetStringValue(string section, string key, string defaultValue)
        {
            string value;
            // Reads take the same lock as AddStringValue because a Dictionary cannot be read while
            // another thread writes to it.
            lock (values)
            {
                return values.TryGetValue(Key(section, key), out value) ? value : defaultValue;
            }
        }

        public int GetIntValue(string section, string key, int defaultValue)
        {
            int value;
            // An absent key gives null, which fails to parse, so the default is returned; "3.5" or
            // "12abc" also give the default.
            return int.TryParse(GetStringValue(section, key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public long GetLongValue(string section, string key, long defaultValue)
        {
            long value;
            return long.TryParse(GetStringValue(section, key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public double GetDoubleValue(string section, string key, double defaultValue)
        {
            double value;
            // NumberStyles.Float accepts "1e3" as 1000 but not "1,000", which gives the default.
            return double.TryParse(GetStringValue(section, key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public void AddStringValue(string section, string key, string value)
        {
            lock (values)
            {
                values[Key(section, key)] = value;
            }
        }

        public void AddIntValue(string section, string key, int value)
        {
            AddStringValue(section, key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void AddLongValue(string section, string key, long value)
        {
            AddStringValue(section, key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void AddDoubleValue(string section, string key, double value)
        {
            // Invariant formatting stores 0.5 as "0.5", so it parses back under any culture.
            AddStringValue(section, key, value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
