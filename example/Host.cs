// The host's stand-in part: loads the menu, steps frames (20 a second) and runs the typed commands, answering what is on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Taldatia.Agents;
using Taldatia.Environment;
using Taldatia.UI;
using Taldatia.Utils;
using Object = UnityEngine.Object;

namespace Example
{
	/// <summary>
	/// Plays the game as Unity and a player would: one command, a few frames, an answer
	/// </summary>
	public class Host
	{
		public const float FRAME = 0.05f;

		public const string USAGE = "commands: wait N | wait HH:MM | walk DX DY N | point NAME | click NAME | choose TITLE | esc | show | quit";

		private static readonly CultureInfo inv = CultureInfo.InvariantCulture;

		private readonly List<string> errors = new List<string>();

		public Host()
		{
			Time.deltaTime = FRAME;
			// A new game: not quitting (a previous game in this process may have quit)
			Application.HasQuit = false;
			Scenes.Setup();
			SceneManager.LoadScene("Menu");
			Step(1);
			foreach (string error in errors)
				Console.Error.WriteLine(error);
			errors.Clear();
		}

		/// <summary>
		/// Runs one command and returns its answer, with the scripts' errors met on the way
		/// </summary>
		public string Run(string command)
		{
			errors.Clear();
			string[] words = (command ?? "").Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			string rest = words.Length > 1 ? words[1].Trim() : "";
			string answer;
			try
			{
				switch (words.Length > 0 ? words[0].ToLowerInvariant() : "")
				{
					case "wait": answer = Wait(rest); break;
					case "walk": answer = Walk(rest); break;
					case "point": answer = Point(rest); break;
					case "click": answer = Click(rest); break;
					case "choose": answer = Choose(rest); break;
					case "esc": answer = Escape(); break;
					case "show": answer = Show(); break;
					case "quit": answer = "au revoir"; break;
					default: answer = USAGE; break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
			{
				answer = USAGE;
			}
			if (errors.Count > 0)
				answer += "\n" + string.Join("\n", errors.Distinct().Select(e => "script error: " + e));
			return answer;
		}

		/// <summary>
		/// Steps frames; a script's exception is noted and the game goes on
		/// </summary>
		public void Step(int frames)
		{
			for (int i = 0; i < frames && !Application.HasQuit; i++)
			{
				try
				{
					Engine.Frame();
				}
				catch (Exception e)
				{
					string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
					errors.Add(e.GetType().Name + ": " + e.Message + (at == null ? "" : " (" + at + ")"));
				}
			}
		}

		private static float Number(string text) => float.Parse(text, NumberStyles.Float, inv);

		private static string Pos(Component c) => string.Format(inv, "({0:0.0}, {1:0.0})", c.transform.position.x, c.transform.position.y);

		private static string Percent(float share) => Mathf.RoundToInt(share * 100) + "%";

		private static string Scene => SceneManager.GetActiveScene().name;

		private static string ClockText => Find<TextMeshProUGUI>("Heure")?.text;

		private static string Where => Scene + (Object.FindObjectOfType<Clock>() ? " " + ClockText : "");

		/// <summary>
		/// wait N: N real seconds of frames; wait HH:MM: until the clock shows it (two game days at most)
		/// </summary>
		private string Wait(string arg)
		{
			if (!arg.Contains(':'))
			{
				Step(Mathf.RoundToInt(Number(arg) / FRAME));
				return Where;
			}

			string[] hm = arg.Split(':');
			int target = int.Parse(hm[0], inv) * 3600 + int.Parse(hm[1], inv) * 60;
			string shown = string.Format("{0:00}:{1:00}", target / 3600, target % 3600 / 60);
			if (!Object.FindObjectOfType<Clock>())
				return "no clock here: wait HH:MM works in MainScene";

			// The night may jump to the morning over the time asked: passing it is enough
			double end = Clock.Now + ((target - Clock.Now % Clock.DAY) % Clock.DAY + Clock.DAY) % Clock.DAY;
			int frames = 0, most = Mathf.RoundToInt(2 * Clock.DAY / Clock.SPEED / FRAME);
			while (ClockText != shown && Clock.Now < end && frames++ < most && Object.FindObjectOfType<Clock>() && !Application.HasQuit)
				Step(1);
			return Where;
		}

		/// <summary>
		/// walk DX DY N: the axes held N seconds, then released
		/// </summary>
		private string Walk(string arg)
		{
			string[] w = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length != 3)
				return USAGE;
			Input.SetAxis("Horizontal", Number(w[0]));
			Input.SetAxis("Vertical", Number(w[1]));
			Step(Mathf.RoundToInt(Number(w[2]) / FRAME));
			Input.SetAxis("Horizontal", 0);
			Input.SetAxis("Vertical", 0);
			Player player = Object.FindObjectOfType<Player>();
			return player ? "Joueur " + Pos(player) : Where;
		}

		/// <summary>
		/// point NAME: the mouse onto the object, one frame; answers the cursor
		/// </summary>
		private string Point(string name)
		{
			GameObject target = Find(name);
			if (!target)
				return "nothing named '" + name + "'";
			Camera camera = Object.FindObjectOfType<CameraBehaviour>()?.GetComponent<Camera>() ?? Camera.main;
			if (!camera)
				return "no camera in " + Scene;

			Vector3 screen = camera.WorldToScreenPoint(Aim(target));
			Input.mousePosition = screen;
			Step(1);
			bool hover = Cursor.Current && Cursor.Current.name == Scenes.HOVER;
			bool off = screen.x < 0 || screen.y < 0 || screen.x > Screen.width || screen.y > Screen.height;
			return name + ": cursor " + (hover ? Scenes.HOVER : Scenes.NORMAL) + (off ? " (off screen)" : "");
		}

		/// <summary>
		/// Where a player clicks on the object: its centre, else a part of it that nothing else covers
		/// </summary>
		private static Vector3 Aim(GameObject target)
		{
			Vector3 centre = target.transform.position;
			for (float r = 0; r <= 1.5f; r += 0.5f)
				for (int i = 0; i < 8; i++)
				{
					Vector3 at = centre + new Vector3(Mathf.Cos(i * Mathf.PI / 4), Mathf.Sin(i * Mathf.PI / 4)) * r;
					RaycastHit2D hit = Physics2D.RaycastAll(at, Vector2.zero).FirstOrDefault(h => h.transform.gameObject.layer == Consts.LAYER_INTERACTABLE_OBJECTS || h.transform.gameObject.layer == Consts.LAYER_CHARACTER);
					if (hit.transform && hit.transform.IsChildOf(target.transform))
						return at;
				}
			return centre;
		}

		/// <summary>
		/// click NAME: point, press the left button one frame, release, one frame; answers the choices
		/// </summary>
		private string Click(string name)
		{
			string pointed = Point(name);
			if (!Find(name))
				return pointed;
			Input.SetMouseButton(0, true);
			Step(1);
			Input.SetMouseButton(0, false);
			Step(1);
			return pointed + "; " + Choices();
		}

		private static ChoicesPopup[] Popups => Object.FindObjectsOfType<ChoicesPopup>();

		private static string TextOf(Graphic g) => g is TMP_Text t ? t.text : (g as Text)?.text;

		private static string Choices()
		{
			List<string> titles = Popups.SelectMany(p => p.GetComponentsInChildren<Graphic>()).Select(TextOf).Where(t => !string.IsNullOrEmpty(t)).ToList();
			return titles.Count > 0 ? "choices: " + string.Join(", ", titles) : "no choices";
		}

		private static bool Titled(Button b, string title) => b.isActiveAndEnabled && b.interactable && b.GetComponentsInChildren<Graphic>().Any(g => TextOf(g) == title);

		/// <summary>
		/// choose TITLE: clicks the button so titled, an open popup's first, then one frame
		/// </summary>
		private string Choose(string title)
		{
			Button button = Popups.SelectMany(p => p.GetComponentsInChildren<Button>()).FirstOrDefault(b => Titled(b, title))
				?? Object.FindObjectsOfType<Button>().FirstOrDefault(b => Titled(b, title));
			if (!button)
				return "no button '" + title + "'; " + Choices();
			button.Click();
			Step(1);
			return title + ": ok" + (Popups.Length > 0 ? "; " + Choices() : "");
		}

		/// <summary>
		/// esc: Escape held one frame, released, one frame
		/// </summary>
		private string Escape()
		{
			Input.SetKey(KeyCode.Escape, true);
			Step(1);
			Input.SetKey(KeyCode.Escape, false);
			Step(1);
			return Application.HasQuit ? "the game quits" : "Esc: " + Where + (Fade == null ? "" : ", fade " + Fade);
		}

		private static string Fade => GL.LastQuadColor.HasValue && GL.LastQuadFrame == Time.frameCount ? Percent(GL.LastQuadColor.Value.a) : null;

		/// <summary>
		/// show: scene, clock, fade, the player, the agents, the open choices and the texts shown
		/// </summary>
		private string Show()
		{
			List<string> lines = new List<string> { "scene " + Scene + (Object.FindObjectOfType<Clock>() ? ", clock " + ClockText : "") + (Fade == null ? "" : ", fade " + Fade) };

			Player player = Object.FindObjectOfType<Player>();
			if (player)
			{
				string inventory = string.Join(", ", player.inventory.Content.Select(p => p.Key.Name + " x" + p.Value));
				lines.Add(string.Format(inv, "Joueur {0}: faim {1}, santé {2}, moral {3}, argent {4}, inventaire [{5}], opinion {6:0.00}{7}{8}{9}",
					Pos(player), Percent(player.hunger), Percent(player.physicalHealth), Percent(player.mentalHealth), player.Money, inventory,
					player.FarmersOpinion, player.IsStatic ? ", immobile" : "", player.isSleeping ? ", endormi" : "", player.Dead ? ", mort" : ""));
			}

			foreach (AI ai in Object.FindObjectsOfType<AI>())
				lines.Add(string.Format("  {0} {1} {2}{3}{4}", ai.name, Pos(ai), ai.actions.Count > 0 ? ai.actions[0].GetType().Name : "-",
					ai.isSleeping ? ", endormi" : "", ai.Dead ? ", mort" : ""));

			if (Popups.Length > 0)
				lines.Add(Choices());

			foreach (Graphic g in Object.FindObjectsOfType<Graphic>())
			{
				string text = TextOf(g), kind = Kind(g.transform);
				if (string.IsNullOrEmpty(text) || kind == null || !g.isActiveAndEnabled || g.color.a <= 0)
					continue;
				Character owner = g.GetComponentInParent<Character>();
				lines.Add("[" + kind + "] " + (owner ? owner.name + ": " : "") + text);
			}
			return string.Join("\n", lines);
		}

		// Which on-screen part a text belongs to, or null
		private static string Kind(Transform t)
		{
			for (; t; t = t.parent)
			{
				if (t.GetComponent<EffectViewer>())
					return "effet";
				if (t.GetComponent<BuildingViewer>())
					return "bâtiment";
				if (t.GetComponent<InventoryViewer>())
					return "inventaire";
				if (t.GetComponent<GameLoader>())
					return "menu";
				if (t.name.StartsWith("TalkViewer"))
					return "parole";
				if (t.name.StartsWith("DamageViewer"))
					return "dégâts";
				if (t.name.StartsWith("EndGame"))
					return "fin";
			}
			return null;
		}

		/// <summary>
		/// The named object, active ones first, else an inactive one under an active root
		/// </summary>
		public GameObject Find(string name) => FindObject(name);

		public static T Find<T>(string name) where T : Component
		{
			GameObject g = FindObject(name);
			return g ? g.GetComponent<T>() : null;
		}

		private static GameObject FindObject(string name)
		{
			GameObject inactive = null;
			foreach (Transform root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
				foreach (GameObject g in Tree(root))
					if (g.name == name)
					{
						if (g.activeInHierarchy)
							return g;
						inactive = inactive ?? g;
					}
			return inactive;
		}

		private static IEnumerable<GameObject> Tree(Transform t)
		{
			yield return t.gameObject;
			foreach (Transform child in t)
				foreach (GameObject g in Tree(child))
					yield return g;
		}
	}
}
