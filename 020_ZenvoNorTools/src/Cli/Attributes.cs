using System;

namespace ZenvoNor.Tools
{
    /// <summary>
    /// The command words (one to three, space separated) that start a command. A class carries one
    /// primary attribute with the Help and Description resource keys, and one attribute per alias,
    /// whose Alias names the primary words. Not inherited: a command derived from another one has
    /// its own words.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    internal sealed class CommandAttribute : Attribute
    {
        public CommandAttribute(string words)
        {
            this.Words = words;
        }

        public string Words { get; private set; }

        public string Alias { get; set; }

        public string Help { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// Number of tokens after the command words (options and their values included), the
    /// declared options, and the job polling interval in milliseconds. A Max left out, or
    /// negative, sets no upper limit.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal sealed class CommandConstantsAttribute : Attribute
    {
        public CommandConstantsAttribute()
        {
            this.MaxParamNumber = -1;
        }

        public int MinParamNumber { get; set; }

        public int MaxParamNumber { get; set; }

        public int PollingInterval { get; set; }

        public string[] Options { get; set; }
    }

    /// <summary>
    /// Converts positional parameters (Location, Length) or the values of an option (OptionName)
    /// through ZenvoNor.Tools.Conversion.&lt;ParamType&gt; before ParseParams runs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    internal sealed class CommandParameterAttribute : Attribute
    {
        public int Location { get; set; }

        public int Length { get; set; }

        public string ParamType { get; set; }

        public string[] SubInformation { get; set; }

        public string OptionName { get; set; }
    }

    /// <summary>
    /// Values that the command-line log masks: the values of Options, the positional parameters
    /// at Locations (1-based). Original: the class writes its own log (ParameterLogging).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal sealed class ConcealLogAttribute : Attribute
    {
        public string[] Options { get; set; }

        public int[] Locations { get; set; }

        public bool Original { get; set; }
    }

    /// <summary>
    /// Inhibit: the command does not connect to the management server.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal sealed class UcConnectionAttribute : Attribute
    {
        public bool Inhibit { get; set; }
    }
}
