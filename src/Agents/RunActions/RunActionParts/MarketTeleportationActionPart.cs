/*
 * Places the agent at the owner position of the market at the parent action's destination if
 * MarketManager lets this AI enter; otherwise it resets the parent action.
 */
using System.Collections;
using UnityEngine;
using Taldatia.Utils;
using Taldatia.Environment;

namespace Taldatia.Agents.RunActions.RunActionParts
{
	public class MarketTeleportationActionPart : RunActionPart
	{

		public MarketTeleportationActionPart(Character agent, RunAction action) : base(agent, action) {}


		public override IEnumerator Run()
		{
			MarketManager marketManager = CachedBehaviour<ObjectLocalizer>.Instance.MarketManager;
			Transform market = marketManager.GetFoodMarketByPosition(parentAction.Destination);
			
			if (!marketManager.EnterMarket(market, (AI)agent))
			{
				parentAction.Reset();
				yield break;
			}

			Vector3 ownerPosition = marketManager.GetOwnerPosition(market);
			agent.SetStatic(GetSpriteDirection(ownerPosition, marketManager.GetOutPosition(market)));
			agent.transform.position = ownerPosition;
			HasBeenPerformed = true;
			yield break;
		}

		/// <summary>
		/// Maps the owner-to-exit direction to a sprite index by its dominant axis: +x gives 1, -x
		/// gives 3, +y gives 0 and -y gives 2. A tie goes to the y axis, so (1,1) gives 0.
		/// </summary>
		private int GetSpriteDirection(Vector3 ownerPosition, Vector3 outPosition)
		{
			Vector3 displacement = (outPosition - ownerPosition).normalized;
			if (Mathf.Abs(displacement.x) > Mathf.Abs(displacement.y))
			{
				if (displacement.x > 0) return 1;
				else return 3;
			}
			else
			{
				if (displacement.y > 0) return 0;
				else return 2;
			}
		}

	}
}
