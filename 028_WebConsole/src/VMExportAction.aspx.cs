/*
 * Serves the VM export page. "show" returns the breadcrumb and the export file types offered by
 * the VM's server; "exportvm" starts the export and returns its transfer ticket. The VM server is
 * looked up for every request before the action is chosen, and the table is always serialized,
 * empty for an unknown action.
 */
using System;
using System.Collections;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using log4net;
using ZenvoNor;
using ZenvoNor.Model;

public partial class Virtual_Action_VMExportAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        WebConsole.Business.IVMManager manager = SSCUtility.GetManagerByType(typeof(WebConsole.Business.IVMManager).Name) as WebConsole.Business.IVMManager;
        Guid machineId = SSCUtility.StringToGuid(Request["id"]);
        // Done before the switch, so the lookup runs for every action, although only "show" uses
        // its result.
        MachineDetail VMServermachine = manager.GetVMServerMachineByVMMachineId(machineId);
        Hashtable serialize = new Hashtable();
        switch (Request["action"])
        {
            case "show":
                // The breadcrumb label comes from the page's local resources under
                // "Text_VMExport".
                string geststate = (string)GetLocalResourceObject("Text_VMExport");
                serialize.Add("nodepath", SSCUtility.GetNodepath(Request["id"], geststate, "javascript:return void(0);"));
                // The export file types are listed for the VM server's ElementId under the combo
                // name "exportfile", the same name exportVM reads from the request.
                serialize.Add("exportfiletype", MachineUtility.GetVMTypeListCombox(VMServermachine.ElementId, "exportfile"));

                break;

            case "exportvm":
                serialize.Add("ticket", exportVM(machineId));
                break;

        }


        Response.Write(JsonSerializer.GetInstance().ToJson(serialize));
    }
    /// <summary>
    /// Reads the file type and target folder from the request, gets a file-transfer ticket, and
    /// starts the export with that ticket. The same ticket string is returned.
    /// </summary>
    public string exportVM(Guid vmId)
    {
        WebConsole.Business.IVMManager manager = SSCUtility.GetManagerByType(typeof(WebConsole.Business.IVMManager).Name) as WebConsole.Business.IVMManager;
        // Turns the submitted "exportfile" text into a FileExtensionType member.
        FileExtensionType fileExtension = (FileExtensionType)SSCUtility.ConvertStringToEnum(typeof(FileExtensionType), Request["exportfile"]);

        String exportfolder = Request["exportfolder"];


        WebConsole.Business.IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(WebConsole.Business.IMachineManager).Name) as WebConsole.Business.IMachineManager;
        // The ticket is taken before the export starts, so the export call and the client both
        // receive the same value.
        string ticket = machineManager.GetTicketForFileTransfer();

        manager.ExportVirtualMachine(vmId, fileExtension, exportfolder, ticket);

        return ticket;
    }
}
