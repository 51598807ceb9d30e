/*
 * Each try walks to a field drawn at random, then enters it, works and leaves it; after a reset a
 * new field is drawn.
 */
using System.Collections.Generic;
using UnityEngine;
using Taldatia.Agents.RunActions.RunActionParts;
using Taldatia.Environment;
using Taldatia.Utils;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// Works half an hour in a field, another one when it is full
	/// </summary>
	public class WorkInFieldRunAction : RunAction
	{
		public WorkInFieldRunAction(Character agent) : base(agent)
		{
			// Keep the leaving part last: with TakesAPlace set, Interrupt runs the last part to
			// free the field taken by the first.
			parts.Add(new FieldTeleportationActionPart(agent, this));
			parts.Add(new WorkInFieldRunActionPart(agent, this));
			parts.Add(new FieldUnteleportationActionPart(agent, this));
		}

		protected override bool TakesAPlace => true;

		protected override void Prepare()
		{
			List<Transform> fields = CachedBehaviour<ObjectLocalizer>.Instance.FarmersFieldManager.GetFields(agent.transform.position);
			// Random.Range with ints excludes its maximum, so the index runs from 0 to Count - 1;
			// this needs at least one field.
			Destination = fields[Random.Range(0, fields.Count)].position;
		}
	}
}
