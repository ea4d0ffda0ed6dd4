/*
 * Page code-behind with an empty Page_Load, holding only typed Profile and ApplicationInstance
 * accessors over the current request context.
 */
using System;

public partial class Monitor_EventDetail : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (global::System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (global::ASP.global_asax)this.Context.ApplicationInstance; }
    }
}
