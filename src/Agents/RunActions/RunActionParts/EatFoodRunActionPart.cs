/*
 * Eats one food item taken by RemoveFarmersFood, if any; the part is marked performed even when
 * there was none.
 */
using System.Collections;
using UnityEngine;
using Taldatia.Inventory.Props;

namespace Taldatia.Agents.RunActions.RunActionParts
{
	public class EatFoodRunActionPart : RunActionPart
	{

		public EatFoodRunActionPart(Character agent, RunAction action) : base(agent, action) {}

		public override IEnumerator Run()
		{
			Food food = (Food) agent.inventory.RemoveFarmersFood();
			if (food != null) agent.EatFood(food);

			HasBeenPerformed = true;
			yield break;
		}

	}
}
