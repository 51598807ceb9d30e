/*
 * Runs a noble whose day comes from an AIScheduler plan, built from a snapshot of its own state
 * once at start and again each night. While CollectiveFarmer names this noble as rebel, rebellion
 * actions replace the plan.
 */
using System.Collections;

using UnityEngine;
using Taldatia.Agents.PlanActions;
using Taldatia.Agents.RunActions;
using Taldatia.Agents.Scheduler;
using Taldatia.Environment;
using Taldatia.Utils;

namespace Taldatia.Agents.AISpecific
{
	public class IntelligentNoble : AI
    {
        AIScheduler scheduler;
        /// <summary>
        /// Limits the rebellion request to one per day; BeginDay clears it unless this noble is
        /// already the rebel.
        /// </summary>
        bool triedRebellion = false;

		protected override void Start()
        {
            base.Start();

            hasActionDuringNight = true;

            scheduler = new AIScheduler();
            AgentModel agentModel = ToAgentModel();

            scheduler.PlanDay(agentModel); 
            // The plan replaces whatever action list base.Start left behind.
            actions = PlanAction.ToRunActions(this, scheduler.plannedActions);
            triedRebellion = false;
		}

        protected override void Update()
        {
            base.Update();
        }

		public override void BeginDay()
		{
			base.BeginDay();

            if (CachedBehaviour<CollectiveFarmer>.Instance.rebel != this)
                triedRebellion = false;
		}

        protected override void LaunchNextAction()
		{
            if (CachedBehaviour<CollectiveFarmer>.Instance.rebel == this && CachedBehaviour<CollectiveFarmer>.Instance.readyToFightKing)
            {
                actions.Clear();
                actions.Add(new KillKingRunAction(this));
            }
            else if(CachedBehaviour<CollectiveFarmer>.Instance.rebel == this)
            {
                actions.Clear();
                actions.Add(new RebellionMeetingRunAction(this));
            }
            else if (FarmersOpinion > .8f && CachedBehaviour<CollectiveFarmer>.Instance.rebel != this && !triedRebellion)
            {
                triedRebellion = true;
                actions.Clear();
                actions.Add(new AskForRebellionRunAction(this));
            }
            else if (actions.Count == 0 || !CachedBehaviour<Clock>.Instance.IsDay)
            {
                actions.Clear();
                actions.Add(new GoSleepRunAction(this));
            }
            
            base.LaunchNextAction();
		}

        public override IEnumerator ActionDuringNight()
        {
            AgentModel agentModel = ToAgentModel();
            // Waits for the asynchronous plan to finish before converting it, and only then sets
            // nobleReady on the Clock.
            yield return scheduler.PlanDayAsync(agentModel);
            actions = PlanAction.ToRunActions(this, scheduler.plannedActions);

            CachedBehaviour<Clock>.Instance.nobleReady = true;
        }
	}
}
