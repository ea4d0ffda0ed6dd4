/*
 * Page class whose Page_Load is empty, so this code adds no work per request. It exposes the
 * current HttpContext's Profile as DefaultProfile and its ApplicationInstance as global_asax
 * through direct casts, which throw InvalidCastException if the runtime objects are of other
 * types. It requests session state through IRequiresSessionState.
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
using ZenvoNor.Model;
using System.Web.UI;
using WebConsole.Business;


using Caltetix.CEPF.IdentityManagement.Business.SDK.DTO;

using ZenvoNor.Business.SDK.DTO;

using Caltetix.CEPF.Accounting.Business.SDK.DTO;
using WebConsole.Serialize;



/// <summary>
///プールマシン追加画面ページクラス
/// </summary>
public class Operating_AddPoolMachine : SSCPage, IRequiresSessionState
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
