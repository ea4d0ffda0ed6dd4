using System;
using System.Linq;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware.Configure
{
    /// <summary>
    /// Makes a VM's guest customization from a custom profile: the identity (a Windows guest's
    /// computer name, owner, organization, product key, administrator password, time zone and the
    /// domain or workgroup it joins; a Linux guest's host name and domain), its DNS settings, and one
    /// adapter setting (DHCP) for each NIC of the VM, in the order of their device keys, except those
    /// whose indexes are given as invalid. A Windows guest's security identifier is changed unless
    /// the profile's custom property of the name given says "false".
    /// </summary>
    internal class CustomizationSpecBuilder
    {
        private readonly CustomProfile profile;
        private readonly string changeSidProperty;

        internal CustomizationSpecBuilder(CustomProfile profile, string changeSidProperty)
        {
            this.profile = profile;
            this.changeSidProperty = changeSidProperty;
        }

        /// <summary>Whether the profile gives the guest OS's product key.</summary>
        internal bool HasProductKey
        {
            get { return this.profile != null && this.profile.OrganizedDefinition != null && !string.IsNullOrEmpty(this.profile.OrganizedDefinition.ProductId); }
        }

        private CustomProperty ChangeSid
        {
            get { return (this.profile == null ? null : this.profile.CustomProperties).OrEmpty().FirstOrDefault(p => p != null && p.Name == this.changeSidProperty); }
        }

        private bool IsLinux
        {
            get
            {
                OperatingSystemType type = this.profile.OsCustomDefinition != null ? this.profile.OsCustomDefinition.OperatingSystemType
                    : this.profile.OsCustomSetting != null ? this.profile.OsCustomSetting.OperatingSystemType : OperatingSystemType.None;
                return (type & (OperatingSystemType.Linux | OperatingSystemType.LinuxIpf)) != 0;
            }
        }

        /// <summary>
        /// The profile must be given; its SID property, when set, says true or false; a domain to
        /// join needs the account that joins it.
        /// </summary>
        internal void ValidateParameters()
        {
            if (this.profile == null)
            {
                throw new OperationException(Resource.CustomProfileNotSpecified);
            }
            bool value;
            CustomProperty changeSid = this.ChangeSid;
            if (changeSid != null && !bool.TryParse(changeSid.Value, out value))
            {
                throw new ArgumentException(string.Format(Resource.InvalidCustomProperty, changeSid.Name, changeSid.Value));
            }
            OsCustomDefinition os = this.profile.OsCustomDefinition;
            if (os != null && os.DomainType == DomainType.Domain && (string.IsNullOrEmpty(os.NetworkName) || string.IsNullOrEmpty(os.DomainAccount)))
            {
                throw new OperationException(Resource.DomainAccountNotSpecified);
            }
        }

        /// <summary>
        /// The customization of the VM (its host name the profile's, else the VM's name).
        /// </summary>
        internal CustomizationSpec Output(VirtualMachine vm, int[] invalidNics)
        {
            string hostName = this.profile.OsCustomSetting != null && !string.IsNullOrEmpty(this.profile.OsCustomSetting.HostName)
                ? this.profile.OsCustomSetting.HostName : vm.Name;
            OsCustomDefinition os = this.profile.OsCustomDefinition;
            CustomizationSpec spec = new CustomizationSpec();
            if (this.IsLinux)
            {
                spec.identity = new CustomizationLinuxPrep
                {
                    hostName = new CustomizationFixedName { name = hostName },
                    domain = os == null ? null : (os.DomainSuffix ?? os.NetworkName),
                };
                spec.options = new CustomizationLinuxOptions();
            }
            else
            {
                OrganizedDefinition organized = this.profile.OrganizedDefinition ?? new OrganizedDefinition();
                AccountProfile admin = this.profile.AccountProfiles.OrEmpty().FirstOrDefault(CustomizationIdentity.GuiUnattended.IsBuiltinAdministrator);
                int timeZone;
                spec.identity = new CustomizationSysprep
                {
                    userData = new CustomizationUserData
                    {
                        computerName = new CustomizationFixedName { name = hostName },
                        fullName = organized.Owner,
                        orgName = organized.Organization,
                        productId = organized.ProductId,
                    },
                    guiUnattended = new CustomizationGuiUnattended
                    {
                        password = admin == null ? null : new CustomizationPassword { value = admin.Password, plainText = admin.PasswordIsPlainText },
                        timeZone = int.TryParse(organized.TimezoneCustomCode, out timeZone) ? timeZone : 0,
                    },
                    identification = os != null && os.DomainType == DomainType.Domain
                        ? new CustomizationIdentification { joinDomain = os.NetworkName, domainAdmin = os.DomainAccount, domainAdminPassword = new CustomizationPassword { value = os.DomainPassword, plainText = true } }
                        : new CustomizationIdentification { joinWorkgroup = os == null || string.IsNullOrEmpty(os.NetworkName) ? "WORKGROUP" : os.NetworkName },
                };
                CustomProperty changeSid = this.ChangeSid;
                spec.options = new CustomizationWinOptions { changeSID = changeSid == null || bool.Parse(changeSid.Value), deleteAccounts = false };
            }
            NetworkCustomDefinition[] dns = this.profile.NetworkCustomDefinitions.OrEmpty().Where(d => d != null && d.NameServerType == NameServerType.Dns).ToArray();
            spec.globalIPSettings = new CustomizationGlobalIPSettings
            {
                dnsSuffixList = os == null || string.IsNullOrEmpty(os.DomainSuffix) ? null : new[] { os.DomainSuffix },
                dnsServerList = Servers(dns.FirstOrDefault()),
            };
            VirtualEthernetCard[] cards = vm.GetVirtualDevicesWithoutSnapshot<VirtualEthernetCard>();
            Array.Sort(cards, VirtualEthernetCardObject.SortKey());
            spec.nicSettingMap = cards
                .Select((card, index) => new { card, index })
                .Where(c => !(invalidNics ?? new int[0]).Contains(c.index))
                .Select(c => new CustomizationAdapterMapping
                {
                    macAddress = c.card.macAddress,
                    adapter = new CustomizationIPSettings
                    {
                        ip = new CustomizationDhcpIpGenerator(),
                        dnsServerList = Servers(dns.FirstOrDefault(d => d.NicNumber == c.index + 1)),
                    },
                }).ToArray();
            return spec;
        }

        private static string[] Servers(NetworkCustomDefinition definition)
        {
            if (definition == null)
            {
                return null;
            }
            return new[] { definition.PrimaryIpAddress, definition.SecondaryIpAddress, definition.TertiaryIpAddress }
                .Where(a => a != null).Select(a => a.ToString()).ToArray();
        }
    }
}
