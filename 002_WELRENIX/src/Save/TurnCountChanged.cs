/*
 * An event carrying the turn count after a change together with the difference that produced it.
 */
#region Using Directives

using WELRENIX.EventSystem;

#endregion

namespace WELRENIX.Save
{
	public class TurnCountChanged : EventBase
	{
		public TurnCountChanged(int currentTurnCount, int difference)
		{
			CurrentTurnCount = currentTurnCount;
			Difference = difference;
		}

		public int CurrentTurnCount { get; private set; }

		public int Difference { get; private set; }
	}
}
