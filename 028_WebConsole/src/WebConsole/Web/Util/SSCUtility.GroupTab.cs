using System.Collections;
using Resources;
using ZenvoNor;
using WebConsole.Serialize;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    public static partial class SSCUtility
    {
        /// <summary>The periodic update of one more table of the page, added to the answer under the table's name.</summary>
        public static void GetAutoUpdateInfo(string tableName, SSCTableView nextView, SSCTableRow[] currentRows, Hashtable answer)
        {
            answer[tableName] = GetAutoUpdateInfo(tableName, nextView, currentRows);
        }

        /// <summary>The text of the kind of machines a model (sub group) holds.</summary>
        public static string GetStringMachineType(ServerGroupType modelType)
        {
            switch (modelType)
            {
                case ServerGroupType.Physical:
                    return Messages.Text_MachineType_Unitary;
                case ServerGroupType.VM:
                    return Messages.Text_MachineType_VirtualMachine;
                case ServerGroupType.VMServer:
                    return Messages.Text_MachineType_VMServer;
                default:
                    return Messages.Text_MachineType_Unknown;
            }
        }
    }
}
