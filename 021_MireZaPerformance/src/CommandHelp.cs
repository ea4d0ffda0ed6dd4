namespace MireZa.Performance
{
    /// <summary>
    /// Help class.
    /// </summary>
    public class CommandHelp : CommonCommand
    {
        /// <summary>
        /// Constractor.
        /// </summary>
        /// <param name="p">parameter</param>
        public CommandHelp(Parameters p)
            : base(p)
        {
        }

        /// <summary>
        /// Show Help.
        /// </summary>
        public override void Do()
        {
            Logger.TraceWriteLine(true, "Command Help");
            // Help writes only the fixed help text and never connects to the server.
            showMessage.Show(CommandStr.Help);
            Logger.TraceWriteLine(false, "Command Help");
        }
    }
}
