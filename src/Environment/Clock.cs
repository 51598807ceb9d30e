using System.Linq;
using TMPro;
using UnityEngine;
using Taldatia.Agents;
using Taldatia.Agents.AISpecific;
using Taldatia.Utils;

namespace Taldatia.Environment
{
	/// <summary>
	/// Game time: 60 game seconds pass each real second. The game starts at 8:00, the day lasts
	/// from 8:00 to 24:00 and the night from 0:00 to 8:00. The night jumps to the morning once
	/// every living character sleeps and the noble has planned its next day.
	/// </summary>
	public class Clock : CachedBehaviour<Clock>
	{
		/// <summary>
		/// Seconds in a day, the end of the planning window.
		/// </summary>
		public const uint DAY = 86400;
		public const float SPEED = 60;
		public const uint MORNING = 8 * 3600;

		[SerializeField]
		private TextMeshProUGUI clockText;

		/// <summary>
		/// Game seconds since midnight of the first day.
		/// </summary>
		public static double Now { get; private set; }

		public bool nobleReady;

		private int livingAgents;

		public uint TimeOfDay => (uint)(Now % DAY);
		public bool IsDay => TimeOfDay >= MORNING;

		private void Awake()
		{
			Now = MORNING;
		}

		private void Update()
		{
			bool wasDay = IsDay;
			Now += Time.deltaTime * SPEED;

			// Nightfall: the awake characters are counted, each one falling asleep takes one off
			if (wasDay && !IsDay)
			{
				livingAgents = FindObjectsOfType<Character>().Count(c => !c.Dead && !c.isSleeping);
				nobleReady = !FindObjectsOfType<IntelligentNoble>().Any(n => !n.Dead);
			}

			if (!IsDay && livingAgents <= 0 && nobleReady)
				Now += MORNING - TimeOfDay;

			if (clockText)
				clockText.text = string.Format("{0:00}:{1:00}", TimeOfDay / 3600, TimeOfDay % 3600 / 60);
		}

		/// <summary>
		/// A character fell asleep or died
		/// </summary>
		public void RemoveLivingAgent() => livingAgents--;

		/// <summary>
		/// Counts game seconds, so a night jump moves it too
		/// </summary>
		public class Timer
		{
			private readonly double start;
			private readonly long seconds;

			public Timer(long seconds)
			{
				start = Clock.Now;
				this.seconds = seconds;
			}

			public bool IsTimeOut => Clock.Now >= start + seconds;

			public float State => seconds <= 0 ? 1 : Mathf.Clamp01((float)((Clock.Now - start) / seconds));
		}
	}
}
