// Stand-in for the ASP.NET chart control (System.Web.DataVisualization), which Mono does not ship
// and no registry serves: a web control that, when the page renders, raises Customize and draws
// its series as lines over their axes (with the strip lines, grid and a legend table of the
// columns set) into a PNG through System.Drawing, written into the page as an inline image with
// an image map of the points' tooltips.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web.UI.WebControls;

namespace System.Web.UI.DataVisualization.Charting
{
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class Chart : WebControl
    {
        private static readonly Color[] Palette =
        {
            Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10), Color.FromArgb(5, 100, 146),
            Color.FromArgb(191, 191, 191), Color.FromArgb(26, 59, 105), Color.FromArgb(255, 227, 130), Color.FromArgb(18, 156, 221),
        };

        private const int LegendRowHeight = 18;

        public Chart()
        {
            ChartAreas = new NamedCollection<ChartArea>(area => area.Name);
            Series = new NamedCollection<Series>(series => series.Name);
            Legends = new LegendCollection();
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public NamedCollection<ChartArea> ChartAreas { get; private set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public NamedCollection<Series> Series { get; private set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public LegendCollection Legends { get; private set; }

        public event EventHandler Customize;

        protected override void Render(HtmlTextWriter writer)
        {
            EventHandler customize = Customize;
            if (customize != null)
            {
                customize(this, EventArgs.Empty);
            }
            int width = Width.IsEmpty ? 300 : (int)Width.Value;
            int height = Height.IsEmpty ? 300 : (int)Height.Value;
            List<string> areas = new List<string>();
            string png;
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                Draw(graphics, new RectangleF(0, 0, width, height), areas);
                using (MemoryStream stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Png);
                    png = Convert.ToBase64String(stream.ToArray());
                }
            }
            // The PNG is inlined as a base64 data URI. The real control by default stores the
            // image and serves it through its HTTP handler, then links to it.
            writer.Write(string.Format(CultureInfo.InvariantCulture, "<img id=\"{0}\" src=\"data:image/png;base64,{1}\" width=\"{2}\" height=\"{3}\" usemap=\"#{0}ImageMap\" alt=\"\" />",
                ClientID, png, width, height));
            writer.Write(string.Format("<map name=\"{0}ImageMap\" id=\"{0}ImageMap\">{1}</map>", ClientID, string.Concat(areas)));
        }

        private Color ColorOf(int index)
        {
            Color color = Series[index].Color;
            return color.IsEmpty ? Palette[index % Palette.Length] : color;
        }

        private void Draw(Graphics graphics, RectangleF bounds, List<string> areas)
        {
            // Only the first legend and, below, the first chart area are drawn. The real control
            // draws every area and legend in its collections.
            Legend legend = Legends.FirstOrDefault();
            List<Series> listed = Series.Where(s => s.IsVisibleInLegend).ToList();
            float legendHeight = legend == null ? 0 : LegendRowHeight * (listed.Count + 1) + 4;
            // An auto-positioned legend is placed across the bottom here. The real Legend docks to
            // the right by default.
            RectangleF legendBounds = legend == null ? RectangleF.Empty
                : legend.Position.Auto ? new RectangleF(bounds.X, bounds.Bottom - legendHeight, bounds.Width, legendHeight) : legend.Position.Of(bounds);
            if (ChartAreas.Count > 0)
            {
                ChartArea area = ChartAreas[0];
                RectangleF areaBounds = area.Position.Auto ? new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height - legendHeight) : area.Position.Of(bounds);
                RectangleF plot = area.InnerPlotPosition.Auto
                    ? new RectangleF(areaBounds.X + 60, areaBounds.Y + 10, Math.Max(areaBounds.Width - 75, 1), Math.Max(areaBounds.Height - 40, 1))
                    : area.InnerPlotPosition.Of(areaBounds);
                DrawArea(graphics, area, plot, areas);
            }
            if (legend != null)
            {
                DrawLegend(graphics, legend, legendBounds, listed);
            }
        }

