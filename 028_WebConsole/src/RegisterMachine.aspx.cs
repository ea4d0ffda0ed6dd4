/*
 * Code-behind for the register machine SSCPage, with an empty Page_Load.
 */
using System;
using WebConsole.Serialize;

public partial class Resource_Machine_RegisterMachine : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
