using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using Taldatia.Agents;

namespace Taldatia.UI
{
	/// <summary>
	/// Controls the ui content which displays the available actions
	/// from the 'Interact' method of any 'IAction'
	/// </summary>
	public class ChoicesPopup : MonoBehaviour
	{
		[SerializeField]
		private GameObject buttonPrefab;

		[SerializeField]
		private VerticalLayoutGroup list;

		/// <summary>
		/// Raised in Show and lowered when the popup is destroyed, by Close or with its scene.
		/// CameraBehaviour opens a new popup only while this is 0.
		/// </summary>
		public static int nbOpened = 0; //only allow 1 choices popup instance to be open

		public static Vector2 lastOffset; //position of last instance of ChoicesPopup



		private Transform target;

		private Vector3 offset;

		private void Update()
		{
			if (target)
				transform.position = target.position + offset;
		}

		/// <summary>
		/// Displays the panel at a specified screen position, with an optional offset and target: 'position' (which follow or not the mouse)
		/// </summary>
		/// <param name="target">The transform the panel should follow  if any else null</param>
		/// <param name="offset">The offset of the panel position</param>
		public void Show(Transform target, Vector3 offset)
		{
			// An empty popup gets a placeholder entry instead of showing nothing.
			if (list.transform.childCount == 0)
			{
				GameObject defaultButton = Instantiate(new GameObject("default"), list.transform);
				defaultButton.AddComponent<Text>().text = "Aucun choix disponible";
			}

			transform.position = lastOffset = offset;

			++nbOpened;

			this.target = target;
			// With a target, the offset is kept relative so the popup moves with it. Without one,
			// the popup stays at the given position.
			this.offset = target ? offset - target.position : offset;
		}

		/// <summary>
		/// Closes the panel from the screen
		/// </summary>
		public void Close()
		{
			Destroy(gameObject);
		}

		private void OnDestroy()
		{
			--nbOpened;
		}

		/// <summary>
		/// Adds a choice entry to the panel
		/// </summary>
		/// <param name="title">The title of the action</param>
		/// <param name="action">The action to perform</param>
		public void AddAction(string title, UnityAction action)
		{
			GameObject button = Instantiate(buttonPrefab, list.transform);
			button.GetComponent<Button>().onClick.AddListener(action);
			button.GetComponentInChildren<TextMeshProUGUI>().text = title;
		}

		/// <summary>
		/// Removes all itens from the current instance.
		/// </summary>
		public void Clear()
		{
			foreach (Transform child in list.transform)
				Destroy(child.gameObject);
		}
	}
}
