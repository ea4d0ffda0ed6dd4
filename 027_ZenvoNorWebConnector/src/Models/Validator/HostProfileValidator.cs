/*
 * Checks the guest settings of a host profile. One overload checks only the password. The other
 * applies rules that depend on the operating system type: Windows-family rules for owner,
 * organization, time zone and domain, plus a license rule for Windows Server. A null profile
 * passes both overloads without error.
 */
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Base;

namespace ZenvoNor.WebConnector.Models.Validator
{
    /// <summary>
    /// class HostProfileValidator
    /// </summary>
    public static class HostProfileValidator
    {
        #region Method
        /// <summary>
        /// Validate host profile.
        /// </summary>
        /// <param name="model">The HostProfile model.</param>
        public static void Validate(this HostProfile model)
        {
            // A missing profile is accepted here, unlike the request validators, which throw on a
            // missing body.
            if (model == null)
            {
                return;
            }
            BaseValidator.ValidateNotBlank(model.Password, "Password");
        }

        /// <summary>
        /// Validate host profile.
        /// </summary>
        /// <param name="model">The HostProfile model.</param>
        /// <param name="osType">The OS type.</param>
        public static void Validate(this HostProfile model, OperatingSystemType osType)
        {
            if (model == null)
            {
                return;
            }

            if (osType.IsWindowsFamily())
            {
                BaseValidator.ValidateNotBlank(model.Owner, "Owner");
                BaseValidator.ValidateNotBlank(model.Organization, "Organization");
                BaseValidator.ValidateNotBlank(model.Timezone, "Timezone");

                // DomainType is converted for every Windows-family request. Only the Domain value
                // adds the account and password requirement; any other value needs nothing more.
                var domainType = model.DomainType.ToEnum<DomainType>("DomainType");
                BaseValidator.ValidateNotBlank(model.NetworkName, "NetworkName");
                switch (domainType)
                {
                    case DomainType.Domain:
                        BaseValidator.ValidateNotBlank(model.DomainAccount, "DomainAccount");
                        BaseValidator.ValidateNotBlank(model.DomainPassword, "DomainPassword");
                        break;
                    default:
                        break;
                }
            }

            // The server test is separate from the Windows-family block, so its license check runs
            // whenever IsWindowsServer holds.
            if (osType.IsWindowsServer())
            {
                // A blank LicenseMode skips this check. PerServer requires MaxConnection within
                // 1..99999, while any other mode ignores MaxConnection. Example: PerServer with
                // MaxConnection 0 falls below the lower bound.
                if (model.LicenseMode.IsNotBlank())
                {
                    var licenseMode = model.LicenseMode.ToEnum<LicenseMode>("LicenseMode");

                    switch (licenseMode)
                    {
                        case LicenseMode.PerServer:
                            BaseValidator.ValidateRange(model.MaxConnection, "MaxConnection", 1, 99999);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
