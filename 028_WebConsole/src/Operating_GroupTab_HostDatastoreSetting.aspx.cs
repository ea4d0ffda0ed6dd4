/*
 * Code-behind for the group host datastore setting tab; its Page_Load is empty, so no server-side
 * work runs on load.
 */
using System;
using System.Web;

using System.Web.UI;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.DataAccess;
using WebConsole.Web.Util;
using WebConsole.Serialize;
using log4net;
using ZenvoNor.Model;
using ZenvoNor.Data.SubResourcePool;
public partial class Operating_GroupTab_HostDatastoreSetting : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
}
