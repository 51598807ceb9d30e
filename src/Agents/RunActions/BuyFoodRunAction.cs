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

		/// <summary>
		/// A buyer finding no vendor gives up at the end of the buying hours (12:00, as planned)
		/// </summary>
		protected override bool IsOver => CachedBehaviour<Clock>.Instance.TimeOfDay >= 12 * 3600 || !CachedBehaviour<Clock>.Instance.IsDay;

		protected override void Prepare()
		{
			Destination = CachedBehaviour<ObjectLocalizer>.Instance.MarketManager.GetFoodMarkets(agent.transform.position)[0].position;
		}
	}
}
