/*
 * Page class with an empty Page_Load, so this code does no work per request. It offers the current
 * context's Profile cast to DefaultProfile and its ApplicationInstance cast to global_asax, and
 * either cast throws if the runtime type differs. It implements IRequiresSessionState for
 * read-write session access.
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
using ZenvoNor.Model;


using Caltetix.CEPF.IdentityManagement.Business.SDK.DTO;

using ZenvoNor.Business.SDK.DTO;

using Caltetix.CEPF.Accounting.Business.SDK.DTO;
using WebConsole.Serialize;




/// <summary>
///ソフトウェア配付画面ページクラス
/// </summary>
public class Operating_DistributeSoftware : SSCPage, IRequiresSessionState
{
  protected void Page_Load(object sender, EventArgs e)
  {
  }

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
}
