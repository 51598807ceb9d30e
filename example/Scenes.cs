// The host's stand-in part: builds the scenes Unity would load ("Menu", "MainScene") and the prefabs, with blank placeholder art.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Taldatia.Agents;
using Taldatia.Agents.AISpecific;
using Taldatia.Environment;
using Taldatia.Environment.InteractableObjects;
using Taldatia.UI;
using Taldatia.Utils;

namespace Example
{
	/// <summary>
	/// What the Unity editor holds for the game: two scenes and the prefabs, made of GameObjects
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Names of the two cursor textures
		/// </summary>
		public const string NORMAL = "normal", HOVER = "survol";

		/// <summary>
		/// Prefab roots built once by BuildPrefabs and kept here so that BuildMainScene can hand
		/// them to the scene's components; they stay null until Setup has run.
		/// </summary>
		private static GameObject choicesPopup, effectCanvas, stateViewer, talkViewer, damageViewer, endGame, inventoryItem, buildingCharacter;
		/// <summary>
		/// Guards Setup: each Host constructor calls Setup, so a second game in the same process
		/// reuses the prefabs and the registered scenes.
		/// </summary>
		private static bool ready;

		/// <summary>
		/// Builds the prefabs and registers both scenes, once
		/// </summary>
		public static void Setup()
		{
			if (ready)
				return;
			// The flag is raised before building, so if BuildPrefabs throws, a later Setup call
			// still returns at once without retrying.
			ready = true;
			// BuildMainScene reads the static prefab fields, so they are filled before either
			// scene is registered.
			BuildPrefabs();
			SceneManager.AddScene("Menu", BuildMenu);
			SceneManager.AddScene("MainScene", BuildMainScene);
		}

