using UnityEngine;
using Taldatia.Agents.RunActions.RunActionParts;
using Taldatia.Environment;
using Taldatia.UI;
using Taldatia.Utils;
using static Taldatia.Environment.Clock;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// Wanders from point to point across the map, out of the castle's grounds, until its time
	/// is spent
	/// </summary>
	public class RandomMoveOutOfCastleRunAction : RunAction
	{
		private readonly float time;
		private Timer timer;

		public RandomMoveOutOfCastleRunAction(Character agent, float time) : base(agent)
		{
			this.time = time;
			parts.Add(new RandomMoveRunActionPart(agent, this));
		}

		protected override bool IsOver => timer.IsTimeOut;

		protected override void Prepare()
		{
			timer ??= new Timer((long)time);

			Vector3 castle = CachedBehaviour<ObjectLocalizer>.Instance.Castle.transform.position;
			do
				Destination = new Vector3(Random.Range(2f, CameraBehaviour.mapSize.x - 2), Random.Range(2f, CameraBehaviour.mapSize.y - 2));
			while (Vector2.Distance(Destination, castle) < RandomMoveInCastleRunAction.CASTLE_RADIUS);
		}
	}
}
