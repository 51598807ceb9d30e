using System.Collections.Generic;
using System.Linq;
using Taldatia.Agents.AISpecific;
using Taldatia.Agents.RunActions;
using Taldatia.Environment;
using Taldatia.Inventory.Props;
using Taldatia.Utils;

namespace Taldatia.Agents
{
	/// <summary>
	/// What the farmers share: the donated food, sold each day by one of them, and the rebellion
	/// </summary>
	public class CollectiveFarmer : CachedBehaviour<CollectiveFarmer>
	{
		public Character rebel;

		private readonly List<Food> store = new List<Food>();
		private readonly List<Character> rebellionGroup = new List<Character>();
		private long lastSaleNight = -1;

		/// <summary>
		/// Every living farmer and the rebel have joined
		/// </summary>
		public bool readyToFightKing => rebel && rebellionGroup.Contains(rebel) && FindObjectsOfType<Farmer>().All(f => f.Dead || rebellionGroup.Contains(f));

		public void GiveFood(Food food) => store.Add(food);

		/// <summary>
		/// The first farmer asleep each night takes the store and sells it in the morning
		/// </summary>
		public void FarmerSleep(Farmer farmer)
		{
			long night = (long)(Clock.Now / Clock.DAY);
			if (night == lastSaleNight)
				return;

			lastSaleNight = night;
			store.ForEach(farmer.inventory.Add);
			store.Clear();
			farmer.actions.Add(new SellFoodRunAction(farmer));
		}

		/// <summary>
		/// The first to join while no rebel is set becomes the rebel
		/// </summary>
		public void JoinRebellionGroup(Character character)
		{
			if (!rebel)
				rebel = character;

			if (!rebellionGroup.Contains(character))
				rebellionGroup.Add(character);
		}
	}
}
