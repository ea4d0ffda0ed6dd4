/*
 * Code-behind for the resource pool performance graph page; its Page_Load adds no server-side
 * work.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using log4net;
using System.Web.UI.DataVisualization.Charting;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Common;
using ZenvoNor.ContractUtility;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

public partial class Operating_ResourcePerfmanceGraph_ResourcePoolPerfGraph : SSCPage
{
    /// <summary>
    /// Reads no request parameters and writes nothing to the response.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
