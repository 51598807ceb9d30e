/*
 * Adds the agent to the CollectiveFarmer rebellion group, then waits until readyToFightKing is
 * true before marking the part performed.
 */
using System.Collections;
using UnityEngine;
using Taldatia.Utils;

namespace Taldatia.Agents.RunActions.RunActionParts
{
	public class RebellionMeetingRunActionPart : RunActionPart
	{

		public RebellionMeetingRunActionPart(Character agent, RunAction action) : base(agent, action) {}


		public override IEnumerator Run()
		{
			CachedBehaviour<CollectiveFarmer>.Instance.JoinRebellionGroup(agent);
			yield return new WaitUntil(() => CachedBehaviour<CollectiveFarmer>.Instance.readyToFightKing);

			HasBeenPerformed = true;
		}

	}
}
