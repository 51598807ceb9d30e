using System.Collections.Generic;
using System.Linq;
using Taldatia.Inventory.Props;

namespace Taldatia.Inventory
{
	/// <summary>
	/// The props a character carries, with their counts
	/// </summary>
	public class CharacterInventory
	{
		public Dictionary<Prop, int> Content { get; } = new Dictionary<Prop, int>();

		public int FoodCount => Content.Where(p => p.Key is Food).Sum(p => p.Value);

		public void Add(Prop prop)
		{
			Content.TryGetValue(prop, out int count);
			Content[prop] = count + 1;
		}

		public void Remove(Prop prop)
		{
			if (!Content.TryGetValue(prop, out int count))
				return;

			if (count > 1)
				Content[prop] = count - 1;
			else
				Content.Remove(prop);
		}

		/// <summary>
		/// Removes one food and returns it, or null when there is none
		/// </summary>
		public Prop RemoveFarmersFood()
		{
			Prop food = Content.Keys.FirstOrDefault(p => p is Food);
			if (food != null)
				Remove(food);

			return food;
		}
	}
}
