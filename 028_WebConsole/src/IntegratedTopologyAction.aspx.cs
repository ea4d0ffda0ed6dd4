/*
 * Answers an AJAX request: when the "action" parameter is "show", it parses the "id" parameter
 * into a Guid, builds the integrated topology for that id, serializes it to JSON and writes it to
 * the response. Any other action value writes nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using log4net;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using WebConsole.Web.Common.Util;
using WebConsole.Serialize.Fc;
using WebConsole.Web.Common.ControlUtility;
using ZenvoNor;
using System.Collections;
using WebConsole.Web.AccessControl;
using WebConsole.Business;
using ZenvoNor.Model;
using WebConsole.Web.EntityData;
using System.Drawing.Imaging;





public partial class Operating_Action_GroupTabAction_IntegratedTopologyAction : SSCPage
{
    #region Constant

    private static ILog logger = LogManager.GetLogger(typeof(Operating_Action_GroupTabAction_IntegratedTopologyAction).Name);

    #endregion

    #region Action

    protected void Page_Load(object sender, EventArgs e)
    {
        string action = Request["action"];       

        switch (action)
        {
            case "show":
                Hashtable serializerData = new Hashtable();

                // The node type passed is OperationGroup, so the id is looked up as an operation
                // group. The result goes under the key "sscIntegratedTopology", which is the
                // property name the JSON reply exposes to the client.
                Guid id = SSCUtility.StringToGuid(Request["id"]);

                serializerData.Add("sscIntegratedTopology", IntegratedTopologyUtility.GetSSCIntegratedTopology(id, IntegratedTopologyNodeType.OperationGroup));                
                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                break;
        }
  
    }

    #endregion
}
