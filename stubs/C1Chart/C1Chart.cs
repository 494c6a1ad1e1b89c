// Stand-in for the commercial C1Chart control (C1.Win.C1Chart) that the live graph (LiveGraph)
// builds in code and WolfSense's Form1 places from its designer. Only the members those callers use.
// It draws with System.Drawing: the header and footer texts, the plot area inside the margins,
// both axes with their annotations and titles, and every series of the chart groups as lines
// (or points) over their X values, which for dates run over time. A value equal to the chart's
// hole value (float.MaxValue, the real chart's default) is left out of the range and the points,
// and the line breaks there. The designer's property bag is kept as given.
namespace C1.Win.C1Chart
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class C1Chart : Control, ISupportInitialize
    {
        private const int Ticks = 4;

        private const double Hole = float.MaxValue;

        private bool repaint = true;

        public C1Chart()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            this.BackColor = Color.White;
            this.Footer.Compass = CompassEnum.South;
            this.Header.Compass = CompassEnum.North;
        }

        public ChartArea ChartArea { get; } = new ChartArea();

        public ChartGroups ChartGroups { get; } = new ChartGroups();

        public Title Footer { get; } = new Title();

        public Title Header { get; } = new Title();

        /// <summary>The designer's saved chart settings, kept as given.</summary>
        public string PropBag { get; set; } = "";

        /// <summary>While false the chart does not redraw; setting it true redraws once.</summary>
        public bool Repaint
        {
            get { return this.repaint; }
            set
            {
                this.repaint = value;
                if (value)
                {
                    this.Invalidate();
                }
            }
        }

        public void BeginInit()
        {
            this.repaint = false;
        }

        public void EndInit()
        {
            this.Repaint = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(this.BackColor);
            Rectangle area = this.ClientRectangle;
            Margins m = this.ChartArea.Margins;
            area = Rectangle.FromLTRB(area.Left + m.Left, area.Top + m.Top, area.Right - m.Right, area.Bottom - m.Bottom);
            using (Brush text = new SolidBrush(this.ForeColor))
            {
                area = this.DrawTitle(g, this.Header, area, text);
                area = this.DrawTitle(g, this.Footer, area, text);
                if (this.ChartArea.PlotArea.Visible && area.Width > 20 && area.Height > 20)
                {
                    this.DrawPlot(g, area, text);
                }
            }
        }

        /// <summary>Draws a visible title at its side of the area and gives back the area left.</summary>
        private Rectangle DrawTitle(Graphics g, Title title, Rectangle area, Brush text)
        {
            if (!title.Visible || string.IsNullOrEmpty(title.Text))
            {
                return area;
            }
            SizeF size = g.MeasureString(title.Text, this.Font, area.Width);
            int height = (int)Math.Ceiling(size.Height);
            StringFormat centred = new StringFormat { Alignment = StringAlignment.Center };
            if (title.Compass == CompassEnum.South)
            {
                g.DrawString(title.Text, this.Font, text, new RectangleF(area.Left, area.Bottom - height, area.Width, height), centred);
                return Rectangle.FromLTRB(area.Left, area.Top, area.Right, area.Bottom - height);
            }
            g.DrawString(title.Text, this.Font, text, new RectangleF(area.Left, area.Top, area.Width, height), centred);
            return Rectangle.FromLTRB(area.Left, area.Top + height, area.Right, area.Bottom);
        }

        private void DrawPlot(Graphics g, Rectangle area, Brush text)
        {
            Axis ax = this.ChartArea.AxisX;
            Axis ay = this.ChartArea.AxisY;
            double xmin, xmax, ymin, ymax;
            this.Range(true, out xmin, out xmax);
            this.Range(false, out ymin, out ymax);
            if (!ax.AutoMin) xmin = ax.Min;
            if (!ax.AutoMax) xmax = ax.Max;
            if (!ay.AutoMin) ymin = ay.Min;
            if (!ay.AutoMax) ymax = ay.Max;
            if (xmax <= xmin) xmax = xmin + 1;
            if (ymax <= ymin) { ymin -= 0.5; ymax += 0.5; }

            int lineHeight = this.Font.Height;
            int left = 0;
            for (int i = 0; i <= Ticks; i++)
            {
                left = Math.Max(left, (int)g.MeasureString(ay.Annotate(ymin + (ymax - ymin) * i / Ticks), this.Font).Width);
            }
            if (!ay.Visible) left = 0;
            if (!string.IsNullOrEmpty(ay.Text)) left += lineHeight;
            int bottom = (ax.Visible ? lineHeight : 0) + (string.IsNullOrEmpty(ax.Text) ? 0 : lineHeight);
            // The last X annotation is centred on the right edge: half of it must fit.
            int rightpad = ax.Visible ? (int)g.MeasureString(ax.Annotate(ax.Reversed ? xmin : xmax), this.Font).Width / 2 : 0;
            Rectangle plot = Rectangle.FromLTRB(area.Left + left + 4, area.Top + lineHeight / 2, area.Right - 4 - rightpad, area.Bottom - bottom - 4);
            if (plot.Width < 4 || plot.Height < 4)
            {
                return;
            }

            Func<double, float> px = x => ax.Reversed
                ? (float)(plot.Right - (x - xmin) / (xmax - xmin) * plot.Width)
                : (float)(plot.Left + (x - xmin) / (xmax - xmin) * plot.Width);
            Func<double, float> py = y => (float)(plot.Bottom - (y - ymin) / (ymax - ymin) * plot.Height);

            StringFormat centred = new StringFormat { Alignment = StringAlignment.Center };
            StringFormat right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
            g.DrawRectangle(SystemPens.ControlDark, plot);
            for (int i = 0; i <= Ticks; i++)
            {
                double x = xmin + (xmax - xmin) * i / Ticks;
                double y = ymin + (ymax - ymin) * i / Ticks;
                if (ax.Visible)
                {
                    g.DrawLine(Pens.Gray, px(x), plot.Bottom, px(x), plot.Bottom + 3);
                    g.DrawString(ax.Annotate(x), this.Font, text, px(x), plot.Bottom + 3, centred);
                }
                if (ay.Visible)
                {
                    g.DrawLine(Pens.Gray, plot.Left - 3, py(y), plot.Left, py(y));
                    g.DrawString(ay.Annotate(y), this.Font, text, plot.Left - 3, py(y), right);
                }
            }
            if (!string.IsNullOrEmpty(ax.Text))
            {
                g.DrawString(ax.Text, this.Font, text, plot.Left + plot.Width / 2, area.Bottom - lineHeight, centred);
            }
            if (!string.IsNullOrEmpty(ay.Text))
            {
                g.DrawString(ay.Text, this.Font, text, area.Left, plot.Top + plot.Height / 2, new StringFormat(StringFormatFlags.DirectionVertical));
            }

            GraphicsState clip = g.Save();
            g.SetClip(plot);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            for (int group = 0; group < 2; group++)
            {
                ChartGroup cg = this.ChartGroups[group];
                foreach (ChartDataSeries series in cg.ChartData.SeriesList)
                {
                    var points = new System.Collections.Generic.List<PointF>();
                    for (int i = 0; i <= series.Count; i++)
                    {
                        if (i < series.Count && series.X.Values[i] != Hole && series.Y.Values[i] != Hole)
                        {
                            points.Add(new PointF(px(series.X.Values[i]), py(series.Y.Values[i])));
                            continue;
                        }
                        this.DrawSeries(g, cg, series, points.ToArray());
                        points.Clear();
                    }
                }
            }
            g.Restore(clip);
        }

        /// <summary>
        /// A line chart joins the points; a 3D group first lays the line's shadow back by its
        /// depth. Points are marked unless the symbol shape is None.
        /// </summary>
        private void DrawSeries(Graphics g, ChartGroup group, ChartDataSeries series, PointF[] points)
        {
            if (points.Length == 0)
            {
                return;
            }
            if (group.ChartType == Chart2DTypeEnum.Line && points.Length > 1)
            {
                int depth = group.Use3D ? this.ChartArea.PlotArea.View3D.Depth / 2 : 0;
                if (depth > 0)
                {
                    PointF[] back = Array.ConvertAll(points, p => new PointF(p.X + depth, p.Y - depth));
                    using (Pen shadow = new Pen(Color.FromArgb(90, series.LineStyle.Color), Math.Max(1, series.LineStyle.Thickness)))
                    {
                        g.DrawLines(shadow, back);
                    }
                }
                using (Pen pen = new Pen(series.LineStyle.Color, Math.Max(1, series.LineStyle.Thickness)))
                {
                    g.DrawLines(pen, points);
                }
            }
            if (series.SymbolStyle.Shape != SymbolShapeEnum.None || group.ChartType != Chart2DTypeEnum.Line || points.Length == 1)
            {
                using (Brush dot = new SolidBrush(series.LineStyle.Color))
                {
                    foreach (PointF p in points)
                    {
                        g.FillEllipse(dot, p.X - 2, p.Y - 2, 5, 5);
                    }
                }
            }
        }

        /// <summary>The smallest and largest X (or Y) value but holes over every series; 0 to 1 when none.</summary>
        private void Range(bool x, out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;
            for (int group = 0; group < 2; group++)
            {
                foreach (ChartDataSeries series in this.ChartGroups[group].ChartData.SeriesList)
                {
                    double[] values = x ? series.X.Values : series.Y.Values;
                    for (int i = 0; i < series.Count; i++)
                    {
                        if (values[i] == Hole)
                        {
                            continue;
                        }
                        min = Math.Min(min, values[i]);
                        max = Math.Max(max, values[i]);
                    }
                }
            }
            if (min > max)
            {
                min = 0;
                max = 1;
            }
        }
    }
}
