using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ClosedXML.Excel;

namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// The report's workbook (.xlsx, a copy of the definition's template), written through
    /// ClosedXML. Each table the report fills is an Excel table of the template named by its key.
    /// Tables with a source table (derived tables) are made from the data written to other tables:
    /// joined, filtered, sorted, counted by ranges or summed. Disposing saves the workbook.
    /// </summary>
    internal class XlsxDocument : IDisposable
    {
        private XLWorkbook workbook;

        private readonly Dictionary<string, List<List<CellData>>> cache = new Dictionary<string, List<List<CellData>>>();

        private readonly HashSet<string> filled = new HashSet<string>();

        public ReportDefinition Definition { get; private set; }

        private FileStream file;

        public XlsxDocument(string path, ReportDefinition definition)
        {
            Definition = definition;
            // Opened as a stream: the file may bear any name (a temporary copy of the template).
            file = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
            workbook = new XLWorkbook(file);
        }

        private IXLTable FindTable(string key)
        {
            foreach (IXLWorksheet sheet in workbook.Worksheets)
            {
                foreach (IXLTable table in sheet.Tables)
                {
                    if (string.Equals(table.Name, key, StringComparison.OrdinalIgnoreCase))
                    {
                        return table;
                    }
                }
            }
            return null;
        }

        public bool HasTable(string key)
        {
            return key != null && FindTable(key) != null;
        }

        /// <summary>
        /// The table of the key, or null when the template has none.
        /// </summary>
        public XlsxTable GetTable(string key)
        {
            IXLTable table = (key == null) ? null : FindTable(key);
            if (table == null)
            {
                return null;
            }
            return new XlsxTable(table, Definition.GetTable(key) ?? TableDefinition.Default(key));
        }

        public void AddTableDataCache(string key, List<List<CellData>> data)
        {
            cache[key] = data ?? new List<List<CellData>>();
            filled.Add(key);
        }

        public void InsertToTable(string key, List<CellData> rowData)
        {
            InsertToTable(key, rowData == null ? null : new List<List<CellData>> { rowData });
        }

        /// <summary>
        /// Writes the rows into the table of the key (if the template has it) and keeps them for
        /// the tables derived from it.
        /// </summary>
        public void InsertToTable(string key, List<List<CellData>> data)
        {
            XlsxTable table = GetTable(key);
            if (table != null)
            {
                table.InsertData(data);
            }
            AddTableDataCache(key, data);
        }

        /// <summary>
        /// Makes the derived tables, in the definition's order, from the data of their source.
        /// </summary>
        public void FillRestTables()
        {
            if (Definition.Tables == null)
            {
                return;
            }
            foreach (TableDefinition td in Definition.Tables)
            {
                if (filled.Contains(td.Key))
                {
                    continue;
                }
                List<List<CellData>> source;
                string sourceKey = !string.IsNullOrEmpty(td.SourceTable) ? td.SourceTable : (td.Join != null ? td.Join.TargetTable : null);
                if (sourceKey == null || !cache.TryGetValue(sourceKey, out source))
                {
                    continue;
                }
                InsertToTable(td.Key, Derive(td, source));
            }
        }

        private List<List<CellData>> Derive(TableDefinition td, List<List<CellData>> source)
        {
            List<List<CellData>> rows = source;
            List<List<CellData>> target;
            if (td.Join != null && !string.IsNullOrEmpty(td.SourceTable) && td.Join.TargetTable != null && cache.TryGetValue(td.Join.TargetTable, out target))
            {
                rows = new List<List<CellData>>();
                foreach (List<CellData> row in source)
                {
                    CellData key = Find(row, td.Join.SourceColumn);
                    foreach (List<CellData> other in target)
                    {
                        CellData value = Find(other, td.Join.TargetColumn);
                        if (key != null && value != null && Equals(key.Value, value.Value))
                        {
                            rows.Add(row.Concat(other).ToList());
                        }
                    }
                }
            }
            rows = rows.Where(r => Match(td.Condition, r)).ToList();
            if (td.Distribution != null)
            {
                rows = Distribute(td.Distribution, rows);
            }
            if (td.Ratio != null)
            {
                rows = Ratio(td.Ratio, rows);
            }
            if (td.Calculation != null)
            {
                rows = Calculate(td.Calculation, rows);
            }
            return rows;
        }

        /// <summary>
        /// The rows as a table of the definition shows them: those meeting its condition, sorted,
        /// and no more than its data count (0: all).
        /// </summary>
        public static List<List<CellData>> Arrange(TableDefinition td, List<List<CellData>> rows)
        {
            rows = rows.Where(r => r != null && Match(td.Condition, r)).ToList();
            if (td.Sort != null && !string.IsNullOrEmpty(td.Sort.TargetColumn))
            {
                List<List<CellData>> sorted = rows.OrderBy(r => Find(r, td.Sort.TargetColumn), Comparer<CellData>.Create(Compare)).ToList();
                if (td.Sort.IsDescending)
                {
                    sorted.Reverse();
                }
                rows = sorted;
            }
            if (td.MaxDataCount > 0 && rows.Count > td.MaxDataCount)
            {
                rows = rows.GetRange(0, (int)td.MaxDataCount);
            }
            return rows;
        }

        private static CellData Find(List<CellData> row, string key)
        {
            return row.FirstOrDefault(c => c.ColumnKey == key);
        }

        private static int Compare(CellData x, CellData y)
        {
            if (x == null || y == null)
            {
                return (x == null ? 0 : 1) - (y == null ? 0 : 1);
            }
            if (x.Type == y.Type && x.Type != ContentType.String)
            {
                return Comparer<object>.Default.Compare(x.Value, y.Value);
            }
            return string.Compare(Text(x), Text(y), StringComparison.Ordinal);
        }

        private static string Text(CellData data)
        {
            return data == null || data.Value == null ? string.Empty : Convert.ToString(data.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Whether the row meets the condition: "and", "or" and "not" combine the nested
        /// conditions; otherwise every comparison given holds for the target column's value
        /// (as numbers when both are numbers, else as texts; match is a regular expression).
        /// </summary>
        private static bool Match(ConditionDefinition cd, List<CellData> row)
        {
            if (cd == null)
            {
                return true;
            }
            ConditionDefinition[] subs = cd.Conditions ?? new ConditionDefinition[0];
            if (cd.IsTypeAnd)
            {
                return subs.All(c => Match(c, row));
            }
            if (cd.IsTypeOr)
            {
                return subs.Any(c => Match(c, row));
            }
            if (cd.IsTypeNot)
            {
                return !subs.All(c => Match(c, row));
            }
            CellData cell = Find(row, cd.TargetColumn);
            string text = Text(cell);
            return Test(cell, cd.Equal, r => r == 0) && Test(cell, cd.NotEqual, r => r != 0) &&
                   Test(cell, cd.GreaterThan, r => r > 0) && Test(cell, cd.LessThan, r => r < 0) &&
                   Test(cell, cd.GreaterEqual, r => r >= 0) && Test(cell, cd.LessEqual, r => r <= 0) &&
                   (cd.Match == null || Regex.IsMatch(text, cd.Match));
        }

        private static bool Test(CellData cell, string operand, Func<int, bool> holds)
        {
            if (operand == null)
            {
                return true;
            }
            double number;
            if (cell != null && cell.Type == ContentType.Numeric && double.TryParse(operand, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return holds(cell.NumericValue.CompareTo(number));
            }
            return holds(string.Compare(Text(cell), operand, StringComparison.Ordinal));
        }

        /// <summary>
        /// The ranges of a definition: a range with a width stands for the ranges of that width
        /// from its start to its end; with no end, it is one range of that width.
        /// </summary>
        private static List<RangeDefinition> Ranges(RangeDefinition range, RangeDefinition[] ranges)
        {
            List<RangeDefinition> list = new List<RangeDefinition>();
            foreach (RangeDefinition rd in (range == null ? new RangeDefinition[0] : new[] { range }).Concat(ranges ?? new RangeDefinition[0]))
            {
                if (rd.Width > 0 && rd.To > rd.From)
                {
                    for (double from = rd.From; from < rd.To; from += rd.Width)
                    {
                        list.Add(new RangeDefinition { From = from, To = Math.Min(from + rd.Width, rd.To), LabelFormat = rd.LabelFormat });
                    }
                }
                else
                {
                    list.Add(rd);
                }
            }
            return list;
        }

        private static bool InRange(RangeDefinition rd, CellData cell)
        {
            // The label is made first: an open range gets its end then.
            string label = rd.Label;
            return cell != null && cell.Type == ContentType.Numeric && rd.From <= cell.NumericValue && cell.NumericValue < rd.To;
        }

        /// <summary>
        /// One row per range (Index, Range), counting for each numeric column the values in the
        /// range, and in Count all of them.
        /// </summary>
        private static List<List<CellData>> Distribute(DistributionDefinition dd, List<List<CellData>> rows)
        {
            List<List<CellData>> result = new List<List<CellData>>();
            List<string> keys = rows.SelectMany(r => r).Where(c => c.Type == ContentType.Numeric).Select(c => c.ColumnKey).Distinct().ToList();
            int index = 0;
            foreach (RangeDefinition rd in Ranges(dd.Range, dd.Ranges))
            {
                List<CellData> row = new List<CellData>();
                row.Add(CellData.New(ColumnDefinition.Index, ++index));
                row.Add(CellData.New(ColumnDefinition.Range, rd.Label));
                int total = 0;
                foreach (string key in keys)
                {
                    int count = rows.Count(r => InRange(rd, Find(r, key)));
                    total += count;
                    row.Add(CellData.New(key, count));
                }
                row.Add(CellData.New(ColumnDefinition.Count, total));
                result.Add(row);
            }
            return result;
        }

        /// <summary>
        /// One row per range (Index, Range): the rows whose target column is in the range (Count)
        /// and their share of all rows (Ratio, 0 to 1).
        /// </summary>
        private static List<List<CellData>> Ratio(RatioDefinition rd, List<List<CellData>> rows)
        {
            List<List<CellData>> result = new List<List<CellData>>();
            int index = 0;
            foreach (RangeDefinition range in Ranges(rd.Range, rd.Ranges))
            {
                int count = rows.Count(r => InRange(range, Find(r, rd.TargetColumn)));
                result.Add(new List<CellData>
                {
                    CellData.New(ColumnDefinition.Index, ++index),
                    CellData.New(ColumnDefinition.Range, range.Label),
                    CellData.New(ColumnDefinition.Count, count),
                    CellData.New(ColumnDefinition.Ratio, rows.Count > 0 ? (double)count / rows.Count : 0.0),
                });
            }
            return result;
        }

        /// <summary>
        /// One row: the sum or average of the target column, or the count of rows.
        /// </summary>
        private static List<List<CellData>> Calculate(CalculationDefinition cd, List<List<CellData>> rows)
        {
            List<double> values = rows.Select(r => Find(r, cd.TargetColumn)).Where(c => c != null && c.Type == ContentType.Numeric).Select(c => c.NumericValue).ToList();
            List<CellData> row = new List<CellData>();
            if (cd.IsTypeSum)
            {
                row.Add(CellData.New(cd.TargetColumn, values.Sum()));
            }
            else if (cd.IsTypeAverage)
            {
                row.Add(CellData.New(cd.TargetColumn, values.Count > 0 ? values.Average() : 0.0));
            }
            else if (cd.IsTypeCount)
            {
                row.Add(CellData.New(ColumnDefinition.Count, rows.Count));
            }
            return new List<List<CellData>> { row };
        }

        public void Dispose()
        {
            if (workbook == null)
            {
                return;
            }
            workbook.Save();
            workbook.Dispose();
            workbook = null;
            file.Dispose();
        }
    }
}
