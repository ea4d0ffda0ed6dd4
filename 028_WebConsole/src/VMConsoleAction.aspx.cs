/*
 * Returns the breadcrumb for a virtual machine console page as JSON. Nothing is written unless
 * "id" is present and "action" is "show". When "nodePathFlag" is "false", a blank menu named
 * "nodepath" is sent instead of the path.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using log4net;
using WebConsole.Web.Util;
using WebConsole.Serialize;
using System.Security;
using Resources;
using WebConsole.Business;
using ZenvoNor.DataAccess;
using WebConsole.Business.Util;
using ZenvoNor;
using ZenvoNor.Control;
using ZenvoNor.Model;

public partial class Virtual_Action_VMConsoleAction : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(Virtual_Action_VMConsoleAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            Guid machineId = SSCUtility.StringToGuid(Request["id"]);

            switch (Request["action"])
            {
                case "show":
                    Hashtable serialize = new Hashtable();

                    // Only the exact string "false" skips the path; a missing flag still gets the
                    // full node path.
                    if ("false".Equals(Request["nodePathFlag"]))
                    {
                        SSCMenu menuObj = new SSCMenu();
                        menuObj.id = "nodepath";
                        menuObj.name = "nodepath";
                        serialize.Add("nodepath", menuObj);
                    }
                    else
                    {
                        serialize.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                    }

                    Response.Write(JsonSerializer.GetInstance().ToJson(serialize));
                    break;
            }
        }
    }
}
