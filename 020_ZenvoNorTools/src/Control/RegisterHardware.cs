/*
 * Registers a network device or storage unit, or brings an already discovered one under
 * management. ParseParams resolves the first positional value to a network device type or, failing
 * that, to one of five storage manager types. It takes the second value as the name and possibly
 * an IP address, and checks each option against the resolved type. Invoke then takes one of four
 * paths. Switches and load balancers, and Caltetix, Symmetrix and SmisService storage, are looked
 * up and marked managed. Firewalls are created directly, and Clarix or NetApp storage is created
 * under the first registered manager of its type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Control
{
    /// <summary>
    /// Command class to register device.
    /// </summary>
    [Command("register hardware", Help = "COMMANDRegisterHardware", Description = "TargetRegisterHardware")]
    [Command("add hardware", Alias = "register hardware")]
    [ConcealLog(Options = new[] { "-p" })]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 8, Options = new[] { ACCOUNT, PASSWORD, SCOPE, SERIALNO })]
    internal class RegisterHardware : CommandBase
    {
        // Labels used in error messages, not option names.
        private const string HW_TYPE = "Type";
        private const string HW_NAME = "HardwareName";
        private const string ACCOUNT = "-account";
        private const string PASSWORD = "-p";
        private const string SCOPE = "-scope";
        private const string SERIALNO = "-serialno";

        // Option values stay empty strings when their option is omitted.
        private string hardwareName = string.Empty;
        private string account = string.Empty;
        private string password = string.Empty;
        private string serialNumber = string.Empty;
        private NetworkDeviceType deviceType;
        private ManagerType storageType;
        // Null when the second positional value is not an IP address.
        private IPAddress hardwareIp;
        // Set only from -scope, which is limited to Clarix; otherwise it stays 0.
        private int scope;

        /// <summary>
        /// This method is to parse command line arguments.
        /// </summary>
        /// <param name="args">arguments to be parsed</param>
        /// <returns>true:On Succeed, false:On Fail</returns>
        protected override bool ParseParams(string[] args)
        {
            // More than two positional values fail here, whatever the attribute allows.
            if (this.CommandParams.Length > 2)
            {
                this.ParameterCheckErrorString = Resource.ParameterNumberError;
                return false;
            }

            if (this.CommandParams.Length < 1)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, HW_TYPE);
                return false;
            }

            // Network device types are tried first; only an Unknown result falls back to storage
            // manager types.
            this.deviceType = Utility.GetNetworkDeviceType(this.CommandParams[0]);
            if (this.deviceType == NetworkDeviceType.Unknown)
            {
                this.storageType = Utility.IsManagerType(this.CommandParams[0]);
                // Only these five storage manager types can be registered; any other type, Unknown
                // included, is reported as illegal.
                if (this.storageType != ManagerType.CaltetixStorage && this.storageType != ManagerType.Symmetrix &&
                    this.storageType != ManagerType.SmisService && this.storageType != ManagerType.Clarix &&
                    this.storageType != ManagerType.NetAppStorage)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, HW_TYPE, this.CommandParams[0]);
                    return false;
                }
            }
               
            // The type alone is not enough; the name or address must follow it.
            if (this.CommandParams.Length < 2)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, HW_NAME);
                return false;
            }

            // If parsing succeeds, hardwareIp holds the address; if it fails, hardwareIp is null
            // and the value is kept only as a name. Firewalls, Clarix and NetApp need a real
            // address, so a firewall given by name alone fails here.
            if (!IPAddress.TryParse(this.CommandParams[1], out this.hardwareIp))
            {
                if (this.deviceType == NetworkDeviceType.Firewall ||
                    this.storageType == ManagerType.Clarix || this.storageType == ManagerType.NetAppStorage)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NecessaryIPAddress, HW_TYPE, this.CommandParams[0]); 
                    return false;
                }
            }

            // The second value is kept as the name even when it is an address, so a later lookup
            // can match it either way.
            this.hardwareName = this.CommandParams[1];

            if (this.OptionParamTable.ContainsKey(ACCOUNT))
            {
                // Types that are looked up rather than created take no credentials, so -account
                // with them fails.
                if (this.IsSearchHardware())
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify2, this.CommandParams[0], ACCOUNT); 
                    return false;
                }

                if (this.OptionParamTable[ACCOUNT].Length < 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, ACCOUNT);
                    return false;
                }

                this.account = OptionParamTable[ACCOUNT][0];
            }

            if (this.OptionParamTable.ContainsKey(PASSWORD))
            {
                // The same rule as for -account: -p is refused for looked-up types.
                if (this.IsSearchHardware())
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify2, this.CommandParams[0], PASSWORD); 
                    return false;
                }

                if (this.OptionParamTable[PASSWORD].Length < 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, PASSWORD);
                    return false;
                }

                this.password = OptionParamTable[PASSWORD][0];
            }

            // -scope is valid only for Clarix and must parse as an integer from 0 to 2 inclusive;
            // 3, -1 or a non-number all fail.
            if (this.OptionParamTable.ContainsKey(SCOPE))
            {
                if (this.storageType != ManagerType.Clarix)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.CombinationError, this.CommandParams[0], SCOPE);
                    return false;
                }

                if (this.OptionParamTable[SCOPE].Length < 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, SCOPE);
                    return false;
                }
                if (!int.TryParse(this.OptionParamTable[SCOPE][0], out scope) || scope < 0 ||
                    2 < scope)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, SCOPE, this.OptionParamTable[SCOPE][0]);
                    return false;
                }
            }

            if (this.OptionParamTable.ContainsKey(SERIALNO))
            {
                // -serialno fails when storageType is Unknown or when the type is not one of the
                // looked-up types.
                if (this.storageType == ManagerType.Unknown || this.IsSearchHardware() == false) 
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.CombinationError, this.CommandParams[0], SERIALNO);
                    return false;
                }

                if (this.OptionParamTable[SERIALNO].Length < 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, SERIALNO);
                    return false;
                }

                this.serialNumber = OptionParamTable[SERIALNO][0];
            }

            return true;
        }

        /// <summary>
        /// This method is to invoke command processing.
        /// </summary>
        /// <returns>Command execution message.</returns>
        protected override string Invoke()
        {
            this.Logger.StartMessage();

            // Network device types take priority; the storage branch runs only when no network
            // type was resolved and the storage type is not Unknown.
            if (this.deviceType != NetworkDeviceType.Unknown)
            {
                if (IsSearchHardware())
                {
                    NetworkDevice target = this.GetNetworkDevice();
                    this.UpdateManagementStatus(target);
                }
                else
                {
                    // Types that are not looked up go to CreateHardware, which makes a server call
                    // only for Firewall.
                    NetworkDevice device = this.ConstructNetworkDeivce();
                    this.CreateHardware(device);
                }
            }
            else if (this.storageType != ManagerType.Unknown)
            {
                if (IsSearchHardware())
                {
                    // Search Storage
                    DiskArray target = GetStorageDevice();
                    // Storage that is already managed is left as it is, so running the command
                    // again makes no further status change.
                    if (target.ManagedStatus != ManagedStatus.Managed)
                    {
                        // manage
                        Context.Instance.Proxy.ChangeDiskArrayManagedStatus(ManagedStatus.Managed, new Guid[] { target.Identifier });
                    }
                }
                else
                {
                    DiskArray device = this.ConstructStorageDevice();

                    ManagerCollection managers = Context.Instance.Proxy.EnumerateManagerByType(this.storageType);

                    // Creating storage needs a manager of the same type to be registered already;
                    // with none, nothing is created, and with several, the first in the collection
                    // is used.
                    if (managers.Count < 1)
                    {
                        throw new ArgumentException(Resource.SubsystemIsNotRegistered);
                    }

                    Context.Instance.Proxy.CreateDiskArray(device, managers[0].Identifier);
                }
            }

            this.Logger.CompleteMessage();
            return null;
        }

        // Builds the device from the parsed values; account and password are empty strings when
        // their options were omitted.
        private NetworkDevice ConstructNetworkDeivce()
        {
            return new NetworkDevice()
            {
                Type = deviceType,
                Name = this.hardwareName,
                IpAddress = this.hardwareIp,
                Account = this.account,
                LogOnPassword = this.password,
            };
        }

        private NetworkDevice GetNetworkDevice()
        {
            List<NetworkDevice> deviceList = new List<NetworkDevice>(Context.Instance.Proxy.EnumerateNetworkDevice());
            // A device matches by name, ignoring case, or by IP address, and must also be of the
            // requested type. A device without an address (a virtual switch) matches by name only.
            return deviceList.Find(device => (device.Name.Equals(this.hardwareName, StringComparison.CurrentCultureIgnoreCase) ||
                                   (device.IpAddress != null && device.IpAddress.Equals(this.hardwareIp))) && device.Type == this.deviceType);
        }

        private void UpdateManagementStatus(NetworkDevice device)
        {
            // A failed lookup in GetNetworkDevice arrives here as null. The message shows the
            // address if one was parsed, otherwise the name, followed by the type.
            if (device == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound2,
                    HW_NAME, hardwareIp == null ? this.hardwareName : this.hardwareIp.ToString(), deviceType));
            }

            // A device that is already managed causes no update call.
            if (device.ManagedStatus == ManagedStatus.Managed)
            {
                // Do not operate
                return;
            }

            // The device object from the enumeration is changed and sent back as a one-element
            // array.
            device.ManagedStatus = ManagedStatus.Managed;
            Context.Instance.Proxy.UpdateNetworkDevice(new NetworkDevice[] { device }, false);
        }

        private void CreateHardware(NetworkDevice device)
        {
            if (device.Type == NetworkDeviceType.Firewall)
            {
                Context.Instance.Proxy.CreateFirewall(device);
            }
        }

        // These five types are looked up among existing hardware instead of created; this one test
        // decides which options are allowed and which path Invoke takes.
        private bool IsSearchHardware()
        {
            return this.deviceType == NetworkDeviceType.GeneralSwitch ||
                this.deviceType == NetworkDeviceType.LoadBalancer ||
                this.storageType == ManagerType.CaltetixStorage ||
                this.storageType == ManagerType.Symmetrix ||
                this.storageType == ManagerType.SmisService;
        }

        private DiskArray GetStorageDevice()
        {
            int count = 0;
            // serialNumber is empty unless -serialno was given; count comes back by reference and
            // is checked before the result is used.
            DiskArray target = StorageUtility.GetDiskArrayByName(this.hardwareName, this.serialNumber, ref count);
            // More than one hit is reported as a duplicate, even when a target was returned.
            if (count > 1)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateHit2, HW_NAME, this.hardwareName));
            }

            // A hit whose type maps to a different manager type is treated as not found.
            if (target == null || Utility.IsManagerType(target.Type) != this.storageType)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, HW_NAME, this.hardwareName));
            }

            return target;
        }

        // Used only for Clarix and NetApp, for which ParseParams already required an address, so
        // IpAddress is set here. No name is set on the object; only the address, credentials and
        // scope are.
        private DiskArray ConstructStorageDevice()
        {
            return new DiskArray()
            {
                IpAddress = this.hardwareIp,
                UserId = this.account,
                Password = this.password,
                Scope = this.scope,
            };
        }
    }
}
