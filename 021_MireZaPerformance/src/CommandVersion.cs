using System;

namespace MireZa.Performance
{
    /// <summary>
    /// Serves the position of command in the command pattern.
    /// </summary>
    public class CommandVersion:CommonCommand
    {
        /// <summary>
        /// CommandVersion constructor.
        /// </summary>
        /// <param name="p">Request parameters.</param>
        public CommandVersion(Parameters p):base(p)
        {
        }

        /// <summary>
        /// Forward the request that inquire version.
        /// </summary>
        public override void Do()
        {
            // The enter and leave trace lines bracket the output so the log indentation stays
            // balanced.
            Logger.TraceWriteLine(true, "Command Version");
            showMessage.Show(CommandStr.Version);
            Logger.TraceWriteLine(false, "Command Version");
        }
    }
}
