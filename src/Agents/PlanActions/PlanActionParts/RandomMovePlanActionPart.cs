/*
 * Describes wandering for a fixed time: it lasts 1800 time units and changes none of hunger,
 * health, money, food or farmers' opinion, so only its duration matters to the plan.
 */
using UnityEngine;

namespace Taldatia.Agents.PlanActions.PlanActionParts
{
    /// <summary>
    /// Partie d'une action planifiée, consistant à évoluer temporairement sur la map.
    /// </summary>
    public class RandomMovePlanActionPart : PlanActionPart
    {
        public RandomMovePlanActionPart()
        {

        }

        public override float GetTimeToPerform()
        {
            // RandomMovePlanAction uses this same value both as its whole plan time and as the
            // duration passed to its run action.
            return 1800;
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
            return 0;
        }

        public override int GetFarmersOpinionEffect()
        {
            return 0;
        }
    }
} 
