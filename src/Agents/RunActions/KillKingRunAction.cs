using UnityEngine;
using Taldatia.Agents.AISpecific;
using Taldatia.Agents.InterfaceActions;
using Taldatia.Agents.RunActions.RunActionParts;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// Goes after the king and fights him, again and again until he is dead
	/// </summary>
	public class KillKingRunAction : RunAction, IBattleAction
	{
		private readonly Character king;

		public KillKingRunAction(Character agent) : base(agent)
		{
			king = Object.FindObjectOfType<King>();
		}

		/// <summary>
		/// Each try walks to where the king stands and starts a fresh fight, striking first: a
		/// fight that ended with the king out of sight or not answering resets the action, and its
		/// part would keep that ending. With no living king there is nothing to fight.
		/// </summary>
		protected override void Prepare()
		{
			parts.Clear();
			if (king && !king.Dead)
				parts.Add(new BattleRunActionPart(agent, this, king, true, false));
			Destination = king ? king.transform.position : agent.transform.position;
		}

		public Character GetOpponent() => king;

		public bool IsRunningAway() => false;
	}
}
