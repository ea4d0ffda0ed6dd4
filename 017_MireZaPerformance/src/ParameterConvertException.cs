namespace MireZa.Performance
{
    using System;

    /// <summary>
    /// What kind of variable could not be turned into its value in a script's command line.
    /// </summary>
    public enum ParameterConvertErrorType
    {
        None,
        SystemParameterConvertError,
        Other
    }

    /// <summary>
    /// A script's variable (builtin or custom) that has no value; the script gatherers report its
    /// message and, by its Type, decide whether the same script's other targets stop as well.
    /// </summary>
    public class ParameterConvertException : Exception
    {
        public ParameterConvertErrorType Type;

        public ParameterConvertException(string message, ParameterConvertErrorType type)
            : base(message)
        {
            this.Type = type;
        }
    }
}
