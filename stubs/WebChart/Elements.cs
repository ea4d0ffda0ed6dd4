// Stand-in for the ASP.NET chart control (System.Web.DataVisualization), which Mono does not ship:
// the chart's parts that the web console's chart pages set (areas, axes, strip lines, series and
// their points, legends and their columns), written from those callers. Chart.cs draws them.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Web.UI.DataVisualization.Charting
{
    public enum SeriesChartType { Line }

    public enum ChartValueType { Auto, Double, Time, DateTime }

    public enum MarkerStyle { None, Circle }

    public enum IntervalAutoMode { FixedCount, VariableCount }

    public enum Docking { Top, Right, Bottom, Left }

    public enum LegendStyle { Column, Row, Table }

    public enum LegendTableStyle { Auto, Wide, Tall }

    public enum LegendSeparatorStyle { None, Line }

    public enum LegendCellColumnType { Text, SeriesSymbol }

    /// <summary>A collection whose items are found by name too.</summary>
    public class NamedCollection<T> : Collection<T> where T : class
    {
        private readonly Func<T, string> name;

        internal NamedCollection(Func<T, string> name)
        {
            this.name = name;
        }

        public T this[string key]
        {
            get { return this.First(item => name(item) == key); }
        }
    }

    /// <summary>A position in percent of the element that holds it; all 0 is automatic.</summary>
    public class ElementPosition
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        internal bool Auto
        {
            get { return Width <= 0 || Height <= 0; }
        }

        internal RectangleF Of(RectangleF outer)
        {
            return new RectangleF(outer.X + outer.Width * X / 100, outer.Y + outer.Height * Y / 100, outer.Width * Width / 100, outer.Height * Height / 100);
        }
    }

    public class ChartArea
    {
        public ChartArea()
        {
            Position = new ElementPosition();
            InnerPlotPosition = new ElementPosition();
            AxisX = new Axis();
            AxisY = new Axis();
        }

        public ChartArea(string name) : this()
        {
            Name = name;
        }

        public string Name { get; set; }
        public ElementPosition Position { get; private set; }
        public ElementPosition InnerPlotPosition { get; private set; }
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
    }

    public class LabelStyle
    {
        public string Format { get; set; }
        public Font Font { get; set; }
    }

    public class Grid
    {
        public Grid()
        {
            LineColor = Color.Black;
        }

        public Color LineColor { get; set; }
    }

    public class StripLine
    {
        public double IntervalOffset { get; set; }
        public double StripWidth { get; set; }
        public Color BackColor { get; set; }
    }

    /// <summary>An axis; a minimum or maximum not set (NaN) follows the points.</summary>
    public class Axis
    {
        public Axis()
        {
            Minimum = double.NaN;
            Maximum = double.NaN;
            LabelStyle = new LabelStyle();
            MajorGrid = new Grid();
            StripLines = new Collection<StripLine>();
        }

        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public LabelStyle LabelStyle { get; private set; }
        public Grid MajorGrid { get; private set; }
        public IntervalAutoMode IntervalAutoMode { get; set; }
        public Collection<StripLine> StripLines { get; private set; }
    }

    public class DataPointCustomProperties
    {
        public Color Color { get; set; }
    }

    public class DataPoint
    {
        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues = new[] { yValue };
        }

        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public bool IsEmpty { get; set; }
        public string ToolTip { get; set; }
    }

    public class Series
    {
        private readonly Dictionary<string, string> customProperties = new Dictionary<string, string>();

        public Series(string name)
        {
            Name = name;
            Points = new Collection<DataPoint>();
            EmptyPointStyle = new DataPointCustomProperties();
            IsVisibleInLegend = true;
            BorderWidth = 1;
        }

        public string Name { get; set; }
        public Collection<DataPoint> Points { get; private set; }
        public string LegendText { get; set; }
        /// <summary>
        /// A new series here is a Line series, the only type this stub defines. The chart library
        /// starts a new series as Column.
        /// </summary>
        public SeriesChartType ChartType { get; set; }
        public ChartValueType XValueType { get; set; }
        public int BorderWidth { get; set; }
        /// <summary>
        /// MarkerSize starts at 0 in this stub. The chart library starts it at 5.
        /// </summary>
        public int MarkerSize { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public string PostBackValue { get; set; }
        public Color Color { get; set; }
        public bool IsVisibleInLegend { get; set; }
        public DataPointCustomProperties EmptyPointStyle { get; private set; }

        public void SetCustomProperty(string name, string propertyValue)
        {
            customProperties[name] = propertyValue;
        }

        /// <summary>A text with the chart's keywords of this series replaced (#SERIESNAME, #LEGENDTEXT, #CUSTOMPROPERTY(name)).</summary>
        internal string Resolve(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text ?? string.Empty;
            }
            foreach (KeyValuePair<string, string> property in customProperties)
            {
                text = text.Replace("#CUSTOMPROPERTY(" + property.Key + ")", property.Value);
            }
            return text.Replace("#LEGENDTEXT", LegendText ?? Name).Replace("#SERIESNAME", Name);
        }
    }

    public class LegendCellColumn
    {
        public string Name { get; set; }
        public LegendCellColumnType ColumnType { get; set; }
        public string HeaderText { get; set; }
        public Color HeaderBackColor { get; set; }
        public ContentAlignment Alignment { get; set; }
        /// <summary>
        /// Both widths start at 0 in this stub. The chart library starts them at -1.
        /// </summary>
        public int MinimumWidth { get; set; }
        public int MaximumWidth { get; set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
    }

    public class Legend
    {
        public Legend()
        {
            Position = new ElementPosition();
            CellColumns = new Collection<LegendCellColumn>();
        }

        public string Name { get; set; }
        public ElementPosition Position { get; private set; }
        /// <summary>
        /// LegendStyle, Docking and IsTextAutoFit start here at Column, Top and false. The chart
        /// library starts them at Table, Right and true.
        /// </summary>
        public LegendStyle LegendStyle { get; set; }
        public LegendTableStyle TableStyle { get; set; }
        public bool IsTextAutoFit { get; set; }
        public LegendSeparatorStyle HeaderSeparator { get; set; }
        public Color HeaderSeparatorColor { get; set; }
        public LegendSeparatorStyle ItemColumnSeparator { get; set; }
        public Color ItemColumnSeparatorColor { get; set; }
        public StringAlignment Alignment { get; set; }
        public Docking Docking { get; set; }
        public Font Font { get; set; }
        public Collection<LegendCellColumn> CellColumns { get; private set; }
    }

    public class LegendCollection : NamedCollection<Legend>
    {
        internal LegendCollection() : base(legend => legend.Name)
        {
        }

        public Legend Add(string name)
        {
            Legend legend = new Legend { Name = name };
            Add(legend);
            return legend;
        }
    }
}
