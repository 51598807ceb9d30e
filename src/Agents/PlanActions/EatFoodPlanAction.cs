/*
 * Plans eating one food where the character already stands, at any hour of the day; its part gives
 * hunger and health gains for one food, and ToRunAction returns an EatFoodRunAction.
 */
using UnityEngine;
using Taldatia.Agents.RunActions;
using Taldatia.Agents.PlanActions.PlanActionParts;
using Taldatia.Environment;
using Taldatia.Utils;

namespace Taldatia.Agents.PlanActions
{
    /// <summary>
    /// Action du plan consistant à manger de la barbaque.
    /// </summary>
    public class EatFoodPlanAction : PlanAction
    {
        public EatFoodPlanAction(Vector3 initPosition) : base(initPosition)
        {
            // Destination equals the start, so the distance term of GetTimeToPerform is zero and
            // only the part's time of 1 counts.
            this.Destination = initPosition;
            this.actionParts.Add(new EatFoodPlanActionPart());
        }

        public override RunAction ToRunAction(Character character)
        {
            return new EatFoodRunAction(character);
        }

        public override uint getMinHour() { return 0; }
        public override uint getMaxHour() { return Clock.DAY; }
    }
} 
