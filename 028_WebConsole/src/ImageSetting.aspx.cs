/*
 * A page deriving directly from System.Web.UI.Page rather than SSCPage; its Page_Load handler is
 * empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Virtual_ImageSetting : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e) {
        
    }
}
