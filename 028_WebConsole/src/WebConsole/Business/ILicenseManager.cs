using ZenvoNor.Model;
using WebConsole.Web.Util;
using System.ServiceModel;

namespace WebConsole.Business
{
    /// <summary>The operations of LicenseManager that the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface ILicenseManager
    {
        License GetLicenseSummary();
        License[] EnumerateLicense();
        void AddLicense(string licenseKey);
        void DeleteLicense(string licenseKey);
        void AddLicenseKeys(string[] licenseKeys);
    }
}
