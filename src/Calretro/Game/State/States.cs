using System.Collections.Generic;

namespace Calretro.Game.State
{
	/// <summary>
	/// Steps one state, an iterator method, per Update. A state switches with SetState; one that
	/// ends by itself starts again when isLoop, else the machine stops.
	/// </summary>
	public class States
	{
		public delegate IEnumerator<bool> StateMethod();

		readonly bool isLoop;
		StateMethod currentState;
		IEnumerator<bool> running;

		public States(StateMethod first, bool isLoop)
		{
			this.isLoop = isLoop;
			SetState(first);
		}

		public void SetState(StateMethod state)
		{
			currentState = state;
			running = state();
		}

		public void Update()
		{
			if (running == null)
			{
				return;
			}

			IEnumerator<bool> stepped = running;
			// A state that switched before it ended keeps the new state.
			if (!stepped.MoveNext() && running == stepped)
			{
				running = isLoop ? currentState() : null;
			}
		}

		public static implicit operator bool(States states)
		{
			return states != null && states.running != null;
		}
	}
}
