namespace ZenvoNor.Model
{
    /// <summary>The order in which the configuration database's histories are listed.</summary>
    public enum SortOrder
    {
        Ascending = 0,
        Descending = 1
    }
}
