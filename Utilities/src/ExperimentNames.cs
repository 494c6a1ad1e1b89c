/*
 * Maps each experiment type to the name shown for it; any type the switch does not match gets
 * "Viewer".
 */
namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The names shown for the experiments.
	/// </summary>
	public class ExperimentNames
	{
		public static string GetName(ExperimentTypes type)
		{
			switch (type)
			{
				case ExperimentTypes.Air_Ratio:
					return "VentCal";
				case ExperimentTypes.Equilibrium:
					return "VentCal Equilibrium";
				case ExperimentTypes.Tracer_Decay:
					return "VentCal Tracer Decay";
				case ExperimentTypes.DuctCal:
					return "DuctCal";
				case ExperimentTypes.HoodCal:
					return "HoodCal";
				case ExperimentTypes.Form:
					return "Form";
			}
			return "Viewer";
		}
	}
}