        /// <summary>The axis' range: as set, else that of the values (a range of none widened by one).</summary>
        private static void Range(Axis axis, IEnumerable<double> values, out double minimum, out double maximum)
        {
            List<double> list = values.ToList();
            // With no minimum set, the range here starts at the smallest value. The real Y axis
            // starts from zero by default (IsStartedFromZero) and rounds its ends to whole
            // intervals.
            minimum = !double.IsNaN(axis.Minimum) ? axis.Minimum : list.Count > 0 ? list.Min() : 0;
            maximum = !double.IsNaN(axis.Maximum) ? axis.Maximum : list.Count > 0 ? list.Max() : 1;
            if (maximum <= minimum)
            {
                maximum = minimum + 1;
            }
        }

        private static string Label(double value, string format, bool time)
        {
            return time ? DateTime.FromOADate(value).ToString(string.IsNullOrEmpty(format) ? "HH:mm" : format, CultureInfo.CurrentCulture)
                : value.ToString(string.IsNullOrEmpty(format) ? "G4" : format, CultureInfo.CurrentCulture);
        }

        private void DrawArea(Graphics graphics, ChartArea area, RectangleF plot, List<string> areas)
        {
            List<DataPoint> points = Series.SelectMany(s => s.Points).Where(p => !p.IsEmpty).ToList();
            double xMin, xMax, yMin, yMax;
            Range(area.AxisX, points.Select(p => p.XValue), out xMin, out xMax);
            Range(area.AxisY, points.Select(p => p.YValues[0]), out yMin, out yMax);
            Func<double, float> x = v => plot.Left + (float)((v - xMin) / (xMax - xMin) * plot.Width);
            Func<double, float> y = v => plot.Bottom - (float)((v - yMin) / (yMax - yMin) * plot.Height);
            bool time = Series.Any(s => s.XValueType == ChartValueType.Time || s.XValueType == ChartValueType.DateTime);

            graphics.SetClip(plot);
            // Each strip line gives a single band, from IntervalOffset up by StripWidth. The real
            // control repeats the band every Interval when one is set.
            foreach (StripLine strip in area.AxisY.StripLines.Where(s => s.StripWidth > 0))
            {
                float top = y(strip.IntervalOffset + strip.StripWidth);
                using (Brush brush = new SolidBrush(strip.BackColor))
                {
                    graphics.FillRectangle(brush, plot.Left, top, plot.Width, y(strip.IntervalOffset) - top);
                }
            }
            graphics.ResetClip();

            using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
            using (Pen grid = new Pen(area.AxisY.MajorGrid.LineColor))
            using (Pen gridX = new Pen(area.AxisX.MajorGrid.LineColor))
            {
                // There are always five equal steps between the range's ends here. The real
                // control picks the interval of grid lines and labels from the data.
                for (int step = 0; step <= 5; step++)
                {
                    double yValue = yMin + (yMax - yMin) * step / 5;
                    graphics.DrawLine(grid, plot.Left, y(yValue), plot.Right, y(yValue));
                    string text = Label(yValue, area.AxisY.LabelStyle.Format, false);
                    SizeF size = graphics.MeasureString(text, font);
                    graphics.DrawString(text, font, Brushes.Black, plot.Left - size.Width - 2, y(yValue) - size.Height / 2);
                    double xValue = xMin + (xMax - xMin) * step / 5;
                    graphics.DrawLine(gridX, x(xValue), plot.Top, x(xValue), plot.Bottom);
                    text = Label(xValue, area.AxisX.LabelStyle.Format, time);
                    size = graphics.MeasureString(text, font);
                    graphics.DrawString(text, font, Brushes.Black, x(xValue) - size.Width / 2, plot.Bottom + 3);
                }
            }
            graphics.DrawRectangle(Pens.Black, plot.X, plot.Y, plot.Width, plot.Height);

            graphics.SetClip(plot);
            // Every series is drawn as a line, with optional circle markers, whatever its chart
            // type. The real control draws each series by its ChartType, which is Column by
            // default.
            for (int index = 0; index < Series.Count; index++)
            {
                Series series = Series[index];
                Color color = ColorOf(index);
                if (color.A == 0)
                {
                    continue;
                }
                using (Pen pen = new Pen(color, Math.Max(series.BorderWidth, 1)))
                using (Brush brush = new SolidBrush(color))
                {
                    PointF? previous = null;
                    foreach (DataPoint point in series.Points)
                    {
                        if (point.IsEmpty)
                        {
                            previous = null;
                            continue;
                        }
                        PointF at = new PointF(x(point.XValue), y(point.YValues[0]));
                        if (previous != null)
                        {
                            graphics.DrawLine(pen, previous.Value, at);
                        }
                        if (series.MarkerStyle == MarkerStyle.Circle)
                        {
                            float r = Math.Max(series.MarkerSize, 1);
                            graphics.FillEllipse(brush, at.X - r, at.Y - r, 2 * r, 2 * r);
                        }
                        if (!string.IsNullOrEmpty(point.ToolTip))
                        {
                            areas.Add(string.Format(CultureInfo.InvariantCulture, "<area shape=\"circle\" coords=\"{0:0},{1:0},4\" title=\"{2}\" alt=\"\" />",
                                at.X, at.Y, HttpUtility.HtmlAttributeEncode(ToolTipOf(series, point))));
                        }
                        previous = at;
                    }
                }
            }
            graphics.ResetClip();
        }

