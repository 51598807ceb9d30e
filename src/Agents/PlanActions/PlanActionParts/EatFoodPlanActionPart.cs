/*
 * Describes eating one food: one food is used, and hunger, physical health and mental health rise
 * in proportion to the weakest food's Value, over 1 time unit.
 */
using UnityEngine;
using Taldatia.Inventory.Props;

namespace Taldatia.Agents.PlanActions.PlanActionParts
{
    /// <summary>
    /// Partie d'une action planifiée, consistant à manger de la nourriture.
    /// </summary>
    public class EatFoodPlanActionPart : PlanActionPart
    {
        public EatFoodPlanActionPart()
        {

        }

        public override float GetTimeToPerform()
        {
            return 1;
        }

        public override int GetHungerEffect()
        {
            return (int)Food.WeakestFood.Value;
        }

        public override int GetPhysicalHealthEffect()
        {
            // The 0.4 and 0.3 factors are truncated by the int cast; for a Value of 10 this gives
            // hunger 10, physical 4 and mental 3, and for a Value of 2 mental gets 0.
            return (int)(0.4f*Food.WeakestFood.Value);
        }

        public override int GetMentalHealthEffect()
        {
            return (int)(0.3f*Food.WeakestFood.Value);
        }

        public override int GetMoneyEffect()
        {
            return 0;
        }

        public override int GetFoodEffect()
        {
            return -1;
        }

        public override int GetFarmersOpinionEffect()
        {
            return 0;
        }
    }
} 
