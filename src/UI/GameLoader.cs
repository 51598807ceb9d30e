using Taldatia.Utils;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Taldatia.UI
{
	/// <summary>
	/// Controls the loading of the game and its main menu and smoothes the transition between them
	/// </summary>
	public class GameLoader : MonoBehaviour
	{
		[SerializeField]
		private Button button;

		[SerializeField]
		private Text loadingText;

		/// <summary>
		/// Loads the menu screen at the beginning of the game
		/// </summary>
		public static void ReturnToMenu()
		{
			// The name must match a scene in the build settings.
			AutoFade.LoadScene("MENU", 0.5f, 0.5f, Color.black);
		}

		/// <summary>
		/// Loads the main scene once the player started
		/// </summary>
		public void LoadMainScene()
		{
			StartCoroutine(_LoadMainScene());
		}

		/// <summary>
		/// Loads the main scene once the player started
		/// </summary>
		public IEnumerator _LoadMainScene()
		{
			// The button is disabled so that a second click cannot start another load.
			button.interactable = false;
			loadingText.enabled = true;

			// Wait a frame so every Awake and Start method is called
			yield return null;

			AsyncOperation loading = SceneManager.LoadSceneAsync("MainScene");
			// While activation is held back, loading stops at progress 0.9, which the wait below
			// relies on.
			loading.allowSceneActivation = false;

			yield return new WaitUntil(() => loading.progress >= 0.9f);

			// The scene switches while the screen is black, and AutoFade keeps it covered for two
			// more frames afterwards.
			AutoFade.FadeDuringProcess(0.5f, 0.5f, Color.black, () =>
			{
				loading.allowSceneActivation = true;
			});
		}
	}
}
