/*
 * Base for one step of a RunAction: subclasses run their work as the Run coroutine and set
 * HasBeenPerformed when they succeed; Reset clears that flag.
 */
using System.Collections;

namespace Taldatia.Agents.RunActions.RunActionParts
{
	public abstract class RunActionPart
	{

		public bool HasBeenPerformed { get; protected set; }

		protected RunAction parentAction;
		protected Character agent;


		public RunActionPart(Character agent, RunAction action)
		{
			this.agent = agent;
			this.parentAction = action;
			this.HasBeenPerformed = false;
		}


		public abstract IEnumerator Run();


		public void Reset()
		{
			HasBeenPerformed = false;
		}
	}
}
