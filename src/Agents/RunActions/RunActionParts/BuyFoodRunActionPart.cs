/*
 * Buys one food item from the owner of the market at the parent action's destination through a
 * message exchange. It sends BuyFoodMessage, receives the offered list, picks one item, sends
 * PurchaseMessage, and on OKMessage pays and stores the item. Each wait lasts up to 5*60 timer
 * units. A timeout, a NoMessage or a missing owner resets the parent action instead of marking the
 * part performed.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Taldatia.Environment;
using static Taldatia.Environment.Clock;
using Taldatia.Utils;
using Taldatia.Agents.Messages;
using Taldatia.Inventory.Props;

namespace Taldatia.Agents.RunActions.RunActionParts
{
	public class BuyFoodRunActionPart : RunActionPart
	{
		private AI owner;
		private Transform market;

		public BuyFoodRunActionPart(Character agent, RunAction action) : base(agent, action) {}


		public override IEnumerator Run()
		{
			market = CachedBehaviour<ObjectLocalizer>.Instance.MarketManager.GetFoodMarketByPosition(parentAction.Destination);
			owner = CachedBehaviour<ObjectLocalizer>.Instance.MarketManager.GetMarketOwner(market);

			if (owner == null) parentAction.Reset();
			else yield return ContactOwner();
		}


		public IEnumerator ContactOwner()
		{
			Timer timer = new Timer(5*60);

			owner.SendMessage(new BuyFoodMessage(agent));

			while (true)
			{
				yield return new WaitUntil(() => timer.IsTimeOut || agent.Messages.Count > 0);
			
				if (timer.IsTimeOut)
				{
					parentAction.Reset();
					break;
				}

				foreach (Message message in agent.Messages.Where(m => m.Sender == owner))
				{
					if (message is ObjectListMessage<Food>)
					{
						agent.Messages.Remove(message);
						yield return ChooseFood((ObjectListMessage<Food>) message);
						yield break;
					}
					if (message is NoMessage)
					{
						agent.Messages.Remove(message);
						parentAction.Reset();
						yield break;
					}
				}
			}
		}


		public IEnumerator ChooseFood(ObjectListMessage<Food> offer)
		{
			Food food = null;

			// Keeps the cheapest item the agent can buy, preferring the higher Value on a price
			// tie; with offers priced 3, 5, and 5 with more Value, the 3 is chosen.
			foreach (Food meal in offer.Content)
				if (food == null || meal.Price < food.Price || (meal.Price == food.Price && meal.Value > food.Value))
					if (agent.IsAbleToBuy(meal))
						food = meal;
			
			// Nothing affordable: the owner gets a NoMessage, which ends its wait for this buyer,
			// and the purchase is abandoned.
			if (food == null)
			{
				owner.SendMessage(new NoMessage(agent));
				parentAction.Reset();
				yield break;
			}

			owner.SendMessage(new PurchaseMessage(agent, food));

			Timer timer = new Timer(5*60);
			while (true)
			{
				yield return new WaitUntil(() => timer.IsTimeOut || agent.Messages.Count > 0);

				if (timer.IsTimeOut)
				{
					parentAction.Reset();
					break;
				}

				foreach (Message message in agent.Messages.Where(m => m.Sender == owner))
				{
					if (message is OKMessage)
					{
						agent.Messages.Remove(message);
						FinalisePurchase(food);
						yield break;
					}
					if (message is NoMessage)
					{
						agent.Messages.Remove(message);
						parentAction.Reset();
						yield break;
					}
				}
			}
		}


		public void FinalisePurchase(Prop product)
		{
			// Paying and storing the product is the only path that marks this part performed.
			agent.ChangeMoney(-(int) product.Price);
			agent.inventory.Add(product);
			HasBeenPerformed = true;
		}
	}
}
