using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Taldatia.Agents;

namespace Taldatia.Environment
{
	/// <summary>
	/// An object of the map that offers choices to the player standing close to it
	/// </summary>
	public class InteractableObject : MonoBehaviour
	{
		/// <summary>
		/// Distance within which the player reaches an object or an agent
		/// </summary>
		public const float REACH = 2f;

		private static Player player;

		public bool CloseEnough => InReach(transform);

		/// <summary>
		/// Whether the player stands within reach of a place, an object or an agent
		/// </summary>
		public static bool InReach(Transform place)
		{
			if (!player)
				player = FindObjectOfType<Player>();
			return player && Vector2.Distance(player.transform.position, place.position) <= REACH;
		}

		public virtual Dictionary<string, UnityAction> Interact(Player player)
		{
			return new Dictionary<string, UnityAction>();
		}
	}
}
