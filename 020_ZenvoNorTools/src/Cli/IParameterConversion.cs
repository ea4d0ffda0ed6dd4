using System;

namespace ZenvoNor.Tools.Conversion
{
    /// <summary>
    /// Turns command parameters into objects (CommandParameterAttribute.ParamType names the class).
    /// </summary>
    internal interface IParameterConversion
    {
        object[] GetData(string[] parameters, string[] subInformation, Guid identifier);
    }
}
