using System;
using System.Collections.Generic;

namespace WebConsole.Serialize
{
    /// <summary>
    /// A table of objects, one row each: a subclass turns an object's column into a cell
    /// (ConvertToCell); the rows are what the page's script renders.
    /// </summary>
    public abstract class SSCTableModel : SSCDataType
    {
        private readonly int columnCount;
        private SSCTableRow[] rowsField = new SSCTableRow[0];
        private object[] objects = new object[0];
        private SSCTableRowSorter sorter;
        private readonly List<int> hideColumn = new List<int>();

        protected SSCTableModel(int columnCount)
        {
            this.columnCount = columnCount;
        }

        /// <summary>hideColumn: the columns whose cells the rows leave empty (null).</summary>
        protected SSCTableModel(int columnCount, List<int> hideColumn)
            : this(columnCount)
        {
            this.hideColumn.AddRange(hideColumn ?? new List<int>());
        }

        [SerializeAttribute(true)]
        public SSCTableRow[] rows
        {
            get { return this.rowsField; }
            set { this.rowsField = value; }
        }

        public int ColumnCount
        {
            get { return columnCount; }
        }

        public abstract SSCTableCell ConvertToCell(object obj, int column);

        /// <summary>Rows for the objects, each with its index as row id.</summary>
        public void SetObjects(object[] objs)
        {
            SetObjects(objs, null);
        }

        /// <summary>Rows for the objects, with the row ids given (null: each row's index).</summary>
        public void SetObjects(object[] objs, string[] rowIds)
        {
            this.objects = objs ?? new object[0];
            List<SSCTableRow> list = new List<SSCTableRow>();
            for (int i = 0; i < this.objects.Length; i++)
            {
                list.Add(ConvertToRow(this.objects[i], rowIds != null ? rowIds[i] : i.ToString()));
            }
            this.rowsField = list.ToArray();
        }

        /// <summary>Rows for the objects with the row ids given; a row whose flag is set has its checkbox disabled.</summary>
        public void SetObjects(object[] objs, string[] rowIds, bool[] disabled)
        {
            SetObjects(objs, rowIds, disabled, null);
        }

        /// <summary>Rows for the objects with the row ids given, each disabled and selected as its flag says (no flags: neither).</summary>
        public void SetObjects(object[] objs, string[] rowIds, bool[] disabled, bool[] selected)
        {
            SetObjects(objs, rowIds);
            for (int i = 0; i < this.rowsField.Length; i++)
            {
                this.rowsField[i].isDisable = disabled != null && disabled[i];
                this.rowsField[i].selected = selected != null && selected[i];
            }
        }

        /// <summary>Adds a row for the object after the others, with its row id and child rows; hidden: the row shows no checkbox.</summary>
        public void AddRow(object obj, string rowId, bool hidden, SSCTableRow[] childRows)
        {
            List<object> objs = new List<object>(this.objects ?? new object[0]);
            objs.Add(obj);
            this.objects = objs.ToArray();
            SSCTableRow row = ConvertToRow(obj, rowId);
            row.showCheckbox = !hidden;
            row.childNodes = childRows;
            List<SSCTableRow> rows = new List<SSCTableRow>(this.rowsField);
            rows.Add(row);
            this.rowsField = rows.ToArray();
        }

        public object[] GetObjects()
        {
            return this.objects;
        }

        protected SSCTableRow ConvertToRow(object obj, string rowId)
        {
            SSCTableRow row = new SSCTableRow(columnCount);
            SSCTableCell[] cells = new SSCTableCell[columnCount];
            for (int column = 0; column < columnCount; column++)
            {
                cells[column] = hideColumn.Contains(column) ? null : ConvertToCell(obj, column);
            }
            row.cells = cells;
            row.rowId = rowId;
            return row;
        }

        /// <summary>The sorter Sort uses; without one, a default SSCTableRowSorter.</summary>
        public void SetSorter(SSCTableRowSorter sorter)
        {
            this.sorter = sorter;
        }

        /// <summary>Orders the rows by a column's sort values.</summary>
        public void Sort(int column, bool ascending)
        {
            SSCTableRowSorter rowSorter = this.sorter ?? new SSCTableRowSorter();
            this.rowsField = rowSorter.Sort(this.rowsField, column, ascending);
        }
    }

    /// <summary>A table as the page's script shows it: its model and how many rows a page holds.</summary>
    public class SSCTableView : SSCDataType
    {
        private SSCTableModel tableModelField;
        private int maxRowsField;

        [SerializeAttribute(true)]
        public SSCTableModel tableModel
        {
            get { return this.tableModelField; }
            set { this.tableModelField = value; }
        }

        [SerializeAttribute(true)]
        public int maxRows
        {
            get { return this.maxRowsField; }
            set { this.maxRowsField = value; }
        }
    }

    /// <summary>A property table of one object (name/value rows).</summary>
    public class SSCObjectTableView : SSCDataType
    {
        private SSCObjectTableModel tableModelField;

        [SerializeAttribute(true)]
        public SSCObjectTableModel tableModel
        {
            get { return this.tableModelField; }
            set { this.tableModelField = value; }
        }
    }

    /// <summary>
    /// Orders table rows by one column: by the cells' sort value (their text when none is set),
    /// numbers and dates as such, strings ignoring case; a column can be given its own comparer.
    /// </summary>
    public class SSCTableRowSorter
    {
        private readonly Dictionary<int, System.Collections.IComparer> comparators = new Dictionary<int, System.Collections.IComparer>();
        private SSCTableModel model;

        public void SetModel(SSCTableModel model)
        {
            this.model = model;
        }

        public void SetComparator(System.Collections.IComparer comparator, int column)
        {
            comparators[column] = comparator;
        }

        public SSCTableRow[] Sort(SSCTableRow[] rows, int column, bool ascending)
        {
            if (rows == null)
            {
                return null;
            }
            System.Collections.IComparer comparator;
            comparators.TryGetValue(column, out comparator);
            List<KeyValuePair<int, SSCTableRow>> indexed = new List<KeyValuePair<int, SSCTableRow>>();
            for (int i = 0; i < rows.Length; i++)
            {
                indexed.Add(new KeyValuePair<int, SSCTableRow>(i, rows[i]));
            }
            // Stable: rows with equal values keep their order.
            indexed.Sort(delegate(KeyValuePair<int, SSCTableRow> a, KeyValuePair<int, SSCTableRow> b)
            {
                object x = SortValue(a.Value, column);
                object y = SortValue(b.Value, column);
                int result = comparator != null ? comparator.Compare(x, y) : CompareValues(x, y);
                if (!ascending)
                {
                    result = -result;
                }
                return result != 0 ? result : a.Key.CompareTo(b.Key);
            });
            SSCTableRow[] sorted = new SSCTableRow[rows.Length];
            for (int i = 0; i < sorted.Length; i++)
            {
                sorted[i] = indexed[i].Value;
            }
            return sorted;
        }

        private static object SortValue(SSCTableRow row, int column)
        {
            if (row == null || row.cells == null || column >= row.cells.Length || row.cells[column] == null)
            {
                return null;
            }
            SSCTableCell cell = row.cells[column];
            return cell.GetSortValue() ?? cell.text;
        }

        private static int CompareValues(object x, object y)
        {
            if (x == null || y == null)
            {
                return (x == null ? 0 : 1) - (y == null ? 0 : 1);
            }
            if (x is string || y is string)
            {
                return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCultureIgnoreCase);
            }
            if (x.GetType() == y.GetType() && x is IComparable)
            {
                return ((IComparable)x).CompareTo(y);
            }
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
