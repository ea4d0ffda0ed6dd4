using System;

namespace MireZa.Performance
{
    /// <summary>
    /// Command type.
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// Default stands for an unrecognised or missing command word, and the parser turns it into
        /// Help.
        /// </summary>
        Default = 0,
        Help = 1,
        Version = 2,
        Show = 3,
        Add = 4,
        Delete = 5,
    }

    /// <summary>
    /// Sub command type.
    /// </summary>
    public enum SubCommandType
    {
        /// <summary>
        /// Default stands for an unrecognised subcommand, and it also makes the parser fall back to
        /// Help.
        /// </summary>
        Default = 0,
        PerformanceData = 1,
        PerformanceIndicator = 2,
    }
}
