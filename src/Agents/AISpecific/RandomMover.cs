/*
 * Runs a wandering agent whose needs refill each morning; with an empty queue it roams inside or
 * outside the castle by day and sleeps at night.
 */
using Taldatia.Environment;
using Taldatia.Agents.RunActions;
using Taldatia.Utils;
using UnityEngine;

namespace Taldatia.Agents.AISpecific
{
	public class RandomMover : AI
    {
		[SerializeField] private bool moveInCastle;
		/// <summary>
		/// Exposes the inspector choice moveInCastle under the name SleepInCastle.
		/// </summary>
		public bool SleepInCastle { get { return moveInCastle; } }

        
		protected override void Start()
        {
            base.Start();

            hasActionDuringNight = false;
		}

        public override void BeginDay()
        {
            base.BeginDay();

            hunger = 1;
            mentalHealth = 1;
            physicalHealth = 1;
        }

		protected override void LaunchNextAction()
		{
			if (actions.Count == 0)
			{
                if (CachedBehaviour<Clock>.Instance.IsDay)
                    actions.Add(moveInCastle ? (RunAction)new RandomMoveInCastleRunAction(this, 30*60) : new RandomMoveOutOfCastleRunAction(this, 30*60));
                else
					actions.Add(new GoSleepRunAction(this));
			}

            base.LaunchNextAction();
		}
	}
}
