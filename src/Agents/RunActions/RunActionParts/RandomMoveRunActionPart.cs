using System.Collections;
using UnityEngine;

namespace Taldatia.Agents.RunActions.RunActionParts
{
	public class RandomMoveRunActionPart : RunActionPart
	{
		private float duration;

		public RandomMoveRunActionPart(Character agent, RunAction action, float duration = float.NaN) : base(agent, action) 
		{
			this.duration = duration;
		}


		public override IEnumerator Run()
		{
			// With no duration given, waits 1 to 4 seconds. A given duration is divided by the
			// clock's speed, so 120 waits 2 seconds.
			yield return new WaitForSeconds((float.IsNaN(duration) ? Random.Range(1f, 4f)*60 : duration) / Environment.Clock.SPEED);

			HasBeenPerformed = true;
			parentAction.Reset();
		}


	}
}
