/*
 * Describes working a field for 1800 time units, which yields FOOD_EFFECT foods and lowers
 * physical health by 1, with no change to hunger, mental health, money or farmers' opinion.
 */
using UnityEngine;
using Taldatia.Inventory.Props;

namespace Taldatia.Agents.PlanActions.PlanActionParts
{
    /// <summary>
    /// Partie d'une action planifiée, consistant à travailler dans le champ d'un fermier.
    /// </summary>
    public class WorkInFieldPlanActionPart : PlanActionPart
    {
        /// <summary>
        /// Also read by WorkInFieldPlayerAction as the number of random foods it gives, so the plan
        /// estimate and the player's gain stay the same.
        /// </summary>
        public static int FOOD_EFFECT = 2;

        public WorkInFieldPlanActionPart()
        {

        }

        public override float GetTimeToPerform()
        {
            return 1800;
        }

        public override int GetHungerEffect()
        {
            return 0;
        }

        public override int GetPhysicalHealthEffect()
        {
            return -1;
        }

        public override int GetMentalHealthEffect()
        {
            return 0;
        }

        public override int GetMoneyEffect()
        {
            return 0;
        }

        public override int GetFoodEffect()
        {
            return FOOD_EFFECT;
        }

        public override int GetFarmersOpinionEffect()
        {
            return 0;
        }
    }
} 
