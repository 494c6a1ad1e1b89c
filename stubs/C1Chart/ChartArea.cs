// Stand-in for the layout parts of the commercial C1Chart control (see C1Chart.cs): the plot
// area, its axes and margins, and the header and footer titles. Each holds what its callers set.
namespace C1.Win.C1Chart
{
    using System;

    public class ChartArea
    {
        public Axis AxisX { get; } = new Axis();

        public Axis AxisY { get; } = new Axis();

        public Margins Margins { get; } = new Margins();

        public PlotArea PlotArea { get; } = new PlotArea();
    }

    public class Axis
    {
        public bool Visible { get; set; } = true;

        public FormatEnum AnnoFormat { get; set; }

        public string AnnoFormatString { get; set; } = "";

        public bool AutoMax { get; set; } = true;

        public bool AutoMin { get; set; } = true;

        public double Max { get; set; }

        public double Min { get; set; }

        public bool Reversed { get; set; }

        public string Text { get; set; } = "";

        public TickMarksEnum TickMinor { get; set; } = TickMarksEnum.Outside;

        /// <summary>
        /// The label of a value on this axis: a date (values are OLE automation dates) in the
        /// manual date format, else the number in the manual format or its shortest form.
        /// </summary>
        public string Annotate(double value)
        {
            if (this.AnnoFormat == FormatEnum.DateManual)
            {
                return DateTime.FromOADate(value).ToString(this.AnnoFormatString.Length > 0 ? this.AnnoFormatString : "g");
            }
            return this.AnnoFormatString.Length > 0 ? value.ToString(this.AnnoFormatString) : value.ToString("G4");
        }
    }

    public class Margins
    {
        public int Bottom { get; set; } = 4;

        public int Left { get; set; } = 4;

        public int Right { get; set; } = 4;

        public int Top { get; set; } = 4;
    }

    public class PlotArea
    {
        public bool Visible { get; set; } = true;

        public View3D View3D { get; } = new View3D();
    }

    public class View3D
    {
        public int Depth { get; set; }

        public int Elevation { get; set; }

        public int Rotation { get; set; }
    }

    public class Title
    {
        public CompassEnum Compass { get; set; }

        public string Text { get; set; } = "";

        public bool Visible { get; set; } = true;
    }
}
