using System.Collections;
using UnityEngine;
using Taldatia.Agents.PlanActions.PlanActionParts;
using Taldatia.Environment;
using static Taldatia.Environment.Clock;
using Taldatia.Utils;

namespace Taldatia.Agents.PlayerActions
{
    /// <summary>
    /// Action faite par le joueur pour rejoindre et mener la rébellion des paysans.
    /// </summary>
    public class LeadRebellionPlayerAction : PlayerAction
    {
        public LeadRebellionPlayerAction(Player player) : base(player) { }

        public override IEnumerator Run()
        {
            CachedBehaviour<CollectiveFarmer>.Instance.JoinRebellionGroup(player);
            player.SetStatic(2);

            // 2 minutes of game time; the wait uses 2 * 60 / SPEED = 2 real seconds per round.
            int nbMinute = 2;
            // A new state viewer is spawned each round until the collective is ready, so the
            // player stays frozen until then.
            while (!CachedBehaviour<CollectiveFarmer>.Instance.readyToFightKing)
            {
                GameObject.Instantiate(CachedBehaviour<PrefabAccessor>.Instance.StateViewer).GetComponent<StateViewer>().Init(player, new Timer(nbMinute * 60L));
                yield return new WaitForSeconds(nbMinute * 60 / SPEED);
            }
            GameObject.Instantiate(CachedBehaviour<PrefabAccessor>.Instance.EffectCanvasPrefab, player.transform).GetComponent<EffectViewer>().Init("Nous passons à l'attaque!", Color.white);
            player.UnsetStatic();
        }
    }
}
