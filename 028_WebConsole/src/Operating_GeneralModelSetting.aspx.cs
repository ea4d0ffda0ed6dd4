using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web;
using WebConsole.Serialize;
using WebConsole.Business.Exception;
using ZenvoNor.Model;
using WebConsole.Business;
using log4net;
using WebConsole.Web.Util;
using ZenvoNor;

public partial class Operating_GeneralModelSetting : SSCPage
{
    /// <summary>
    /// 页面初始化
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
