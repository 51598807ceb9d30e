/*
 * Sells one food item from RemoveFarmersFood by adding its price, cast to int, to the agent's
 * money; the part counts as performed even with nothing to sell.
 */
using System.Collections;
using UnityEngine;

namespace Taldatia.Agents.RunActions.RunActionParts
{
	public class SellFoodInCastleRunActionPart : RunActionPart
	{

		public SellFoodInCastleRunActionPart(Character agent, RunAction action) : base(agent, action) {}


		public override IEnumerator Run()
		{
			Inventory.Props.Food food = (Inventory.Props.Food) agent.inventory.RemoveFarmersFood();
			if (food != null) agent.ChangeMoney((int)food.Price);
			
			HasBeenPerformed = true;
			yield break;
		}

	}
}
