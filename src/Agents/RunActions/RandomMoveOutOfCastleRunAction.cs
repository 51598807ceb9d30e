using UnityEngine;
using Taldatia.Environment;
using Taldatia.UI;
using Taldatia.Utils;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// Wanders the same way, from point to point across the map out of the castle's grounds,
	/// until its time is spent
	/// </summary>
	public class RandomMoveOutOfCastleRunAction : RandomMoveInCastleRunAction
	{
		public RandomMoveOutOfCastleRunAction(Character agent, float time) : base(agent, time) { }

		protected override Vector3 NextPoint()
		{
			Vector3 castle = CachedBehaviour<ObjectLocalizer>.Instance.Castle.transform.position;
			Vector3 point;
			do
				point = new Vector3(Random.Range(2f, CameraBehaviour.mapSize.x - 2), Random.Range(2f, CameraBehaviour.mapSize.y - 2));
			while (Vector2.Distance(point, castle) < CASTLE_RADIUS);
			return point;
		}
	}
}
