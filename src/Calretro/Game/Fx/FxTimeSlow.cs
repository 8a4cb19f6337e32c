/*
 * Eases Time.timeScale from its current value down to slowValue, holds it there for timeOfSlow
 * real seconds, eases it back and then deactivates its own GameObject. The three phases are
 * coroutines handed from one to the next through the States object, which Update advances once per
 * frame. backupTimeScale is captured when the first phase starts and shared by the return phase.
 * All timing uses unscaled time, so the slowdown does not slow its own clock. Re-enabling the
 * object rebuilds States and starts over from StInit.
 */
namespace Calretro.Game.Fx
{
	using System.Collections.Generic;
	using UnityEngine;
	using State;

	public class FxTimeSlow : MonoBehaviour
	{
		public static GameObject instance;
		public float timeOfSlow = 1;
		public float slowValue = 0.5f;
		public float lerpScale = 0.65f;

		float backupTimeScale;
		States states;

		public void OnEnable()
		{
			states = new States(StInit, false);
			instance = gameObject;
		}

		public void OnDisable()
		{
			instance = null;
		}

		public void Update()
		{
			if (states)
			{
				states.Update();
			}
		}

		IEnumerator<bool> StInit()
		{
			float currentTimeDelta = 0;
			this.backupTimeScale = Time.timeScale;

			while (true)
			{
				Time.timeScale = Mathf.Lerp(backupTimeScale, slowValue, currentTimeDelta);
				// Each step adds unscaledDeltaTime times lerpScale, so with 0.65 the ease takes
				// about 1 / 0.65 ≈ 1.54 real seconds.
				currentTimeDelta += Time.unscaledDeltaTime * lerpScale;

				if (currentTimeDelta > 1.0f)
				{
					this.states.SetState(StSlow);
					break;
				}

				yield return true;
			}

			// The last Lerp ran with t at or below 1, so the scale is snapped to exactly slowValue
			// here.
			Time.timeScale = this.slowValue;
		}

		IEnumerator<bool> StSlow()
		{
			float endTime = Time.unscaledTime + this.timeOfSlow;

			while (true)
			{
				if (Time.unscaledTime >= endTime)
				{
					this.states.SetState(StEnd);
					break;
				}

				yield return true;
			}
		}

		IEnumerator<bool> StEnd()
		{
			float currentTimeDelta = 0;
			while (true)
			{
				Time.timeScale = Mathf.Lerp(slowValue, backupTimeScale, currentTimeDelta);
				currentTimeDelta += Time.unscaledDeltaTime * lerpScale;
				if (currentTimeDelta > 1.0f)
				{
					break;
				}
				yield return true;
			}
			
			Time.timeScale = this.backupTimeScale;
			// Deactivation runs OnDisable, which clears instance. The endless loop below keeps the
			// finished state yielding until the component is re-enabled.
			gameObject.SetActive(false);

			while (true) yield return true;
		}
	}
}
