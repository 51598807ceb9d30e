/*
 * Describes giving one food to the farmers: it takes 1 time unit, removes one food and raises
 * farmers' opinion by OPINION_EFFECT, leaving hunger, health and money unchanged.
 */
using UnityEngine;

namespace Taldatia.Agents.PlanActions.PlanActionParts
{
    /// <summary>
    /// Partie d'une action planifiée, consistant à donner de la nourriture aux fermiers.
    /// </summary>
    public class GiveFoodToFarmersPlanActionPart : PlanActionPart
    {
        /// <summary>
        /// Public and static, so a change here changes the opinion gain for every instance.
        /// </summary>
        public static int OPINION_EFFECT = 2;

        public GiveFoodToFarmersPlanActionPart()
        {

        }

        public override float GetTimeToPerform()
        {
            return 1;
        }

        public override int GetHungerEffect()
        {
            return 0;
        }

        public override int GetPhysicalHealthEffect()
        {
            return 0;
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
            return -1;
        }

        public override int GetFarmersOpinionEffect()
        {
            return OPINION_EFFECT;
        }
    }
} 
