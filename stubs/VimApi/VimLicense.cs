// Stand-in for the vSphere Web Services SDK client (VimApi): the assignment of a license key to a
// host, as the VMware provider (024) asks for it. It stands in for a licence server, so it
// refuses every key (InvalidLicense).
namespace VimApi
{
	public class InvalidLicense : MethodFault
	{
		public string licenseContent;
	}

	public partial class VimService
	{
		public object UpdateAssignedLicense(ManagedObjectReference licenseAssignmentManager, string entity, string licenseKey, string entityDisplayName)
		{
			VimHost host = Host;
			throw new VimMethodFaultException(new InvalidLicense { licenseContent = licenseKey }, "The license key is not valid.");
		}
	}
}
