using System.Linq;
using Taldatia.Agents;
using Taldatia.Agents.AISpecific;
using Taldatia.Environment;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Fights, talk, the rebellions and the end of the game, played through the host
	/// </summary>
	public class FightTests : Play
	{
		private static CollectiveFarmer Rebels => Find<CollectiveFarmer>("Fermiers");

		private static string Doing(string name) => Find<AI>(name).actions.Select(a => a.GetType().Name).FirstOrDefault() ?? "-";

		/// <summary>
		/// Opens the named agent's choices, walking to it until it is in reach
		/// </summary>
		private void Reach(string name)
		{
			for (int tries = 0; !Run("click " + name).Contains("Attaquer"); tries++)
			{
				Assert.True(tries < 10, name + " out of reach");
				Run("choose Fermer");
				WalkTo(name);
			}
		}

		private void Strike(string name)
		{
			Reach(name);
			Run("choose Attaquer");
		}

		private void EndsInMenu(string end)
		{
			Assert.Contains("[fin] " + end, Run("show"));
			WaitUntil(() => Run("show").StartsWith("scene Menu"), 6);
		}

		/// <summary>
		/// Frame by frame until the rebels are ready: not before every farmer has come to the farm
		/// </summary>
		private void ReadyOnceEveryFarmerHasCome(float seconds)
		{
			Assert.False(Rebels.readyToFightKing);
			for (int frames = 0; !Rebels.readyToFightKing; frames++)
			{
				Assert.True(frames < seconds * 20, "not ready:\n" + Run("show"));
				Run("wait 0.05");
			}
			Vector2 farm = Find<Building>("Ferme").transform.position;
			Assert.All(Farmers, f => Assert.True(Gap(f, farm) < 0.5f, f.name + " away"));
		}

		/// <summary>
		/// Strikes the named agent once a second until the condition holds; answers what showed
		/// </summary>
		private string Fight(string name, System.Func<bool> over)
		{
			string shown = "";
			for (int blows = 0; !over(); blows++)
			{
				Assert.True(blows < 40, "nobody died");
				Strike(name);
				shown += Run("wait 0.3") + Run("show");
				Run("wait 0.7");
			}
			return shown;
		}

		[Fact]
		public void AttackingTheSoldierTradesBlowsUntilADeathAndThePlayersDeathEndsTheGame()
		{
			Player player = Player;
			AI soldier = Find<AI>("Soldat");
			string foe = "Soldat", shown = Fight(foe, () => player.Dead || soldier.Dead);
			Assert.Contains("[dégâts] Joueur: ", shown);
			Assert.Contains("[dégâts] Soldat: ", shown);

			// A dead soldier's body goes; the player fights on until killed
			if (!player.Dead)
			{
				Run("wait 0.6");
				Assert.Null(Find<AI>(foe));
				Fight(foe = "Vagabond2", () => player.Dead);
			}
			Run("wait 1");
			Assert.Null(Find<Player>("Joueur"));
			Assert.NotEqual("SelfDefenseRunAction", Doing(foe));
			EndsInMenu("ÉCHEC");
		}

		[Fact]
		public void TalkingShowsTheAnswerOverTheAgent()
		{
			WalkTo("Soldat");
			Run("click Soldat");
			Run("choose Parler");
			Assert.Matches(@"\[parole\] Soldat: \S", Run("show"));
		}

		[Fact]
		public void AFightEndsWithoutADeathOutOfSightOrAfter120GameSecondsWithoutAnswer()
		{
			// Walking away: the soldier sees the player gone after its own blow
			Strike("Soldat");
			Run("walk -1 -1 1.2");
			Assert.Equal("-", Doing("Soldat"));

			// Standing still: the soldier waits for an answer 120 game seconds after its blow
			Strike("Soldat");
			Run("wait 2.6");
			Assert.Equal("SelfDefenseRunAction", Doing("Soldat"));
			Run("wait 0.8");
			Assert.Equal("-", Doing("Soldat"));
			Assert.False(Player.Dead || Find<AI>("Soldat").Dead);
		}

		[Fact]
		public void AFarmerAttackedAtWorkGivesBackItsPlaceInTheField()
		{
			WaitUntil(() => Farmers.Any(f => f.IsStatic), 60);
			Farmer farmer = Farmers.First(f => f.IsStatic);
			Strike(farmer.name);
			Run("wait 0.1");
			Assert.Equal("SelfDefenseRunAction", Doing(farmer.name));
			Run("walk 0 1 1.5");
			WaitUntil(() => Doing(farmer.name) != "SelfDefenseRunAction", 5);

			// Each field counts the workers really in it
			var manager = Find<FarmersFieldManager>("Champs");
			var workers = (System.Collections.Generic.Dictionary<Transform, int>)typeof(FarmersFieldManager)
				.GetField("workers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(manager);
			foreach (Transform field in manager.transform)
			{
				workers.TryGetValue(field, out int count);
				Assert.Equal(Farmers.Concat<AI>(new[] { Find<AI>("Noble") }).Count(a => a.IsStatic && Gap(a, field.position) < 1.6f), count);
			}
		}

		[Fact]
		public void TheKingKilledByAPlayerNotLeadingTheRebellionIsADefeat()
		{
			King king = Find<King>("Roi");
			Player player = Player;
			for (int blows = 0; !king.Dead; blows++)
			{
				Assert.True(blows < 30 && !player.Dead, "the king still lives");
				Strike("Roi");
				Run("wait 1");
			}
			EndsInMenu("ÉCHEC");
		}

		/// <summary>
		/// Works a field and gives each food to the nearest farmer until the opinion passes .8
		/// </summary>
		private void WinTheFarmers()
		{
			string field = "Champ1";
			while (Player.FarmersOpinion <= .8f)
			{
				WalkTo(field, 0, 1.5f);
				Assert.True(Clock.Now < 2 * Clock.DAY, "still working at " + Run("show"));
				Run("click " + field);
				Run("choose Travailler");
				if (!Player.IsStatic)
				{
					Run("choose Fermer");
					field = field == "Champ1" ? "Champ2" : "Champ1";
					continue;
				}
				WaitUntil(() => !Player.IsStatic, 35);
				for (int tries = 0; Player.inventory.Content.Count > 0 && Player.FarmersOpinion <= .8f; tries++)
				{
					Assert.True(tries < 20, "no farmer took the food");
					Farmer farmer = Farmers.OrderBy(f => (f.transform.position - Player.transform.position).sqrMagnitude).First();
					WalkTo(farmer.name);
					if (Run("click " + farmer.name).Contains("Faire un don"))
					{
						Run("choose Faire un don");
						Run("choose " + Player.inventory.Content.Keys.First().Name);
						Run("wait 0.1");
					}
					else
						Run("choose Fermer");
				}
			}
		}

		[Fact]
		public void ThePlayersRebellionGathersEveryFarmerThenKillsTheKingForAVictory()
		{
			WinTheFarmers();
			WalkTo("Ferme", 0, -1.5f);
			Assert.Contains("Mener la rébellion", Run("click Ferme"));
			Run("choose Mener la rébellion");
			Assert.Same(Player, Rebels.rebel);

			// Held until every farmer has come to the meeting at the farm
			Assert.True(Player.IsStatic);
			ReadyOnceEveryFarmerHasCome(120);
			WaitUntil(() => !Player.IsStatic, 3);
			Assert.Contains("Nous passons à l'attaque!", Run("show"));

			Assert.All(Farmers, f => Assert.Equal("KillKingRunAction", Doing(f.name)));

			// The player strikes the king as the farmers do, then steps back: the king, turned to
			// the player, leaves the farmers unanswered, and they must go after him again
			King king = Find<King>("Roi");
			Run("walk 1 1 8");
			Reach("Roi");
			for (int frames = 0; Doing("Roi") != "SelfDefenseRunAction"; frames++)
			{
				Assert.True(frames < 1200, "the farmers never came");
				Run("wait 0.05");
			}
			Assert.Contains("ok", Run("choose Attaquer"));
			Run("walk -1 -1 1.5");
			Assert.False(king.Dead);
			WaitUntil(() => king.Dead, 60);
			EndsInMenu("VICTOIRE");
		}

		[Fact]
		public void TheNoblesRebellionComesWithItsOpinionAndEndsInDefeat()
		{
			IntelligentNoble noble = Find<IntelligentNoble>("Noble");
			while (!Rebels.rebel)
			{
				Assert.True(Clock.Now < 20 * Clock.DAY, "no rebellion");
				Run("wait 5");
			}
			Assert.Same(noble, Rebels.rebel);
			Assert.True(noble.FarmersOpinion > .8f);

			ReadyOnceEveryFarmerHasCome(600);
			King king = Find<King>("Roi");
			WaitUntil(() => king.Dead, 600);
			EndsInMenu("ÉCHEC");
		}
	}
}
