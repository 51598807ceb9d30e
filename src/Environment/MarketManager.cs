using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Taldatia.Agents;

namespace Taldatia.Environment
{
	/// <summary>
	/// Manages the food market stalls, its children. Each stall holds two points: the owner's
	/// spot (child 0) and the exit (child 1).
	/// </summary>
	public class MarketManager : MonoBehaviour
	{
		private readonly Dictionary<Transform, AI> owners = new Dictionary<Transform, AI>();

		/// <summary>
		/// The stalls, nearest first
		/// </summary>
		public List<Transform> GetFoodMarkets(Vector3 position)
		{
			return transform.Cast<Transform>().OrderBy(m => Vector2.Distance(m.position, position)).ToList();
		}

		public Transform GetFoodMarketByPosition(Vector3 position) => GetFoodMarkets(position)[0];

		public AI GetMarketOwner(Transform market)
		{
			owners.TryGetValue(market, out AI owner);
			return owner ? owner : null;
		}

		/// <summary>
		/// Takes the stall, refused while another owner holds it
		/// </summary>
		public bool EnterMarket(Transform market, AI owner)
		{
			AI current = GetMarketOwner(market);
			if (current && current != owner)
				return false;

			owners[market] = owner;
			return true;
		}

		public void ExitMarket(Transform market) => owners.Remove(market);

		public Vector3 GetOwnerPosition(Transform market) => market.GetChild(0).position;

		public Vector3 GetOutPosition(Transform market) => market.GetChild(1).position;
	}
}
