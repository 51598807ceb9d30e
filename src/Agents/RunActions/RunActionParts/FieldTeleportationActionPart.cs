/*
 * Moves the agent into the farmers' field at the parent action's destination. If
 * FarmersFieldManager refuses entry, the parent action is reset; otherwise the agent is held
 * static and placed near the field position.
 */
using System.Collections;
using UnityEngine;
using Taldatia.Utils;
using Taldatia.Environment;

namespace Taldatia.Agents.RunActions.RunActionParts
{
	public class FieldTeleportationActionPart : RunActionPart
	{

		public FieldTeleportationActionPart(Character agent, RunAction action) : base(agent, action) {}

		public override IEnumerator Run()
		{
			FarmersFieldManager farmersFieldManager = CachedBehaviour<ObjectLocalizer>.Instance.FarmersFieldManager;
			Transform field = farmersFieldManager.GetFieldByPosition(parentAction.Destination);
			
			if (!farmersFieldManager.EnterField(field))
			{
				parentAction.Reset();
				yield break;
			}

			agent.SetStatic(2);

			// Offset of length 0 to 1.5 in the x-y plane, in a random direction.
			Vector3 offset = Vector3.Normalize(new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f))) * Random.value * 1.5f;
			agent.transform.position = field.position + offset;
			HasBeenPerformed = true;
			yield break;
		}

	}
}
