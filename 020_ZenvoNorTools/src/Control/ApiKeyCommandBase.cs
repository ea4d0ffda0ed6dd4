/*
 * Shared helpers for the API-key commands. An API user is any account whose extended parameters
 * hold both an access key id entry and a secret access key entry, and every lookup goes through
 * the server proxy held by Context.Instance. The create and update paths build those two entries
 * with UpdateApiKey: the id is a random Base64 string, and the secret is stored only after passing
 * through Encrypt. The show path runs the stored secret through Decrypt before printing it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Control
{
    /// <summary>
    /// Abstract class to command with ApiKey
    /// </summary>
    abstract class ApiKeyCommandBase : CommandBase
    {
        /// <summary>
        /// Key names inside UserAccount.ExtendedParameters; IsApiUser, ShowApiKey and the key
        /// update all depend on these exact spellings.
        /// </summary>
        protected const string AccessKeyId = "AccessKeyId";
        protected const string SecretAccessKey = "SecretAccessKey";

        /// <summary>
        /// Fetches the full account list on every call and returns the first API user whose name
        /// matches ignoring case; a non-API account with the same name is skipped, and no match
        /// throws ArgumentException.
        /// </summary>
        protected UserAccount GetApiUserAccount( string userName )
        {
            foreach ( UserAccount user in EnumerateUserAccount() )
            {
                if ( IsApiUser( user ) && user.Name.Equals( userName, StringComparison.OrdinalIgnoreCase ) )
                {
                    return user;
                }
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "UserName", userName));
        }

        protected List<UserAccount> EnumerateUserAccount()
        {
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;
            return proxy.EnumerateUserAccount();
        }

        protected bool IsApiUser( UserAccount user )
        {
            return user.ExtendedParameters != null &&
                    user.ExtendedParameters.ContainsKey( AccessKeyId ) &&
                    user.ExtendedParameters.ContainsKey( SecretAccessKey );
        }

        /// <summary>
        /// True only if some Administrators account exists that is not an API user, so API-key
        /// accounts never satisfy this check.
        /// </summary>
        protected bool HasNormalAdminAccount()
        {
            foreach (UserAccount user in EnumerateUserAccount())
            {
                if (!IsApiUser(user) && user.Authority == UserAccountType.Administrators)
                {
                    return true;
                }
            }
            return false;
        }

        protected Role GetAdministratorRole()
        {
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;
            // Returns the first role from the "en" list whose RoleType has the Administrator flag
            // set; if none has it, ArgumentException is thrown.
            foreach (Role role in proxy.EnumerateInitRole("en"))
            {
                if ((role.RoleType & RoleType.Administrator) == RoleType.Administrator)
                {
                    return role;
                }
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Role", "Administrator"));
        }

        protected Dictionary<string, string> GenerateApiKey()
        {
            return UpdateApiKey(null);
        }

        /// <summary>
        /// Overwrites the two key entries in the given dictionary and returns that same instance,
        /// so any other extended parameters survive an update; null starts from an empty
        /// dictionary.
        /// </summary>
        protected Dictionary<string, string> UpdateApiKey( Dictionary<string, string> currentExtendedParameters )
        {
            if (currentExtendedParameters == null)
            {
                currentExtendedParameters = new Dictionary<string, string>();
            }
            currentExtendedParameters[AccessKeyId] = GenerateRandomString();
            currentExtendedParameters[SecretAccessKey] = Encrypt(GenerateRandomString());
            return currentExtendedParameters;
        }

        /// <summary>
        /// One instance per command object; each GenerateKey call replaces its key.
        /// </summary>
        private RijndaelManaged aes = new RijndaelManaged();

        protected string GenerateRandomString()
        {
            // Only the fresh random key bytes are used. With the default 256-bit key size that is
            // 32 bytes, which gives a 44-character Base64 string.
            aes.GenerateKey();
            return Convert.ToBase64String(aes.Key);
        }

        protected string Encrypt(string text)
        {
            return Encoding.Encode(text);
        }

        protected string Decrypt(string text)
        {
            return Encoding.Decode(text);
        }
    }
}
