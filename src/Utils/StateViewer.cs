using UnityEngine;
using Taldatia.Agents;
using static Taldatia.Environment.Clock;

namespace Taldatia.Utils
{
	/// <summary>
	/// A progress bar over a character that follows a timer and goes at its end
	/// </summary>
	public class StateViewer : MonoBehaviour
	{
		[SerializeField]
		private Transform bar;

		private Character character;
		private Timer timer;

		public Timer Init(Character character, long seconds) => Init(character, new Timer(seconds));

		public Timer Init(Character character, Timer timer)
		{
			this.character = character;
			this.timer = timer;
			Update();
			return timer;
		}

		private void Update()
		{
			if (!character || timer.IsTimeOut)
			{
				Destroy(gameObject);
				return;
			}

			transform.position = character.transform.position + Vector3.up;
			bar.localScale = new Vector3(timer.State, 1, 1);
		}
	}
}
