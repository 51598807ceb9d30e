using UnityEngine;

namespace Taldatia.Inventory.Props
{
	/// <summary>
	/// Food, shared instances. Its value is what eating it gives, in hundredths of hunger.
	/// </summary>
	public class Food : Prop
	{
		public float Value { get; }

		public static readonly Food FISH = new Food("Poisson", 5, 25);
		public static readonly Food MEAT = new Food("Viande", 6, 30);
		public static readonly Food VEGETABLE = new Food("Légume", 2, 10);
		public static readonly Food FRUIT = new Food("Fruit", 3, 15);

		/// <summary>
		/// The cheapest and least nourishing food, the planners' estimate
		/// </summary>
		public static Food WeakestFood => VEGETABLE;

		private Food(string name, float price, float value) : base(name, price)
		{
			Value = value;
		}

		/// <summary>
		/// What a field gives: a vegetable or a fruit
		/// </summary>
		public static Food GetRandomFoodInField() => Random.value < 0.5f ? VEGETABLE : FRUIT;
	}
}
