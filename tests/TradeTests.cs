/*
 * Plays the player's own trades through the host: buying at the stall, giving to farmers, working
 * a field, selling at the castle and sleeping. Every test starts in the game from Play's
 * constructor. The stall helpers first sleep through the night, because a vendor holds the stall
 * only in the morning. Offer reads the foods offered from the choices line the host shows. Money
 * is checked against a start of 12, the prices paid and the vendor's gain.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Taldatia.Agents;
using Taldatia.Agents.AISpecific;
using Taldatia.Agents.PlanActions.PlanActionParts;
using Taldatia.Agents.RunActions;
using Taldatia.Environment;
using Taldatia.Inventory.Props;
using Taldatia.UI;
using Taldatia.Utils;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The player's trades: buy, give, work, sell, sleep
	/// </summary>
	public class TradeTests : Play
	{
		/// <summary>
		/// Offered foods are found by their names in the host's choices line.
		/// </summary>
		private static readonly Food[] foods = { Food.FISH, Food.MEAT, Food.VEGETABLE, Food.FRUIT };

		/// <summary>
		/// Null until some agent stands still with selling as its first action.
		/// </summary>
		private static AI Vendor => Object.FindObjectsOfType<AI>().FirstOrDefault(a => a.IsStatic && a.actions.Count > 0 && a.actions[0] is SellFoodRunAction);

		/// <summary>
		/// Sleeps at the farm from 0:10 to the morning, when the vendor takes the stall
		/// </summary>
		private void SleepAtTheFarm()
		{
			// The summary above reads this as sleeping from 0:10.
			Run("wait 00:10");
			WalkTo("Ferme");
			Assert.Contains("Dormir", Run("click Ferme"));
			Run("choose Dormir");
		}

		private void ReachTheVendor()
		{
			SleepAtTheFarm();
			// A Unity object converts to false when null, so this waits up to 90 s for a vendor to
			// appear.
			WaitUntil(() => Vendor, 90);
			WalkTo("Étal", 0, 0);
		}

		/// <summary>
		/// Asks the vendor; answers the foods offered
		/// </summary>
		private List<Food> Offer()
		{
			Run("click " + Vendor.name);
			Run("choose Marchander");
			Run("wait 0.5");
			// Single fails unless exactly one line starts with the choices.
			string choices = Run("show").Split('\n').Single(l => l.StartsWith("choices: "));
			return foods.Where(f => choices.Contains(f.Name)).ToList();
		}

		private void WorkInField()
		{
			WalkTo("Champ1", 0, 0);
			Run("click Champ1");
			Run("choose Travailler");
		}

		[Fact]
		public void BuyingTwoFoodsTakesTheirPrices()
		{
			ReachTheVendor();
			AI vendor = Vendor;
			int vendorMoney = vendor.Money;

			foreach (Food food in new[] { Food.VEGETABLE, Food.FRUIT })
			{
				Assert.Contains(food, Offer());
				Run("choose " + food.Name);
				Run("wait 0.5");
			}

			// The player starts with 12 and pays 2 and 3, the same 5 the vendor gains.
			Assert.Equal(12 - 2 - 3, Player.Money);
			Assert.Equal(vendorMoney + 5, vendor.Money);
			// The inventory keys keep the order in which the foods were bought.
			Assert.Equal(new[] { Food.VEGETABLE, Food.FRUIT }, Player.inventory.Content.Keys);
			string screen = Run("show");
			Assert.Contains("[inventaire] Légume x1", screen);
			Assert.Contains("[effet] Joueur: - 3 ", screen);
			Assert.Contains("[effet] Joueur: + 1 ", screen);
		}

		[Fact]
		public void ThePopupOffersOnlyWhatIsAffordableAndClosingItBuysNothing()
		{
			ReachTheVendor();
			List<Food> offered;
			// Buys the last food offered until nothing is offered; every offer must be affordable,
			// and the money finally left must be below the weakest food's price.
			while ((offered = Offer()).Count > 0)
			{
				Assert.All(offered, f => Assert.True(f.Price <= Player.Money));
				Run("choose " + offered.Last().Name);
				Run("wait 0.5");
			}
			Assert.True(Player.Money < Food.WeakestFood.Price);

			int money = Player.Money;
			int carried = Player.inventory.FoodCount;
			// Closing must remove every popup and change neither money nor food.
			Run("choose Fermer");
			Run("wait 1");
			Assert.Empty(Object.FindObjectsOfType<ChoicesPopup>());
			Assert.Equal(money, Player.Money);
			Assert.Equal(carried, Player.inventory.FoodCount);
		}

		[Fact]
		public void WorkingHalfAnHourInAFieldGivesTwoFieldFoods()
		{
			WorkInField();
			Assert.True(Player.IsStatic);
			Assert.Single(Object.FindObjectsOfType<StateViewer>());

			// 29 waited seconds are 29 game minutes, so nothing is harvested yet; after 31 the
			// half hour has passed, giving two foods and freeing the player.
			Run("wait 29");
			Assert.Equal(0, Player.inventory.FoodCount);
			Run("wait 2");
			Assert.False(Player.IsStatic);
			Assert.Equal(2, Player.inventory.FoodCount);
			Assert.All(Player.inventory.Content.Keys, f => Assert.Contains(f, new[] { Food.VEGETABLE, Food.FRUIT }));
			Assert.Contains("[effet] Joueur: + ", Run("show"));
		}

		[Fact]
		public void AGiftIsThankedAndRaisesTheFarmersOpinion()
		{
			WorkInField();
			Run("wait 31");
			WaitUntil(() => Object.FindObjectsOfType<Farmer>().Any(f => f.CloseEnough), 30);
			Farmer farmer = Object.FindObjectsOfType<Farmer>().First(f => f.CloseEnough);
			Food gift = (Food)Player.inventory.Content.Keys.First();

			Run("click " + farmer.name);
			Run("choose Faire un don");
			Run("choose " + gift.Name);
			Run("wait 0.2");

			Assert.Equal(1, Player.inventory.FoodCount);
			// The opinion starts at 0.5 and one gift adds OPINION_EFFECT hundredths, compared to
			// four decimals.
			Assert.Equal(0.5f + GiveFoodToFarmersPlanActionPart.OPINION_EFFECT / 100f, Player.FarmersOpinion, 4);
			Assert.Contains("[parole] " + farmer.name + ": ", Run("show"));
		}

		[Fact]
		public void SellingAtTheCastleGivesThePrice()
		{
			WorkInField();
			Run("wait 31");
			Food food = (Food)Player.inventory.Content.Keys.First();
			WalkTo("Château");
			Assert.Contains("Vendre de la nourriture", Run("click Château"));
			Run("choose Vendre de la nourriture");
			Run("choose " + food.Name);

			// The start of 12 plus the food's price, with one of the two harvested foods left.
			Assert.Equal(12 + (int)food.Price, Player.Money);
			Assert.Equal(1, Player.inventory.FoodCount);
		}

		[Fact]
		public void SleepingRestoresThePlayerAndTheNightJumpsOnceAllSleep()
		{
			// Before night the farm offers no sleep.
			Assert.DoesNotContain("Dormir", Run("click Ferme"));
			Run("wait 23:00");
			float health = Player.physicalHealth;
			SleepAtTheFarm();
			Assert.True(Player.isSleeping && Player.IsStatic);
			// The first child is hidden while the player sleeps and shown again in the morning.
			Assert.False(Player.transform.GetChild(0).gameObject.activeSelf);

			int frames = Time.frameCount;
			WaitUntil(() => CachedBehaviour<Clock>.Instance.IsDay, 60);
			// Half the frames of eight game hours, at one game minute per waited second and 20
			// frames a second, so a night that passed without the jump fails.
			Assert.True(Time.frameCount - frames < 8 * 60 * 20 / 2, "the night did not jump");
			Run("wait 0.1");

			Assert.False(Player.isSleeping || Player.IsStatic);
			Assert.True(Player.transform.GetChild(0).gameObject.activeSelf);
			Assert.True(Player.physicalHealth > health);
		}
	}
}
