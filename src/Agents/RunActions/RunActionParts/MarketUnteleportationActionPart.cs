/*
 * Takes the agent out of the market at the parent action's destination. It calls ExitMarket, moves
 * the agent to the market's out position, lifts the static state and marks the part performed.
 */
using System.Collections;
using UnityEngine;
using Taldatia.Utils;
using Taldatia.Environment;

namespace Taldatia.Agents.RunActions.RunActionParts
{
	public class MarketUnteleportationActionPart : RunActionPart
	{

		public MarketUnteleportationActionPart(Character agent, RunAction action) : base(agent, action) {}


		public override IEnumerator Run()
		{
			MarketManager marketManager = CachedBehaviour<ObjectLocalizer>.Instance.MarketManager;
			Transform market = marketManager.GetFoodMarketByPosition(parentAction.Destination);

			marketManager.ExitMarket(market);
			
			agent.transform.position = marketManager.GetOutPosition(market);
			agent.UnsetStatic();
			HasBeenPerformed = true;
			yield break;
		}
	}
}
