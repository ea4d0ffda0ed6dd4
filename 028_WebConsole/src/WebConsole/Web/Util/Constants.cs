namespace WebConsole.Web.Util
{
    /// <summary>Column positions of the pages' tables.</summary>
    public static class Constants
    {
        /// <summary>The monitoring profile list's columns, in their order; ColumnCount is their number.</summary>
        public enum ColumnIndexMonitorProfileList
        {
            Name,
            Description,
            ResourcePoolType,
            Tenant,
            Property,
            ColumnCount
        }
    }
}
