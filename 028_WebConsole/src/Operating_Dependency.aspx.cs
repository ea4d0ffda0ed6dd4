/*
 * Page class whose Page_Load is empty. Its getters return the context's Profile as DefaultProfile
 * and its ApplicationInstance as global_asax by casting. It takes read-write session state through
 * IRequiresSessionState.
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
using ZenvoNor.Common;

using Resources;
/// <summary>
///依存関係表示画面ページクラス
/// </summary>
public class Operating_Dependency : SSCPage, IRequiresSessionState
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
