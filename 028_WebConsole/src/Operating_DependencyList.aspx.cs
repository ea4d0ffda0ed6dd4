using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebConsole.Business;
using log4net;
using WebConsole.Serialize;
using ZenvoNor;
using WebConsole.Business.Exception;
using WebConsole.Web.Util;
using ZenvoNor.Model;

public partial class Operating_DependencyList : SSCPage
{
   
}
