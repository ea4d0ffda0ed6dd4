using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web;
using WebConsole.Serialize;
using WebConsole.Business.Exception;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Business;
using log4net;
using WebConsole.Web.Util;

public partial class Operating_GroupSetting : SSCPage
{

}
