/*
 * Creates a new administrator account that serves as an API key. ParseParams checks and stores the
 * user name and the optional description. Invoke refuses to run unless a regular administrator
 * already exists, then builds the account with a random password and fresh key entries and creates
 * it under the administrator role. The update command inherits both fields and this parsing.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Control
{
    /// <summary>
    /// Command class to create ApiKey.
    /// </summary>
    [CommandConstants(MinParamNumber = 1, Options = new[] { "-description" })]
    [Command("apikey create", Help = "COMMANDCreateApiKey", Description = "TargetCreateApiKey")]
    [Command("create apikey", Alias = "apikey create")]
    internal class CreateApiKey : ApiKeyCommandBase
    {
        // Protected so the derived update command can reuse the parsed name and description.
        protected string userName;
        protected string description;

        /// <summary>
        /// This method is to parse command line arguments.
        /// </summary>
        /// <param name="args">arguments to be parsed</param>
        /// <returns>true:On Succeed, false:On Fail</returns>
        protected override bool ParseParams(string[] args)
        {
            // Names longer than 32 characters are rejected; exactly 32 passes.
            if (CommandParams[0].Length > 32)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "UserName", CommandParams[0]);
                return false;
            }
            userName = CommandParams[0];

            if (OptionParamTable.ContainsKey("-description"))
            {
                // The option must carry exactly one value; both zero values and two values fail.
                if (OptionParamTable["-description"].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Option Parameter", "-description");
                    return false;
                }
                // The description may be up to 128 characters; when the option is absent the field
                // stays null.
                if (OptionParamTable["-description"][0].Length > 128)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-description", OptionParamTable["-description"][0]);
                    return false;
                }
                description = OptionParamTable["-description"][0];
            }
            return true;
        }

        /// <summary>
        /// This method is to invoke command processing.
        /// </summary>
        /// <returns>Command execution message.</returns>
        protected override string Invoke()
        {
            this.Logger.StartMessage();

            // At least one non-API administrator must exist before any API-key account can be
            // added.
            if (!HasNormalAdminAccount())
            {
                throw new Exception(Resource.CreateAdministratorAccountFirst);
            }

            UserAccount user = CreateUserAccountModel();
            // The role lookup runs before the create call, so a missing administrator role throws
            // without creating anything.
            Role adminRole = GetAdministratorRole();

            Context.Instance.Proxy.CreateUserAccount(user, adminRole.Identifier);

            this.Logger.CompleteMessage();
            return null;
        }

        protected UserAccount CreateUserAccountModel()
        {
            UserAccount user = new UserAccount();
            user.Name = userName;
            if (description != null)
            {
                user.Description = description;
            }
            else
            {
                // An omitted description is stored as an empty string rather than null.
                user.Description = string.Empty;
            }

            // The password is a random value that is never displayed; access goes through the key
            // pair set on the next line.
            user.Password = GenerateRandomString();
            user.ExtendedParameters = GenerateApiKey();
            return user;
        }
    }
}
