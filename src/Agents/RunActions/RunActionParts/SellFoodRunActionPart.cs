/*
 * Runs the seller's side of the exchange that BuyFoodRunActionPart drives. For up to 4*60*60 timer
 * units it answers each queued BuyFoodMessage by offering its stock, then waits for a
 * PurchaseMessage or NoMessage from that buyer. A purchase is confirmed with OKMessage, then paid
 * and removed from inventory. Reaching the stay time is the only way the part becomes performed.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using static Taldatia.Environment.Clock;
using Taldatia.Agents.Messages;
using Taldatia.Inventory.Props;

namespace Taldatia.Agents.RunActions.RunActionParts
{
	public class SellFoodRunActionPart : RunActionPart
	{
		uint time;

		public SellFoodRunActionPart(Character agent, RunAction action) : base(agent, action) {}


		public override IEnumerator Run()
		{
			Timer stayTimer = new Timer(4*60*60);

			while (true)
			{
				yield return new WaitUntil(() => stayTimer.IsTimeOut || agent.Messages.Count > 0);

				if (stayTimer.IsTimeOut)
				{
					HasBeenPerformed = true;
					break;
				}
				
				// Matches are copied first because the message list changes inside the loop;
				// buyers are served one at a time.
				foreach (Message message in new List<Message>(agent.Messages.Where(m => m is BuyFoodMessage)))
				{
					agent.Messages.Remove(message);
					yield return agent.StartCoroutine(TellStock(message.Sender));
				}
			}
		}

		
		public IEnumerator TellStock(Character buyer)
		{
			Timer timer = new Timer(5*60);

			List<Food> foodOffered = new List<Food>();
			// Offers at most one entry per food kind the inventory holds, in fish, meat,
			// vegetable, fruit order.
			if (agent.inventory.Content.ContainsKey(Food.FISH))
				foodOffered.Add(Food.FISH);
			if (agent.inventory.Content.ContainsKey(Food.MEAT))
				foodOffered.Add(Food.MEAT);
			if (agent.inventory.Content.ContainsKey(Food.VEGETABLE))
				foodOffered.Add(Food.VEGETABLE);
			if (agent.inventory.Content.ContainsKey(Food.FRUIT))
				foodOffered.Add(Food.FRUIT);
			buyer.SendMessage(new ObjectListMessage<Food>(agent, foodOffered));

			while (true)
			{
				yield return new WaitUntil(() => timer.IsTimeOut || agent.Messages.Count > 0);

				// A buyer silent for 5*60 units is dropped without a reply.
				if (timer.IsTimeOut) break;
				
				foreach (Message message in agent.Messages.Where(m => m.Sender == buyer))
				{
					if (message is PurchaseMessage)
					{
						agent.Messages.Remove(message);
						buyer.SendMessage(new OKMessage(agent));
						FinaliseSell(((PurchaseMessage) message).Content);
						yield break;
					}
					if (message is NoMessage)
					{
						agent.Messages.Remove(message);
						yield break;
					}
				}
			}
		}


		private void FinaliseSell(Prop product)
		{
			agent.ChangeMoney((int) product.Price);
			agent.inventory.Remove(product);
		}
	}
}
