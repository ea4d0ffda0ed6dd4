/*
 * Forwards each license operation (summary, key list, add one key, delete one key, add many keys)
 * to WcfClient and converts any FaultException the service raises into an SSCException built from
 * it. Other exceptions from the client pass through unchanged, and no method checks its arguments
 * before the call.
 */
using ZenvoNor.Model;
using WebConsole.Web.Util;
using System.ServiceModel;

namespace WebConsole.Business
{
    public class LicenseManager : AbstractManager, ILicenseManager
    {
        #region ILicenseManager メンバ

        /// <summary>
        /// ライセンス情報取得
        /// </summary>
        /// <returns></returns>
        public License GetLicenseSummary()
        {
            try
            {
                return WcfClient.GetLicenseSummary();
            }
            catch (FaultException e)
            {
                // Only FaultException is caught here; the fault itself is handed to the
                // SSCException constructor, so callers see one exception type for service-side
                // failures.
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// ライセンスキー一覧取得
        /// </summary>
        /// <returns></returns>
        public License[] EnumerateLicense()
        {
            try
            {
                return WcfClient.EnumerateLicense();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// ライセンスキー登録
        /// </summary>
        /// <param name="licenseKey"></param>
        public void AddLicense(string licenseKey)
        {
            try
            {
                WcfClient.AddLicense(licenseKey);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// ライセンスキー削除
        /// </summary>
        /// <param name="licenseKey"></param>
        public void DeleteLicense(string licenseKey)
        {
            try
            {
                WcfClient.DeleteLicense(licenseKey);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// ライセンスキー複数登録
        /// </summary>
        /// <param name="licenseKeys"></param>
        public void AddLicenseKeys(string[] licenseKeys)
        {
            try
            {
                // The whole array goes to the service in a single call rather than through
                // repeated AddLicense calls, so a null or empty array is left for the service to
                // handle, not checked here.
                WcfClient.AddLicenseKeys(licenseKeys);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        #endregion
    }
}
