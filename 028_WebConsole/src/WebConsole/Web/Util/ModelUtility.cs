using ZenvoNor;

namespace WebConsole.Web.Util
{
    /// <summary>The models' values as the pages show them.</summary>
    public static partial class ModelUtility
    {
        /// <summary>The OS type's text.</summary>
        public static string ConvertOsTypeToString(OperatingSystemType type)
        {
            return SSCUtility.GetStringOperatingSystemType(type);
        }
    }
}
