/*
 * Static helpers shared by the NetApp operations. They cover call-stack inspection for log names,
 * text dumps of objects and NetApp API elements, hex and size conversions, and a registry read
 * with a default. Two routines move device data into the database model: one maps an aggregate
 * onto a storage pool record, and the other collects a storage system's addresses and DNS names
 * for AddDiskArray's extended parameters. The stack helpers and ObjectToString return an empty
 * string on any exception instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Diagnostics;
using System.Reflection;
using NetApp.Manage;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using Microsoft.Win32;
using SystemProvisioning;

namespace ZenvoNor.Provider.NetApp
{
    class NetAppUtility
    {

        /// <summary>
        /// Keys used both in CreateIPandHostList's result and in the disk array's
        /// ExtendedParameters, so AddDiskArray copies values across by the same name.
        /// </summary>
        public const string SERVER_IPADDRESS = "NasServerIpAddress";
        public const string SERVER_HOSTNAME = "NasServerHostName";

        /// <summary>
        /// Returns the caller's type name (frame 1); for a nested type, the enclosing type's name
        /// is returned, since ReflectedType of a nested type is its outer type.
        /// </summary>
        internal static string GetClassName()
        {
            try
            {
                StackFrame f = new StackFrame(1);
                MethodBase m = f.GetMethod();
                if (m.DeclaringType.ReflectedType != null)
                {
                    return m.DeclaringType.ReflectedType.Name;
                }
                else
                {
                    return m.DeclaringType.Name;
                }
            }
            catch
            {
                return "";
            }
        }

        internal static string GetMethodName()
        {
            try
            {
                StackFrame f = new StackFrame(1);
                MethodBase m = f.GetMethod();
                if (m.DeclaringType.ReflectedType != null)
                {
                    return string.Format("{0}.{1}", m.DeclaringType.ReflectedType.Name, m.Name);
                }
                else
                {
                    return string.Format("{0}.{1}", m.DeclaringType.Name, m.Name);
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Walks up from the caller while frames stay in the caller's module and returns the type
        /// name of the last such frame, the outermost caller inside that module. For A.x called by
        /// B.y, which is called from another module, it returns "B".
        /// </summary>
        internal static string GetOwnerName()
        {
            try
            {
                int frameIndex = 1;
                string ret = "";
                MethodBase mb = new StackFrame(frameIndex).GetMethod();
                string modeleName = mb.Module.Name;
                do
                {
                    if (mb.DeclaringType.ReflectedType != null)
                    {
                        ret = mb.DeclaringType.ReflectedType.Name;
                    }
                    else
                    {
                        ret = mb.DeclaringType.Name;
                    }
                    frameIndex++;
                    mb = new StackFrame(frameIndex).GetMethod();
                } while (modeleName == mb.Module.Name);
                return ret;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Walks up from the caller within its module, keeping each frame's method name, and stops
        /// after frames of type target have been seen and the next frame has another type. For X.a
        /// called by T.b, called by T.c, called by Y.d, with target "T": T.b sets the flag, T.c
        /// follows with the same type, and Y.d differs, so "c" is returned. If target never
        /// appears, the last method name within the module is returned.
        /// </summary>
        internal static string GetTopMethodName(string target)
        {
            try
            {
                bool fond = false;
                int frameIndex = 1;
                string ret = "";
                MethodBase mb = new StackFrame(frameIndex).GetMethod();
                string modeleName = mb.Module.Name;
                do
                {
                    ret = mb.Name;
                    string name = mb.DeclaringType.ReflectedType != null ? mb.DeclaringType.ReflectedType.Name : mb.DeclaringType.Name;
                    if (name == target) fond = true;
                    frameIndex++;
                    mb = new StackFrame(frameIndex).GetMethod();
                    string prevName = mb.DeclaringType.ReflectedType != null ? mb.DeclaringType.ReflectedType.Name : mb.DeclaringType.Name;
                    if (fond && prevName != target) break;
                } while (modeleName == mb.Module.Name);
                return ret;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Dumps a header line with the object's ToString, one "Name = value" line per public
        /// instance property except Password, and a closing "::::" line, with the final line break
        /// trimmed. For null, only the "(null)" header is returned, with its line break kept. A
        /// getter that throws, or an indexed property, turns the whole result into an empty string.
        /// </summary>
        internal static string ObjectToString(object obj)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Format(":::: {0} ::::", obj == null ? "(null)" : obj));
                if (obj == null)
                {
                    return sb.ToString();
                }
                BindingFlags bf = BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty;
                PropertyInfo[] pi = obj.GetType().GetProperties(bf);
                foreach (PropertyInfo p in pi)
                {
                    // ignore password
                    if (p.Name != "Password")
                    {
                        sb.AppendLine(string.Format("{0} = {1}", p.Name, p.GetValue(obj, null)));
                    }
                }
                sb.AppendLine("::::");
                return sb.ToString().TrimEnd("\r\n".ToCharArray());
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Two upper-case hex digits per byte, so { 0x0A, 0xFF } gives "0AFF".
        /// </summary>
        internal static string ToHexString(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads two characters per byte in either letter case; a trailing odd character is not
        /// read, so "0AF" gives { 0x0A }.
        /// </summary>
        internal static byte[] FromHexString(string str)
        {
            int length = str.Length / 2;
            byte[] bytes = new byte[length];
            for (int idx = 0; idx < length; idx++)
            {
                bytes[idx] = Convert.ToByte(str.Substring(idx * 2, 2), 16);
            }
            return bytes;
        }
        /// <summary>
        /// Converts bytes to whole mebibytes by truncating: 3,145,727 bytes gives 2. The value is
        /// read as a 64-bit integer so sizes above 2 GiB divide correctly; Convert.ToInt32 throws
        /// OverflowException if the result exceeds int range.
        /// </summary>
        public static int B2M(object origin)
        {
            return Convert.ToInt32(Convert.ToInt64(origin) / (1024 * 1024));
        }

        /// <summary>
        /// An absent name yields value through GetValue's default and returns true; only data that
        /// cannot be converted, or another failure, returns false with result set to value.
        /// </summary>
        internal static bool TryGetValue(RegistryKey regkey,string key, int value, out int result)
        {
            try
            {
                result = Convert.ToInt32(regkey.GetValue(key, value));
                return true;
            }
            catch
            { }
            result = value;
            return false;
        }

        /// <summary>
        /// True when the Guid constructor accepts the string; null or any malformed text returns
        /// false.
        /// </summary>
        internal static bool IsUUID(string uuid)
        {
            try
            {
                new Guid(uuid);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static string NaElementToString(NaElement elm)
        {
            if (elm == null)
            {
                return "";
            }
            return NaElementToString(elm, 0, ' ');
        }
        public static string NaElementToString(NaElement elm, char padd)
        {
            return NaElementToString(elm, 0, padd);
        }

        public static string NaElementToString(NaElement elm, int indent)
        {
            return NaElementToString(elm, indent, ' ');
        }

        /// <summary>
        /// At indent 0 the dump is framed by two rule lines. Each line is prefixed with indent
        /// copies of padd by PadLeft(str.Length + indent). Children that have children of their own
        /// are recursed into at indent + 4 through the space-padded overload.
        /// </summary>
        public static string NaElementToString(NaElement elm, int indent, char padd)
        {
            string res = "";
            string str = "";
            if (indent == 0)
            {
                str = "=================================";
                res += str.PadLeft(str.Length + indent) + System.Environment.NewLine;
            }
            str = string.Format("{0}\t\t:{1}", elm.GetName(), elm.GetContent());
            res += str.PadLeft(str.Length + indent, padd) + System.Environment.NewLine;
            foreach (NaElement child in elm.GetChildren())
            {
                str = string.Format("{0}\t:{1}", child.GetName(), child.GetContent());
                res += str.PadLeft(str.Length + indent, padd) + System.Environment.NewLine;
                if (child.GetChildren().Count > 0)
                {
                    res += NaElementToString(child, indent + 4);
                }
            }
            if (indent == 0)
            {
                str = "=================================";
                res += str.PadLeft(str.Length + indent);
            }
            return res;
        }

        public static ONTAP DiskArrayToONTAP(DiskArray da)
        {
            // The stored password is decoded for the connection; code that saves the credentials
            // back must encode them again, as AddDiskArray does.
            return new ONTAP(da.IpAddress, da.UserId, ZenvoNor.Encoding.Decode(da.Password));
        }

        /// <summary>
        /// When dbAggr is null, creates a NasAggregate pool under parendId, keyed by the
        /// aggregate's Uuid. Otherwise it refreshes the name, type and sizes in place and leaves
        /// DiskArrayId and PoolId unchanged. Physical and consumed sizes mirror size and usage,
        /// RAID and disk type are blanked, and the created or updated record is returned.
        /// </summary>
        public static ZenvoNor.Model.StoragePool UpdateAggregate(ZenvoNor.ConfigurationManagement.Dao.StoragePool poolDao,
            ZenvoNor.Model.StoragePool dbAggr, Aggregate realAggr, Guid parendId)
        {
            if (dbAggr == null)
            {
                // new
                dbAggr = new ZenvoNor.Model.StoragePool();
                dbAggr.DiskArrayId = parendId;
                dbAggr.PoolId = realAggr.Uuid.ToString();
                dbAggr.Name = realAggr.Name;
                dbAggr.Type = ZenvoNor.StoragePoolType.NasAggregate;
                dbAggr.Size = (long)realAggr.Size;
                dbAggr.Usage = (long)realAggr.Usage;

                // logical
                dbAggr.PhysicalSize = (long)realAggr.Size;
                dbAggr.ConsumedSize = (long)realAggr.Usage;
                dbAggr.RaidType = "";
                dbAggr.DiskStandardType = "";

                poolDao.Create(dbAggr);
                return dbAggr;
            }
            // alteration
            dbAggr.Name = realAggr.Name;
            dbAggr.Type = ZenvoNor.StoragePoolType.NasAggregate;
            dbAggr.Size = (long)realAggr.Size;
            dbAggr.Usage = (long)realAggr.Usage;

            // logical
            dbAggr.PhysicalSize = (long)realAggr.Size;
            dbAggr.ConsumedSize = (long)realAggr.Usage;
            dbAggr.RaidType = "";
            dbAggr.DiskStandardType = "";

            poolDao.Update(dbAggr);
            return dbAggr;
        }

        /// <summary>
        /// Gathers each distinct address of the interfaces that report a MAC address. Host names
        /// are resolved by reverse DNS according to EnvironmentData.CollectDns: NoCollect resolves
        /// none, Defined resolves only addresses in DefinedIPList, and any other setting resolves
        /// all of them.
        /// </summary>
        public static Dictionary<string, string> CreateIPandHostList(ONTAP s)
        {
            List<IPAddress> ips = new List<IPAddress>();
            List<string> ls = new List<string>();
            if (EnvironmentData.CollectDns == EnvironmentData.CollectDNS.Defined
                && EnvironmentData.DefinedIPList.Count == 0)
            {
                NetAppProviderLog.DebugLog(NetAppUtility.GetMethodName(), DLevel.TRACE, "DefinedIPList is zero.");
            }
            foreach (NetworkInterface ni in NetworkInterface.NaElementToList(s))
            {
                if (String.IsNullOrEmpty(ni.MACAddress))
                {
                    continue;
                }
                foreach (IPAddress i in ni.IPAddressList)
                {
                    // Duplicate addresses across interfaces are skipped before any lookup, so each
                    // address is resolved at most once.
                    if (ips.Contains(i)) continue;
                    ips.Add(i);
                    if(EnvironmentData.CollectDns == EnvironmentData.CollectDNS.NoCollect)
                    {
                        continue;
                    }
                    if(EnvironmentData.CollectDns == EnvironmentData.CollectDNS.Defined)
                    {
                        if (EnvironmentData.DefinedIPList.Contains(i) == false) continue;
                    }
                    try
                    {
                        // A failed lookup is only logged at INFO and skips this address.
                        System.Net.IPHostEntry ipe = System.Net.Dns.GetHostEntry(i);
                        List<String> hosts = new List<string>();
                        hosts.Add(ipe.HostName);
                        if (ipe.Aliases != null)
                        {
                            hosts.AddRange(ipe.Aliases);
                        }
                        foreach(string host in hosts)
                        {
                            // A name that is just the address text is dropped; otherwise the full
                            // name and its first dot-separated label are both kept, lower-cased
                            // and without repeats, so "Host.Domain" adds "host.domain" and "host".
                            if (i.ToString().ToLower() == host.ToLower())
                            {
                                continue;
                            }
                            if(ls.Contains(host.ToLower()) == false)
                            {
                                ls.Add(host.ToLower());
                            }
                            String aliases = host.Split(new char[] { '.' })[0];
                            if(ls.Contains(aliases.ToLower()) == false)
                            {
                                ls.Add(aliases.ToLower());
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        NetAppProviderLog.DebugLog(NetAppUtility.GetMethodName(),
                            DLevel.INFO,
                            string.Format("When solving address, the error occurred. [{0}]", i.ToString()));
                    }
                }
            }

            // Each list becomes comma-joined entries with a comma at both ends, so addresses a and
            // b give ",a,b,"; an empty list stays an empty string.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic[SERVER_IPADDRESS] = "";
            foreach (IPAddress i in ips)
            {
                dic[SERVER_IPADDRESS] += "," + i.ToString().ToLower();
            }
            if (dic[SERVER_IPADDRESS] != "") dic[SERVER_IPADDRESS] += ",";
            dic[SERVER_HOSTNAME] = "";
            foreach (String h in ls)
            {
                dic[SERVER_HOSTNAME] += "," + h;
            }
            if (dic[SERVER_HOSTNAME] != "") dic[SERVER_HOSTNAME] += ",";
            return dic;
        }

    }
}
