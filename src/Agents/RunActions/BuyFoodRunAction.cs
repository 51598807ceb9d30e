using Taldatia.Agents.RunActions.RunActionParts;
using Taldatia.Environment;
using Taldatia.Utils;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// Buys food from the owner of the nearest stall
	/// </summary>
	public class BuyFoodRunAction : RunAction
	{
		public BuyFoodRunAction(Character agent) : base(agent)
		{
			parts.Add(new BuyFoodRunActionPart(agent, this));
		}

		protected override void Prepare()
		{
			Destination = CachedBehaviour<ObjectLocalizer>.Instance.MarketManager.GetFoodMarkets(agent.transform.position)[0].position;
		}
	}
}
