// Stand-in for the iSM storage manager's API library (iSMSMAPI), which the iStorage provider's
// wrapper (022, ZenvoNor.Provider.CaltetixStorage.Wrapper) calls on the management server: no iSM
// and no disk array here. It answers for the disk arrays that the inventory file describes
// (ISMSMAPI_INVENTORY, XML: <Arrays> of <Array id name product controlPass state [lock]>, each with
// <Pool id name raid pdType raidMode capacity [thin]>, <LD number name pool size [consumed]>,
// <LDSet id name wwns="w1 w2"> of <Path ld lun/>, and <Port director number wwpn/>) and changes it
// on each call: logical disks bound in and unbound from a pool, renamed, added to and deleted from
// an LD set, the array's API lock taken and released. Every call returns 0 or a negative iSM error
// code; an inventory that cannot be read is a communication error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace iSMSMAPI
{
    public struct ISMSM_DISKARRAY { public int SubsystemId; public string Name, ProductId, ControlPass; public int ControlPassType, WatchState, Oem; }
    public struct ISMSM_POOL { public int PoolId, RaidMode; public string Name; public byte RaidType, PDType; public long Capacity, Usage, PhysicalSize, ConsumedSize; public bool Thin; }
    public struct ISMSM_LD { public int LdNum, PoolId, Size, Lun; public string Name, UniqueId; public long ConsumedSize; }
    public struct ISMSM_LDSET { public int LdSetId; public string Name; public string[] Wwns; }
    public struct ISMSM_PORT { public int DirectorNum, Number; public string Wwpn; }

    public static class SMApi
    {
        public const int RC_OK = 0, RC_ARG_ERR = -1, RC_NOENTRY = -6, RC_CFG_RUNNING = -9, RC_ALREADY = -18, RC_EXIST = -31, RC_COMMUNICATE_ANYERR = -101;
        private static readonly object sync = new object();

        private static int Call(int subsystemId, bool change, Func<XElement, int> body)
        {
            lock (sync)
            {
                string path = Environment.GetEnvironmentVariable("ISMSMAPI_INVENTORY");
                XDocument document;
                try { document = XDocument.Load(path); }
                catch (Exception) { return RC_COMMUNICATE_ANYERR; }
                XElement array = document.Root.Elements("Array").FirstOrDefault(a => (int)a.Attribute("id") == subsystemId);
                if (array == null && subsystemId >= 0) return RC_NOENTRY;
                int rc = body(array ?? document.Root);
                if (rc == RC_OK && change) document.Save(path);
                return rc;
            }
        }

        private static int I(XElement e, string name) { return (int?)e.Attribute(name) ?? 0; }

        public static int iSMSM_GetDiskArrayList(out ISMSM_DISKARRAY[] arrays)
        {
            var list = new List<ISMSM_DISKARRAY>();
            int rc = Call(-1, false, root => { list.AddRange(root.Elements("Array").Select(Array)); return RC_OK; });
            arrays = list.ToArray();
            return rc;
        }

        public static int iSMSM_GetDiskArray(int subsystemId, out ISMSM_DISKARRAY info)
        {
            ISMSM_DISKARRAY found = default(ISMSM_DISKARRAY);
            int rc = Call(subsystemId, false, a => { found = Array(a); return RC_OK; });
            info = found;
            return rc;
        }

        private static ISMSM_DISKARRAY Array(XElement a)
        {
            return new ISMSM_DISKARRAY { SubsystemId = I(a, "id"), Name = (string)a.Attribute("name"), ProductId = (string)a.Attribute("product"), ControlPass = (string)a.Attribute("controlPass"), ControlPassType = 1, WatchState = I(a, "state"), Oem = 1 };
        }

        /// <summary>Takes the array's API lock; an array locked already answers RC_CFG_RUNNING.</summary>
        public static int iSMSM_Lock(int subsystemId, out string lockInfo)
        {
            string info = "iSMSM lock " + subsystemId + " " + Environment.MachineName;
            int rc = Call(subsystemId, true, a =>
            {
                if (a.Attribute("lock") != null) return RC_CFG_RUNNING;
                a.SetAttributeValue("lock", info);
                return RC_OK;
            });
            lockInfo = rc == RC_OK ? info : null;
            return rc;
        }

        public static int iSMSM_Unlock(int subsystemId)
        {
            return Call(subsystemId, true, a => { a.SetAttributeValue("lock", null); return RC_OK; });
        }

        public static int iSMSM_GetPoolList(int subsystemId, out ISMSM_POOL[] pools)
        {
            var list = new List<ISMSM_POOL>();
            int rc = Call(subsystemId, false, a =>
            {
                foreach (XElement p in a.Elements("Pool"))
                {
                    List<XElement> lds = a.Elements("LD").Where(l => I(l, "pool") == I(p, "id")).ToList();
                    long used = lds.Sum(l => (long)I(l, "size"));
                    bool thin = (bool?)p.Attribute("thin") ?? false;
                    list.Add(new ISMSM_POOL { PoolId = I(p, "id"), Name = (string)p.Attribute("name"), RaidType = (byte)I(p, "raid"), PDType = (byte)I(p, "pdType"), RaidMode = I(p, "raidMode"), Capacity = I(p, "capacity"), Usage = used, Thin = thin, PhysicalSize = I(p, "capacity"), ConsumedSize = thin ? lds.Sum(l => (long)I(l, "consumed")) : used });
                }
                return RC_OK;
            });
            pools = list.ToArray();
            return rc;
        }

        /// <summary>The array's logical disks (thinOnly: those of thin pools, with their consumed size).</summary>
        public static int iSMSM_GetLDList(int subsystemId, bool thinOnly, out ISMSM_LD[] lds)
        {
            var list = new List<ISMSM_LD>();
            int rc = Call(subsystemId, false, a =>
            {
                var thin = new HashSet<int>(a.Elements("Pool").Where(p => (bool?)p.Attribute("thin") ?? false).Select(p => I(p, "id")));
                list.AddRange(a.Elements("LD").Where(l => !thinOnly || thin.Contains(I(l, "pool"))).Select(l => LD(a, l, -1)));
                return RC_OK;
            });
            lds = list.ToArray();
            return rc;
        }

        private static ISMSM_LD LD(XElement a, XElement l, int lun)
        {
            return new ISMSM_LD { LdNum = I(l, "number"), Name = (string)l.Attribute("name"), PoolId = I(l, "pool"), Size = I(l, "size"), ConsumedSize = I(l, "consumed"), UniqueId = ((string)a.Attribute("product")) + I(l, "number").ToString("X4"), Lun = lun };
        }

        public static int iSMSM_GetLDSetList(int subsystemId, out ISMSM_LDSET[] ldSets)
        {
            var list = new List<ISMSM_LDSET>();
            int rc = Call(subsystemId, false, a =>
            {
                list.AddRange(a.Elements("LDSet").Select(s => new ISMSM_LDSET { LdSetId = I(s, "id"), Name = (string)s.Attribute("name"), Wwns = ((string)s.Attribute("wwns") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) }));
                return RC_OK;
            });
            ldSets = list.ToArray();
            return rc;
        }

        /// <summary>The logical disks an LD set presents, each with its LUN.</summary>
        public static int iSMSM_GetLDSetLDList(int subsystemId, int ldSetId, out ISMSM_LD[] lds)
        {
            var list = new List<ISMSM_LD>();
            int rc = Call(subsystemId, false, a =>
            {
                XElement set = a.Elements("LDSet").FirstOrDefault(s => I(s, "id") == ldSetId);
                if (set == null) return RC_NOENTRY;
                list.AddRange(set.Elements("Path").Select(p => LD(a, a.Elements("LD").First(l => I(l, "number") == I(p, "ld")), I(p, "lun"))));
                return RC_OK;
            });
            lds = list.ToArray();
            return rc;
        }

        public static int iSMSM_GetPortList(int subsystemId, out ISMSM_PORT[] ports)
        {
            var list = new List<ISMSM_PORT>();
            int rc = Call(subsystemId, false, a =>
            {
                list.AddRange(a.Elements("Port").Select(p => new ISMSM_PORT { DirectorNum = I(p, "director"), Number = I(p, "number"), Wwpn = (string)p.Attribute("wwpn") }));
                return RC_OK;
            });
            ports = list.ToArray();
            return rc;
        }

        /// <summary>
        /// Binds logical disk ldNum of sizeMB in the pool: a taken number answers RC_EXIST, an unknown
        /// pool or a size beyond the pool's free capacity RC_ARG_ERR.
        /// </summary>
        public static int iSMSM_BindLD(int subsystemId, int poolId, int ldNum, int sizeMB, int formatTime)
        {
            return Call(subsystemId, true, a =>
            {
                XElement pool = a.Elements("Pool").FirstOrDefault(p => I(p, "id") == poolId);
                if (pool == null || sizeMB <= 0) return RC_ARG_ERR;
                if (a.Elements("LD").Any(l => I(l, "number") == ldNum)) return RC_EXIST;
                long used = a.Elements("LD").Where(l => I(l, "pool") == poolId).Sum(l => (long)I(l, "size"));
                bool thin = (bool?)pool.Attribute("thin") ?? false;
                if (!thin && used + sizeMB > I(pool, "capacity")) return RC_ARG_ERR;
                a.Add(new XElement("LD", new XAttribute("number", ldNum), new XAttribute("name", ldNum.ToString("X4")), new XAttribute("pool", poolId), new XAttribute("size", sizeMB), new XAttribute("consumed", 0)));
                return RC_OK;
            });
        }

        /// <summary>Unbinds a logical disk; one an LD set still presents answers RC_ALREADY.</summary>
        public static int iSMSM_UnbindLD(int subsystemId, int ldNum)
        {
            return Call(subsystemId, true, a =>
            {
                XElement ld = a.Elements("LD").FirstOrDefault(l => I(l, "number") == ldNum);
                if (ld == null) return RC_NOENTRY;
                if (a.Elements("LDSet").Elements("Path").Any(p => I(p, "ld") == ldNum)) return RC_ALREADY;
                ld.Remove();
                return RC_OK;
            });
        }

        public static int iSMSM_SetLDName(int subsystemId, int ldNum, string name)
        {
            return Call(subsystemId, true, a =>
            {
                XElement ld = a.Elements("LD").FirstOrDefault(l => I(l, "number") == ldNum);
                if (ld == null) return RC_NOENTRY;
                if (string.IsNullOrEmpty(name) || a.Elements("LD").Any(l => l != ld && (string)l.Attribute("name") == name)) return RC_ARG_ERR;
                ld.SetAttributeValue("name", name);
                return RC_OK;
            });
        }

        /// <summary>Presents logical disks (rows of LD number and LUN) through an LD set: a taken LUN or a disk it presents already answers RC_EXIST.</summary>
        public static int iSMSM_AddLDSetLD(int subsystemId, int ldSetId, int[,] ldLun, int diskType)
        {
            return Call(subsystemId, true, a =>
            {
                XElement set = a.Elements("LDSet").FirstOrDefault(s => I(s, "id") == ldSetId);
                if (set == null) return RC_NOENTRY;
                for (int i = 0; i < ldLun.GetLength(0); i++)
                {
                    int ld = ldLun[i, 0], lun = ldLun[i, 1];
                    if (!a.Elements("LD").Any(l => I(l, "number") == ld)) return RC_ARG_ERR;
                    if (set.Elements("Path").Any(p => I(p, "ld") == ld || I(p, "lun") == lun)) return RC_EXIST;
                    set.Add(new XElement("Path", new XAttribute("ld", ld), new XAttribute("lun", lun)));
                }
                return RC_OK;
            });
        }

        /// <summary>Takes logical disks (rows of LD number and LUN) away from an LD set; a disk it does not present answers RC_NOENTRY.</summary>
        public static int iSMSM_DelLDSetLD(int subsystemId, int ldSetId, int[,] ldLun)
        {
            return Call(subsystemId, true, a =>
            {
                XElement set = a.Elements("LDSet").FirstOrDefault(s => I(s, "id") == ldSetId);
                if (set == null) return RC_NOENTRY;
                for (int i = 0; i < ldLun.GetLength(0); i++)
                {
                    XElement path = set.Elements("Path").FirstOrDefault(p => I(p, "ld") == ldLun[i, 0]);
                    if (path == null) return RC_NOENTRY;
                    path.Remove();
                }
                return RC_OK;
            });
        }
    }
}