        /// <summary>A point's tooltip, its X value in place of #VALX{format} and #VALX.</summary>
        private static string ToolTipOf(Series series, DataPoint point)
        {
            string text = series.Resolve(point.ToolTip);
            int start;
            while ((start = text.IndexOf("#VALX", StringComparison.Ordinal)) >= 0)
            {
                int end = start + 5;
                string format = null;
                if (end < text.Length && text[end] == '{' && text.IndexOf('}', end) > 0)
                {
                    format = text.Substring(end + 1, text.IndexOf('}', end) - end - 1);
                    end = text.IndexOf('}', end) + 1;
                }
                bool time = series.XValueType == ChartValueType.Time || series.XValueType == ChartValueType.DateTime;
                text = text.Substring(0, start) + Label(point.XValue, format, time) + text.Substring(end);
            }
            return text;
        }

        private void DrawLegend(Graphics graphics, Legend legend, RectangleF bounds, List<Series> listed)
        {
            Collection<LegendCellColumn> columns = legend.CellColumns;
            if (columns.Count == 0)
            {
                columns = new Collection<LegendCellColumn>
                {
                    new LegendCellColumn { ColumnType = LegendCellColumnType.SeriesSymbol },
                    new LegendCellColumn { Text = "#LEGENDTEXT" },
                };
            }
            float cell = bounds.Width / columns.Count;
            using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
            using (StringFormat format = new StringFormat { Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
            {
                for (int column = 0; column < columns.Count; column++)
                {
                    RectangleF header = new RectangleF(bounds.X + column * cell, bounds.Y, cell, LegendRowHeight);
                    if (!columns[column].HeaderBackColor.IsEmpty)
                    {
                        using (Brush back = new SolidBrush(columns[column].HeaderBackColor))
                        {
                            graphics.FillRectangle(back, header);
                        }
                    }
                    graphics.DrawString(columns[column].HeaderText ?? string.Empty, font, Brushes.Black, header, format);
                    for (int row = 0; row < listed.Count; row++)
                    {
                        RectangleF box = new RectangleF(header.X, bounds.Y + (row + 1) * LegendRowHeight, cell, LegendRowHeight);
                        if (columns[column].ColumnType == LegendCellColumnType.SeriesSymbol)
                        {
                            using (Brush symbol = new SolidBrush(ColorOf(Series.IndexOf(listed[row]))))
                            {
                                graphics.FillRectangle(symbol, box.X + 2, box.Y + 4, Math.Min(24, cell - 4), LegendRowHeight - 8);
                            }
                        }
                        else
                        {
                            graphics.DrawString(listed[row].Resolve(columns[column].Text), font, Brushes.Black, box, format);
                        }
                    }
                }
                graphics.DrawLine(Pens.Gray, bounds.X, bounds.Y + LegendRowHeight, bounds.Right, bounds.Y + LegendRowHeight);
            }
        }
    }
}
