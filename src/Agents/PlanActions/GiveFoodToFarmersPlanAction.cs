using UnityEngine;
using Taldatia.Agents.RunActions;
using Taldatia.Agents.PlanActions.PlanActionParts;
using Taldatia.Environment;
using Taldatia.Utils;

namespace Taldatia.Agents.PlanActions
{
    /// <summary>
    /// Action du plan consistant à donner de la nourriture aux fermiers près de la ferme.
    /// </summary>
    public class GiveFoodToFarmersPlanAction : PlanAction
    {
        public GiveFoodToFarmersPlanAction(Vector3 initPosition) : base(initPosition)
        {
            // Always goes to the farm, whatever the start position.
            this.Destination = CachedBehaviour<ObjectLocalizer>.Instance.Farm.transform.position;
            this.actionParts.Add(new GiveFoodToFarmersPlanActionPart());
        }

        public override RunAction ToRunAction(Character character)
        {
            return new GiveFoodToFarmersRunAction(character);
        }

        /// <summary>
        /// Allowed at any hour of the day.
        /// </summary>
        public override uint getMinHour() { return 0; }
        public override uint getMaxHour() { return Clock.DAY; }
    }
} 
