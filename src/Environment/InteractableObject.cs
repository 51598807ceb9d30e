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

		private Player player;

		protected Player Player => player ? player : player = FindObjectOfType<Player>();

		public bool CloseEnough => Player && Vector2.Distance(Player.transform.position, transform.position) <= REACH;

		public virtual Dictionary<string, UnityAction> Interact(Player player)
		{
			return new Dictionary<string, UnityAction>();
		}
	}
}
