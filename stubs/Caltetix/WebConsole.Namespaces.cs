// Stand-in for the maker's libraries under Caltetix (CEPF SDK DTOs, Nss logging, Provisioning web
// utilities), which no registry serves. The web console (028) names these namespaces in using lines
// only and calls nothing from them, so the stand-in is the namespaces alone, compiled into 028.
namespace Caltetix.CEPF.Accounting.Business.SDK.DTO { }
namespace Caltetix.CEPF.IdentityManagement.Business.SDK.DTO { }
namespace Caltetix.Nss.Logging { }
namespace Caltetix.Provisioning.Web.Util { }
