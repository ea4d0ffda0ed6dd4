/*
 * Validates the NIC list of a host request for create, reconfigure and import. Each entry-point
 * first checks the list as a whole: NIC number range, logical network and unique NIC numbers. It
 * then checks each NIC's IP address entries for unique indexes and subnet masks. Create and import
 * also require every NIC and every IP address entry to be an Add request, while reconfigure
 * applies no request-type rule. An empty list passes every method.
 */
using System.Linq;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Base.v20131013;
using IPAddressDefinition = ZenvoNor.WebConnector.Models.Base.v20131013.IPAddressDefinition;

namespace ZenvoNor.WebConnector.Models.Validator
{
    /// <summary>
    /// class NetworkProfilesValidator
    /// </summary>
    public static class NetworkProfilesValidator
    {
        #region Method
        /// <summary>
        /// Validate create host request.
        /// </summary>
        /// <param name="model">The NetworkProfile collection model.</param>
        public static void ValidateCreateHostRequest(this NetworkProfileRequests model)
        {
            if (model.IsEmpty())
            {
                return;
            }

            ValidateNetworkProfiles(model);

            // Runs after the list-wide checks, so a duplicated or out-of-range NIC number is
            // reported before a wrong request type.
            ValidateRequestTypeIsAdd(model);

            foreach (var networkProfile in model)
            {
                ValidateIPAddresses(networkProfile.NicNumber, networkProfile.IPAddresses);

                // For each NIC, indexes and masks are checked before request types, so a duplicate
                // index is reported ahead of a non-Add address entry.
                ValidateRequestTypeIsAdd(networkProfile.NicNumber, networkProfile.IPAddresses);
            }
        }

        /// <summary>
        /// Validate reconfigure host request.
        /// </summary>
        /// <param name="model">The NetworkProfile collection model.</param>
        public static void ValidateReconfigureHostRequest(this NetworkProfileRequests model)
        {
            if (model.IsEmpty())
            {
                return;
            }

            ValidateNetworkProfiles(model);

            // No Add requirement applies here, so NICs and addresses may carry any request type
            // that converts to WebNetworkProfileRequest.
            foreach (var networkProfile in model)
            {
                ValidateIPAddresses(networkProfile.NicNumber, networkProfile.IPAddresses);
            }
        }

        /// <summary>
        /// Validate import host request.
        /// </summary>
        /// <param name="model">The NetworkProfile collection model.</param>
        public static void ValidateImportHostRequest(this NetworkProfileRequests model)
        {
            if (model.IsEmpty())
            {
                return;
            }

            ValidateNetworkProfiles(model);

            ValidateRequestTypeIsAdd(model);

            foreach (var networkProfile in model)
            {
                ValidateIPAddresses(networkProfile.NicNumber, networkProfile.IPAddresses);

                ValidateRequestTypeIsAdd(networkProfile.NicNumber, networkProfile.IPAddresses);
            }
        }

        /// <summary>
        /// Validate request type is add.
        /// </summary>
        /// <param name="model">The NetworkProfileBase collection model.</param>
        private static void ValidateRequestTypeIsAdd(System.Collections.Generic.IEnumerable<NetworkProfileBase> model)
        {
            // The list is not sorted here, so the first non-Add NIC in list order is the one
            // reported, with its NIC number.
            foreach (var item in model)
            {
                var requestType = item.RequestType.ToEnum<WebNetworkProfileRequest>("NetworkProfiles.RequestType");

                if (requestType != WebNetworkProfileRequest.Add)
                {
                    throw new HttpInvalidNetworkProfileException(item.NicNumber, requestType);
                }
            }
        }

