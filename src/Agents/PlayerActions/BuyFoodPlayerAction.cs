/*
 * Runs the player's purchase dialogue with a vendor as a coroutine: it sends BuyFoodMessage, waits
 * up to 300 for the vendor's food list or refusal, shows a popup of the foods the player may buy,
 * sends PurchaseMessage for the pick and waits up to 300 again for OKMessage before charging money
 * and adding the food. Only messages whose sender is Vendor are read; each handled message is
 * removed from player.Messages. A refusal, a closed popup or a timeout ends the action with money
 * and inventory unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Taldatia.Agents.Messages;
using Taldatia.Inventory.Props;
using static Taldatia.Environment.Clock;
using Taldatia.UI;
using Taldatia.Utils;

namespace Taldatia.Agents.PlayerActions
{
    /// <summary>
    /// Action faite par le joueur pour acheter de la nouriture.
    /// </summary>
    public class BuyFoodPlayerAction : PlayerAction
    {
        /// <summary>
        /// Set by a popup button callback; ChooseFood polls it to learn which food was picked.
        /// </summary>
        public Prop playerChoice;

        public AI Vendor { get; protected set; }

        public BuyFoodPlayerAction(Player player, AI vendor) : base(player)
        {
            this.Vendor = vendor;
        }

        public override IEnumerator Run()
        {
            // A timeout ends the outer while loop with nothing bought and no message sent back.
            var timer = new Timer(300);
            Vendor.SendMessage(new BuyFoodMessage(player));

            while(!timer.IsTimeOut)
            {
                // Wakes when the timer expires or any message is queued, whatever its sender.
                yield return new WaitUntil(() => timer.IsTimeOut || player.Messages.Count > 0);

                // Messages from other senders are left in the queue for other code.
                foreach (var message in player.Messages.Where(m => m.Sender == Vendor))
                {
                    if (message is ObjectListMessage<Food>)
                    {
                        // The loop is left just after Remove, before the enumeration advances
                        // again over the changed list.
                        player.Messages.Remove(message);
                        // Yielding an IEnumerator makes Unity run ChooseFood to completion before
                        // this coroutine resumes and ends.
                        yield return ChooseFood((ObjectListMessage<Food>)message);
                        yield break;
                    }
                    else if (message is NoMessage)
                    {
                        player.Messages.Remove(message);
                        yield break;
                    }
                }
            }
        }

        /// <summary>
        /// Le join doit choisir une nouriture parmis celle proposée par le chef marchant.
        /// </summary>
        /// <param name="liste">Message contenant la liste des choix proposés.</param>
        private IEnumerator ChooseFood(ObjectListMessage<Food> liste)
        {
            // Each call creates a new popup instance.
            ChoicesPopup choicesPopup = GameObject.Instantiate(CachedBehaviour<PrefabAccessor>.Instance.ChoicesPopupPrefab).GetComponentInChildren<ChoicesPopup>();

            // Only foods passing player.IsAbleToBuy get a button; if none pass, the popup is shown
            // empty and the wait below ends only when it is destroyed.
            foreach (Food f in liste.Content.Where(f => player.IsAbleToBuy(f)))
            {
                // The callback records the food, then closes the popup, so the wait below can pass
                // through either condition.
                choicesPopup.AddAction(f.Name, () => {
                    playerChoice = f;
                    choicesPopup.Close();
                });
            }
            choicesPopup.Show(player.transform, ChoicesPopup.lastOffset);

            // A destroyed popup compares as false in Unity, so a popup closed without a pick also
            // ends the wait, with playerChoice still null.
            yield return new WaitUntil(() => playerChoice != null || !choicesPopup);

            if(playerChoice != null)
            {
                // The purchase is only asked for here; money and inventory change only when the
                // vendor answers with OKMessage.
                Vendor.SendMessage(new PurchaseMessage(player, playerChoice));
                var timer = new Timer(300);
                while (!timer.IsTimeOut)
                {
                    yield return new WaitUntil(() => timer.IsTimeOut || player.Messages.Count > 0);

                    foreach (var message in player.Messages.Where(m => m.Sender == Vendor))
                    {
                        if (message is OKMessage)
                        {
                            player.Messages.Remove(message);
                            FinalisePurchase(playerChoice);
                            yield break;
                        }
                        else if (message is NoMessage)
                        {
                            player.Messages.Remove(message);
                            yield break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finalise un achat.
        /// </summary>
        /// <param name="product">Propriété achetée.</param>
        private void FinalisePurchase(Prop product)
        {
            // Price is truncated to int for the money change, while the red label shows Price
            // unconverted.
            player.ChangeMoney(-(int)product.Price);
            player.inventory.Add(product);
            CachedBehaviour<InventoryViewer>.Instance.Refresh();
            // The label is keyed by product.Name in PropSprites, so a name without an entry there
            // throws.
            GameObject.Instantiate(CachedBehaviour<PrefabAccessor>.Instance.EffectCanvasPrefab, player.transform).GetComponent<EffectViewer>().Init("+ 1 ", Color.green, CachedBehaviour<InventoryViewer>.Instance.PropSprites[product.Name]);
            // The 0.5 argument makes this label start after the food label.
            GameObject.Instantiate(CachedBehaviour<PrefabAccessor>.Instance.EffectCanvasPrefab, player.transform).GetComponent<EffectViewer>().Init("- " + product.Price + " ", Color.red, CachedBehaviour<PrefabAccessor>.Instance.MoneySprite, 0.5f);
        }
    }
}
