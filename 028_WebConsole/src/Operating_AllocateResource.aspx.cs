/*
 * Page class whose Page_Load has no body. It exposes typed access to the request's profile
 * (DefaultProfile) and application instance (global_asax), each by a direct cast that throws if
 * the object has another type. It implements IRequiresSessionState so the page gets read-write
 * session access.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ZenvoNor.ServiceFacade.SDK;
using ZenvoNor.Common;
using ZenvoNor.ServiceFacade.SDK.DTO;
using WebConsole.Web.Util;
using System.Web.SessionState;
using System.Web;
using Resources;
using System.Web.UI;
using WebConsole.Business;


using Caltetix.CEPF.IdentityManagement.Business.SDK.DTO;

using ZenvoNor.Business.SDK.DTO;

using Caltetix.CEPF.Accounting.Business.SDK.DTO;
using WebConsole.Serialize;



/// <summary>
///割当リソース画面ページクラス
/// </summary>
public class Operating_AllocateResource : SSCPage, IRequiresSessionState
{
  protected System.Web.Profile.DefaultProfile Profile
  {
    get
    {
      return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
    }
  }

  protected ASP.global_asax ApplicationInstance
  {
    get
    {
      return ((ASP.global_asax)(this.Context.ApplicationInstance));
    }
  }

  protected void Page_Load(object sender, EventArgs e)
  {
  }
}
