/*
 * Lets the player pick one food from the inventory through a popup and sell it at the castle: the
 * food is removed, money rises by its price, and the inventory view and two floating labels are
 * updated. Closing the popup without a pick changes nothing.
 */
using System.Collections;
using UnityEngine;
using Taldatia.Inventory.Props;
using Taldatia.UI;
using Taldatia.Utils;

namespace Taldatia.Agents.PlayerActions
{
    /// <summary>
    /// Action faite par le joueur pour vendre de la nourriture au château.
    /// </summary>
    public class SellFoodInCastlePlayerAction : PlayerAction
    {
        public SellFoodInCastlePlayerAction(Player player) : base(player) { }

        public override IEnumerator Run()
        {
            // Local choice written by the button callback; the wait below polls it.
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

            // A destroyed popup compares as false in Unity, so closing it without a pick also ends
            // the wait, with the choice still null.
            yield return new WaitUntil(() => playerChoice != null || !choicesPopup);

            if (playerChoice != null)
            {
                player.inventory.Remove(playerChoice);
                // Price is truncated to int for the money change, so 3.7 would add 3 while the
                // label below shows Price unconverted.
                player.ChangeMoney((int)playerChoice.Price);
                CachedBehaviour<InventoryViewer>.Instance.Refresh();
                GameObject.Instantiate(CachedBehaviour<PrefabAccessor>.Instance.EffectCanvasPrefab, player.transform).GetComponent<EffectViewer>().Init("+ " + playerChoice.Price + " ", Color.green, CachedBehaviour<PrefabAccessor>.Instance.MoneySprite);
                // The 0.5 argument makes the food label start after the money label.
                GameObject.Instantiate(CachedBehaviour<PrefabAccessor>.Instance.EffectCanvasPrefab, player.transform).GetComponent<EffectViewer>().Init("- 1 ", Color.red, CachedBehaviour<InventoryViewer>.Instance.PropSprites[playerChoice.Name], 0.5f);
            }
        }
    }
}
