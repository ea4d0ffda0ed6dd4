/*
 * Page class with an empty Page_Load and no server logic of its own.
 */
using System;
using WebConsole.Web;
using System.Web;

public partial class Resource_Network_PortDetail : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