        /// <summary>
        /// Validate request type is add.
        /// </summary>
        /// <param name="nicNumber">The NIC number.</param>
        /// <param name="model">The IPAddressDefinition collection model.</param>
        private static void ValidateRequestTypeIsAdd(int nicNumber, System.Collections.Generic.IEnumerable<IPAddressDefinition> model)
        {
            if (model.IsEmpty())
            {
                return;
            }

            // Entries are visited in ascending Index order, so among several non-Add entries the
            // one with the smallest index is reported, together with the owning NIC number.
            foreach (var item in model.OrderBy(e => e.Index))
            {
                var requestType = item.RequestType.ToEnum<WebNetworkProfileRequest>("NetworkProfiles.IPAddresses.RequestType");

                if (requestType != WebNetworkProfileRequest.Add)
                {
                    throw new HttpInvalidNetworkProfileException(nicNumber, item.Index, requestType);
                }
            }
        }

        /// <summary>
        /// Validate NetworkProfile.
        /// </summary>
        /// <param name="model">The NetworkProfileBase collection model.</param>
        private static void ValidateNetworkProfiles(System.Collections.Generic.IEnumerable<NetworkProfileBase> model)
        {
            // Keys are the NIC numbers already seen; the bool values are never read.
            var duplicatedNicNumbers = new System.Collections.Generic.Dictionary<int, bool>();

            // Sorting makes the reported NIC predictable. For NICs 3, 1, 3 the order becomes 1, 3,
            // 3, and the duplicate exception names 3 at the second one. A NIC number outside the
            // configured range fails before the duplicate test.
            foreach (var networkProfile in model.OrderBy(e => e.NicNumber))
            {
                var requestTypeStr = networkProfile.RequestType;
                var requestType = requestTypeStr.ToEnum<WebNetworkProfileRequest>("NetworkProfiles.RequestType");

                BaseValidator.ValidateRange(networkProfile.NicNumber, "NetworkProfiles.NicNumber", Config.Min_MaxNicNumber, Config.Default.MaxNicNumber);
                
                // LogicalNetwork may be blank only for a None request; Add and every other type
                // must name one.
                if (requestType != WebNetworkProfileRequest.None)
                {
                    BaseValidator.ValidateNotBlank(networkProfile.LogicalNetwork, "NetworkProfiles.LogicalNetwork");
                }
                
                if (duplicatedNicNumbers.ContainsKey(networkProfile.NicNumber))
                {
                    throw new HttpDuplicatedNetworkProfileException(networkProfile.NicNumber);
                }
                duplicatedNicNumbers[networkProfile.NicNumber] = true;
            }
        }

        /// <summary>
        /// Validate IPAddress.
        /// </summary>
        /// <param name="nicNumber">The NIC number.</param>
        /// <param name="model">The IPAddressDefinition collection model.</param>
        private static void ValidateIPAddresses(int nicNumber, System.Collections.Generic.IEnumerable<IPAddressDefinition> model)
        {
            if (model.IsEmpty())
            {
                return;
            }

            // A fresh dictionary is built for each NIC, so indexes need only be unique within one
            // NIC. NIC 0 and NIC 1 may both use index 0.
            var duplicatedIndexes = new System.Collections.Generic.Dictionary<int, bool>();

            foreach (var ipAddressSetting in model.OrderBy(e => e.Index))
            {
                if (duplicatedIndexes.ContainsKey(ipAddressSetting.Index))
                {
                    throw new HttpDuplicatedNetworkProfileException(nicNumber, ipAddressSetting.Index);
                }
                duplicatedIndexes[ipAddressSetting.Index] = true;

                // A subnet mask is required only when the text converts to an IPv4 address. A null
                // result or an IPv6 address needs no mask.
                var ipAddress = ipAddressSetting.IPAddress.SafeToIPAddress("NetworkProfiles.IPAddresses.IPAddress");
                if (ipAddress != null && ipAddress.IsIPv4())
                {
                    BaseValidator.ValidateNotBlank(ipAddressSetting.SubnetMask, "NetworkProfiles.IPAddresses.SubnetMask");
                }
            }
        }
        #endregion
    }
}
