/*
 * A step with nothing to show that always returns Next, so RunStep goes straight to the step's
 * action.
 */
namespace com.PrineRex.WolfSenseUserInterface
{
	public class WorkFlowActionStep : IWorkFlow
	{
		WorkFlowData _data;

		public WorkFlowActionStep()
		{
		}

		#region IWorkFlow Members

		public WorkFlowData Data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
			}
		}

		public WorkFlowResults Go()
		{
			return WorkFlowResults.Next;
		}

		#endregion
	}
}
