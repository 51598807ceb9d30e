using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Taldatia.Utils
{
	/// <summary>
	/// Fading effect accessible by using static methods
	/// </summary>
	public class AutoFade : CachedBehaviour<AutoFade>
	{
		/// <summary>
		/// An empty string means the fade loads no scene. Both static entry points set this before
		/// starting a fade.
		/// </summary>
		private string _mLevelName = "";            //Scene to load ("" do not load)
		private bool _mFading = false;              //Fading flag
		private Material _mMaterial = null;         //Fading material
		/// <summary>
		/// This static flag survives scene loads, so copies placed in later scenes destroy
		/// themselves.
		/// </summary>
		private static bool exists;                 //Whether an instance is already alive

		public static bool Fading => Instance._mFading;

		protected override void Start()
		{
			//preventing duplicates
			if (exists)
			{
				Destroy(gameObject);
				return;
			}

			// The fade outlives the scene load it triggers; without this the coroutine would die
			// mid-fade.
			DontDestroyOnLoad(this);
			base.Start();
			exists = true;
		}

		protected void Awake()
		{
			// The shader must exist at Resources/Shaders/fading.
			_mMaterial = new Material(Resources.Load<Shader>("Shaders/fading"));
		}

		protected void Update()
		{
			//Quit on Esc key
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Esc returns from the main scene to the menu and quits from any other scene.
				if (SceneManager.GetActiveScene().name == "MainScene")
					LoadScene("Menu", 0.5f, 0.5f, Color.black);
				else
					Application.Quit();
			}
		}

		//Draw the full-screen quad
		void DrawQuad(Color aColor, float aAlpha)
		{
			aColor.a = aAlpha;

			_mMaterial.SetPass(0);
			GL.PushMatrix();
			// LoadOrtho maps 0..1 to the screen, so this quad covers the whole view.
			GL.LoadOrtho();      // Note: setup an orthogonal projection
			GL.Begin(GL.QUADS);
			GL.Color(aColor);
			GL.Vertex3(0, 0, -1);
			GL.Vertex3(0, 1, -1);
			GL.Vertex3(1, 1, -1);
			GL.Vertex3(1, 0, -1);
			GL.End();
			GL.PopMatrix();
		}


		/// <summary>
		/// Initialize general fade animation
		/// </summary>
		/// <param name="aFadeOutTime">Lower than one sets the speed of the fade in the screen</param>
		/// <param name="aFadeInTime">Lower than one sets the speed of the vanishment of the fade</param>
		/// <param name="aColor">Color of the fade effect</param>
		/// <param name="action">Action to perform during fade</param>
		IEnumerator Fade(float aFadeOutTime, float aFadeInTime, Color aColor, Action action = null)
		{
			// The scene is read before waiting, so a later call cannot change the one this fade loads
			string levelName = _mLevelName;

			//waiting to finish another fading before starting a new one
			yield return new WaitUntil(() => !Fading);

			_mFading = true;
			float t = 0.0f;

			//Fade in
			while (t < 1.0f)
			{
				// Drawing after the frame is rendered puts the quad on top of everything.
				yield return new WaitForEndOfFrame();
				// A fade time of 0.5 s covers the screen in about 0.5 s. A time of 0 makes the
				// step infinite, so the fade completes in a single frame.
				t = Mathf.Clamp01(t + Time.deltaTime / aFadeOutTime);
				DrawQuad(aColor, t);
			}

			//Load level
			if (levelName != "")
				SceneManager.LoadScene(levelName);

			//Delay after level has loaded
			for (int i = 0; i < 2; i++)
			{
				yield return new WaitForEndOfFrame();
				DrawQuad(aColor, t);
			}

			//performing action during fade
			if (action != null)
			{
				// The action runs while the screen is fully covered.
				action();

				for (int i = 0; i < 2; i++)
				{
					yield return new WaitForEndOfFrame();
					DrawQuad(aColor, t);
				}
			}

			while (t > 0.0f)
			{
				yield return new WaitForEndOfFrame();
				t = Mathf.Clamp01(t - Time.deltaTime / aFadeInTime);
				DrawQuad(aColor, t);
			}

			// Cleared only here, so any fade queued behind the WaitUntil starts after this one.
			_mFading = false;
		}


		/// <summary>
		/// Nice loading with fading effect - start public static function
		/// </summary>
		/// <param name="aLevelName">Name of the level to load after fade in</param>
		/// <param name="aFadeOutTime">Lower than one sets the speed of the fade in the screen</param>
		/// <param name="aFadeInTime">Lower than one sets the speed of the vanishment of the fade</param>
		/// <param name="aColor">Color of the fade effect</param>
		public static void LoadScene(string aLevelName, float aFadeOutTime, float aFadeInTime, Color aColor)
		{
			Instance._mLevelName = aLevelName;
			Instance.StartCoroutine(Instance.Fade(aFadeOutTime, aFadeInTime, aColor));
		}
		
		/// <summary>
		/// Nice fading effect that performs given action during process - start public static function
		/// </summary>
		/// <param name="aFadeOutTime">Lower than one sets the speed of the fade in the screen</param>
		/// <param name="aFadeInTime">Lower than one sets the speed of the vanishment of the fade</param>
		/// <param name="aColor">Color of the fade effect</param>
		public static void FadeDuringProcess(float aFadeOutTime, float aFadeInTime, Color aColor, Action action)
		{
			Instance._mLevelName = "";
			Instance.StartCoroutine(Instance.Fade(aFadeOutTime, aFadeInTime, aColor, action));
		}
	}
}
