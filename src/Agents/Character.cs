using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Taldatia.Agents.AISpecific;
using Taldatia.Agents.Messages;
using Taldatia.Environment;
using Taldatia.Inventory;
using Taldatia.Inventory.Props;
using Taldatia.Utils;

namespace Taldatia.Agents
{
	/// <summary>
	/// Anyone living in the village: needs, money, food, messages and fights
	/// </summary>
	public class Character : MonoBehaviour
	{
		/// <summary>
		/// Share of each need lost per game second while awake: hunger falls fastest, so that a
		/// farmer needs to eat within a day.
		/// </summary>
		public const float HUNGER_DECAY = 0.8f / Clock.DAY;
		public const float PHYSICAL_HEALTH_DECAY = 0.3f / Clock.DAY;
		public const float MENTAL_HEALTH_DECAY = 0.3f / Clock.DAY;

		private const float DODGE_CHANCE = 0.15f;

		[SerializeField]
		protected int money = 10;

		[SerializeField]
		protected float farmersOpinion = 0.5f;

		[SerializeField]
		protected float strength = 10;

		// Needs, from 0 to 1
		public float hunger = 1;
		public float physicalHealth = 1;
		public float mentalHealth = 1;

		public bool isSleeping;
		public bool hasActionDuringNight;

		public CharacterInventory inventory = new CharacterInventory();

		public List<Message> Messages { get; } = new List<Message>();

		public int Money => money;
		public float FarmersOpinion => farmersOpinion;
		public bool IsStatic { get; private set; }
		public bool Dead { get; private set; }
		public bool IsAbleToAttack => !Dead && enabled;

		/// <summary>
		/// The characters within sight, held by the vision on child 2
		/// </summary>
		public List<Character> PeopleAround => transform.GetChild(2).GetComponent<CharacterVision>().People;

		private GameObject talk;

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
			if (isSleeping)
				return;

			float elapsed = Time.deltaTime * Clock.SPEED;
			hunger = Mathf.Max(0, hunger - HUNGER_DECAY * elapsed);
			physicalHealth = Mathf.Max(0, physicalHealth - PHYSICAL_HEALTH_DECAY * elapsed);
			mentalHealth = Mathf.Max(0, mentalHealth - MENTAL_HEALTH_DECAY * elapsed);
		}

		/// <summary>
		/// Delivers a message to this character. What the sender says shows over it.
		/// </summary>
		public void SendMessage(Message message)
		{
			Messages.Add(message);

			string text = message.ToText();
			if (string.IsNullOrEmpty(text) || !message.Sender)
				return;

			if (message.Sender.talk)
				Destroy(message.Sender.talk);

			message.Sender.talk = Instantiate(CachedBehaviour<PrefabAccessor>.Instance.TalkViewerPrefab, message.Sender.transform);
			message.Sender.talk.GetComponentInChildren<TextMeshProUGUI>().text = text;
			Destroy(message.Sender.talk, 3f);
		}

		public void ChangeMoney(int amount) => money += amount;

		public bool IsAbleToBuy(Prop prop) => money >= prop.Price;

		public void EatFood(Food food)
		{
			hunger = Mathf.Min(1, hunger + food.Value / 100f);
			physicalHealth = Mathf.Min(1, physicalHealth + 0.4f * food.Value / 100f);
			mentalHealth = Mathf.Min(1, mentalHealth + 0.3f * food.Value / 100f);
		}

		/// <summary>
		/// Moves the farmers' opinion by the given hundredths
		/// </summary>
		public void ChangeOpinion(int amount) => farmersOpinion = Mathf.Clamp01(farmersOpinion + amount / 100f);

		/// <summary>
		/// Freezes the character facing a direction: 0 up, 1 right, 2 down, 3 left
		/// </summary>
		public virtual void SetStatic(int direction)
		{
			IsStatic = true;
			GetComponent<SpriteRenderer>().flipX = direction == 3;
		}

		public void UnsetStatic() => IsStatic = false;

		/// <summary>
		/// Restores the health by a share of a whole night
		/// </summary>
		public void IncreaseStateBySleeping(float share = 1)
		{
			physicalHealth = Mathf.Min(1, physicalHealth + 0.5f * share);
			mentalHealth = Mathf.Min(1, mentalHealth + 0.5f * share);
		}

		public virtual IEnumerator ActionDuringNight()
		{
			yield break;
		}

		public virtual void BeginDay()
		{
		}

		public float ComputeAttackStrength() => strength * (0.5f + physicalHealth / 2);

		/// <summary>
		/// Real seconds between two blows
		/// </summary>
		public float ComputeAttackDelay() => 1f;

		/// <summary>
		/// Takes a blow, sometimes dodged. The character dies when its health is gone.
		/// </summary>
		public void Shot(float damages, bool critical, Vector3 direction)
		{
			if (Dead)
				return;

			GameObject canvas = Instantiate(CachedBehaviour<PrefabAccessor>.Instance.DamageViewerPrefab, transform);
			TextMeshProUGUI text = canvas.GetComponentInChildren<TextMeshProUGUI>();
			float amplitude = Mathf.Clamp(damages / 10f, 1f, 3f);

			if (Random.value < DODGE_CHANCE)
			{
				text.text = "Esquive";
				Animations.AnimateDodgeText(canvas);
				Animations.AnimateDodgeBody(gameObject, direction.normalized, amplitude, critical);
				return;
			}

			text.text = "-" + Mathf.RoundToInt(damages);
			physicalHealth = Mathf.Max(0, physicalHealth - damages / 100f);
			Animations.AnimateDamageText(canvas, amplitude, critical);
			Animations.AnimateDamageBody(gameObject, direction.normalized, amplitude, critical);

			if (physicalHealth <= 0)
				Die();
		}

		private void Die()
		{
			Dead = true;

			if (!isSleeping && !CachedBehaviour<Clock>.Instance.IsDay)
				CachedBehaviour<Clock>.Instance.RemoveLivingAgent();

			Animations.AnimateDeath(gameObject);

			// The king's death ends the game: won when the player leads the rebellion
			if (this is Player)
				Animations.AnimateDefeat();
			else if (this is King && CachedBehaviour<CollectiveFarmer>.Instance.rebel is Player)
				Animations.AnimateVictory();
			else if (this is King)
				Animations.AnimateDefeat();
		}
	}
}
