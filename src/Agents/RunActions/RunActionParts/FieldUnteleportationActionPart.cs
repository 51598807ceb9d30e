/*
 * Takes the agent out of the field at the parent action's destination. It calls ExitField, puts
 * the agent back at the field position, lifts the static state and marks the part performed.
 */
using System.Collections;
using UnityEngine;
using Taldatia.Utils;
using Taldatia.Environment;

namespace Taldatia.Agents.RunActions.RunActionParts
{
	public class FieldUnteleportationActionPart : RunActionPart
	{

		public FieldUnteleportationActionPart(Character agent, RunAction action) : base(agent, action) {}

		public override IEnumerator Run()
		{
			FarmersFieldManager farmersFieldManager = CachedBehaviour<ObjectLocalizer>.Instance.FarmersFieldManager;
			Transform field = farmersFieldManager.GetFieldByPosition(parentAction.Destination);

			farmersFieldManager.ExitField(field);
			agent.transform.position = field.position;
			agent.UnsetStatic();
			HasBeenPerformed = true;
			yield break;
		}

	}
}
