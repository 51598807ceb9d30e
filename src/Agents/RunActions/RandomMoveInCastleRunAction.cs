using UnityEngine;
using Taldatia.Agents.RunActions.RunActionParts;
using Taldatia.Environment;
using Taldatia.Utils;
using static Taldatia.Environment.Clock;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// Wanders from point to point in the castle's grounds until its time is spent
	/// </summary>
	public class RandomMoveInCastleRunAction : RunAction
	{
		/// <summary>
		/// Radius of the castle's grounds
		/// </summary>
		public const float CASTLE_RADIUS = 6;

		private readonly float time;
		private Timer timer;

		public RandomMoveInCastleRunAction(Character agent, float time) : base(agent)
		{
			this.time = time;
			parts.Add(new RandomMoveRunActionPart(agent, this));
		}

		protected override bool IsOver => timer.IsTimeOut;

		protected override void Prepare()
		{
			timer ??= new Timer((long)time);
			Destination = NextPoint();
		}

		/// <summary>
		/// A random point of the castle's grounds
		/// </summary>
		protected virtual Vector3 NextPoint()
		{
			return CachedBehaviour<ObjectLocalizer>.Instance.Castle.transform.position + (Vector3)(Random.insideUnitCircle * CASTLE_RADIUS);
		}
	}
}
