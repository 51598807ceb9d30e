/*
 * Describes selling one food at the castle: one food is removed and money rises by the weakest
 * food's price, over 1 time unit, with no other effect.
 */
using UnityEngine;
using Taldatia.Inventory.Props;

namespace Taldatia.Agents.PlanActions.PlanActionParts
{
    /// <summary>
    /// Partie d'une action planifiée, consistant à vendre de la nourrirture au chateau.
    /// </summary>
    public class SellFoodInCastlePlanActionPart : PlanActionPart
    {
        public SellFoodInCastlePlanActionPart()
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
            // Positive counterpart of BuyFoodPlanActionPart's cost; the int cast truncates, so a
            // price of 3.7 would give 3.
            return ((int)Food.WeakestFood.Price);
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
