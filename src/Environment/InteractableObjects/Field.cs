using System.Collections.Generic;
using UnityEngine.Events;
using Taldatia.Agents;
using Taldatia.Agents.PlayerActions;

namespace Taldatia.Environment.InteractableObjects
{
	/// <summary>
	/// A field of the farmers, child of the FarmersFieldManager
	/// </summary>
	public class Field : InteractableObject
	{
		public override Dictionary<string, UnityAction> Interact(Player player)
		{
			Dictionary<string, UnityAction> choices = base.Interact(player);
			choices.Add("Travailler", () => player.StartAction(new WorkInFieldPlayerAction(player, this)));
			return choices;
		}
	}
}
