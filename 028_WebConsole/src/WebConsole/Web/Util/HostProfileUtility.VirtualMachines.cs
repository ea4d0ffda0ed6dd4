using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;

namespace WebConsole.Web.Util
{
    /// <summary>What a new VM's guest may be: its NICs and the names of its OS.</summary>
    public static partial class HostProfileUtility
    {
        /// <summary>The NICs a VM may have at most (the VM pages' network slots).</summary>
        public static int GetMaxNICNumber()
        {
            return 10;
        }

        /// <summary>The OS names the management server knows of the type (every type for None), each value its code, the code given selected.</summary>
        public static SSCMenu initOSNameByType(OperatingSystemType type, int selectedCode)
        {
            IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            SSCMenu menu = new SSCMenu();
            menu.id = "osname";
            menu.name = "osname";
            foreach (OsNameInformation os in manager.EnumerateOsNameInformation(type) ?? new OsNameInformation[0])
            {
                menu.Add(new SSCMenuItem { name = os.OsName, action = os.OsNameCode.ToString(), selected = os.OsNameCode == selectedCode });
            }
            return menu;
        }
    }
}
