/*
 * Keeps the agent working for 30*60 timer units, then adds the planning part's FOOD_EFFECT count
 * of random field food to its inventory and marks the part performed.
 */
using System.Collections;
using UnityEngine;
using static Taldatia.Environment.Clock;
using Taldatia.Inventory.Props;
using Taldatia.Agents.PlanActions.PlanActionParts;

namespace Taldatia.Agents.RunActions.RunActionParts
{
	public class WorkInFieldRunActionPart : RunActionPart
	{

		public WorkInFieldRunActionPart(Character agent, RunAction action) : base(agent, action) {}


		public override IEnumerator Run()
		{
			Timer stayTimer = new Timer(30*60);

			yield return new WaitUntil(() => stayTimer.IsTimeOut);

			for (int i = 0; i < WorkInFieldPlanActionPart.FOOD_EFFECT; i++)
				agent.inventory.Add(Food.GetRandomFoodInField());

			HasBeenPerformed = true;
		}
	}
}
