using Taldatia.Agents.AISpecific;
using Taldatia.Agents.RunActions.RunActionParts;
using Taldatia.Environment;
using Taldatia.Utils;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// Sleeps until the morning: the king, the nobles, the soldiers and some wanderers in the
	/// castle, the others at the farm
	/// </summary>
	public class GoSleepRunAction : RunAction
	{
		public GoSleepRunAction(Character agent) : base(agent)
		{
			parts.Add(new GoSleepRunActionPart(agent, this));
		}

		protected override void Prepare()
		{
			bool inCastle = agent is King || agent is IntelligentNoble || agent is Soldier || (agent is RandomMover mover && mover.SleepInCastle);
			Destination = inCastle
				? CachedBehaviour<ObjectLocalizer>.Instance.Castle.transform.position
				: CachedBehaviour<ObjectLocalizer>.Instance.Farm.transform.position;
		}
	}
}
