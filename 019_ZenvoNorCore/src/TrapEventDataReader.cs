/*
 * Builds, once at construction, two lookups keyed by each vendor's enterprise value: the rule that
 * tells how to read a trap's fields, and the vendor's catalogue of event definitions. The
 * constructor scans every XML file in the folder and hands each Vendor element to ReadVendor.
 * ReadVendor parses the Source, Event and Match elements, with ReadParams turning Param children
 * into parameter objects. Any failure while reading clears both lookups and leaves Enable false,
 * so callers get all vendors or none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using SystemProvisioning;
using ZenvoNor.Model;

namespace ZenvoNor.Core
{
    /// <summary>
    /// Reads the vendors' trap rules and event catalogues from the XML files in the configuration
    /// folder's "snmptrap" folder, one or more vendors a file:
    /// <code>
    /// &lt;TrapEventData&gt;
    ///   &lt;Vendor Enterprise="1.3.6.1.4.1.9999" OidTrimNumber="1" Encoding="utf-8"&gt;
    ///     &lt;Match CmdbData="IP|UUID|LOCATION" Format="{0}"&gt;&lt;Param .../&gt;&lt;/Match&gt;            (optional)
    ///     &lt;Source Name="EventId|LogMessage|Message|DeviceLocation|..." Format="{0}"&gt;
    ///       &lt;Param Oid="1.3.6.1.4.1.9999.1" Value="VariableBindings" Regex="" Index="0"/&gt;
    ///     &lt;/Source&gt;
    ///     &lt;Event Id="..." Message="..." Category="TargetDown" Severity="major" MessageReference=""&gt;
    ///       &lt;Node Type="DiskVolume|StoragePool" CmdbData="NAME|IDHEX|IDDEC" Format="{0}"&gt;&lt;Param .../&gt;&lt;/Node&gt;
    ///     &lt;/Event&gt;
    ///   &lt;/Vendor&gt;
    /// &lt;/TrapEventData&gt;
    /// </code>
    /// Enable is false when the folder is missing or a file cannot be read.
    /// </summary>
    internal class TrapEventDataReader
    {
        internal TrapEventDataReader()
            : this(Path.Combine(ZenvoNor.Utility.GetConfDirectoryPath(), "snmptrap"))
        {
        }

        internal TrapEventDataReader(string folder)
        {
            // Both lookups are created before anything can fail, so they are never null, even when
            // Enable stays false.
            VendorSpecificRuleList = new Dictionary<string, VendorSpecificRule>();
            AllEventList = new Dictionary<string, Dictionary<string, TrapEventDefinition>>();
            try
            {
                // A missing folder is not treated as an error: it is logged at INFO level and the
                // reader stays disabled with empty lookups.
                if (!Directory.Exists(folder))
                {
                    EventManagerLog.DebugLog("TEDR.ctor", DLevel.INFO, "No trap event data folder: " + folder);
                    return;
                }
                foreach (string file in Directory.GetFiles(folder, "*.xml"))
                {
                    // Vendors from all files share the same lookups. A later vendor with the same
                    // enterprise replaces an earlier one, and file order is whatever
                    // Directory.GetFiles returns.
                    foreach (XElement vendor in XDocument.Load(file).Root.Elements("Vendor"))
                    {
                        ReadVendor(vendor);
                    }
                }
                // Set only after every file has been read, so a partial load never reports itself
                // as enabled.
                Enable = true;
            }
            catch (Exception ex)
            {
                EventManagerLog.ExceptionLog("TEDR.ctor", DLevel.ERROR, ex);
                // Clearing removes the vendors read before the failing file, which keeps the
                // all-or-nothing rule.
                VendorSpecificRuleList.Clear();
                AllEventList.Clear();
            }
        }

        internal bool Enable { get; private set; }

        /// <summary>
        /// Each vendor's rule, by enterprise.
        /// </summary>
        internal Dictionary<string, VendorSpecificRule> VendorSpecificRuleList { get; private set; }

        /// <summary>
        /// Each vendor's event catalogue by event identifier, by enterprise.
        /// </summary>
        internal Dictionary<string, Dictionary<string, TrapEventDefinition>> AllEventList { get; private set; }

        private void ReadVendor(XElement vendor)
        {
            string enterprise = (string)vendor.Attribute("Enterprise");
            var sources = new Dictionary<string, REVendorSpecificDataSource>();
            foreach (XElement source in vendor.Elements("Source"))
            {
                // A repeated Source name overwrites the earlier one. A missing Name attribute
                // gives a null key, the dictionary throws, and the whole load fails.
                sources[(string)source.Attribute("Name")] = new REVendorSpecificDataSource((string)source.Attribute("Format"), ReadParams(source));
            }

            var events = new Dictionary<string, TrapEventDefinition>();
            foreach (XElement item in vendor.Elements("Event"))
            {
                var definition = new TrapEventDefinition
                {
                    EventId = (string)item.Attribute("Id"),
                    Message = (string)item.Attribute("Message"),
                    Category = (EventCategory)Enum.Parse(typeof(EventCategory), (string)item.Attribute("Category") ?? "Unknown"),
                    Severity = (Severity)Enum.Parse(typeof(Severity), (string)item.Attribute("Severity") ?? "minor"),
                    MessageReference = (string)item.Attribute("MessageReference"),
                };
                // Only the first Node element is read. When there is none, the node fields stay
                // unset.
                XElement node = item.Element("Node");
                if (node != null)
                {
                    // Node Type has no default, so a Node without it makes Enum.Parse throw.
                    definition.NodeType = (ElementType)Enum.Parse(typeof(ElementType), (string)node.Attribute("Type"));
                    definition.CmdbData = (string)node.Attribute("CmdbData");
                    definition.NodeIdentifierFormat = (string)node.Attribute("Format");
                    definition.NodeIdentifierParams = ReadParams(node);
                }
                // A missing Id gives a null key and throws. A repeated Id keeps the last
                // definition.
                events[definition.EventId] = definition;
            }

            XElement match = vendor.Element("Match");
            string encoding = (string)vendor.Attribute("Encoding");
            // OidTrimNumber defaults to 0 and Encoding to UTF-8, and an unknown encoding name
            // throws from Encoding.GetEncoding. Without a Match element, all three match values
            // are passed as null.
            VendorSpecificRuleList[enterprise] = new VendorSpecificRule(sources, enterprise, (int?)vendor.Attribute("OidTrimNumber") ?? 0,
                encoding == null ? System.Text.Encoding.UTF8 : System.Text.Encoding.GetEncoding(encoding), events,
                match == null ? null : (string)match.Attribute("CmdbData"),
                match == null ? null : (string)match.Attribute("Format"),
                match == null ? null : ReadParams(match));
            // Keyed by the same enterprise as the rule, so both lookups always hold the same set
            // of vendors.
            AllEventList[enterprise] = events;
        }

        private static List<REVendorSpecificDataSourceParameter> ReadParams(XElement element)
        {
            var list = new List<REVendorSpecificDataSourceParameter>();
            foreach (XElement param in element.Elements("Param"))
            {
                // Oid and Regex default to empty strings and Index to 0, while Value stays null
                // when absent. A non-integer Index throws FormatException from the attribute
                // conversion.
                list.Add(new REVendorSpecificDataSourceParameter((string)param.Attribute("Oid") ?? "", (string)param.Attribute("Regex") ?? "",
                    (string)param.Attribute("Value"), (int?)param.Attribute("Index") ?? 0));
            }
            return list;
        }
    }
}
