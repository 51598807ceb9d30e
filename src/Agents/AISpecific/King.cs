/*
 * Runs the king: needs refill to full every morning, and an empty queue becomes wandering in the
 * castle by day or sleeping at night.
 */
using UnityEngine;
using Taldatia.Environment;
using Taldatia.Agents.RunActions;
using Taldatia.Utils;

namespace Taldatia.Agents.AISpecific
{
	public class King : AI
    {
		protected override void Start()
        {
            base.Start();

            hasActionDuringNight = false;
		}

        public override void BeginDay()
        {
            base.BeginDay();

            hunger = 1;
            mentalHealth = 1;
            physicalHealth = 1;
        }

		protected override void LaunchNextAction()
		{
            // Self-defence actions are stripped from the queue unless actionsReordered is set.
            if (!actionsReordered)
                actions.RemoveAll(a => a is SelfDefenseRunAction);
			
			if (actions.Count == 0)
			{
                if (CachedBehaviour<Clock>.Instance.IsDay)
					actions.Add(new RandomMoveInCastleRunAction(this, 30*60));
				else
					actions.Add(new GoSleepRunAction(this));
            }

            base.LaunchNextAction();
		}
	}
}
