using WebConsole.Business;
using ZenvoNor;

namespace WebConsole.Web.Util
{
    public static partial class ModelUtility
    {
        /// <summary>The time zones the management server offers for a Windows OS's customization.</summary>
        public static TimeZoneInformation[] EnumTimeZones()
        {
            IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            return manager.EnumerateTimeZones() ?? new TimeZoneInformation[0];
        }
    }
}
