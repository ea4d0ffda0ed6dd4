// Part of the NetApp.Manage stand-in (see NetAppManage.cs): the filers. It answers the ONTAPI calls
// the NetApp provider (022) makes for the filers that the inventory file describes (NETAPP_FILERS,
// XML: <Filers> of <Filer address user password name serial id model>, each with <Interface name mac
// address>, <Aggregate name uuid mb>, <Volume name uuid aggregate mb usedMb state [reserve]> and
// <Export pathname hosts="h1 h2">) and changes it on each call: volumes created in an aggregate's
// room, their snapshot reserve set, taken offline and destroyed, NFS export rules appended,
// modified and deleted. Sizes go out in bytes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace NetApp.Manage
{
    internal static class Filer
    {
        // errno values of the ONTAPI errors answered here.
        private const int EVOLUMEDOESNOTEXIST = 13040, EVOLUMEONLINE = 13042, EVOLUMEEXISTS = 13043, EINVALIDINPUTERROR = 13115, EAPINOTFOUND = 13005;
        private const long MB = 1024 * 1024;
        private static readonly object sync = new object();

        public static NaElement Invoke(string address, string user, string password, NaElement request)
        {
            lock (sync)
            {
                string path = Environment.GetEnvironmentVariable("NETAPP_FILERS");
                XDocument document;
                try { document = XDocument.Load(path); }
                catch (Exception) { throw new NaException("No filer answers at " + address + "."); }
                XElement filer = document.Root.Elements("Filer").FirstOrDefault(f => (string)f.Attribute("address") == address);
                if (filer == null)
                {
                    throw new NaException("No filer answers at " + address + ".");
                }
                if ((string)filer.Attribute("user") != user || (string)filer.Attribute("password") != password)
                {
                    throw new NaException("Authorization failed for " + user + " at " + address + ".");
                }
                var output = new NaElement("results");
                bool changed = Call(filer, request, output);
                if (changed)
                {
                    document.Save(path);
                }
                return output;
            }
        }

        private static NaException Failed(int errno, string reason)
        {
            return new NaApiFailedException(errno, reason);
        }

        private static NaElement Leaf(string name, object content)
        {
            return new NaElement(name, content is XAttribute ? ((XAttribute)content).Value : Convert.ToString(content));
        }

        private static NaElement Tree(string name, params NaElement[] children)
        {
            var element = new NaElement(name);
            foreach (NaElement child in children) element.AddChildElement(child);
            return element;
        }

        private static long L(XElement e, string name) { return (long?)e.Attribute(name) ?? 0; }

        private static XElement Volume(XElement filer, string name)
        {
            XElement volume = filer.Elements("Volume").FirstOrDefault(v => (string)v.Attribute("name") == name);
            if (volume == null) throw Failed(EVOLUMEDOESNOTEXIST, "No volume named " + name + " exists.");
            return volume;
        }

        /// <summary>Answers one call into output; true when it changed the filer.</summary>
        private static bool Call(XElement filer, NaElement input, NaElement output)
        {
            switch (input.GetName())
            {
                case "system-get-info":
                    output.AddChildElement(Tree("system-info", Leaf("system-name", filer.Attribute("name")), Leaf("system-serial-number", filer.Attribute("serial")),
                        Leaf("system-id", filer.Attribute("id")), Leaf("system-model", filer.Attribute("model")), Leaf("vendor-id", "NetApp")));
                    return false;
                case "net-ifconfig-get":
                    output.AddChildElement(Tree("interface-config-info", filer.Elements("Interface").Select(i => Tree("interface-config-info", Leaf("interface-name", i.Attribute("name")), Leaf("mac-address", i.Attribute("mac")),
                        Tree("v4-primary-address", Tree("ip-address-info", Leaf("address", i.Attribute("address")))))).ToArray()));
                    return false;
                case "aggr-list-info":
                {
                    string name = input.GetChildContent("aggregate");
                    List<XElement> aggregates = filer.Elements("Aggregate").Where(a => name == null || (string)a.Attribute("name") == name).ToList();
                    if (name != null && aggregates.Count == 0) throw Failed(EVOLUMEDOESNOTEXIST, "No aggregate named " + name + " exists.");
                    output.AddChildElement(Tree("aggregates", aggregates.Select(a =>
                    {
                        List<XElement> volumes = filer.Elements("Volume").Where(v => (string)v.Attribute("aggregate") == (string)a.Attribute("name")).ToList();
                        return Tree("aggr-info", Leaf("name", a.Attribute("name")), Leaf("uuid", a.Attribute("uuid")), Leaf("size-total", L(a, "mb") * MB), Leaf("size-used", volumes.Sum(v => L(v, "mb")) * MB),
                            Tree("volumes", volumes.Select(v => Tree("contained-volume-info", Leaf("name", v.Attribute("name")))).ToArray()));
                    }).ToArray()));
                    return false;
                }
                case "volume-list-info":
                {
                    string name = input.GetChildContent("volume");
                    IEnumerable<XElement> volumes = name == null ? filer.Elements("Volume") : new[] { Volume(filer, name) };
                    output.AddChildElement(Tree("volumes", volumes.Select(v => Tree("volume-info", Leaf("name", v.Attribute("name")), Leaf("uuid", v.Attribute("uuid")), Leaf("size-total", L(v, "mb") * MB),
                        Leaf("size-used", L(v, "usedMb") * MB), Leaf("containing-aggregate", v.Attribute("aggregate")), Leaf("state", v.Attribute("state")))).ToArray()));
                    return false;
                }
                case "volume-create":
                {
                    string name = input.GetChildContent("volume"), size = input.GetChildContent("size") ?? "";
                    XElement aggregate = filer.Elements("Aggregate").FirstOrDefault(a => (string)a.Attribute("name") == input.GetChildContent("containing-aggr-name"));
                    if (aggregate == null) throw Failed(EVOLUMEDOESNOTEXIST, "No aggregate named " + input.GetChildContent("containing-aggr-name") + " exists.");
                    if (filer.Elements("Volume").Any(v => (string)v.Attribute("name") == name)) throw Failed(EVOLUMEEXISTS, "A volume named " + name + " exists already.");
                    long mb;
                    // Only sizes in megabytes with an "m" suffix are accepted here. The ONTAPI
                    // volume-create call also takes other unit suffixes such as k, g and t.
                    if (string.IsNullOrEmpty(name) || !size.EndsWith("m") || !long.TryParse(size.TrimEnd('m'), out mb) || mb <= 0) throw Failed(EINVALIDINPUTERROR, "Invalid volume name or size.");
                    long used = filer.Elements("Volume").Where(v => (string)v.Attribute("aggregate") == (string)aggregate.Attribute("name")).Sum(v => L(v, "mb"));
                    if (used + mb > L(aggregate, "mb")) throw Failed(EINVALIDINPUTERROR, "Aggregate " + aggregate.Attribute("name").Value + " has not enough space for " + size + ".");
                    filer.Add(new XElement("Volume", new XAttribute("name", name), new XAttribute("uuid", Guid.NewGuid()), new XAttribute("aggregate", aggregate.Attribute("name").Value),
                        new XAttribute("mb", mb), new XAttribute("usedMb", 0), new XAttribute("state", "online")));
                    return true;
                }
                case "snapshot-set-reserve":
                    Volume(filer, input.GetChildContent("volume")).SetAttributeValue("reserve", input.GetChildContent("percentage"));
                    return true;
                case "volume-offline":
                    Volume(filer, input.GetChildContent("name")).SetAttributeValue("state", "offline");
                    return true;
                case "volume-destroy":
                {
                    XElement volume = Volume(filer, input.GetChildContent("name"));
                    if ((string)volume.Attribute("state") != "offline") throw Failed(EVOLUMEONLINE, "Volume " + input.GetChildContent("name") + " is online.");
                    volume.Remove();
                    return true;
                }
                case "nfs-exportfs-list-rules":
                    output.AddChildElement(Tree("rules", filer.Elements("Export").Select(Rule).ToArray()));
                    return false;
                case "nfs-exportfs-append-rules":
                case "nfs-exportfs-modify-rule":
                {
                    NaElement rules = input.GetChildByName(input.GetName() == "nfs-exportfs-modify-rule" ? "rule" : "rules");
                    foreach (NaElement rule in rules.GetChildren())
                    {
                        string pathname = rule.GetChildContent("pathname");
                        if (pathname == null || !pathname.StartsWith("/vol/")) throw Failed(EINVALIDINPUTERROR, "Invalid pathname.");
                        Volume(filer, pathname.Substring(5).Split('/')[0]);
                        XElement export = filer.Elements("Export").FirstOrDefault(x => (string)x.Attribute("pathname") == pathname);
                        if (export == null)
                        {
                            if (input.GetName() == "nfs-exportfs-modify-rule") throw Failed(EINVALIDINPUTERROR, "No rule for " + pathname + ".");
                            filer.Add(export = new XElement("Export", new XAttribute("pathname", pathname)));
                        }
                        NaElement readWrite = rule.GetChildByName("read-write");
                        // Only the read-write host names of a rule are stored. Other parts of the
                        // rule, such as root or read-only hosts, are dropped, where a real filer
                        // keeps them.
                        export.SetAttributeValue("hosts", string.Join(" ", readWrite == null ? new string[0] : readWrite.GetChildren().Select(h => h.GetChildContent("name"))));
                    }
                    return true;
                }
                case "nfs-exportfs-delete-rules":
                    foreach (NaElement pathname in input.GetChildByName("pathnames").GetChildren())
                    {
                        filer.Elements("Export").Where(x => (string)x.Attribute("pathname") == pathname.GetChildContent("name")).Remove();
                    }
                    return true;
                default:
                    throw Failed(EAPINOTFOUND, "Unable to find API: " + input.GetName());
            }
        }

        private static NaElement Rule(XElement export)
        {
            NaElement[] hosts = ((string)export.Attribute("hosts") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(h => Tree("exports-hostname-info", Leaf("name", h))).ToArray();
            // The stored read-write hosts are also reported as the root hosts. A listed rule can
            // therefore show root access that a real filer would report only if it had been set.
            return Tree("exports-rule-info", Leaf("pathname", export.Attribute("pathname")), Tree("read-write", hosts), Tree("root", hosts));
        }
    }
}
