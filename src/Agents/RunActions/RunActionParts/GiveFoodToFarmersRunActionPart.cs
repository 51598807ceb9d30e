/*
 * Hands one food item from RemoveFarmersFood to the CollectiveFarmer and shifts the agent's
 * opinion by the planning part's OPINION_EFFECT. With no food nothing changes, yet the part is
 * still marked performed.
 */
using System.Collections;
using UnityEngine;
using Taldatia.Utils;
using Taldatia.Inventory.Props;
using Taldatia.Agents.PlanActions.PlanActionParts;

namespace Taldatia.Agents.RunActions.RunActionParts
{
	public class GiveFoodToFarmersRunActionPart : RunActionPart
	{

		public GiveFoodToFarmersRunActionPart(Character agent, RunAction action) : base(agent, action) {}


		public override IEnumerator Run()
		{
			Food food = (Food) agent.inventory.RemoveFarmersFood();
			if (food != null) 
			{
				CachedBehaviour<CollectiveFarmer>.Instance.GiveFood(food);
				agent.ChangeOpinion(GiveFoodToFarmersPlanActionPart.OPINION_EFFECT);
			}

			HasBeenPerformed = true;
			yield break;
		}


	}
}
