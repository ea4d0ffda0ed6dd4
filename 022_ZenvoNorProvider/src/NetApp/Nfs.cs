using System;
using System.Collections.Generic;
using System.Linq;
using NetApp.Manage;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.NetApp
{
    internal static class ExportData
    {
        /// <summary>An exported path of a volume: as exported (PathName) and as on the filer (ActualPathName).</summary>
        internal class ExportPath
        {
            public string PathName { get; set; }
            public string ActualPathName { get; set; }
        }

        /// <summary>
        /// An NFS client host of the filer's export rules (nfs-exportfs-list-rules) with the volumes
        /// exported to it (read-write), by volume name.
        /// </summary>
        internal class Nfs
        {
            public string Name { get; set; }

            public Dictionary<string, ExportPath> ExportPathVolume { get; private set; }

            public Nfs()
            {
                ExportPathVolume = new Dictionary<string, ExportPath>();
            }

            /// <summary>The hosts of the filer's export rules, each with the volumes exported to it.</summary>
            internal static List<T> Read<T>(ONTAP session) where T : Nfs, new()
            {
                var hosts = new List<T>();
                foreach (NaElement rule in Rules(session))
                {
                    string pathname = rule.GetChildContent("pathname");
                    var path = new ExportPath { PathName = pathname, ActualPathName = rule.GetChildContent("actual-pathname") ?? pathname };
                    foreach (string host in Hosts(rule))
                    {
                        T nfs = hosts.Find(h => h.Name.Equals(host, StringComparison.CurrentCultureIgnoreCase));
                        if (nfs == null)
                        {
                            hosts.Add(nfs = new T { Name = host });
                        }
                        nfs.ExportPathVolume[VolumeName(pathname)] = path;
                    }
                }
                return hosts;
            }

            public static Nfs GetByHostName(ONTAP session, string hostName)
            {
                return Read<Nfs>(session).Find(h => h.Name.Equals(hostName, StringComparison.CurrentCultureIgnoreCase));
            }

            internal static List<NaElement> Rules(ONTAP session)
            {
                return session.Invoke("nfs-exportfs-list-rules").GetChildByName("rules").GetChildren();
            }

            internal static List<string> Hosts(NaElement rule)
            {
                NaElement readWrite = rule.GetChildByName("read-write");
                return readWrite == null ? new List<string>() : readWrite.GetChildren().Select(h => h.GetChildContent("name")).ToList();
            }

            /// <summary>The volume of an export path (/vol/name/...).</summary>
            internal static string VolumeName(string pathname)
            {
                return pathname.StartsWith("/vol/") ? pathname.Substring(5).Split('/')[0] : pathname;
            }
        }
    }

    /// <summary>An NFS client host of the filer's exports, as the configuration database holds it (a disk controller).</summary>
    internal class Nfs : ExportData.Nfs
    {
        public static List<Nfs> Enumerate(ONTAP session)
        {
            return Read<Nfs>(session);
        }

        public DiskController ToModel()
        {
            return new DiskController { Name = Name };
        }

        /// <summary>Exports the volume (/vol/name) read-write and as root to the host, keeping the hosts it is exported to.</summary>
        public static void AddEntry(ONTAP session, string volumeName, string hostName)
        {
            List<string> hosts = HostsOf(session, volumeName);
            if (hosts == null)
            {
                session.Invoke(Rule("nfs-exportfs-append-rules", "rules", volumeName, new List<string> { hostName }));
            }
            else if (!hosts.Contains(hostName, StringComparer.CurrentCultureIgnoreCase))
            {
                hosts.Add(hostName);
                session.Invoke(Rule("nfs-exportfs-modify-rule", "rule", volumeName, hosts));
            }
        }

        /// <summary>Takes the host out of the volume's export; the export goes when no host is left.</summary>
        public static void RemoveEntry(ONTAP session, string volumeName, string hostName)
        {
            List<string> hosts = HostsOf(session, volumeName);
            if (hosts == null || hosts.RemoveAll(h => h.Equals(hostName, StringComparison.CurrentCultureIgnoreCase)) == 0)
            {
                return;
            }
            if (hosts.Count > 0)
            {
                session.Invoke(Rule("nfs-exportfs-modify-rule", "rule", volumeName, hosts));
                return;
            }
            var request = new NaElement("nfs-exportfs-delete-rules");
            var pathnames = new NaElement("pathnames");
            var pathname = new NaElement("pathname-info");
            pathname.AddNewChild("name", "/vol/" + volumeName);
            pathnames.AddChildElement(pathname);
            request.AddChildElement(pathnames);
            request.AddNewChild("persistent", "true");
            session.Invoke(request);
        }

        /// <summary>The hosts the volume is exported to; null when it has no export rule.</summary>
        private static List<string> HostsOf(ONTAP session, string volumeName)
        {
            NaElement rule = Rules(session).Find(r => r.GetChildContent("pathname") == "/vol/" + volumeName);
            return rule == null ? null : Hosts(rule);
        }

        private static NaElement Rule(string api, string container, string volumeName, List<string> hosts)
        {
            var rule = new NaElement("exports-rule-info");
            rule.AddNewChild("pathname", "/vol/" + volumeName);
            foreach (string list in new[] { "read-write", "root" })
            {
                var names = new NaElement(list);
                foreach (string host in hosts)
                {
                    var info = new NaElement("exports-hostname-info");
                    info.AddNewChild("name", host);
                    names.AddChildElement(info);
                }
                rule.AddChildElement(names);
            }
            var rules = new NaElement(container);
            rules.AddChildElement(rule);
            var request = new NaElement(api);
            request.AddChildElement(rules);
            request.AddNewChild("persistent", "true");
            return request;
        }
    }
}
