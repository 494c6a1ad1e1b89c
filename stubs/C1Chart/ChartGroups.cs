// Stand-in for the data side of the commercial C1Chart control (see C1Chart.cs): chart groups,
// their series lists, and the series with their X and Y values, point count and styles.
namespace C1.Win.C1Chart
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    public class ChartGroups
    {
        private readonly ChartGroup[] groups = { new ChartGroup(), new ChartGroup() };

        public ChartGroup this[int index]
        {
            get { return this.groups[index]; }
        }
    }

    public class ChartGroup
    {
        public Chart2DTypeEnum ChartType { get; set; }

        public ChartData ChartData { get; } = new ChartData();

        public bool Stacked { get; set; }

        public bool Use3D { get; set; }
    }

    public class ChartData
    {
        public SeriesList SeriesList { get; } = new SeriesList();
    }

    public class SeriesList : List<ChartDataSeries>
    {
        public ChartDataSeries AddNewSeries()
        {
            ChartDataSeries series = new ChartDataSeries();
            this.Add(series);
            return series;
        }
    }

    public class ChartDataSeries
    {
        public ChartDataArray X { get; } = new ChartDataArray();

        public ChartDataArray Y { get; } = new ChartDataArray();

        public PointData PointData { get; } = new PointData();

        public LineStyle LineStyle { get; } = new LineStyle();

        public SymbolStyle SymbolStyle { get; } = new SymbolStyle();

        /// <summary>The points to draw: as many as PointData.Length and both arrays allow.</summary>
        public int Count
        {
            get { return Math.Min(this.PointData.Length, Math.Min(this.X.Values.Length, this.Y.Values.Length)); }
        }
    }

    /// <summary>The values of one axis of a series; dates are kept as OLE automation dates.</summary>
    public class ChartDataArray
    {
        public double[] Values { get; private set; } = new double[0];

        public void CopyDataIn(DateTime[] data)
        {
            this.Values = Array.ConvertAll(data ?? new DateTime[0], d => d.ToOADate());
        }

        public void CopyDataIn(double[] data)
        {
            this.Values = (double[])(data ?? new double[0]).Clone();
        }
    }

    public class PointData
    {
        public int Length { get; set; }
    }

    public class LineStyle
    {
        public Color Color { get; set; } = Color.Black;

        public int Thickness { get; set; } = 1;
    }

    public class SymbolStyle
    {
        public SymbolShapeEnum Shape { get; set; } = SymbolShapeEnum.Dot;
    }
}
