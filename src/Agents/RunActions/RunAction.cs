using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Taldatia.Agents.RunActions.RunActionParts;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// An action carried out by an agent: it walks to its destination, then runs its parts in
	/// order. A reset clears the parts and starts again from the walk.
	/// </summary>
	public abstract class RunAction
	{
		protected Character agent;
		protected List<RunActionPart> parts = new List<RunActionPart>();
		private bool reset;

		public Vector3 Destination { get; protected set; }

		protected RunAction(Character agent)
		{
			this.agent = agent;
		}

		/// <summary>
		/// Chooses the destination before each walk
		/// </summary>
		protected virtual void Prepare()
		{
			Destination = agent.transform.position;
		}

		/// <summary>
		/// An action over stops walking and does not start again after a reset
		/// </summary>
		protected virtual bool IsOver => false;

		/// <summary>
		/// Set by the actions whose first part takes a place (a field, a stall) that their last
		/// part gives back
		/// </summary>
		protected virtual bool TakesAPlace => false;

		private bool Arrived => Vector2.Distance(agent.transform.position, Destination) < 0.1f;

		public virtual IEnumerator Run()
		{
			do
			{
				reset = false;
				parts.ForEach(p => p.Reset());
				Prepare();

				NavMeshAgent navigation = agent.GetComponent<NavMeshAgent>();
				navigation.SetDestination(Destination);
				yield return new WaitUntil(() => Arrived || IsOver);

				// The action's time ran out on the way: it stops there
				if (!Arrived)
				{
					navigation.ResetPath();
					yield break;
				}

				foreach (RunActionPart part in parts)
				{
					yield return part.Run();
					if (reset)
						break;
				}
			}
			while (reset && !IsOver);
		}

		public void Reset() => reset = true;

		/// <summary>
		/// Stops the action midway: the place it holds is given back
		/// </summary>
		public void Interrupt()
		{
			if (TakesAPlace && parts[0].HasBeenPerformed && !parts[parts.Count - 1].HasBeenPerformed)
				agent.StartCoroutine(parts[parts.Count - 1].Run());
		}
	}
}
