/*
 * Prints API keys. With no argument it lists every API user as quoted, comma-separated rows sorted
 * by name. With a user name it prints that user's details, including the secret after Decrypt.
 * Both the lookup and the API-user test come from ApiKeyCommandBase.
 */
using System;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Control
{
    /// <summary>
    /// Command class to show ApiKey.
    /// </summary>

    [CommandConstants( MinParamNumber = 0, MaxParamNumber = 1 )]
    [Command( "apikey show", Help = "COMMANDShowApiKey", Description = "TargetShowApiKey" )]
    [Command( "ls apikey", Alias = "apikey show" )]
    [Command( "show apikey", Alias = "apikey show" )]
    internal class ShowApiKey : ApiKeyCommandBase
    {
        private string userName;

        /// <summary>
        /// This method is to parse command line arguments.
        /// </summary>
        /// <param name="args">arguments to be parsed</param>
        /// <returns>true:On Succeed, false:On Fail</returns>
        protected override bool ParseParams( string[] args )
        {
            // The user name is optional; leaving it null selects the list view in Invoke.
            if ( CommandParams.Length > 0 )
            {
                userName = CommandParams[0];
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

            if ( userName == null )
            {
                ShowApiKeyList();
            }
            else
            {
                ShowApiKeyDetail( userName );
            }

            this.Logger.CompleteMessage();
            return null;
        }

        private void ShowApiKeyList()
        {
            System.Collections.Generic.List<ZenvoNor.Model.UserAccount> list = EnumerateUserAccount();
            // Sorts with string.CompareTo, which compares by culture rather than ordinally.
            list.Sort( (UserAccount x, UserAccount y) => { return x.Name.CompareTo( y.Name ); } );

            Console.WriteLine( "#UserName,AccessKeyId,Description" );
            foreach ( UserAccount user in list )
            {
                // Non-API accounts are skipped, so the output can be the header line alone.
                if ( IsApiUser( user ) )
                {
                    Console.WriteLine( "\"{0}\",\"{1}\",\"{2}\"", user.Name, user.ExtendedParameters[AccessKeyId], user.Description );
                }
            }
        }

        private void ShowApiKeyDetail( string userName )
        {
            // Throws ArgumentException when no API user has this name, compared ignoring case.
            var user = GetApiUserAccount( userName );
            Console.WriteLine( "UserName        : " + user.Name );
            Console.WriteLine( "Description     : " + user.Description );
            Console.WriteLine( "AccessKeyId     : " + user.ExtendedParameters[AccessKeyId] );
            // The stored secret is passed through Decrypt before it is printed.
            Console.WriteLine( "SecretAccessKey : " + Decrypt( user.ExtendedParameters[SecretAccessKey] ) );
        }
    }
}
