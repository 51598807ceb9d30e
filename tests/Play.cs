using System;
using System.Linq;
using Example;
using UnityEngine;
using Taldatia.Agents;
using Taldatia.Agents.AISpecific;
using Xunit;

// The engine stand-in and the game keep static state: one game at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// A game played as a player plays it, through the host's typed commands
	/// </summary>
	public abstract class Play
	{
		protected readonly Host host = new Host();

		/// <summary>
		/// From the menu into MainScene, unless the test starts at the menu
		/// </summary>
		protected Play(bool intoGame = true)
		{
			UnityEngine.Random.InitState(7);
			if (!intoGame)
				return;

			Run("choose Jouer");
			Run("wait 2");
			Assert.NotNull(Player);
		}

		/// <summary>
		/// Runs a command; no script may fail on the way
		/// </summary>
		protected string Run(string command)
		{
			string answer = host.Run(command);
			Assert.DoesNotContain("script error", answer);
			return answer;
		}

		protected static Player Player => Host.Find<Player>("Joueur");

		protected static T Find<T>(string name) where T : Component => Host.Find<T>(name);

		protected static Farmer[] Farmers => new[] { 1, 2, 3 }.Select(i => Find<Farmer>("Fermier" + i)).ToArray();

		protected static float Gap(Component c, Vector3 p) => Vector2.Distance(c.transform.position, p);

		/// <summary>
		/// Walks the player next to the named object, along x then y
		/// </summary>
		protected void WalkTo(string name, float dx = 0, float dy = -1)
		{
			Vector3 to = host.Find(name).transform.position + new Vector3(dx, dy);
			Vector3 d = to - Player.transform.position;
			Run(FormattableString.Invariant($"walk {Math.Sign(d.x)} 0 {Math.Abs(d.x) / 4}"));
			d = to - Player.transform.position;
			Run(FormattableString.Invariant($"walk 0 {Math.Sign(d.y)} {Math.Abs(d.y) / 4}"));
		}

		/// <summary>
		/// Lets the game run, a second at a time, until the condition holds
		/// </summary>
		protected void WaitUntil(Func<bool> condition, float seconds)
		{
			for (float waited = 0; !condition(); waited++)
			{
				Assert.True(waited < seconds, "still waiting after " + seconds + " s:\n" + host.Run("show"));
				Run("wait 1");
			}
		}
	}
}
