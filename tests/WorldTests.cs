/*
 * Checks the screens around play. MenuTests starts at the menu and follows the fade into the game,
 * the way back with escape, and quitting. WorldTests starts in the game and checks that the camera
 * follows the player but stops at the map's corner. It also checks that clicks open one popup only
 * within reach, and that the building viewer shows the farm's sleepers while the player is close.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Taldatia.UI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The menu, the fade, the camera, pointing and clicking, the building viewer
	/// </summary>
	public class MenuTests : Play
	{
		/// <summary>
		/// false keeps the test at the menu instead of entering the game.
		/// </summary>
		public MenuTests() : base(false) { }

		[Fact]
		public void PlayFadesIntoTheGameAndEscapeLeadsBackThenQuits()
		{
			Button button = Find<Button>("Bouton");
			Run("choose Jouer");
			Assert.False(button.interactable);
			Assert.True(Find<Text>("Chargement").enabled);

			// Halfway through, the scene is still the menu under a fade that is more than half
			// opaque black; 1.5 s later the game shows with the fade fully transparent.
			Run("wait 0.55");
			Assert.Equal("Menu", SceneManager.GetActiveScene().name);
			Assert.True(GL.LastQuadColor.Value.a > 0.5f);
			Assert.Equal(Color.black.r, GL.LastQuadColor.Value.r);

			Run("wait 1.5");
			Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
			Assert.Equal(0, GL.LastQuadColor.Value.a);

			// Escape in the game goes back to the menu without quitting; escape at the menu quits.
			Run("esc");
			Run("wait 2");
			Assert.Equal("Menu", SceneManager.GetActiveScene().name);
			Assert.False(Application.HasQuit);

			Assert.Equal("the game quits", Run("esc"));
		}
	}

	public class WorldTests : Play
	{
		private static Vector3 CameraPosition => Find<CameraBehaviour>("Caméra").transform.position;

		[Fact]
		public void CameraFollowsThePlayerAndStopsAtTheMapsEdge()
		{
			Run("walk 1 0 2");
			Assert.Equal(Player.transform.position.x, CameraPosition.x, 3);
			Assert.Equal(Player.transform.position.y, CameraPosition.y, 3);

			// A long walk to the lower left stops the camera where its half width and half height
			// meet the map's edge at zero, so the player passes it on the left.
			Run("walk -1 -1 12");
			Camera camera = Find<Camera>("Caméra");
			Assert.Equal(camera.orthographicSize * camera.aspect, CameraPosition.x, 3);
			Assert.Equal(camera.orthographicSize, CameraPosition.y, 3);
			Assert.True(Player.transform.position.x < CameraPosition.x);
		}

		[Fact]
		public void OneClickOpensOnePopupOfTheChoicesWithinReach()
		{
			// Out of reach the cursor stays normal and a click offers nothing.
			Assert.Contains("cursor normal", Run("point Soldat"));
			Assert.EndsWith("no choices", Run("click Soldat"));

			WalkTo("Soldat");
			Assert.Contains("cursor survol", Run("point Soldat"));
			Assert.EndsWith("choices: Parler, Attaquer, Fermer", Run("click Soldat"));
			// A second click on the same agent still leaves a single popup.
			Run("click Soldat");
			Assert.Single(Object.FindObjectsOfType<ChoicesPopup>());

			Run("choose Parler");
			Assert.Empty(Object.FindObjectsOfType<ChoicesPopup>());
			Assert.Contains("[parole] Soldat: ", Run("show"));

			// Once closed, a popup opens again
			Run("click Soldat");
			Run("choose Fermer");
			Assert.Empty(Object.FindObjectsOfType<ChoicesPopup>());

			// A popup left open when the game goes back to the menu blocks none in the next game
			Run("click Soldat");
			Run("esc");
			Run("wait 2");
			Run("choose Jouer");
			Run("wait 2");
			WalkTo("Soldat");
			Assert.EndsWith("choices: Parler, Attaquer, Fermer", Run("click Soldat"));
		}

		[Fact]
		public void BuildingViewerShowsTheSleepersWhileThePlayerIsClose()
		{
			Run("wait 01:00");
			WalkTo("Ferme");
			GameObject viewer = host.Find("Bâtiment");
			Assert.True(viewer.activeSelf);
			Assert.Equal("Ferme", Find<TMPro.TextMeshProUGUI>("Nom").text);
			Assert.True(Object.FindObjectsOfType<Taldatia.Agents.AISpecific.Farmer>().All(f => f.isSleeping));
			int sleepers = Find<Taldatia.Environment.Building>("Ferme").Characters.Count;
			Assert.True(sleepers >= 3);
			// The viewer lists one row for each character in the farm.
			Assert.Equal(sleepers, viewer.GetComponentInChildren<ScrollRect>().content.childCount);

			// One step away from the farm hides the viewer.
			Run("walk 1 0 1");
			Assert.False(viewer.activeSelf);
		}
	}
}
