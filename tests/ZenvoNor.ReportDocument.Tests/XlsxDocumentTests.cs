/*
 * Tests XlsxDocument against workbooks that ClosedXML builds on the fly. Each test saves a
 * template into its own temp directory and opens it with a report definition read from inline XML.
 * It then inserts rows and reads the saved file back with ClosedXML, only after the document is
 * disposed. The definition has one source table and two tables derived from it: a filtered, sorted
 * and capped list, and a ratio of rows by value range. The constructor and Dispose create and
 * remove the directory, so each test instance works on its own files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ClosedXML.Excel;
using Xunit;
using ZenvoNor.ReportDocument;

namespace ZenvoNor.ReportDocument.Tests
{
    /// <summary>
    /// The report's workbook: a template's tables filled from rows as the report writes them, and
    /// the tables the definition derives from them.
    /// </summary>
    public class XlsxDocumentTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, and the GUID in N format gives each one a
        /// fresh directory. Tests therefore never read another test's workbook.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "rd011-" + Guid.NewGuid().ToString("N"));

        public XlsxDocumentTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The delete is recursive, so every workbook the test saved goes with the directory.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The template attribute matches the file name that Template() saves. BusyVMs keeps VMList
        /// rows whose CPU is at least 10, highest first, at most two. CpuRatio counts CPU values
        /// per range, and its second range has no upper bound.
        /// </summary>
        private const string DefinitionXml = @"<report id='vm' template='vm.xlsx' type='VMGroup'>
  <tables>
    <table key='VMList'>
      <columns><column key='MachineName'>Name</column><column key='AvgCpuUsagePercent'>CPU (%)</column></columns>
    </table>
    <table key='BusyVMs' sourceTable='VMList' maxDataCount='2'>
      <sort targetColumn='AvgCpuUsagePercent' descending='true'/>
      <condition targetColumn='AvgCpuUsagePercent' greaterEqual='10'/>
      <columns><column key='MachineName'>Name</column><column key='AvgCpuUsagePercent'>CPU (%)</column></columns>
    </table>
    <table key='CpuRatio' sourceTable='VMList'>
      <ratio targetColumn='AvgCpuUsagePercent'><ranges><range from='0' to='50'/><range from='50'/></ranges></ratio>
    </table>
  </tables>
</report>";

        private static ReportDefinition Definition()
        {
            using (var reader = new StringReader(DefinitionXml))
            {
                // The inline XML is deserialized into the ReportDefinition that every test opens
                // its document with.
                return (ReportDefinition)new XmlSerializer(typeof(ReportDefinition)).Deserialize(reader);
            }
        }

        private string Template()
        {
            // This is the same name as the definition's template attribute. Each call overwrites
            // it inside this test's own directory.
            string path = Path.Combine(dir, "vm.xlsx");
            using (var wb = new XLWorkbook())
            {
                // The table names must equal the definition's table keys. The sheet names are what
                // the assertions read cells from.
                AddTable(wb.AddWorksheet("VMs"), "VMList", "Name", "CPU (%)");
                AddTable(wb.AddWorksheet("Busy"), "BusyVMs", "Name", "CPU (%)");
                AddTable(wb.AddWorksheet("Ratio"), "CpuRatio", "Range", "Count", "Ratio");
                wb.SaveAs(path);
            }
            return path;
        }

        private static void AddTable(IXLWorksheet ws, string name, params string[] headers)
        {
            for (int i = 0; i < headers.Length; i++)
            {
                ws.Cell(1, i + 1).Value = headers[i];
            }
            // The range is the header row plus one empty row. That row is the template's single
            // data row, which the no-rows test expects to stay empty.
            ws.Range(1, 1, 2, headers.Length).CreateTable(name);
        }

        private static List<CellData> Vm(string name, double cpu)
        {
            // The cell keys are the definition's column keys, not the header texts.
            return new List<CellData> { CellData.New("MachineName", name), CellData.New("AvgCpuUsagePercent", cpu) };
        }

        private static List<string[]> Rows(XLWorkbook wb, string table)
        {
            IXLTable t = wb.Worksheets.SelectMany(w => w.Tables).First(x => x.Name == table);
            // DataRange leaves out the header row. An empty cell reads as an empty string, which
            // the empty-row assertions compare against.
            return t.DataRange.Rows().Select(r => r.Cells().Select(c => c.GetString()).ToArray()).ToList();
        }

        [Fact]
        public void RowsFillTheTableAndTheDerivedTables()
        {
            string path = Template();
            using (var doc = new XlsxDocument(path, Definition()))
            {
                doc.InsertToTable("VMList", new List<List<CellData>> { Vm("vm1", 5), Vm("vm2", 80), Vm("vm3", 20), Vm("vm4", 60) });
                // This fills the derived tables from VMList's rows. For BusyVMs, vm1 at 5 fails
                // the at-least-10 condition and the rest sort as vm2 80, vm4 60, vm3 20.
                // maxDataCount 2 then drops vm3.
                doc.FillRestTables();
            }

            using (var wb = new XLWorkbook(path))
            {
                Assert.Equal(new[] { "vm1", "vm2", "vm3", "vm4" }, Rows(wb, "VMList").Select(r => r[0]));
                // Row 1 holds the headers and row 2 holds vm1, so row 3 is vm2. GetDouble reading
                // 80 shows the value was written as a number, not as text.
                Assert.Equal(80, wb.Worksheet("VMs").Cell(3, 2).GetDouble());
                // At least 10 %, highest first, two at most.
                Assert.Equal(new[] { "vm2", "vm4" }, Rows(wb, "BusyVMs").Select(r => r[0]));
                // Below 50: vm1, vm3; from 50 on (open range): vm2, vm4.
                List<string[]> ratio = Rows(wb, "CpuRatio");
                // Each range holds 2 of the 4 rows, so the ratio is 2 / 4 = 0.5. The label is
                // from-to, with nothing after the dash when the range has no upper bound.
                Assert.Equal(new[] { "0-50", "2", "0.5" }, ratio[0]);
                Assert.Equal(new[] { "50-", "2", "0.5" }, ratio[1]);
            }
        }

        [Fact]
        public void PerformanceColumnsAreOnePerMachine()
        {
            // This workbook's only table, VMCpuUsagePercent, is not among the definition's tables.
            // The test drives it through GetTable instead of InsertToTable.
            string path = Path.Combine(dir, "perf.xlsx");
            using (var wb = new XLWorkbook())
            {
                AddTable(wb.AddWorksheet("CPU"), "VMCpuUsagePercent", "DateTime", "Value");
                wb.SaveAs(path);
            }
            DateTime t = new DateTime(2026, 1, 1);
            using (var doc = new XlsxDocument(path, Definition()))
            {
                XlsxTable table = doc.GetTable("VMCpuUsagePercent");
                // One column is added per machine name. The read-back shows the template's Value
                // column is gone, leaving DateTime followed by vm1 and vm2.
                table.AddColumns(new List<string> { "vm1", "vm2" }, new HashSet<string> { "Value" });
                // Cells are matched by key, not by position: the first row lists DateTime last,
                // and the second row has no vm1 cell at all.
                table.InsertData(new List<List<CellData>>
                {
                    new List<CellData> { CellData.New("vm1", 10.0), CellData.New("vm2", 20.0), CellData.New("DateTime", t) },
                    new List<CellData> { CellData.New("vm2", 40.0), CellData.New("DateTime", t.AddMinutes(15)) },
                });
            }

            using (var wb = new XLWorkbook(path))
            {
                IXLTable table = wb.Worksheet("CPU").Tables.Single();
                Assert.Equal(new[] { "DateTime", "vm1", "vm2" }, table.Fields.Select(f => f.Name));
                // Row 3 is the second data row. Its DateTime keeps the 15-minute step and reads
                // back as a date.
                Assert.Equal(t.AddMinutes(15), wb.Worksheet("CPU").Cell(3, 1).GetDateTime());
                Assert.Equal(new[] { "10", "20" }, Rows(wb, "VMCpuUsagePercent")[0].Skip(1));
                // The vm1 value missing from the second row leaves that cell empty.
                Assert.Equal(new[] { "", "40" }, Rows(wb, "VMCpuUsagePercent")[1].Skip(1));
            }
        }

        [Fact]
        public void NoRowsLeaveTheTemplateRowEmpty()
        {
            string path = Template();
            using (var doc = new XlsxDocument(path, Definition()))
            {
                // A null row list adds nothing. The assertions below show that VMList and the
                // derived BusyVMs each keep just their one empty template row.
                doc.InsertToTable("VMList", (List<List<CellData>>)null);
                doc.FillRestTables();
            }

            using (var wb = new XLWorkbook(path))
            {
                // Single() also proves that no row was added or removed.
                Assert.Equal(new[] { "", "" }, Rows(wb, "VMList").Single());
                Assert.Equal(new[] { "", "" }, Rows(wb, "BusyVMs").Single());
            }
        }
    }
}
