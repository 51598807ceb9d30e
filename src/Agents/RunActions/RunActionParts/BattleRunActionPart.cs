/*
 * Runs a turn-based fight between the agent and one opponent. On the agent's turn it sends an
 * AttackMessage and waits the attack delay; otherwise it waits for the opponent's AttackMessage
 * and applies it through Shot. Turns alternate until someone dies, the opponent leaves
 * PeopleAround, or no attack arrives within 120 timer units.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using static Taldatia.Environment.Clock;
using Taldatia.Agents.Messages;

namespace Taldatia.Agents.RunActions.RunActionParts
{
	public class BattleRunActionPart : RunActionPart
	{

		public Character Opponent { get; private set; }

		private bool agentTurn;

		private bool defending;

		private bool opponentNoLongerAnswering = false;

		public BattleRunActionPart(Character agent, RunAction action, Character opponent, bool agentTurn, bool defending) 
			: base(agent, action)
		{
			Opponent = opponent;
			this.defending = defending;
			this.agentTurn = agentTurn;
			
			// A defender that starts on its own turn first takes any attack the opponent already
			// queued.
			if (defending && agentTurn) CheckMessages();
		}


		public override IEnumerator Run()
		{	
			if (Opponent == null || agent == null)
			{
				parentAction.Reset();
				yield break;
			}
			
			while (!agent.Dead && !Opponent.Dead && agent.PeopleAround.Contains(Opponent) && !opponentNoLongerAnswering)
			{
				if (agentTurn) 
				{
					if (agent.IsAbleToAttack)
					{
						yield return AttackOpponent();
					}
					else
					{
						HasBeenPerformed = true;
						break;
					}
				} 
				else 
				{
					yield return ReceiveAttack();
				}

				agentTurn = !agentTurn;
			}

			// Only a death, or a defender that left the loop without being performed, clears the
			// opponent's leftover messages and counts as done. An attacker whose opponent left or
			// stopped answering resets the parent action instead.
			if (agent.Dead || Opponent.Dead || (defending && !HasBeenPerformed))
			{
				agent.Messages.RemoveAll(m => m.Sender == Opponent);
				HasBeenPerformed = true;
			}
			else parentAction.Reset();

		}


		private IEnumerator AttackOpponent()
		{
			bool critical = Random.value < 0.1f;
			
			float minFactor = 0.8f;
			float maxFactor = 1.2f;
			float baseAttack = agent.ComputeAttackStrength();
			
			float attackStrength = Random.Range(baseAttack * minFactor, baseAttack * maxFactor) * (critical ? 2 : 1);

			Opponent.SendMessage(new AttackMessage(agent, attackStrength, critical, defending));
			yield return new WaitForSeconds(agent.ComputeAttackDelay());
		}


		private IEnumerator ReceiveAttack()
		{
			Timer timer = new Timer(120);

			while (!timer.IsTimeOut)
			{
				yield return new WaitUntil(() => timer.IsTimeOut || agent.Messages.Count > 0);

				// Messages from other senders also end the wait; if no AttackMessage from the
				// opponent is found, the loop waits again on the same timer.
				if (!timer.IsTimeOut && CheckMessages()) yield break;
			}

			opponentNoLongerAnswering = true;
		}


		private bool CheckMessages()
		{
			foreach (Message message in agent.Messages.Where(m => m.Sender == Opponent))
			{
				if (message is AttackMessage)
				{
					agent.Messages.Remove(message);
					AttackMessage attackMessage = (AttackMessage) message;
					agent.Shot(attackMessage.Damages, attackMessage.Critical, agent.transform.position - attackMessage.Sender.transform.position);
					return true;
				}
			}

			return false;
		}


	}
}
