namespace WebConsole.Web.Util
{
    /// <summary>The columns of a page's table by their place, first to sixth (the licence page's tables).</summary>
    public enum Columns
    {
        columnOne,
        columnTwo,
        columnThree,
        columnFour,
        columnFive,
        columnSix
    }
}
