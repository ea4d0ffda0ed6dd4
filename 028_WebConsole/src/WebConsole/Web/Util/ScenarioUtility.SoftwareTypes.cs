using Resources;
using ZenvoNor;

namespace WebConsole.Web.Util
{
    public static partial class ScenarioUtility
    {
        /// <summary>The text of an installed software's kind (its name when the resources hold none).</summary>
        public static string GetSoftwareTypeToString(SoftwareType type)
        {
            return Messages.ResourceManager.GetString("Text_SoftwareType_" + type) ?? type.ToString();
        }
    }
}
