// Stand-in for the Windows Forms chart control (System.Windows.Forms.DataVisualization), which
// .NET does not ship and no package registry serves. Only the members the program uses: a
// chart draws each series' points as columns in its chart area, with the points' axis labels and
// the axis titles, and shows a point's tooltip under the mouse.
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Only Column exists here. The library's enum offers many more chart types, such as Line, Pie
    /// and Area.
    /// </summary>
    public enum SeriesChartType { Column }

    public class Chart : Control
    {
        private readonly ToolTip _toolTip = new ToolTip();
        private readonly List<KeyValuePair<Rectangle, DataPoint>> _columns = new List<KeyValuePair<Rectangle, DataPoint>>();

        public Chart()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
            ChartAreas = new ChartAreaCollection(this);
            Series = new SeriesCollection(this);
        }

        public ChartAreaCollection ChartAreas { get; }

        public SeriesCollection Series { get; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            _columns.Clear();
            // Only the first chart area is drawn, and series that name any other area are left
            // out. The library draws every chart area.
            var area = ChartAreas.FirstOrDefault();
            if (area == null)
                return;
            var g = e.Graphics;
            var font = Font;
            int textHeight = font.Height;
            var plot = new Rectangle(ClientRectangle.Left + 2 * textHeight + 30, ClientRectangle.Top + textHeight,
                0, 0);
            plot.Width = ClientRectangle.Right - textHeight - plot.Left;
            plot.Height = ClientRectangle.Bottom - 3 * textHeight - plot.Top;
            if (plot.Width <= 0 || plot.Height <= 0)
                return;

            var points = Series.Where(series => series.ChartArea == null || series.ChartArea == area.Name).SelectMany(series => series.Points).ToList();
            double max = points.Count > 0 ? Math.Max(points.Max(point => point.Y), 0) : 0;
            if (max == 0)
                max = 1;

            // Axes with the value range on the left
            g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
            g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            var right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
            g.DrawString(max.ToString("G4"), font, Brushes.Black, plot.Left - 2, plot.Top, right);
            g.DrawString("0", font, Brushes.Black, plot.Left - 2, plot.Bottom, right);

            // One column per point, each labelled where there is room
            var centre = new StringFormat { Alignment = StringAlignment.Center };
            float slot = (float)plot.Width / Math.Max(points.Count, 1);
            float lastLabelEnd = float.MinValue;
            for (int i = 0; i < points.Count; i++)
            {
                var point = points[i];
                // A negative Y gives an empty column above the zero line. The library instead
                // extends the value axis below zero and draws the column downward.
                int height = (int)(plot.Height * Math.Max(point.Y, 0) / max);
                var column = new Rectangle((int)(plot.Left + i * slot + slot * 0.1f), plot.Bottom - height, Math.Max((int)(slot * 0.8f), 1), height);
                g.FillRectangle(Brushes.SteelBlue, column);
                _columns.Add(new KeyValuePair<Rectangle, DataPoint>(new Rectangle(column.Left, plot.Top, column.Width, plot.Height), point));
                string label = point.AxisLabel ?? point.X.ToString("G4");
                float labelWidth = g.MeasureString(label, font).Width;
                float labelCentre = plot.Left + (i + 0.5f) * slot;
                if (labelCentre - labelWidth / 2 > lastLabelEnd)
                {
                    g.DrawString(label, font, Brushes.Black, labelCentre, plot.Bottom + 2, centre);
                    lastLabelEnd = labelCentre + labelWidth / 2 + 4;
                }
            }

            // Axis titles
            g.DrawString(area.AxisX.Title ?? "", font, Brushes.Black, plot.Left + plot.Width / 2f, plot.Bottom + textHeight + 6, centre);
            var vertical = new StringFormat(StringFormatFlags.DirectionVertical) { Alignment = StringAlignment.Center };
            g.TranslateTransform(ClientRectangle.Left + textHeight, plot.Top + plot.Height / 2f);
            g.RotateTransform(180);
            g.DrawString(area.AxisY.Title ?? "", font, Brushes.Black, 0, 0, vertical);
            g.ResetTransform();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var hit = _columns.FirstOrDefault(column => column.Key.Contains(e.Location)).Value;
            string text = hit != null ? hit.ToolTip : null;
            if (_toolTip.GetToolTip(this) != (text ?? ""))
                _toolTip.SetToolTip(this, text);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }
    }

    public class ChartAreaCollection : Collection<ChartArea>
    {
        private readonly Chart _chart;

        internal ChartAreaCollection(Chart chart)
        {
            _chart = chart;
        }

        protected override void InsertItem(int index, ChartArea item)
        {
            base.InsertItem(index, item);
            item.AxisX.Chart = item.AxisY.Chart = _chart;
            _chart.Invalidate();
        }
    }

    public class SeriesCollection : Collection<Series>
    {
        private readonly Chart _chart;

        internal SeriesCollection(Chart chart)
        {
            _chart = chart;
        }

        public Series this[string name]
        {
            get { return this.First(series => series.Name == name); }
        }

        protected override void InsertItem(int index, Series item)
        {
            base.InsertItem(index, item);
            item.Points.CollectionChanged += (sender, e) => _chart.Invalidate();
            _chart.Invalidate();
        }
    }

    public class ChartArea
    {
        public string Name { get; set; }

        public Axis AxisX { get; } = new Axis();

        public Axis AxisY { get; } = new Axis();
    }

    public class Axis
    {
        private string _title;

        internal Chart Chart { get; set; }

        public string Title
        {
            get { return _title; }
            set { _title = value; if (Chart != null) Chart.Invalidate(); }
        }
    }

    public class Series
    {
        public string Name { get; set; }

        /// <summary>Name of the chart area that the series is drawn in.</summary>
        public string ChartArea { get; set; }

        /// <summary>
        /// This is stored but never read, so every series is drawn as columns. The library draws
        /// each series according to its ChartType.
        /// </summary>
        public SeriesChartType ChartType { get; set; }

        public ObservableCollection<DataPoint> Points { get; } = new ObservableCollection<DataPoint>();
    }

    public class DataPoint
    {
        public DataPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// These values are internal here. The library exposes them publicly as XValue and YValues.
        /// </summary>
        internal double X { get; }

        internal double Y { get; }

        public string ToolTip { get; set; }

        public string AxisLabel { get; set; }
    }
}
