/*
 * Code-behind for an ASP.NET page whose Page_Load does nothing. Its two protected properties cast
 * the current context's Profile to DefaultProfile and its ApplicationInstance to the global_asax
 * type. IRequiresSessionState gives the page read-write access to session state.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebConsole.Web.Util;
using Resources;
using WebConsole.Business;
using ZenvoNor.Model;

using Caltetix.CEPF.IdentityManagement.Business.SDK.DTO;

using ZenvoNor.Business.SDK.DTO;

using Caltetix.CEPF.Accounting.Business.SDK.DTO;
using WebConsole.Serialize;


/// <summary>
///オペレーティング画面ページクラス
/// </summary>
public partial class Operating : SSCPage, IRequiresSessionState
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
