/*
 * Sends one randomized attack from the player to the AI opponent as an AttackMessage, then yields
 * once.
 */
using System.Collections;
using UnityEngine;
using Taldatia.Utils;
using Taldatia.Agents.Messages;

namespace Taldatia.Agents.PlayerActions
{
	public class BattlePlayerAction : PlayerAction
	{
        public AI Opponent { get; protected set; }

		public BattlePlayerAction(Player player, AI opponent) : base(player) 
        {
            Opponent = opponent;
        }


        public override IEnumerator Run()
        {
			bool critical = Random.value < 0.1f;
			
			float minFactor = 0.8f;
			float maxFactor = 1.2f;
			float baseAttack = player.ComputeAttackStrength();
			
			// Damage is 80% to 120% of base strength, doubled on a 10% critical; base 50 gives 40
			// to 60, or 80 to 120 when critical.
			float attackStrength = Random.Range(baseAttack * minFactor, baseAttack * maxFactor) * (critical ? 2 : 1);

			Opponent.SendMessage(new AttackMessage(player, attackStrength, critical, false));
            yield return true;
        }

    }
}
