/*
 * Puts the player to sleep as a coroutine: the player is made static and its first two child
 * objects are hidden, the Clock loses one living agent, and every frame the sleep timer's progress
 * is turned into state gains until the Clock reports day. Then BeginDay is called and the earlier
 * changes are reversed.
 */
using System.Collections;
using UnityEngine;
using Taldatia.Agents.PlanActions.PlanActionParts;
using Taldatia.Environment;
using static Taldatia.Environment.Clock;
using Taldatia.Inventory.Props;
using Taldatia.Utils;

namespace Taldatia.Agents.PlayerActions
{
    /// <summary>
    /// Action faite par le joueur lorsqu'il souhaite aller dormir.
    /// </summary>
    public class GoSleepPlayerAction : PlayerAction
    {
        public Prop playerChoice;

        public Building Building { get; protected set; }

        public GoSleepPlayerAction(Player player, Building building) : base(player)
        {
            this.Building = building;
        }

        public override IEnumerator Run()
        {
            player.SetStatic(2);
            player.gameObject.transform.GetChild(0).gameObject.SetActive(false);
            player.gameObject.transform.GetChild(1).gameObject.SetActive(false);
            player.isSleeping = true;

            CachedBehaviour<Clock>.Instance.RemoveLivingAgent();
            // 28800 is 8 hours at 3600 per hour; the StateViewer returns the Timer whose State is
            // read below.
            Timer timer = GameObject.Instantiate(CachedBehaviour<PrefabAccessor>.Instance.StateViewer).GetComponent<StateViewer>().Init(player, 28800);

            float oldT = 0;

            // The predicate runs once per frame, so it doubles as the per-frame update of the
            // player's state and bars.
            yield return new WaitUntil(() => {

                // Only the growth since the previous frame is passed on, e.g. a State of 0.20 then
                // 0.25 gives 0.05, so the total gain equals State's total change.
                float t = timer.State;
                player.IncreaseStateBySleeping(t - oldT);
                player.UpdateBars();
                oldT = t;
                // The wait ends at daybreak, not when the timer expires.
                return CachedBehaviour<Clock>.Instance.IsDay;
                
            });

            // Runs before the children are shown and the player is freed, so the new day begins
            // while the player is still asleep.
            player.BeginDay();

            player.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            player.gameObject.transform.GetChild(1).gameObject.SetActive(true);
            player.UnsetStatic();
            player.isSleeping = false;
        }
    }
}
