/*
 * Walks the agent to the castle, then runs one part that sells food there; IsOver stays false, so
 * the walk waits until the agent arrives.
 */
using Taldatia.Agents.RunActions.RunActionParts;
using Taldatia.Environment;
using Taldatia.Utils;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// Sells one food at the castle
	/// </summary>
	public class SellFoodInCastleRunAction : RunAction
	{
		public SellFoodInCastleRunAction(Character agent) : base(agent)
		{
			parts.Add(new SellFoodInCastleRunActionPart(agent, this));
		}

		protected override void Prepare()
		{
			Destination = CachedBehaviour<ObjectLocalizer>.Instance.Castle.transform.position;
		}
	}
}
