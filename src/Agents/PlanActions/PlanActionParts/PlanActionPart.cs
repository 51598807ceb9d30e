/*
 * Contract for one step of a plan: each subclass reports its duration and six integer deltas,
 * which PlanAction sums over its parts to rate the whole plan.
 */
using UnityEngine;

namespace Taldatia.Agents.PlanActions.PlanActionParts
{
    /// <summary>
    /// Partie d'une action planifiée.
    /// </summary>
    public abstract class PlanActionPart
    {
        public PlanActionPart()
        {

        }

        public abstract float GetTimeToPerform();
        public abstract int GetHungerEffect();
        public abstract int GetPhysicalHealthEffect();
        public abstract int GetMentalHealthEffect();
        public abstract int GetMoneyEffect();
        public abstract int GetFoodEffect();
        public abstract int GetFarmersOpinionEffect();
    }
} 
