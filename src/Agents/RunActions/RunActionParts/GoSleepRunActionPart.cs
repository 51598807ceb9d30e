/*
 * Puts the agent to sleep as one coroutine. It freezes the agent, hides two child objects, resets
 * vision, sets isSleeping and removes it from the clock's living count, runs any night action,
 * then waits until the clock reports day. On waking it calls BeginDay, shows the children, resets
 * vision again, unfreezes the agent and clears the flag.
 */
using System.Collections;
using UnityEngine;
using Taldatia.Utils;
using Taldatia.Environment;

namespace Taldatia.Agents.RunActions.RunActionParts
{
	public class GoSleepRunActionPart : RunActionPart
	{

		public GoSleepRunActionPart(Character agent, RunAction action) : base(agent, action) {}


		public override IEnumerator Run()
		{
			agent.SetStatic(2);

			agent.gameObject.transform.GetChild(0).gameObject.SetActive(false);
			agent.gameObject.transform.GetChild(1).gameObject.SetActive(false);
			agent.gameObject.transform.GetChild(2).GetComponent<CharacterVision>().Reset();

			agent.isSleeping = true;

			CachedBehaviour<Clock>.Instance.RemoveLivingAgent();
			agent.IncreaseStateBySleeping();
			
			if (agent.hasActionDuringNight) yield return agent.ActionDuringNight();

			yield return new WaitUntil(() => CachedBehaviour<Clock>.Instance.IsDay);

			agent.BeginDay();

			agent.gameObject.transform.GetChild(0).gameObject.SetActive(true);
			agent.gameObject.transform.GetChild(1).gameObject.SetActive(true);
			agent.gameObject.transform.GetChild(2).GetComponent<CharacterVision>().Reset();

			agent.UnsetStatic();
			agent.isSleeping = false;

			HasBeenPerformed = true;
		}
	}
}
