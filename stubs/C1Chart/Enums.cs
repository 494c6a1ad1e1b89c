// Stand-in for the enumerations of the commercial C1Chart control (see C1Chart.cs): the members
// its callers use, and the few the stand-in draws by.
namespace C1.Win.C1Chart
{
    public enum Chart2DTypeEnum
    {
        Line,
        Scatter
    }

    public enum CompassEnum
    {
        North,
        South
    }

    public enum FormatEnum
    {
        NumericManual,
        DateManual
    }

    public enum SymbolShapeEnum
    {
        None,
        Dot
    }

    public enum TickMarksEnum
    {
        None,
        Outside
    }
}
