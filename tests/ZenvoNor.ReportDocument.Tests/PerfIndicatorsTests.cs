using System.Linq;
using Xunit;

namespace ZenvoNor.ReportDocument.Tests
{
    /// <summary>
    /// Which monitor indicator each report table and column reads, how its samples are combined
    /// and converted.
    /// </summary>
    public class PerfIndicatorsTests
    {
        private readonly TableKey tkey = new TableKey();
        private readonly ColumnKey ckey = new ColumnKey();

        [Fact]
        public void ColumnsAndTablesFindTheirIndicator()
        {
            var pis = new PerfIndicators(tkey, ckey);

            // One indicator feeds several columns, in the order they were registered.
            Assert.Equal(new[] { CalculationMethod.Average, CalculationMethod.Max, CalculationMethod.Latest },
                pis.GetCalcColumnPerfDataSettings("Current Power (W)").Select(p => p.Calculation).ToArray());
            Assert.Equal("CPU Usage (MHz)", pis.GetCalcColumnIndicator(ckey.MaxCpuUsageMHz));
            // Byte rates are shown in MB, disk space (its latest sample) in GB.
            Assert.Equal(UnitConversion.BToMB, pis.GetCalcColumnPerfDataSettings("Disk Read Transfer Rate (Bytes/sec)")[0].UnitConversion);
            PerfDataSetting disk = pis.GetTablePerfDataSetting(tkey.PMDiskUsageGB);
            Assert.Equal(new object[] { "Disk Space (MB)", UnitConversion.MBToGB }, new object[] { disk.Indicator, disk.UnitConversion });

            // The same column key of two resource pool tables reads each table's own indicator,
            // and the indicator leads back to the column.
            Assert.Equal("CPU.Capacity (MHz)", pis.GetTableColumnIndicator(tkey.ResourcePoolCpu, ckey.Capacity));
            Assert.Equal("VMNumber.Capacity", pis.GetTableColumnIndicator(tkey.ResourcePoolVM, ckey.Capacity));
            Assert.Equal(ckey.Capacity, pis.GetTableColumnPerfDataSetting(tkey.ResourcePoolCpu, "CPU.Capacity (MHz)").ColumnKey);

            // Unknown keys have no indicator.
            Assert.Null(pis.GetCalcColumnIndicator(ckey.MachineName));
            Assert.Null(pis.GetTableIndicator(tkey.VMList));
            Assert.Null(pis.GetTableColumnIndicator(tkey.VMList, ckey.Capacity));
        }
    }
}
