/*
 * Describes buying one food: it takes 1 time unit, costs the weakest food's price in money and
 * adds one food, with no effect on hunger, health or farmers' opinion.
 */
using UnityEngine;
using Taldatia.Inventory.Props;

namespace Taldatia.Agents.PlanActions.PlanActionParts
{
    /// <summary>
    /// Partie d'une action planifiée, consistant à acheter de la nourriture.
    /// </summary>
    public class BuyFoodPlanActionPart : PlanActionPart
    {
        /// <summary>
        /// Computed once, when the class is first used, from Food.WeakestFood.Price; the cast
        /// truncates before negation, so a price of 3.7 would give -3.
        /// </summary>
        public static int MONEY_EFFECT = -(int)Food.WeakestFood.Price;
        public static int FOOD_EFFECT = 1;

        public BuyFoodPlanActionPart()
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
            return MONEY_EFFECT;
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
