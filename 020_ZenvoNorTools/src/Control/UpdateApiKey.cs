/*
 * Replaces the key pair and password of an existing API user, and its description when one is
 * given. It reuses the parsing of CreateApiKey and the key helpers of ApiKeyCommandBase, then
 * sends the changed account to the server.
 */
using System.Security.Cryptography;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Control
{
    /// <summary>
    /// Command class to update ApiKey.
    /// </summary>
    [CommandConstants( MinParamNumber = 1, Options = new[] { "-description" } )]
    [Command( "apikey update", Help = "COMMANDUpdateApiKey", Description = "TargetUpdateApiKey" )]
    [Command( "update apikey", Alias = "apikey update" )]
    internal class UpdateApiKey : CreateApiKey
    {
        /// <summary>
        /// This method is to invoke command processing.
        /// </summary>
        /// <returns>Command execution message.</returns>
        protected override string Invoke()
        {
            this.Logger.StartMessage();

            UserAccount user = UpdateUserAccountModel();
            Context.Instance.Proxy.UpdateUserAccount( user, null, true );

            this.Logger.CompleteMessage();
            return null;
        }

        protected UserAccount UpdateUserAccountModel()
        {
            // Throws when the name is not an API user; without -description the old description is
            // kept.
            UserAccount user = GetApiUserAccount( userName );
            if ( description != null )
            {
                user.Description = description;
            }
            // A fresh random password replaces the old one on every update.
            user.Password = GenerateRandomString();
            // Replaces only the two key entries in place, keeping any other extended parameters.
            user.ExtendedParameters = this.UpdateApiKey( user.ExtendedParameters );
            return user;
        }
    }
}
