namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// How one table or column of the report draws on a performance indicator of the resource
    /// monitor: the indicator, how its samples are combined and the unit they are converted to.
    /// </summary>
    internal class PerfDataSetting
    {
        /// <summary>
        /// The table key, or null for a setting of a plain column.
        /// </summary>
        public string TableKey { get; set; }

        /// <summary>
        /// The column key, or null for a setting of a whole table.
        /// </summary>
        public string ColumnKey { get; set; }

        /// <summary>
        /// The indicator's name in the resource monitor, e.g. "CPU Usage (MHz)".
        /// </summary>
        public string Indicator { get; set; }

        /// <summary>
        /// How the samples make one value.
        /// </summary>
        public CalculationMethod Calculation { get; set; }

        /// <summary>
        /// The unit conversion of each value.
        /// </summary>
        public UnitConversion UnitConversion { get; set; }
    }
}
