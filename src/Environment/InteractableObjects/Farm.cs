using System.Collections.Generic;
using UnityEngine.Events;
using Taldatia.Agents;
using Taldatia.Agents.PlayerActions;
using Taldatia.Utils;

namespace Taldatia.Environment.InteractableObjects
{
	/// <summary>
	/// The farmers' farm, where the rebellion gathers
	/// </summary>
	public class Farm : Building
	{
		public override Dictionary<string, UnityAction> Interact(Player player)
		{
			Dictionary<string, UnityAction> choices = base.Interact(player);

			// The same rule as the noble's: a high opinion and no rebel yet
			if (player.FarmersOpinion > .8f && CachedBehaviour<CollectiveFarmer>.Instance.rebel == null)
				choices.Add("Mener la rébellion", () => player.StartAction(new LeadRebellionPlayerAction(player)));

			return choices;
		}
	}
}
