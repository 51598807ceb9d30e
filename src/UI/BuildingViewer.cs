using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Taldatia.Environment;

namespace Taldatia.UI
{
	/// <summary>
	/// Controls the ui content that displays the content of an encountered <see cref="Building"/>
	/// </summary>
	public class BuildingViewer : MonoBehaviour
	{
		[SerializeField]
		private TextMeshProUGUI buildingName;

		[SerializeField]
		private ScrollRect scrollView;

		[SerializeField]
		private GameObject characterPrefab;

		private Building building;



		/// <summary>
		/// Shows the content of a building when being close to it
		/// </summary>
		/// <param name="building">The building being intercted with</param>
		public void Show(Building building = null)
		{
			// A null argument keeps the previous building, so Show() refreshes it. The first call
			// must pass a building.
			if (building)
				this.building = building;

			// Old entries are cleared before refilling, otherwise each Show would duplicate the
			// list.
			foreach (Transform child in scrollView.content)
				Destroy(child.gameObject);

			buildingName.text = this.building.name;

			// Each character needs a SpriteRenderer on its own object.
			foreach (Agents.Character character in this.building.Characters)
				Instantiate(characterPrefab, scrollView.content).GetComponent<Image>().sprite = character.GetComponent<SpriteRenderer>().sprite;

			gameObject.SetActive(true);
		}

		/// <summary>
		/// Hides the interaction panel when moving away
		/// </summary>
		public void Hide() => gameObject.SetActive(false);
	}
}
