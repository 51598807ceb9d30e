/*
 * Plans working in the first field that GetFields lists for the start position, allowed at any
 * hour; its part supplies the food gain and health loss, and ToRunAction returns a
 * WorkInFieldRunAction.
 */
using UnityEngine;
using Taldatia.Agents.RunActions;
using Taldatia.Agents.PlanActions.PlanActionParts;
using Taldatia.Environment;
using Taldatia.Utils;

namespace Taldatia.Agents.PlanActions
{
    /// <summary>
    /// Action du plan consistant à récolter de la barbaque.
    /// </summary>
    public class WorkInFieldPlanAction : PlanAction
    {
        public WorkInFieldPlanAction(Vector3 initPosition) : base(initPosition)
        {
            // Takes element 0, so an empty field list makes the constructor throw.
            this.Destination = CachedBehaviour<ObjectLocalizer>.Instance.FarmersFieldManager.GetFields(initPosition)[0].position;
            this.actionParts.Add(new WorkInFieldPlanActionPart());
        }

        public override RunAction ToRunAction(Character character)
        {
            return new WorkInFieldRunAction(character);
        }

        public override uint getMinHour() { return 0; }
        public override uint getMaxHour() { return Environment.Clock.DAY; }
    }
} 
