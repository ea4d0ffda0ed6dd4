/*
 * Page class with an empty Page_Load, so this code does no work of its own per request. It exposes
 * Context.Profile cast to DefaultProfile and Context.ApplicationInstance cast to global_asax,
 * either of which throws if the runtime type differs. It implements IRequiresSessionState to get
 * read-write session access.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ZenvoNor.ServiceFacade.SDK;
using ZenvoNor.Common;
using ZenvoNor.ServiceFacade.SDK.DTO;
using WebConsole.Web.Util;
using WebConsole.Business;
using Resources;
using ZenvoNor.Model;

using Caltetix.CEPF.IdentityManagement.Business.SDK.DTO;

using ZenvoNor.Business.SDK.DTO;

using Caltetix.CEPF.Accounting.Business.SDK.DTO;
using WebConsole.Serialize;




/// <summary>
///ソフトウェア配付方式選択画面ページクラス
/// </summary>
public class Operating_SelectedDistributeSoftwareMethod : SSCPage, IRequiresSessionState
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
