using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Taldatia.Agents;
using Taldatia.Agents.PlayerActions;
using Taldatia.UI;
using Taldatia.Utils;

namespace Taldatia.Environment
{
	/// <summary>
	/// A building where characters sleep. Its content is shown while the player is close.
	/// </summary>
	public class Building : InteractableObject
	{
		[SerializeField]
		private BuildingViewer viewer;

		private bool shown;
		private int shownCharacters;

		/// <summary>
		/// The characters asleep in this building, the nearest building to them
		/// </summary>
		public List<Character> Characters
		{
			get
			{
				Building[] buildings = FindObjectsOfType<Building>();
				return FindObjectsOfType<Character>()
					.Where(c => c.isSleeping && buildings.OrderBy(b => Vector2.Distance(b.transform.position, c.transform.position)).First() == this)
					.ToList();
			}
		}

		private void Update()
		{
			bool close = CloseEnough;
			int sleepers = close ? Characters.Count : 0;

			if (close && (!shown || sleepers != shownCharacters))
			{
				viewer.Show(this);
				shownCharacters = sleepers;
			}
			else if (!close && shown)
				viewer.Hide();

			shown = close;
		}

		public override Dictionary<string, UnityAction> Interact(Player player)
		{
			Dictionary<string, UnityAction> choices = base.Interact(player);

			if (!CachedBehaviour<Clock>.Instance.IsDay)
				choices.Add("Dormir", () => player.StartAction(new GoSleepPlayerAction(player, this)));

			return choices;
		}
	}
}
