/*
 * Adds a food sale to the building's choices, which offer sleep at night.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using Taldatia.Agents;
using Taldatia.Agents.PlayerActions;

namespace Taldatia.Environment.InteractableObjects
{
	/// <summary>
	/// The king's castle, where food is sold
	/// </summary>
	public class Castle : Building
	{
		public override Dictionary<string, UnityAction> Interact(Player player)
		{
			Dictionary<string, UnityAction> choices = base.Interact(player);

			// Content counts distinct props of any kind, so any carried prop shows this choice.
			if (player.inventory.Content.Count > 0)
				choices.Add("Vendre de la nourriture", () => player.StartAction(new SellFoodInCastlePlayerAction(player)));

			return choices;
		}
	}
}
