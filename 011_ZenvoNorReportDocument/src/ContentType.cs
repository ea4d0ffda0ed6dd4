namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// What a cell's value is.
    /// </summary>
    internal enum ContentType
    {
        /// <summary>
        /// No value.
        /// </summary>
        Empty,

        /// <summary>
        /// A number.
        /// </summary>
        Numeric,

        /// <summary>
        /// A text.
        /// </summary>
        String,

        /// <summary>
        /// A date and time.
        /// </summary>
        DateTime,
    }
}
