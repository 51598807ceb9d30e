using Taldatia.Agents.RunActions.RunActionParts;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// Eats one food where the agent stands
	/// </summary>
	public class EatFoodRunAction : RunAction
	{
		public EatFoodRunAction(Character agent) : base(agent)
		{
			parts.Add(new EatFoodRunActionPart(agent, this));
		}
	}
}
