/*
 * Page class whose Page_Load does nothing. It gives typed access to the current context's Profile
 * as DefaultProfile and to its ApplicationInstance as global_asax through casts that throw on
 * another type. IRequiresSessionState provides read-write session state.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebConsole.Web.Util;
using WebConsole.Business;
using ZenvoNor.Model;
using ZenvoNor.Common;
using Resources;
using Caltetix.CEPF.IdentityManagement.Business.SDK.DTO;
using ZenvoNor.Business.SDK.DTO;

using ZenvoNor.ServiceFacade.SDK.DTO;
using Caltetix.CEPF.Accounting.Business.SDK.DTO;
using WebConsole.Serialize;

/// <summary>
///マシン情報画面ページクラス
/// </summary>
public class Operating_MachineDetail : SSCPage, IRequiresSessionState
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
