/*
 * Plays whole game days as a player who only watches, checking what the other agents do as the
 * clock runs. DayPlay adds clock and agent helpers on top of Play, whose constructor has already
 * entered the game. Watch steps the game one waited second at a time and calls a check after every
 * step. SleepAtFarm puts the player to bed, because in DayNight the night jumps to the morning
 * only once the player sleeps too. The tests cover the farmers' harvests, stall and meals, the
 * castle agents' places, and the noble's gift, new plan and purchase. They also cover the night
 * jump, and whether the scheduler keeps its plan within each action's hours and within the money
 * and food it has.
 */
using System;
using System.Linq;
using UnityEngine;
using Taldatia.Agents;
using Taldatia.Agents.AISpecific;
using Taldatia.Agents.PlanActions;
using Taldatia.Agents.RunActions;
using Taldatia.Agents.Scheduler;
using Taldatia.Environment;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Days played by a player who only watches, and sleeps at the farm at night
	/// </summary>
	public abstract class DayPlay : Play
	{
		/// <summary>
		/// The time of day is the clock modulo a day, so day runs from MORNING to midnight and the
		/// hours after midnight up to MORNING are night.
		/// </summary>
		protected static bool IsDay => Clock.Now % Clock.DAY >= Clock.MORNING;
		protected static Vector3 At(string name) => Find<Transform>(name).position;
		protected static AI[] Agents => UnityEngine.Object.FindObjectsOfType<AI>();
		/// <summary>
		/// Only the first queued action is the one being done; an empty queue answers false.
		/// </summary>
		protected static bool Doing<T>(AI ai) => ai.actions.Count > 0 && ai.actions[0] is T;

		/// <summary>
		/// Watches the game a second at a time until the clock shows the given hour
		/// </summary>
		protected void Watch(double untilHour, Action each)
		{
			// Stops at the given hour or when the clock wraps past midnight into night, whichever
			// comes first; 23.5 stops at 84600 seconds into the day. One waited second moves the
			// clock 60 game seconds, as DayNight checks with five seconds giving about 300.
			while (Clock.Now % Clock.DAY < untilHour * 3600 && IsDay)
			{
				Run("wait 1");
				// The check runs after every step, so it can compare the state with values it kept
				// from the step before.
				each();
			}
		}

		protected void SleepAtFarm()
		{
			Run("wait 23:45");
			WalkTo("Ferme");
			Run("wait 00:01");
			Run("click Ferme");
			// StartsWith fails the test if the farm refuses the player's sleep.
			Assert.StartsWith("Dormir: ok", Run("choose Dormir"));
		}
	}

	public class DayFarmers : DayPlay
	{
		[Fact]
		public void FarmersWorkEatAndSleepAtTheFarmAndOneHoldsTheStall()
		{
			// By day: two field foods for each half hour in a field
			Farmer farmer = Farmers[0];
			// Clock time of the last harvest, counted from the start of the test.
			double harvest = Clock.Now;
			int food = 0;
			Watch(23.5, () =>
			{
				// An unchanged count means no harvest happened in this step.
				if (farmer.inventory.FoodCount == food)
					return;
				Assert.Equal(food + 2, farmer.inventory.FoodCount);
				// Each harvest must add exactly two foods, 1800 to 2100 game seconds after the
				// previous one.
				Assert.InRange(Clock.Now - harvest, 1800, 1800 + 300);
				harvest = Clock.Now;
				food += 2;
			});
			// food counts two per harvest, so at least ten harvests must happen in the day.
			Assert.True(food >= 20, "worked " + food / 2 + " times");

			// At night: asleep at the farm
			SleepAtFarm();
			WaitUntil(() => Farmers.All(f => f.isSleeping), 120);
			Assert.All(Farmers, f => Assert.True(Gap(f, At("Ferme")) < 0.5f));

			// The morning: one farmer holds the stall four hours, then leaves by its exit
			WaitUntil(() => IsDay, 600);
			// Single fails unless exactly one farmer is selling.
			Farmer vendor = Farmers.Single(Doing<SellFoodRunAction>);
			WaitUntil(() => vendor.IsStatic, 60);
			// Once the vendor stops moving, it must stand on the Place within 0.01.
			Assert.True(Gap(vendor, At("Place")) < 0.01f);
			double opened = Clock.Now;
			// Steps of 0.05 s time the end of selling finely, so four hours ±60 game seconds can
			// be checked.
			while (Doing<SellFoodRunAction>(vendor))
				Run("wait 0.05");
			Assert.InRange(Clock.Now - opened, 4 * 3600 - 60, 4 * 3600 + 60);
			Assert.True(Gap(vendor, At("Sortie")) < 0.01f);

			// Each eats as soon as a need falls under 0.3
			int meals = 0;
			var hunger = Farmers.ToDictionary(f => f, f => f.hunger);
			// Each farmer's lowest need at the previous step, starting at 1.
			var lowest = Farmers.ToDictionary(f => f, f => 1f);
			Watch(20, () =>
			{
				foreach (Farmer f in Farmers)
				{
					float low = Math.Min(f.hunger, Math.Min(f.physicalHealth, f.mentalHealth));
					// All three needs must stay above 0.27 at every step.
					Assert.True(low > 0.27f, f.name + " starves");
					// A rise of more than 0.05 in hunger between two steps counts as a meal, and
					// the lowest need at the step before must have been under 0.3.
					if (f.hunger > hunger[f] + 0.05f)
					{
						Assert.True(lowest[f] < 0.3f, f.name + " ate at " + lowest[f]);
						meals++;
					}
					hunger[f] = f.hunger;
					lowest[f] = low;
				}
			});
			Assert.True(meals >= 3, meals + " meals");
		}
	}

	public class DayCastle : DayPlay
	{
		[Fact]
		public void KingWanderersAndSoldierKeepTheirPlacesAndSleepWhereTheyBelong()
		{
			King king = Find<King>("Roi");
			Soldier soldier = Find<Soldier>("Soldat");
			RandomMover outside = Find<RandomMover>("Vagabond1"), inside = Find<RandomMover>("Vagabond2");
			// The soldier's starting position, which must stay exactly the same all day.
			Vector3 castle = At("Château"), post = soldier.transform.position;
			float r = RandomMoveInCastleRunAction.CASTLE_RADIUS;
			Watch(23.5, () =>
			{
				// The king and Vagabond2 stay within CASTLE_RADIUS of the castle, and Vagabond1
				// may only aim at points at or beyond that radius.
				Assert.True(Gap(king, castle) <= r && Gap(inside, castle) <= r, "out of the castle");
				if (Doing<RandomMoveOutOfCastleRunAction>(outside))
					Assert.True(Vector2.Distance(outside.actions[0].Destination, castle) >= r, "wanders into the castle");
				Assert.Equal(post, soldier.transform.position);
			});

			SleepAtFarm();
			WaitUntil(() => Agents.All(a => a.isSleeping), 120);
			// Once every agent sleeps, the castle's three sleep within 0.5 of it and Vagabond1
			// sleeps at the farm.
			foreach (AI ai in new AI[] { king, soldier, inside })
				Assert.True(Gap(ai, castle) < 0.5f, ai.name + " sleeps out of the castle");
			Assert.True(Gap(outside, At("Ferme")) < 0.5f);
			// The king goes to bed hungry, yet by the morning all three needs are above 0.999.
			Assert.True(king.hunger < 0.6f);

			WaitUntil(() => IsDay, 600);
			Assert.All(new[] { king.hunger, king.physicalHealth, king.mentalHealth }, n => Assert.True(n > 0.999f));
		}
	}

	public class DayNoble : DayPlay
	{
		[Fact]
		public void NobleGivesReplansAtNightAndBuysFromTheVendor()
		{
			IntelligentNoble noble = Find<IntelligentNoble>("Noble");
			// The reference to the current list lets NotSame prove that the night plan replaces
			// the list rather than editing it.
			var plan = noble.actions;
			float opinion = noble.FarmersOpinion;
			Assert.True(plan.Count > 1);

			SleepAtFarm();
			Assert.True(noble.FarmersOpinion > opinion, "no gift raised the farmers' opinion");

			// The night ends once the noble has its new plan
			while (!IsDay)
				Run("wait 0.05");
			Assert.NotSame(plan, noble.actions);
			Assert.Contains(noble.actions, a => a is BuyFoodRunAction);

			Farmer vendor = Farmers.Single(Doing<SellFoodRunAction>);
			// The noble spends exactly what the vendor earns over the half day that follows.
			int money = noble.Money, earned = vendor.Money, stock = vendor.inventory.FoodCount;
			Run("wait 12:00");
			Assert.True(noble.Money < money, "bought nothing");
			Assert.Equal(earned + money - noble.Money, vendor.Money);
			Assert.True(vendor.inventory.FoodCount < stock);
		}
	}

	public class DayNight : DayPlay
	{
		[Fact]
		public void NightJumpsToEightOnlyOnceThePlayerSleepsToo()
		{
			Run("wait 23:50");
			WalkTo("Ferme");
			// The player is awake and away from bed here, so all other agents sleep while the
			// clock keeps its normal pace: five seconds still give 300 game seconds ±1, and it is
			// still night.
			WaitUntil(() => Agents.All(a => a.isSleeping), 120);
			double asleep = Clock.Now;
			Run("wait 5");
			Assert.False(IsDay);
			Assert.InRange(Clock.Now - asleep, 299, 301);

			Run("click Ferme");
			Run("choose Dormir");
			Run("wait 0.1");
			// Within 0.1 s of the player choosing Dormir, the clock text reads the morning.
			Assert.Equal("08:00", Find<TMPro.TextMeshProUGUI>("Heure").text);
		}
	}

	public class DayRules : DayPlay
	{
		[Fact]
		public void ResetWalksToANewPointUntilTheActionsTimeIsSpent()
		{
			// The king's wander walks again to a new point after each pause; the wanderer's
			// long walks outside stop as soon as the half hour is spent
			AI king = Find<King>("Roi"), wanderer = Find<RandomMover>("Vagabond1");
			RunAction wander = king.actions[0], walk = wanderer.actions[0];
			// Actions are compared by reference, so a new action of the same kind ends the loop.
			Func<AI, RunAction, bool> on = (ai, action) => ai.actions.Count > 0 && ai.actions[0] == action;
			int points = 0;
			Vector3 reached = Vector3.zero;
			double ended = 0;
			while (on(king, wander) || on(wanderer, walk))
			{
				Run("wait 0.25");
				// Game seconds since MORNING, which assumes the test starts at the morning.
				double spent = Clock.Now - Clock.MORNING;
				Assert.True(spent < 3600, "never ends");
				// Each new destination the king reaches within 0.1 counts as one point.
				if (Gap(king, wander.Destination) < 0.1f && wander.Destination != reached)
				{
					reached = wander.Destination;
					points++;
				}
				// After 1820 seconds, a wanderer still on its first walk must already stand at its
				// destination, not walk on.
				if (on(wanderer, walk) && spent > 1820)
					Assert.True(Gap(wanderer, walk.Destination) < 0.1f, "still walking at " + spent);
				if (ended == 0 && !on(king, wander))
					ended = spent;
			}
			Assert.True(points >= 3, "walked to " + points + " points");
			// The king's wander must end between 1800 and 2100 seconds after the morning.
			Assert.InRange(ended, 1800, 1800 + 5 * 60);
		}

		[Fact]
		public void PlanKeepsEachActionInItsHours()
		{
			AgentModel model = Find<IntelligentNoble>("Noble").ToAgentModel();
			AIScheduler scheduler = new AIScheduler();
			scheduler.PlanDay(model);

			Assert.Contains(scheduler.plannedActions, a => a is BuyFoodPlanAction);
			// The plan is chained from MORNING, each action starting where the previous one ends,
			// at the model's speed.
			float time = Clock.MORNING;
			foreach (PlanAction action in scheduler.plannedActions)
			{
				float end = time + action.GetTimeToPerform(model.Speed);
				Assert.True(time >= action.getMinHour() && end <= action.getMaxHour(), action + " at " + time / 3600);
				time = end;
			}
		}

		[Fact]
		public void PlanNeverSpendsMoneyOrFoodItLacks()
		{
			AgentModel model = Find<IntelligentNoble>("Noble").ToAgentModel();
			model.Money = 0;
			model.Food = 0;
			// With no money and no food but hunger at 20, the plan may not buy.
			model.Hunger = 20;
			AIScheduler scheduler = new AIScheduler();
			scheduler.PlanDay(model);

			Assert.DoesNotContain(scheduler.plannedActions, a => a is BuyFoodPlanAction);
			foreach (PlanAction action in scheduler.plannedActions)
			{
				// Running sums of the effects must never go below zero at any step, not only at
				// the end.
				model.Money += action.GetMoneyEffect();
				model.Food += action.GetFoodEffect();
				Assert.True(model.Money >= 0 && model.Food >= 0, action + " spends what is lacking");
			}
		}
	}
}
