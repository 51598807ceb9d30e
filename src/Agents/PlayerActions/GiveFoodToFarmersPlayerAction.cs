/*
 * Lets the player pick a food from the inventory through a popup and sends it to the farmer as a
 * GiftMessage; closing the popup without a pick sends nothing. This action changes neither
 * inventory nor money.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Taldatia.Inventory.Props;
using Taldatia.Agents.PlanActions.PlanActionParts;
using Taldatia.Agents.Messages;
using Taldatia.UI;
using Taldatia.Utils;

namespace Taldatia.Agents.PlayerActions
{
    /// <summary>
    /// Action faites par le joueur lorsqu'il souhaite donner de la nouriture aux fermiers près de la ferme.
    /// </summary>
    public class GiveFoodToFarmersPlayerAction : PlayerAction
    {
        public Prop playerChoice;

        public AI Farmer { get; protected set; }

        public GiveFoodToFarmersPlayerAction(Player player, AI farmer) : base(player) 
        {
            this.Farmer = farmer;
        }

        public override IEnumerator Run()
        {
            // This local hides the public playerChoice field, so the callback writes only the
            // local and the field stays null.
            Prop playerChoice = null;
            ChoicesPopup choicesPopup = GameObject.Instantiate(CachedBehaviour<PrefabAccessor>.Instance.ChoicesPopupPrefab).GetComponentInChildren<ChoicesPopup>();

            // One button per inventory key; each key is cast to Food by the foreach.
            foreach (Food f in player.inventory.Content.Keys)
            {
                choicesPopup.AddAction(f.Name, () => {
                    playerChoice = f;
                    choicesPopup.Close();
                });
            }
            choicesPopup.Show(player.transform, ChoicesPopup.lastOffset);

            // A destroyed popup compares as false, so closing it without a pick also ends the
            // wait.
            yield return new WaitUntil(() => playerChoice != null || !choicesPopup);

            if (playerChoice != null)
            {
                Farmer.SendMessage(new GiftMessage(player, playerChoice));
            }
        }
    }
}
