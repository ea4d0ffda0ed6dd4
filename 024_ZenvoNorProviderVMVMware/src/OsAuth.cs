/*
 * Holds credentials for the ESXi host and for guest logins, and builds the vSphere name/password
 * object used by guest operations. GuestOsAuth.Create tries its sources in order: the machine's
 * CMDB account, then a customization profile account, then registry values keyed by guest id. The
 * first source that yields a non-blank user and password wins.
 */
using System;
using System.Linq;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    internal class EsxOsAuth
    {
        internal const string DEFAULT_USER         = "root";
        internal const string PASSWORD_ENV_KEY = "VMSRootPassword";

        public readonly string Hostname;
        public readonly string Username;
        public readonly string Password;

        public bool IsValid
        {
            get { return string.IsNullOrWhiteSpace(Username).Not() && string.IsNullOrWhiteSpace(Password).Not(); }
        }

        public EsxOsAuth(string hostname, string username, string password)
        {
            Hostname = hostname;
            Username = username;
            // The given password is passed through Encoding.Decode before storage.
            Password = Encoding.Decode(password);
        }

        public EsxOsAuth(Manager vmServerManager)
        {
            // Read from the environment settings, and used only when the manager carries no
            // password.
            string devaultPass = DbUtil.GetEnvironmentValiable(PASSWORD_ENV_KEY, "");
            // A null manager leaves all three fields null, so IsValid is false.
            if (vmServerManager.IsNotNull())
            {
                Hostname = vmServerManager.HostName;
                // A missing user id defaults to "root".
                Username = vmServerManager.UserId ?? DEFAULT_USER;
                Password = Encoding.Decode(vmServerManager.Password ?? devaultPass);
            }
        }
    }

    internal class GuestOsAuth
    {
        public readonly string Username;
        public readonly string Password;

        public bool IsValid
        {
            get { return string.IsNullOrWhiteSpace(Username).Not() && string.IsNullOrWhiteSpace(Password).Not(); }
        }

        public GuestOsAuth(string username, string password)
        {
            Username = username;
            Password = Encoding.Decode(password);
        }

        public GuestOsAuth(Machine machine)
        {
            // Takes the first account that is of type AUTHENTICATE and lists the VSPHERE_GUEST
            // protocol. With no such account the fields stay null.
            if (machine.IsNotNull())
            {
                // CMDBの機器アカウント情報
                MachineAccount mac = DbUtil.GetMachineAccount(machine)
                                       .Where(a => a.Type == ConnectType.AUTHENTICATE)
                                       .Where(a => a.Protocols.OrEmpty().Any(p => p.AccountProtocol == AccountProtocolType.VSPHERE_GUEST))
                                       .FirstOrDefault();
                if (mac.IsNotNull())
                {
                    Username = mac.UserName;
                    Password = Encoding.Decode(mac.Password);
                }
            }
        }

        public GuestOsAuth(CustomProfile customProfile)
        {
            if (customProfile.IsNotNull())
            {
                // Prefers the controller local account. The built-in administrator is the fallback
                // when that account is absent or has no password.
                var ap = customProfile.AccountProfiles.FirstOrDefault(a => CustomizationIdentity.LocalAccount.IsController(a));
                if (ap.IsNull() || ap.Password.IsNull())
                {
                    ap = customProfile.AccountProfiles.FirstOrDefault(a => CustomizationIdentity.GuiUnattended.IsBuiltinAdministrator(a));
                }
                if (ap.IsNotNull() && ap.Password.IsNotNull())
                {
                    Username = ap.Name;
                    Password = Encoding.Decode(ap.Password);
                }
            }
        }

        public GuestOsAuth(string guestId, string accountRegKey, string passwdRegKey)
        {
            if (string.IsNullOrWhiteSpace(guestId).Not())
            {
                // Example: guestId "win10" with the default key formats gives "win10Account" and
                // "win10Password". Values are used as read, without Encoding.Decode.
                string guestAccountRegKey = string.Format(accountRegKey, guestId);
                string guestPasswdRegKey = string.Format(passwdRegKey, guestId);
                Username = RegistryUtility.TryGetSz(guestAccountRegKey, null);
                Password = RegistryUtility.TryGetSz(guestPasswdRegKey, null);
            }
        }

        public static GuestOsAuth Create(Machine machine, CustomProfile customProfile, string guestId, string accountRegKey = "{0}Account", string passwdRegKey = "{0}Password")
        {            
            var guestOsAuth = new GuestOsAuth(machine);
            if (guestOsAuth.IsValid)
            {
                return guestOsAuth;
            }
            guestOsAuth = new GuestOsAuth(customProfile);
            if (guestOsAuth.IsValid)
            {
                return guestOsAuth;
            }
            
            // The registry result is returned even when it is itself invalid, so callers should
            // check IsValid.
            return new GuestOsAuth(guestId, accountRegKey, passwdRegKey);
        }

        /// <summary>
        /// Builds a new authentication object on every call. Each guest file or process call passes
        /// its own.
        /// </summary>
        public VimApi.NamePasswordAuthentication Create()
        {
            return new VimApi.NamePasswordAuthentication
                {
                    password = Password,
                    username = Username,
                };
        }
    }
}
