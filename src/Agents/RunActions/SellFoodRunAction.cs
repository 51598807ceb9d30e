/*
 * Each try walks to the stall nearest the agent at that moment, then takes the stall, sells from
 * it and leaves it.
 */
using Taldatia.Agents.RunActions.RunActionParts;
using Taldatia.Environment;
using Taldatia.Utils;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// Holds the nearest stall for four hours, selling to whoever asks
	/// </summary>
	public class SellFoodRunAction : RunAction
	{
		public SellFoodRunAction(Character agent) : base(agent)
		{
			// Keep the leaving part last: Interrupt runs the last part when the first one has run
			// and the last has not, which gives the stall back.
			parts.Add(new MarketTeleportationActionPart(agent, this));
			parts.Add(new SellFoodRunActionPart(agent, this));
			parts.Add(new MarketUnteleportationActionPart(agent, this));
		}

		protected override bool TakesAPlace => true;

		protected override void Prepare()
		{
			Destination = CachedBehaviour<ObjectLocalizer>.Instance.MarketManager.GetFoodMarkets(agent.transform.position)[0].position;
		}
	}
}
