// Stand-in for the maker's libraries under Caltetix (CEPF SDK DTOs, Nss logging, Provisioning web
// utilities), which no registry serves. The web console (028) names these namespaces in using lines
// only and calls nothing from them, so the stand-in is the namespaces alone, compiled into 028; the monitor
// summary page names the licence class of the MVC4 authentication library in a using alias, so it stands
// here, empty.
namespace Caltetix.CEPF.Accounting.Business.SDK.DTO { }
namespace Caltetix.CEPF.IdentityManagement.Business.SDK.DTO { }
namespace Caltetix.Nss.Logging { }
namespace Caltetix.Provisioning.Web.Util { }
namespace Caltetix.Nss.MVC4.NSA4.Authentication { public class Licenses { } }
