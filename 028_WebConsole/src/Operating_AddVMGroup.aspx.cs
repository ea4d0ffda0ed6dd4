/*
 * Dialog page class with an empty Page_Load, so nothing here runs per request beyond what SSCPage
 * does. Two protected getters cast Context.Profile to DefaultProfile and
 * Context.ApplicationInstance to global_asax. IRequiresSessionState makes ASP.NET load session
 * state for read-write use.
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
///VMグループ追加ダイアログページクラス
/// </summary>
public class Operating_AddVMGroup : SSCPage, IRequiresSessionState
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
