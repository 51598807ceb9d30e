using Taldatia.Agents.InterfaceActions;
using Taldatia.Agents.RunActions.RunActionParts;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// Answers an attacker where the agent stands, taking the first blow
	/// </summary>
	public class SelfDefenseRunAction : RunAction, IBattleAction
	{
		private readonly Character attacker;

		public SelfDefenseRunAction(Character agent, Character attacker) : base(agent)
		{
			this.attacker = attacker;
			parts.Add(new BattleRunActionPart(agent, this, attacker, true, true));
		}

		/// <summary>
		/// An attacker whose body is gone leaves nothing to answer
		/// </summary>
		protected override bool IsOver => !attacker;

		public Character GetOpponent() => attacker;

		public bool IsRunningAway() => false;
	}
}
