using System;

namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// One cell of a table row: its column key and its value, a number, a text or a date and time.
    /// </summary>
    internal class CellData
    {
        /// <summary>
        /// The key of the column the value belongs to.
        /// </summary>
        public string ColumnKey { get; private set; }

        /// <summary>
        /// What the value is.
        /// </summary>
        public ContentType Type { get; private set; }

        /// <summary>
        /// The value when it is a number.
        /// </summary>
        public double NumericValue { get; private set; }

        /// <summary>
        /// The value when it is a text.
        /// </summary>
        public string StringValue { get; private set; }

        /// <summary>
        /// The value when it is a date and time.
        /// </summary>
        public DateTime DateTimeValue { get; private set; }

        /// <summary>
        /// The value as an object (null when empty).
        /// </summary>
        public object Value
        {
            get
            {
                switch (Type)
                {
                    case ContentType.Numeric:
                        return NumericValue;
                    case ContentType.String:
                        return StringValue;
                    case ContentType.DateTime:
                        return DateTimeValue;
                    default:
                        return null;
                }
            }
        }

        private CellData()
        {
        }

        /// <summary>
        /// A cell of the column with the value: numbers as numbers, dates as dates, null as an
        /// empty cell, anything else (enums, GUIDs) as its text.
        /// </summary>
        public static CellData New(string columnKey, object value)
        {
            CellData data = new CellData { ColumnKey = columnKey, Type = ContentType.Empty };
            if (value == null)
            {
                return data;
            }
            if (value is DateTime)
            {
                data.Type = ContentType.DateTime;
                data.DateTimeValue = (DateTime)value;
            }
            else if (value is string)
            {
                data.Type = ContentType.String;
                data.StringValue = (string)value;
            }
            else if (value is double || value is float || value is decimal || value is long || value is int ||
                     value is short || value is byte || value is uint || value is ulong || value is ushort || value is sbyte)
            {
                data.Type = ContentType.Numeric;
                data.NumericValue = Convert.ToDouble(value);
            }
            else
            {
                data.Type = ContentType.String;
                data.StringValue = value.ToString();
            }
            return data;
        }

        /// <summary>
        /// A cell of the column with another cell's value.
        /// </summary>
        public static CellData New(string columnKey, CellData value)
        {
            return new CellData
            {
                ColumnKey = columnKey,
                Type = value.Type,
                NumericValue = value.NumericValue,
                StringValue = value.StringValue,
                DateTimeValue = value.DateTimeValue
            };
        }
    }
}
