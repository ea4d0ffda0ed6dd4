/*
 * A page deriving from SSCPage whose Page_Load handler is empty and runs no code on load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Resource_Software_SoftwareList : SSCPage
{

    protected void Page_Load(object sender, EventArgs e) {
    }
}
