using System.Linq;
using UnityEngine;
using Taldatia.Agents.Messages;
using Taldatia.Agents.PlayerActions;

namespace Taldatia.Agents
{
	/// <summary>
	/// The character led by the player: walks with the axes and starts its actions
	/// </summary>
	public class Player : Character
	{
		[SerializeField]
		private float speed = 4;

		[SerializeField]
		private Transform hungerBar;

		[SerializeField]
		private Transform physicalHealthBar;

		[SerializeField]
		private Transform mentalHealthBar;

		protected override void Update()
		{
			base.Update();

			foreach (AttackMessage attack in Messages.OfType<AttackMessage>().ToList())
			{
				Messages.Remove(attack);
				Shot(attack.Damages, attack.Critical, transform.position - attack.Sender.transform.position);
			}

			if (!IsStatic)
				transform.position += new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")) * speed * Time.deltaTime;

			UpdateBars();
		}

		/// <summary>
		/// Runs a player's action as a coroutine
		/// </summary>
		public void StartAction(PlayerAction action) => StartCoroutine(action.Run());

		public void BuyFood(AI vendor) => StartAction(new BuyFoodPlayerAction(this, vendor));

		public void GiveFood(AI farmer) => StartAction(new GiveFoodToFarmersPlayerAction(this, farmer));

		/// <summary>
		/// Shows the needs on the three bars
		/// </summary>
		public void UpdateBars()
		{
			hungerBar.localScale = new Vector3(hunger, 1, 1);
			physicalHealthBar.localScale = new Vector3(physicalHealth, 1, 1);
			mentalHealthBar.localScale = new Vector3(mentalHealth, 1, 1);
		}
	}
}
