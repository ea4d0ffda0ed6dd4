using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Microsoft.Win32;
using NetApp.Manage;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.NetApp
{
    /// <summary>
    /// A session with a filer's ONTAPI server (its address and administrator's account); an ONTAPI
    /// error, or a filer that does not answer, becomes an OperationException holding the client's
    /// exception (an NaApiFailedException carries the errno).
    /// </summary>
    internal class ONTAP
    {
        public ONTAP(IPAddress ipAddress, string userName, string password)
        {
            IpAddress = ipAddress;
            UserName = userName;
            Password = password;
        }

        public IPAddress IpAddress { get; private set; }
        public string UserName { get; private set; }
        public string Password { get; private set; }

        public NaElement Invoke(NaElement request)
        {
            try
            {
                var server = new NaServer(IpAddress.ToString(), 1, 3);
                server.SetAdminUser(UserName, Password);
                return server.InvokeElem(request);
            }
            catch (NaException e)
            {
                NetAppProviderLog.DebugLog(NetAppUtility.GetMethodName(), SystemProvisioning.DLevel.ERROR, string.Format(Resources.ErrorONTAPI, request.GetName(), e.Message), e);
                throw new OperationException(string.Format(Resources.ErrorONTAPI, request.GetName(), e.Message), e);
            }
        }

        /// <summary>Runs the call named, with the given inputs (name, content).</summary>
        public NaElement Invoke(string api, params string[] inputs)
        {
            var request = new NaElement(api);
            for (int i = 0; i + 1 < inputs.Length; i += 2)
            {
                request.AddNewChild(inputs[i], inputs[i + 1]);
            }
            return Invoke(request);
        }
    }

    /// <summary>An object read from a filer, with the session it was read through.</summary>
    internal abstract class ObjectBase
    {
        protected ONTAP session;
    }

    /// <summary>The filer itself (system-get-info): its name, serial number, system id and model.</summary>
    internal class StorageSystem : ObjectBase
    {
        private readonly NaElement info;

        public StorageSystem(ONTAP session)
        {
            this.session = session;
            info = session.Invoke("system-get-info").GetChildByName("system-info");
        }

        public string SerialNumber
        {
            get { return info.GetChildContent("system-serial-number"); }
        }

        public DiskArray ToModel()
        {
            return new DiskArray
            {
                Name = info.GetChildContent("system-name"),
                SerialNumber = SerialNumber,
                Number = info.GetChildContent("system-id"),
                Manufacturer = ((int)ManufacturerId.NetApp).ToString(),
            };
        }
    }

    /// <summary>A network interface of the filer (net-ifconfig-get): its MAC address and IPv4 addresses.</summary>
    internal class NetworkInterface
    {
        public string MACAddress { get; private set; }
        public List<IPAddress> IPAddressList { get; private set; }

        public static List<NetworkInterface> NaElementToList(ONTAP session)
        {
            var list = new List<NetworkInterface>();
            foreach (NaElement config in session.Invoke("net-ifconfig-get").GetChildByName("interface-config-info").GetChildren())
            {
                var addresses = new List<IPAddress>();
                NaElement primary = config.GetChildByName("v4-primary-address");
                foreach (NaElement address in primary == null ? new List<NaElement>() : primary.GetChildren())
                {
                    IPAddress ip;
                    if (IPAddress.TryParse(address.GetChildContent("address"), out ip)) addresses.Add(ip);
                }
                list.Add(new NetworkInterface { MACAddress = config.GetChildContent("mac-address"), IPAddressList = addresses });
            }
            return list;
        }
    }

    /// <summary>
    /// The NetApp provider's settings (HKLM SOFTWARE\CALTETIX\PVM\Provider\Storage\NetApp): which
    /// filer addresses get their host names collected (CollectDns: 0 none, 1 all, 2 those listed in
    /// DefinedIPList, comma separated; all when unset) and whether a new disk volume is shared when
    /// its profile does not say (DefaultDiskVolumeSharedFlag, 1 when unset).
    /// </summary>
    internal static class EnvironmentData
    {
        internal enum CollectDNS
        {
            NoCollect = 0,
            All = 1,
            Defined = 2,
        }

        private const string KEY = @"SOFTWARE\CALTETIX\PVM\Provider\Storage\NetApp";

        static EnvironmentData()
        {
            Reload();
        }

        public static CollectDNS CollectDns { get; private set; }
        public static List<IPAddress> DefinedIPList { get; private set; }
        public static bool DefaultDiskVolumeSharedFlag { get; private set; }

        public static void Reload()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KEY))
            {
                CollectDns = (CollectDNS)Convert.ToInt32(key == null ? 1 : key.GetValue("CollectDns", 1));
                string list = key == null ? "" : Convert.ToString(key.GetValue("DefinedIPList", ""));
                IPAddress ip;
                DefinedIPList = list.Split(',').Where(a => IPAddress.TryParse(a.Trim(), out ip)).Select(a => IPAddress.Parse(a.Trim())).ToList();
                DefaultDiskVolumeSharedFlag = Convert.ToInt32(key == null ? 1 : key.GetValue(StorageUtility.KEY_DEFAULT_DISKVOLUME_SHARED_FLAG, 1)) != 0;
            }
        }
    }
}
