/*
 * Gives the scene's castle, farm, field manager and market manager, set in the inspector, through
 * read-only properties; run actions reach them through CachedBehaviour<ObjectLocalizer>.Instance
 * to choose their destinations.
 */
using UnityEngine;
using Taldatia.Environment.InteractableObjects;
using Taldatia.Utils;

namespace Taldatia.Environment
{
	/// <summary>
	/// Holds references to the places of the map
	/// </summary>
	public class ObjectLocalizer : CachedBehaviour<ObjectLocalizer>
	{
		[SerializeField] private Castle castle;
		[SerializeField] private Farm farm;
		[SerializeField] private FarmersFieldManager farmersFieldManager;
		[SerializeField] private MarketManager marketManager;

		public Castle Castle => castle;
		public Farm Farm => farm;
		public FarmersFieldManager FarmersFieldManager => farmersFieldManager;
		public MarketManager MarketManager => marketManager;
	}
}
