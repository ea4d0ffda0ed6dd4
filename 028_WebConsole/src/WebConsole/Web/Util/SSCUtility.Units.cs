using System;
using ZenvoNor;

namespace WebConsole.Web.Util
{
    /// <summary>Sizes in GB and a LUN's state as the virtual pages show them.</summary>
    public static partial class SSCUtility
    {
        /// <summary>The size in GB, rounded to two decimals.</summary>
        public static string ChangeUnitMBToGB(long megaBytes)
        {
            return Math.Round(megaBytes / 1024d, 2).ToString();
        }

        /// <summary>Clean, dirty or in use (Text_LunStatus_ and its name), else the state's name.</summary>
        public static string GetLunStatusString(LunStatus status)
        {
            return Resources.Messages.ResourceManager.GetString("Text_LunStatus_" + status) ?? status.ToString();
        }
    }
}
