/*
 * Code-behind for a monitor summary page whose Page_Load does no work; the class only adds typed
 * Profile and ApplicationInstance accessors that hide the base members through new.
 */
using System;
using WebConsole.Business;
using System.Web.UI.WebControls;

using ISummaryManager = ZenvoNor.FunctionEntity.Client.ISummaryManager;
using ZenvoNor.FunctionEntity.Client;
using Licenses = Caltetix.Nss.MVC4.NSA4.Authentication.Licenses;
using SummaryManager = ZenvoNor.FunctionEntity.Client.SummaryManager;
using WebConsole.Serialize;
using ZenvoNor.Model;
using WebConsole.Web.Util;
using ZenvoNor.Common.Authority;
using WebConsole.Web.Authority;
using log4net;
using System.Web.UI;
using ZenvoNor.Authority;

using ILog = log4net.ILog;
using LogManager = log4net.LogManager;
using ZenvoNor.Common.Util;
using ZenvoNor;

public partial class Monitor_MonitorSummary : SSCPage
{
    /// <summary>
    /// The cast throws InvalidCastException if the profile is not a DefaultProfile.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (global::System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (global::ASP.global_asax)this.Context.ApplicationInstance; }
    }
    /// <summary>
    /// Empty handler: this class adds no processing for the request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
