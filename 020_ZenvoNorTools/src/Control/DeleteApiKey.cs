namespace ZenvoNor.Tools.Control
{
    /// <summary>
    /// Command class to delete user account.
    /// </summary>
    [CommandConstants( MinParamNumber = 1, MaxParamNumber=1 )]
    [Command( "apikey delete", Help = "COMMANDDeleteApiKey", Description = "TargetDeleteApiKey" )]
    [Command( "delete apikey", Alias = "apikey delete" )]
    internal class DeleteApiKey : ApiKeyCommandBase
    {
        private string userName;

        /// <summary>
        /// This method is to parse command line arguments.
        /// </summary>
        /// <param name="args">arguments to be parsed</param>
        /// <returns>true:On Succeed, false:On Fail</returns>
        protected override bool ParseParams( string[] args )
        {
            // MinParamNumber and MaxParamNumber are both 1, so exactly one user name is present
            // here.
            userName = CommandParams[0];
            return true;
        }

        /// <summary>
        /// This method is to invoke command processing.
        /// </summary>
        /// <returns>Command execution message.</returns>
        protected override string Invoke()
        {
            this.Logger.StartMessage();
            // Only API users are looked up, so this command cannot delete a regular account.
            var user = GetApiUserAccount( userName );
            Context.Instance.Proxy.DeleteUserAccount( user.Identifier );
            this.Logger.CompleteMessage();
            return null;
        }
    }
}
