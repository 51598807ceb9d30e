using UnityEngine;
using Taldatia.Agents.AISpecific;
using Taldatia.Agents.InterfaceActions;
using Taldatia.Agents.RunActions.RunActionParts;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// Goes after the king and fights him
	/// </summary>
	public class KillKingRunAction : RunAction, IBattleAction
	{
		private readonly Character king;

		public KillKingRunAction(Character agent) : base(agent)
		{
			king = Object.FindObjectOfType<King>();
			parts.Add(new BattleRunActionPart(agent, this, king, true, false));
		}

		protected override void Prepare()
		{
			Destination = king ? king.transform.position : agent.transform.position;
		}

		public Character GetOpponent() => king;

		public bool IsRunningAway() => false;
	}
}
