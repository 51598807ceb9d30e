/*
 * Plans going to the castle to sell one food, allowed at any hour; its part supplies the money and
 * food deltas, and ToRunAction returns a SellFoodInCastleRunAction.
 */
using UnityEngine;
using Taldatia.Agents.RunActions;
using Taldatia.Agents.PlanActions.PlanActionParts;
using Taldatia.Environment;
using Taldatia.Utils;

namespace Taldatia.Agents.PlanActions
{
    /// <summary>
    /// Action du plan consistant à vendre de la barbaque au château.
    /// </summary>
    public class SellFoodInCastlePlanAction : PlanAction
    {
        public SellFoodInCastlePlanAction(Vector3 initPosition) : base(initPosition)
        {
            // The castle's current position is read once, when the plan is built; later moves of
            // the castle don't change this plan's travel time.
            this.Destination = CachedBehaviour<ObjectLocalizer>.Instance.Castle.transform.position;
            this.actionParts.Add(new SellFoodInCastlePlanActionPart());
        }

        public override RunAction ToRunAction(Character character)
        {
            return new SellFoodInCastleRunAction(character);
        }

        public override uint getMinHour() { return 0; }
        public override uint getMaxHour() { return Environment.Clock.DAY; }
    }
} 
