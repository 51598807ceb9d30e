namespace Taldatia.Inventory.Props
{
	/// <summary>
	/// Anything a character can carry and trade
	/// </summary>
	public class Prop
	{
		public string Name { get; }
		public float Price { get; }

		public Prop(string name, float price)
		{
			Name = name;
			Price = price;
		}
	}
}
