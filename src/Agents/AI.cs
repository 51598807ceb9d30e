using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using Taldatia.Agents.InterfaceActions;
using Taldatia.Agents.Messages;
using Taldatia.Agents.PlayerActions;
using Taldatia.Agents.RunActions;
using Taldatia.Agents.Scheduler;
using Taldatia.Environment;
using Taldatia.Utils;

namespace Taldatia.Agents
{
	/// <summary>
	/// A character led by its queue of run actions, walking with its NavMeshAgent
	/// </summary>
	public class AI : Character
	{
		public List<RunAction> actions = new List<RunAction>();

		/// <summary>
		/// Set while a self-defence was put before the queue
		/// </summary>
		public bool actionsReordered;

		private RunAction current;
		private Coroutine running;

		public bool CloseEnough => InteractableObject.InReach(transform);

		protected override void Update()
		{
			base.Update();

			// An attack from someone this agent is not fighting is answered at once
			AttackMessage attack = Messages.OfType<AttackMessage>().FirstOrDefault(m => !(current is IBattleAction battle && battle.GetOpponent() == m.Sender));
			if (attack != null)
			{
				if (running != null)
					StopCoroutine(running);
				current?.Interrupt();
				current = null;

				actions.Insert(0, new SelfDefenseRunAction(this, attack.Sender));
				actionsReordered = true;
				// The first blow, taken as the self-defence is made, may have killed this agent
				if (!Dead)
					LaunchNextAction();
			}
			else if (current == null)
				LaunchNextAction();
		}

		/// <summary>
		/// Runs the first action of the queue; with none, sleeps at night and stands by day
		/// </summary>
		protected virtual void LaunchNextAction()
		{
			if (actions.Count == 0 && !CachedBehaviour<Clock>.Instance.IsDay)
				actions.Add(new GoSleepRunAction(this));

			if (actions.Count > 0)
			{
				current = actions[0];
				running = StartCoroutine(Run(current));
			}
		}

		private IEnumerator Run(RunAction action)
		{
			yield return action.Run();

			actions.Remove(action);
			actionsReordered = false;
			if (current == action)
				current = null;
		}

		public override void SetStatic(int direction)
		{
			base.SetStatic(direction);
			GetComponent<NavMeshAgent>().ResetPath();
		}

		public virtual Dictionary<string, UnityAction> Interact(Player player)
		{
			return new Dictionary<string, UnityAction>
			{
				{ "Parler", () => player.SendMessage(new DefaultMessage(this)) },
				{ "Attaquer", () => player.StartAction(new BattlePlayerAction(player, this)) }
			};
		}

		public AgentModel ToAgentModel()
		{
			return new AgentModel
			{
				Position = transform.position,
				Speed = Clock.SPEED / GetComponent<NavMeshAgent>().speed,
				Hunger = Mathf.RoundToInt(hunger * 100),
				PhysicalHealth = Mathf.RoundToInt(physicalHealth * 100),
				MentalHealth = Mathf.RoundToInt(mentalHealth * 100),
				FarmersOpinion = Mathf.RoundToInt(FarmersOpinion * 100),
				Money = Money,
				Food = inventory.FoodCount
			};
		}
	}
}
