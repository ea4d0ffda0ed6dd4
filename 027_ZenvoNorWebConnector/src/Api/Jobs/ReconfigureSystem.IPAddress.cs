using System.Collections.Generic;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;
using OperatingSystemType = ZenvoNor.OperatingSystemType;
using UcMachine = ZenvoNor.Model.Machine;

namespace ZenvoNor.WebConnector.Api.Jobs
{
  internal partial class ReconfigureSystem {
    /// <summary>
    /// The options /ADD and /SET share: the NIC, address and mask, and the gateway, DNS and (on
    /// Windows) WINS servers that the request gives, in the form the delete option uses.
    /// </summary>
    private string CreateIPAddressBasicOption(UcMachine machine, IPAddress req, OperatingSystemType osType) {
      var opts = new List<string>();
      opts.Add(string.Format("/NIC {0}", req.NicNumber));
      opts.Add(string.Format("/IP {0}", req.IPAddressMember.ToIPAddress("IPAddress.IPAddress")));
      opts.Add(string.Format("/MASK {0}", req.SubnetMask.ToIPAddress("IPAddress.SubnetMask")));
      if (req.DefaultGateway.IsNotBlank()) {
        opts.Add(string.Format("/GW {0}", req.DefaultGateway.ToIPAddress("IPAddress.DefaultGateway")));
      }
      if (req.PrimaryDNS.IsNotBlank()) {
        opts.Add(string.Format("/DNS {0}", req.PrimaryDNS.ToIPAddress("IPAddress.PrimaryDNS")));
      }
      if (req.PrimaryWINS.IsNotBlank() && osType.IsWindowsFamily()) {
        opts.Add(string.Format("/WINS {0}", req.PrimaryWINS.ToIPAddress("IPAddress.PrimaryWINS")));
      }
      return opts.Join(" ");
    }
  }
}
