using System;
using System.Linq;

using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// The OS names the management server knows (EnumerateOsNameInformation), by name or code.
    /// </summary>
    public partial class ProfileLogic
    {
        /// <summary>
        /// [IProfileLogic]
        /// The OS name of the expected type (any type when None); a name the server does not know
        /// for that type is refused.
        /// </summary>
        public OsNameInformation GetOsNameInfo(string osName, OperatingSystemType expectedOsType)
        {
            var info = (Client.EnumerateOsNameInformation(expectedOsType) ?? new OsNameInformation[0])
                .FirstOrDefault(each => string.Equals(each.OsName, osName, StringComparison.OrdinalIgnoreCase));
            if (info == null)
            {
                throw new HttpInvalidArgumentException(string.Format("Invalid HostProfile.OSName: {0}", osName));
            }
            return info;
        }

        /// <summary>
        /// [IProfileLogic]
        /// The OS type and name of a host profile: its OSType, else the group's; its OSName if given.
        /// </summary>
        public OsNameInformation GetOsNameInfo(ZenvoNor.WebConnector.Models.Base.v20141225.HostProfile req, ZenvoNor.Model.Scenario template, ZenvoNor.Model.ServerGroup group)
        {
            var osType = group.OperatingSystemType;
            if (req != null && req.OSType.IsNotBlank())
            {
                osType = (OperatingSystemType)req.OSType.ToEnum<WebOSType>("HostProfile.OSType");
            }
            if (req != null && req.OSName.IsNotBlank())
            {
                return GetOsNameInfo(req.OSName, osType);
            }
            return new OsNameInformation() { OsType = osType };
        }

        /// <summary>
        /// [IProfileLogic]
        /// The name of an OS name code; null when the server knows none.
        /// </summary>
        public string GetOsName(int osNameCode)
        {
            var info = (Client.EnumerateOsNameInformation(OperatingSystemType.None) ?? new OsNameInformation[0])
                .FirstOrDefault(each => each.OsNameCode == osNameCode);
            return info == null ? null : info.OsName;
        }
    }
}
