/*
 * Page class with an empty Page_Load and two getters that cast Context.Profile to DefaultProfile
 * and Context.ApplicationInstance to global_asax. IRequiresSessionState gives it read-write
 * session state.
 */
using System;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ZenvoNor.Business.SDK.DTO;
using ZenvoNor.Common;
using ZenvoNor.ServiceFacade.SDK;
using Resources;
using WebConsole.Business;
using WebConsole.Web.Util;
using ZenvoNor.Common.Internal;

/// <summary>
///构成変更画面ページクラス
/// </summary>
public class Operating_ConstructChange : SSCPage, IRequiresSessionState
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
