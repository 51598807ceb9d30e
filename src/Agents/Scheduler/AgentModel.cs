using UnityEngine;

namespace Taldatia.Agents.Scheduler
{
	/// <summary>
	/// What the scheduler knows of an agent: needs and opinion are in hundredths, the speed in
	/// game seconds per unit
	/// </summary>
	public struct AgentModel
	{
		public Vector3 Position;
		public float Speed;
		public int Hunger;
		public int PhysicalHealth;
		public int MentalHealth;
		public int FarmersOpinion;
		public int Money;
		public int Food;
	}
}
