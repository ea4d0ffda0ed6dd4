using System.Globalization;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Control
{
    /// <summary>
    /// Command of Delete License.
    /// </summary>
    [Command("delete license",
        Help = "COMMANDDeleteLicense",
        Description = "TargetDeleteLicense")]
    [Command("del license", Alias = "delete license")]
    [Command("deletelicense", Alias = "delete license")]
    [Command("dellicense", Alias = "delete license")]
    [CommandConstants(MaxParamNumber = 1, MinParamNumber = 1)]
    internal class DeleteLicense : CommandBase
    {
        /// <summary>
        /// Key given as the only positional argument; the attributes fix exactly one parameter.
        /// </summary>
        private string licenseKey;
        /// <summary>
        /// Parse parameters of input.
        /// </summary>
        /// <param name="args">Command arguments</param>
        /// <returns>True if arguments is valid; false otherwise.</returns>
        protected override bool ParseParams(string[] args)
        {
            #region DEBUG
            Logger.StartMessage();
            #endregion
            // == Loading Arguments.
            licenseKey = "";

            // Read from args rather than CommandParams; the attributes guarantee args[0] exists.
            licenseKey = args[0];
            // == Check parameter itegrity in mandatory option parameter.
            if (string.IsNullOrEmpty(licenseKey))
            {
                // Empty or null key is rejected here, so the server call never sees an empty
                // string.
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                    Resource.NotFound, "LicenseKey", licenseKey);
                return false;
            }
            #region DEBUG
            Logger.CompleteMessage();
            #endregion
            return true;
        }

        /// <summary>
        /// Main method of DeleteLicense command.
        /// </summary>
        /// <returns>Execution result.</returns>
        protected override string Invoke()
        {
            #region DEBUG
            Logger.StartMessage();
            #endregion
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;

            // == Delete License Key.
            DeleteLicenseKey(proxy, licenseKey);

            #region DEBUG
            Logger.CompleteMessage();
            #endregion
            return null;
        }

        /// <summary>
        /// Delete License.
        /// </summary>
        /// <param name="proxy">of UniversalConnectorServerClient</param>
        /// <param name="licenseKey">License key to delete.</param>
        private void DeleteLicenseKey(UniversalConnectorServerClient proxy,string licenseKey)
        {
            #region DEBUG
            Logger.StartMessage();
            #endregion
            // Any server-side failure, such as an unknown key, surfaces as an exception from this
            // call.
            proxy.DeleteLicense(licenseKey);

            #region DEBUG
            Logger.CompleteMessage();
            #endregion
        }
    }
}
