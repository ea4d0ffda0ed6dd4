/*
 * Declares the code-behind class for this page on top of SSCPage; its Page_Load handler is empty
 * and does no work on load, despite the charting imports.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ZenvoNor.Model;
using System.Web.UI.DataVisualization.Charting;
using System.Drawing.Imaging;
using WebConsole.Web.Util;

public partial class Operating_PerformanceGraph : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
