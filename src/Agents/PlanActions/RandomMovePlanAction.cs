/*
 * Plans a timed wander out of the castle at any hour; the plan time is only its part's duration,
 * with no travel term, and the run action receives that same duration.
 */
using UnityEngine;
using Taldatia.Agents.RunActions;
using Taldatia.Agents.PlanActions.PlanActionParts;

namespace Taldatia.Agents.PlanActions
{
    /// <summary>
    /// Action consistant à évoluer sur la map temporairement.
    /// </summary>
    public class RandomMovePlanAction : PlanAction
    {
        public RandomMovePlanAction(Vector3 initPosition) : base(initPosition)
        {
            // Zero is a placeholder destination; the GetTimeToPerform override below never reads
            // it.
            this.Destination = Vector3.zero;
            this.actionParts.Add(new RandomMovePlanActionPart());
        }

        /// <summary>
        /// Ignores speed and Destination, so this plan's time is always its part's duration.
        /// </summary>
        public override float GetTimeToPerform( float speed)
        {
            return actionParts[0].GetTimeToPerform();
        }

        public override RunAction ToRunAction(Character character)
        {
            // Expects the part added in the constructor to be at index 0.
            float time = actionParts[0].GetTimeToPerform();
            return new RandomMoveOutOfCastleRunAction(character,  time);
        }

        public override uint getMinHour() { return 0; }
        public override uint getMaxHour() { return Environment.Clock.DAY; }
    }
} 
