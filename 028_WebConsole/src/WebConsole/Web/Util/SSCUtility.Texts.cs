using Resources;
using ZenvoNor;

namespace WebConsole.Web.Util
{
    /// <summary>Texts of the model's kinds that several pages show.</summary>
    public static partial class SSCUtility
    {
        /// <summary>The operating system kind's text (Text_OSType_ and its name), unknown for none, else its name.</summary>
        public static string GetStringOperatingSystemType(OperatingSystemType type)
        {
            if (type == OperatingSystemType.None)
            {
                return Messages.Text_OSType_Unknown;
            }
            return Messages.ResourceManager.GetString("Text_OSType_" + type) ?? type.ToString();
        }

        /// <summary>The resource pool kind's text (Text_ResourcePoolType_ and its name), else its name.</summary>
        public static string ResourcePoolTypeToString(ResourcePoolType type)
        {
            return Messages.ResourceManager.GetString("Text_ResourcePoolType_" + type) ?? type.ToString();
        }
    }
}