		/// <summary>
		/// Sets a field, private ones and those of base types included, as the inspector does
		/// </summary>
		public static void Set(object target, string field, object value)
		{
			// DeclaredOnly together with the walk up BaseType is what reaches private fields
			// declared on a base class, such as Character's money on a Farmer; asking the derived
			// type alone never returns a base type's private field.
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, flags);
				// The most derived declaration wins, because the loop stops at the first type that
				// declares the name.
				if (f != null)
				{
					f.SetValue(target, value);
					return;
				}
			}
			// A misspelt field name throws here instead of leaving the component at its default
			// value.
			throw new MissingFieldException(target.GetType().Name, field);
		}

		private static GameObject Make(string name, Transform parent, params Type[] components)
		{
			GameObject g = new GameObject(name, components);
			// Without a parent the object stays a scene root; with one, worldPositionStays false
			// keeps its local values.
			if (parent)
				g.transform.SetParent(parent, false);
			return g;
		}

		/// <summary>
		/// Every UI object gets a RectTransform, listed ahead of its other components.
		/// </summary>
		private static GameObject Ui(string name, Transform parent, params Type[] components) => Make(name, parent, [typeof(RectTransform), .. components]);

		private static TextMeshProUGUI Tmp(string name, Transform parent, string text)
		{
			TextMeshProUGUI tmp = Ui(name, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
			tmp.text = text;
			return tmp;
		}

		private static GameObject At(GameObject g, float x, float y, float z = 0)
		{
			g.transform.position = new Vector3(x, y, z);
			return g;
		}

		private static GameObject Prefab(Func<GameObject> build)
		{
			GameObject root = null;
			// The root is assigned inside the lambda handed to Engine.Build, so the method returns
			// whatever build produced when that lambda ran.
			Engine.Build(() => Engine.MakeAsset(root = build()));
			return root;
		}

		private static void BuildPrefabs()
		{
			// Kept local: only the choices popup uses it, as its buttonPrefab.
			GameObject button = Prefab(() =>
			{
				GameObject b = Ui("Choix", null, typeof(Image), typeof(Button));
				Tmp("Texte", b.transform, "");
				return b;
			});
			choicesPopup = Prefab(() =>
			{
				GameObject p = Ui("ChoicesPopup", null, typeof(Image), typeof(ChoicesPopup));
				Set(p.GetComponent<ChoicesPopup>(), "buttonPrefab", button);
				Set(p.GetComponent<ChoicesPopup>(), "list", Ui("Liste", p.transform, typeof(VerticalLayoutGroup)).GetComponent<VerticalLayoutGroup>());
				// The popup's own close button, wired in the editor
				GameObject close = Ui("Fermer", p.transform, typeof(Image), typeof(Button));
				Tmp("Texte", close.transform, "Fermer");
				// Close is bound to this popup's own ChoicesPopup, so the button closes the popup
				// it sits in.
				close.GetComponent<Button>().onClick.AddPersistentListener(p.GetComponent<ChoicesPopup>().Close);
				return p;
			});
			effectCanvas = Prefab(() =>
			{
				GameObject e = Ui("EffectCanvas", null, typeof(EffectViewer));
				Set(e.GetComponent<EffectViewer>(), "text", Tmp("Texte", e.transform, ""));
				Set(e.GetComponent<EffectViewer>(), "icon", Ui("Icône", e.transform, typeof(Image)).GetComponent<Image>());
				return e;
			});
			stateViewer = Prefab(() =>
			{
				GameObject s = Make("StateViewer", null, typeof(StateViewer));
				Set(s.GetComponent<StateViewer>(), "bar", Make("Barre", s.transform, typeof(SpriteRenderer)).transform);
				return s;
			});
			// These four holder names matter: Host.Kind classifies texts under names starting with
			// TalkViewer, DamageViewer and EndGame, and Character finds each holder's text with
			// GetComponentInChildren<TextMeshProUGUI>.
			talkViewer = Prefab(() => TextHolder("TalkViewer"));
			damageViewer = Prefab(() => TextHolder("DamageViewer"));
			endGame = Prefab(() => TextHolder("EndGame", typeof(Image)));
			inventoryItem = Prefab(() => TextHolder("Objet", typeof(Image)));
			buildingCharacter = Prefab(() => Ui("Personnage", null, typeof(Image)));
		}

		private static GameObject TextHolder(string name, params Type[] components)
		{
			// Each holder gets one child text named Texte, empty until a script fills it.
			GameObject g = Ui(name, null, components);
			Tmp("Texte", g.transform, "");
			return g;
		}

		private static void BuildMenu()
		{
			// The GameLoader on this canvas is what makes Host.Kind tag the menu's texts as menu.
			GameObject canvas = Ui("Canvas", null, typeof(Canvas), typeof(GameLoader));
			GameLoader loader = canvas.GetComponent<GameLoader>();
			Button button = Ui("Bouton", canvas.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
			Tmp("Texte", button.transform, "Jouer");
			Text loading = Ui("Chargement", canvas.transform, typeof(Text)).GetComponent<Text>();
			loading.text = "Chargement...";
			// Host.Show skips graphics that are not active and enabled, so the loading text stays
			// out of show until something enables it.
			loading.enabled = false;
			Set(loader, "button", button);
			Set(loader, "loadingText", loading);
			// choose Jouer finds this button through its child text and clicks it, which calls
			// LoadMainScene.
			button.onClick.AddListener(loader.LoadMainScene);

			Make("Fondu", null, typeof(AutoFade));
		}

		private static void BuildMainScene()
		{
			GameObject ui = Ui("Interface", null, typeof(Canvas));
			// The text is named Heure because Host.ClockText looks it up by that name; wait HH:MM
			// compares its text with the time asked, formatted the same way.
			Set(Make("Horloge", null, typeof(Clock)).GetComponent<Clock>(), "clockText", Tmp("Heure", ui.transform, "08:00"));
			Make("Fermiers", null, typeof(CollectiveFarmer));

			// Places
			GameObject viewer = Ui("Bâtiment", ui.transform, typeof(BuildingViewer));
			BuildingViewer buildingViewer = viewer.GetComponent<BuildingViewer>();
			ScrollRect scroll = Ui("Défilement", viewer.transform, typeof(ScrollRect)).GetComponent<ScrollRect>();
			scroll.content = (RectTransform)Ui("Contenu", scroll.transform).transform;
			Set(buildingViewer, "buildingName", Tmp("Nom", viewer.transform, ""));
			Set(buildingViewer, "scrollView", scroll);
			Set(buildingViewer, "characterPrefab", buildingCharacter);
			// Inactive at start; Host.FindObject can still return it, as an inactive object under
			// an active root.
			viewer.SetActive(false);

			// Characters, before the places so that one standing on a field is pointed first
			Player player = Character<Player>("Joueur", 45, 38, 12);
			// Child 1 is the Barres object that Character makes second; the three need bars go
			// under it.
			Transform bars = player.transform.GetChild(1);
			Set(player, "hungerBar", Make("Faim", bars, typeof(SpriteRenderer)).transform);
			Set(player, "physicalHealthBar", Make("Santé", bars, typeof(SpriteRenderer)).transform);
			Set(player, "mentalHealthBar", Make("Moral", bars, typeof(SpriteRenderer)).transform);
			Character<Farmer>("Fermier1", 24, 22, 0);
			Character<Farmer>("Fermier2", 26, 22, 0);
			Character<Farmer>("Fermier3", 25, 28, 0);
			// Set is needed because farmersOpinion and strength are protected fields without
			// setters.
			Set(Character<IntelligentNoble>("Noble", 78, 55, 30), "farmersOpinion", 0.2f);
			Set(Character<King>("Roi", 80, 62, 100), "strength", 8f);
			Set(Character<Soldier>("Soldat", 76, 58), "strength", 12f);
			Set(Character<RandomMover>("Vagabond1", 60, 30), "moveInCastle", false);
			Set(Character<RandomMover>("Vagabond2", 82, 58), "moveInCastle", true);

			// Both buildings share the one BuildingViewer made above.
			Castle castle = Building<Castle>("Château", 80, 60, buildingViewer);
			Farm farm = Building<Farm>("Ferme", 25, 25, buildingViewer);

			GameObject fields = Make("Champs", null, typeof(FarmersFieldManager));
			// Fields sit under the Champs root that holds the FarmersFieldManager, 10 units apart
			// at y 15.
			Interactable(At(Make("Champ1", fields.transform, typeof(SpriteRenderer), typeof(Field)), 20, 15));
			Interactable(At(Make("Champ2", fields.transform, typeof(SpriteRenderer), typeof(Field)), 30, 15));

			GameObject market = Make("Marché", null, typeof(MarketManager));
			// The stall has two marker children, Place one unit above it and Sortie one unit
			// below.
			GameObject stall = At(Make("Étal", market.transform, typeof(SpriteRenderer)), 50, 40);
			At(Make("Place", stall.transform), 50, 41);
			At(Make("Sortie", stall.transform), 50, 39);

			ObjectLocalizer localizer = Make("Lieux", null, typeof(ObjectLocalizer)).GetComponent<ObjectLocalizer>();
			Set(localizer, "castle", castle);
			Set(localizer, "farm", farm);
			Set(localizer, "farmersFieldManager", fields.GetComponent<FarmersFieldManager>());
			Set(localizer, "marketManager", market.GetComponent<MarketManager>());

			// Inventory panel, bottom right, hidden while empty
			GameObject inventory = Ui("Inventaire", ui.transform, typeof(InventoryViewer));
			((RectTransform)inventory.transform).sizeDelta = new Vector2(200, 150);
			InventoryViewer inventoryViewer = inventory.GetComponent<InventoryViewer>();
			Set(inventoryViewer, "player", player);
			Set(inventoryViewer, "content", Ui("Contenu", inventory.transform).transform);
			Set(inventoryViewer, "itemPrefab", inventoryItem);
			// Four sprites, in this order, for the inventory viewer's items.
			Set(inventoryViewer, "sprites", new[] { new Sprite("Poisson"), new Sprite("Viande"), new Sprite("Légume"), new Sprite("Fruit") });

			PrefabAccessor prefabs = Make("Prefabs", null, typeof(PrefabAccessor)).GetComponent<PrefabAccessor>();
			Set(prefabs, "talkViewerPrefab", talkViewer);
			Set(prefabs, "damageViewerPrefab", damageViewer);
			Set(prefabs, "choicesPopupPrefab", choicesPopup);
			Set(prefabs, "stateViewer", stateViewer);
			Set(prefabs, "endGamePrefab", endGame);
			Set(prefabs, "effectCanvasPrefab", effectCanvas);
			Set(prefabs, "moneySprite", new Sprite("Pièce"));

			// The camera starts over the player at (45, 38); z -10 puts it in front of the 2D
			// scene.
			GameObject camera = At(Make("Caméra", null, typeof(Camera), typeof(Grid)), 45, 38, -10);
			camera.GetComponent<Camera>().orthographicSize = 5;
			camera.GetComponent<Grid>().cellSize = new Vector3(1, 1, 0);
			CameraBehaviour follow = camera.AddComponent<CameraBehaviour>();
			Set(follow, "player", player);
			Set(follow, "grid", camera.GetComponent<Grid>());
			// The texture names are NORMAL and HOVER because Host.Point compares
			// Cursor.Current.name with HOVER to report the cursor.
			Set(follow, "mouseNormal", new Texture2D(32, 32) { name = NORMAL });
			Set(follow, "mouseHover", new Texture2D(32, 32) { name = HOVER });
		}

		private static GameObject Interactable(GameObject g)
		{
			// This is one of the two layers Host.Aim's raycast accepts; the 3 by 3 box is what the
			// ray must hit.
			g.layer = Consts.LAYER_INTERACTABLE_OBJECTS;
			g.AddComponent<BoxCollider2D>().size = new Vector2(3, 3);
			g.GetComponent<SpriteRenderer>().sprite = new Sprite(g.name);
			return g;
		}

		private static T Building<T>(string name, float x, float y, BuildingViewer viewer) where T : Building
		{
			T building = Interactable(At(Make(name, null, typeof(SpriteRenderer), typeof(T)), x, y)).GetComponent<T>();
			Set(building, "viewer", viewer);
			return building;
		}

		/// <summary>
		/// A character as the scripts expect it: child 0 the body, child 1 the bars, child 2 the vision
		/// </summary>
		private static T Character<T>(string name, float x, float y, int money = 10) where T : Character
		{
			// The sprite on the root carries flipX, which Character.SetStatic sets when facing
			// left.
			GameObject root = At(Make(name, null, typeof(SpriteRenderer), typeof(Rigidbody2D)), x, y);
			root.GetComponent<SpriteRenderer>().sprite = new Sprite(name);
			// Order matters: Corps is child 0, Barres child 1, Vision child 2, which PeopleAround
			// reads; the vision sees within radius 5.
			GameObject body = Make("Corps", root.transform);
			Make("Barres", root.transform);
			Make("Vision", root.transform, typeof(CircleCollider2D), typeof(CharacterVision)).GetComponent<CircleCollider2D>().radius = 5;
			// Only AI types get the body collider and a NavMeshAgent, which AI.SetStatic and
			// ToAgentModel fetch; with speed 3, ToAgentModel's Speed is Clock.SPEED / 3.
			if (typeof(AI).IsAssignableFrom(typeof(T)))
			{
				// The hover collider is on the body, hidden with it in sleep
				body.layer = Consts.LAYER_CHARACTER;
				body.AddComponent<BoxCollider2D>().size = Vector2.one;
				root.AddComponent<NavMeshAgent>().speed = 3;
			}
			// Added last, so the rigidbody and all three children already exist when the component
			// is attached.
			T character = root.AddComponent<T>();
			// Money defaults to 10 when not given; farmers start with 0.
			Set(character, "money", money);
			return character;
		}
	}
}
