/*
 * Plans buying one food at the first market that GetFoodMarkets lists for the start position,
 * allowed only in a morning window; its single part supplies the cost and food deltas, and
 * ToRunAction turns the plan into a BuyFoodRunAction.
 */
using UnityEngine;
using Taldatia.Agents.RunActions;
using Taldatia.Agents.PlanActions.PlanActionParts;
using Taldatia.Environment;
using Taldatia.Utils;

namespace Taldatia.Agents.PlanActions
{
    /// <summary>
    /// Action du plan consistant à acheter de la barbaque.
    /// </summary>
    public class BuyFoodPlanAction : PlanAction
    {
        public BuyFoodPlanAction(Vector3 initPosition) : base(initPosition)
        {
            // Takes element 0, so an empty market list makes the constructor throw.
            this.Destination = CachedBehaviour<ObjectLocalizer>.Instance.MarketManager.GetFoodMarkets(initPosition)[0].position;
            this.actionParts.Add(new BuyFoodPlanActionPart());
        }

        public override RunAction ToRunAction(Character character)
        {
            return new BuyFoodRunAction(character);
        }

        /// <summary>
        /// Times are seconds since midnight: 9*3600 + 30*60 = 34200 (9:30), and the maximum 12*3600
        /// = 43200 (noon).
        /// </summary>
        public override uint getMinHour() { return (9 * 3600 + 30*60); }
        public override uint getMaxHour() { return (12 * 3600); }
    }
} 
