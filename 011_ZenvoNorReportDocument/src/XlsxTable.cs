using System;
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;

namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// What a table of the template holds: its definition and its columns (column key to the
    /// column's number within the table, from 1). A header that the definition names by a column's
    /// name takes that column's key; any other header is its own key.
    /// </summary>
    internal class XlsxTableProperty
    {
        public TableDefinition Definition { get; set; }

        public Dictionary<string, int> Columns { get; set; }
    }

    /// <summary>
    /// One table (an Excel table of the template, named by its key) that the report fills. Its first
    /// data row is the template row: the rows written take its style.
    /// </summary>
    internal class XlsxTable
    {
        private readonly IXLTable table;

        public XlsxTableProperty Property { get; private set; }

        public XlsxTable(IXLTable table, TableDefinition definition)
        {
            this.table = table;
            Property = new XlsxTableProperty { Definition = definition };
            ReadColumns();
        }

        private void ReadColumns()
        {
            Property.Columns = new Dictionary<string, int>();
            int index = 1;
            foreach (IXLTableField field in table.Fields)
            {
                string key = field.Name;
                if (Property.Definition.Columns != null)
                {
                    foreach (ColumnDefinition column in Property.Definition.Columns)
                    {
                        if (column.Name == field.Name && column.Key != null)
                        {
                            key = column.Key;
                            break;
                        }
                    }
                }
                Property.Columns[key] = index++;
            }
        }

        /// <summary>
        /// Puts one column per name in place of the template columns (the keys given), each with
        /// the first template column's style; the names become the new columns' keys.
        /// </summary>
        public void AddColumns(List<string> names, HashSet<string> templateColumnKeys)
        {
            List<int> templates = Property.Columns.Where(p => templateColumnKeys.Contains(p.Key)).Select(p => p.Value).OrderBy(i => i).ToList();
            if (templates.Count <= 0 || names.Count <= 0)
            {
                return;
            }
            int first = templates[0];
            // Extra template columns go first, then the first one is widened to one column per name.
            for (int i = templates.Count - 1; i > 0; i--)
            {
                table.Column(templates[i]).Delete();
            }
            if (names.Count > 1)
            {
                int count = table.ColumnCount();
                table.Column(first).InsertColumnsAfter(names.Count - 1);
                if (table.ColumnCount() == count)
                {
                    // Columns put after the table's last column are outside it: the table takes them in.
                    IXLRangeAddress a = table.RangeAddress;
                    table.Resize(table.Worksheet.Cell(a.FirstAddress), table.Worksheet.Cell(a.LastAddress.RowNumber, a.LastAddress.ColumnNumber + names.Count - 1));
                }
            }
            IXLRangeColumn template = table.Column(first);
            for (int i = 0; i < names.Count; i++)
            {
                IXLRangeColumn column = table.Column(first + i);
                if (i > 0)
                {
                    column.Style = template.Style;
                    column.Cells().ToList().ForEach(c => c.Style = template.Cell(c.Address.RowNumber - template.RangeAddress.FirstAddress.RowNumber + 1).Style);
                }
                column.Cell(1).Value = names[i];
            }
            ReadColumns();
        }

        /// <summary>
        /// Writes the rows into the table, each cell under the column of its key (cells of other
        /// keys are left out). The definition's condition, sort and data count apply; with a fixed
        /// row count the table keeps its rows and only as many are written, else it grows or
        /// shrinks to the rows. No rows leave the template row empty.
        /// </summary>
        public void InsertData(List<List<CellData>> rows)
        {
            rows = XlsxDocument.Arrange(Property.Definition, rows ?? new List<List<CellData>>());
            TableDefinition def = Property.Definition;
            int capacity = table.DataRange == null ? 0 : table.DataRange.RowCount();
            int count = def.IsFixedDataRows ? Math.Min(rows.Count, capacity) : rows.Count;
            if (!def.IsFixedDataRows)
            {
                int target = Math.Max(count, 1);
                if (target > capacity)
                {
                    if (def.IsFixedOutside)
                    {
                        table.Resize(table.Worksheet.Cell(table.RangeAddress.FirstAddress), table.Worksheet.Cell(table.RangeAddress.FirstAddress.RowNumber + target, table.RangeAddress.LastAddress.ColumnNumber));
                    }
                    else
                    {
                        table.DataRange.LastRow().InsertRowsBelow(target - capacity);
                    }
                }
                else if (target < capacity)
                {
                    for (int r = capacity; r > target; r--)
                    {
                        table.DataRange.Row(r).Delete();
                    }
                }
            }
            IXLRangeRow style = table.DataRange.FirstRow();
            int rowCount = table.DataRange.RowCount();
            for (int r = 1; r <= rowCount; r++)
            {
                IXLRangeRow row = table.DataRange.Row(r);
                if (r > 1 && r > capacity)
                {
                    for (int c = 1; c <= row.CellCount(); c++)
                    {
                        row.Cell(c).Style = style.Cell(c).Style;
                    }
                }
                foreach (int c in Property.Columns.Values)
                {
                    row.Cell(c).Clear(XLClearOptions.Contents);
                }
                if (r > count)
                {
                    continue;
                }
                foreach (CellData cell in rows[r - 1])
                {
                    int c;
                    if (cell.ColumnKey != null && Property.Columns.TryGetValue(cell.ColumnKey, out c))
                    {
                        SetValue(row.Cell(c), cell);
                    }
                }
            }
        }

        private static void SetValue(IXLCell cell, CellData data)
        {
            switch (data.Type)
            {
                case ContentType.Numeric:
                    cell.SetValue(data.NumericValue);
                    break;
                case ContentType.DateTime:
                    cell.SetValue(data.DateTimeValue);
                    break;
                case ContentType.String:
                    // A text that starts with "=" is a formula (CellDataType.String).
                    if (data.StringValue.StartsWith("="))
                    {
                        cell.FormulaA1 = data.StringValue;
                    }
                    else
                    {
                        cell.SetValue(data.StringValue);
                    }
                    break;
            }
        }
    }
}
