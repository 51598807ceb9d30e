/*
 * Runs a farmer agent that empties gift messages from its inbox each frame and, when it needs a
 * new action, picks one by priority. Shared CollectiveFarmer rebellion state overrides the
 * farmer's own needs. Food gifts move from the sender's inventory into the CollectiveFarmer stock
 * and raise the sender's opinion. The player's menu offers trade while the farmer is selling and a
 * gift option while the player carries anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Taldatia.Agents.Messages;
using Taldatia.Agents.PlanActions.PlanActionParts;
using Taldatia.Agents.PlanActions;
using Taldatia.Agents.RunActions;
using Taldatia.Agents.Scheduler;
using Taldatia.Environment;
using Taldatia.Inventory.Props;
using Taldatia.UI;
using Taldatia.Utils;
using UnityEngine.Events;

namespace Taldatia.Agents.AISpecific
{
	public class Farmer : AI
    {
		protected override void Start()
        {
            base.Start(); 
            hasActionDuringNight = true;
		}

        protected override void Update()
        {
            base.Update();

            // Loops over a copy because gifts are removed from Messages inside the loop, and
            // removing from the list being enumerated would throw; messages of other types stay
            // queued.
            foreach (var message in new List<Message>(this.Messages))
            {
                if (message is GiftMessage)
                {
                    this.Messages.Remove(message);
                    // Every gift is thanked, but only Food is taken, so a non-food gift stays in
                    // the sender's inventory.
                    message.Sender.SendMessage(new ThankfulMessage(this));

                    Prop prop = (message as GiftMessage).Content;
                    if (prop is Food)
                    {
                        message.Sender.inventory.Remove(prop);
                        CachedBehaviour<CollectiveFarmer>.Instance.GiveFood(prop as Food);
                        // Uses the same amount as the planned give-food action, so both ways of
                        // giving change opinion equally.
                        message.Sender.ChangeOpinion(GiveFoodToFarmersPlanActionPart.OPINION_EFFECT);

                        // Inventory update
                        CachedBehaviour<InventoryViewer>.Instance.Refresh();

                        // Effects
                        GameObject canvas = Instantiate(CachedBehaviour<PrefabAccessor>.Instance.EffectCanvasPrefab, message.Sender.transform);
                        EffectViewer effect = canvas.GetComponent<EffectViewer>();
                        effect.Init("+ Opinion ", Color.green, null, 0f);

                        canvas = Instantiate(CachedBehaviour<PrefabAccessor>.Instance.EffectCanvasPrefab, message.Sender.transform);
                        effect = canvas.GetComponent<EffectViewer>();
                        effect.Init("- 1 ", Color.red, CachedBehaviour<InventoryViewer>.Instance.PropSprites[prop.Name], 0.5f);
                    }
                }
            }
		}

		public override Dictionary<string, UnityAction> Interact(Player player)
		{
			Dictionary<string, UnityAction> buttons = base.Interact(player);

            // Trading is offered only while the farmer's first queued action is selling food.
            if (actions.Count > 0 && actions[0] is SellFoodRunAction)
                buttons.Add("Marchander", delegate() { player.BuyFood(this); });
            // Any item in the player's inventory enables the gift button, not only food.
            if (player.inventory.Content.Count > 0)
                buttons.Add("Faire un don", delegate() { player.GiveFood(this); });

            return buttons;
		}

        public override IEnumerator ActionDuringNight()
        {
            CachedBehaviour<CollectiveFarmer>.Instance.FarmerSleep(this);
            yield break;
        }        

		protected override void LaunchNextAction()
		{
			// Rebellion outranks everything and replaces the whole queue on each call: a rebel
			// that is ready to fight sends the farmer to kill the king, and a rebel that is not
			// yet ready sends it to a meeting.
			if (CachedBehaviour<CollectiveFarmer>.Instance.rebel != null && CachedBehaviour<CollectiveFarmer>.Instance.readyToFightKing)
            {
                actions.Clear();
                actions.Add(new KillKingRunAction(this));
            }
            else if (CachedBehaviour<CollectiveFarmer>.Instance.rebel)
            {
                actions.Clear();
                actions.Add(new RebellionMeetingRunAction(this));
            }
            else if (actions.Count == 0)
            {
                // Needs are checked only when the queue is empty, and any stat below 0.3 comes
                // first; for example, hunger 0.25 at midday gives eating, not field work.
                if (hunger < 0.3f || physicalHealth < 0.3f || mentalHealth < 0.3f)
                    actions.Add(new EatFoodRunAction(this));
                else if(CachedBehaviour<Clock>.Instance.IsDay)
                    actions.Add(new WorkInFieldRunAction(this));
				else
					actions.Add(new GoSleepRunAction(this));
            }

            base.LaunchNextAction();
        }
	}
}
