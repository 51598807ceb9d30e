/*
 * Each frame while the player is active, moves the camera to follow the player while keeping the
 * view inside the map, then picks the object or agent under the mouse and shows a popup of their
 * actions on left click. CheckCursor sets focusedObject and focusedAgent, and HandleInteraction
 * reads them, so CheckCursor must run first in Update. The hover flag decides which cursor texture
 * is shown.
 */
using UnityEngine;
using TMPro;
using Taldatia.Environment;
using Taldatia.Agents;
using Taldatia.Utils;

namespace Taldatia.UI
{
	/// <summary>
	/// Wrapper for <see cref="Camera"/>
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class CameraBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Map size in grid cells; Update multiplies it by grid.cellSize to get the map's extent in
		/// world units.
		/// </summary>
		public static readonly Vector2 mapSize = new Vector2(108, 84);

		#region References
		[SerializeField]
		private Player player;

		[SerializeField]
		private Grid grid;

		[SerializeField]
		private Texture2D mouseNormal;

		[SerializeField]
		private Texture2D mouseHover;
		#endregion

#pragma warning disable 0414
		private Camera _camera;
#pragma warning restore 0414

		private bool hoverCursor = false;

		private InteractableObject focusedObject;

		private AI focusedAgent;

		private void Start()
		{
			_camera = GetComponent<Camera>();
		}

		private void Update()
		{
			// Camera following, hover and clicks all stop while there is no enabled, active
			// player.
			if (player == null || !player.enabled || !player.gameObject.activeSelf)
				return;


			// Half the view's width and height. With orthographicSize 5, aspect 16/9 and cell size
			// 1, x is clamped to about [8.89, 99.11] and y to [5, 79], so the view never shows
			// past the map's edges.
			Vector2 minBounds = new Vector2(_camera.orthographicSize * _camera.aspect, _camera.orthographicSize);
			Vector2 maxBounds = new Vector2(mapSize.x * grid.cellSize.x - _camera.orthographicSize * _camera.aspect, mapSize.y * grid.cellSize.y - _camera.orthographicSize);

			transform.position = new Vector3(
				Mathf.Clamp(player.transform.position.x, minBounds.x, maxBounds.x),
				Mathf.Clamp(player.transform.position.y, minBounds.y, maxBounds.y),
				-10);

			CheckCursor();

			HandleInteraction();
		}

		/// <summary>
		/// Checks for 'Interactable' on both behaviours and calls their <c>Interact</c> methods
		/// </summary>
		private void HandleInteraction()
		{
			if (Input.GetMouseButtonDown(0) && !player.IsStatic)
			{
				// Titles from the agent and the object share one dictionary, so a title given by
				// both makes Add throw.
				var choices = new System.Collections.Generic.Dictionary<string, UnityEngine.Events.UnityAction>();

				if (focusedAgent)
					foreach (var choice in focusedAgent.Interact(player))
						choices.Add(choice.Key, choice.Value);

				if (focusedObject)
					foreach (var choice in focusedObject.Interact(player))
						choices.Add(choice.Key, choice.Value);

				// The popup opens only if none is already open and at least one choice exists.
				if (ChoicesPopup.nbOpened == 0 && choices.Count > 0)
				{
					ChoicesPopup choicesPopup = Instantiate(CachedBehaviour<PrefabAccessor>.Instance.ChoicesPopupPrefab).GetComponentInChildren<ChoicesPopup>();

					// Each button runs its action and then closes the popup.
					foreach (var choice in choices)
						choicesPopup.AddAction(choice.Key, () =>
						{
							choice.Value();
							choicesPopup.Close();
						});

					Vector3 panelPos = _camera.ScreenToWorldPoint(Input.mousePosition);

					// With a focused agent the popup follows it; otherwise it stays at the clicked
					// world point, with z set to 0.
					choicesPopup.Show(focusedAgent ? focusedAgent.transform : null, new Vector3(panelPos.x, panelPos.y, 0));
				}
			}
		}

		private void Awake()
		{
			UpdateCursor();
		}

		/// <summary>
		/// Checks whether cursor is hovering an 'InteractibleObject' or an 'AI'
		/// </summary>
		private void CheckCursor()
		{
			// While the inventory panel is open and the mouse is over its screen area (its width
			// plus a 7.5 px margin from the right edge, and its height from the bottom), hover and
			// focus are cleared.
			if (InventoryViewer.Instance.IsOpened && Input.mousePosition.x > Screen.width - 7.5f - InventoryViewer.Instance.transform.GetComponent<RectTransform>().sizeDelta.x && Input.mousePosition.y < InventoryViewer.Instance.transform.GetComponent<RectTransform>().sizeDelta.y)
			{
				if (hoverCursor)
				{
					hoverCursor = false;
					UpdateCursor();
				}
				focusedAgent = null;
				focusedObject = null;
				return;
			}

			// Only the first hit that qualifies is kept, because the loop breaks once one is
			// found.
			RaycastHit2D[] hits = Physics2D.RaycastAll(_camera.ScreenToWorldPoint(Input.mousePosition), Vector3.back);
			bool result = false;

			focusedAgent = null;
			focusedObject = null;
			foreach (RaycastHit2D hit in hits)
			{
				switch (hit.transform.gameObject.layer)
				{
					case Consts.LAYER_INTERACTABLE_OBJECTS:
						InteractableObject obj = hit.transform.GetComponent<InteractableObject>();
						if (obj && obj.CloseEnough)
						{
							result = true;
							focusedObject = obj;
						}
						break;

					case Consts.LAYER_CHARACTER:
						AI agent = hit.transform.GetComponentInParent<AI>();
						if (agent && agent.CloseEnough && !(hit.collider is CircleCollider2D))
						{
							result = true;
							focusedAgent = agent;
						}

						break;
				}

				if (result)
					break;
			}

			// The cursor texture changes only when the hover state flips.
			if (result != hoverCursor)
			{
				hoverCursor = result;
				UpdateCursor();
			}
		}

		/// <summary>
		/// Sets the cursor's image based on its state
		/// </summary>
		private void UpdateCursor() => UnityEngine.Cursor.SetCursor(hoverCursor && !player.IsStatic ? mouseHover : mouseNormal, Vector2.zero, UnityEngine.CursorMode.Auto);
	}
}
