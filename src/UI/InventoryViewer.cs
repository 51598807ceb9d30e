using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Taldatia.Agents;
using Taldatia.Utils;

namespace Taldatia.UI
{
	/// <summary>
	/// Controls the ui content that lists the props carried by the player
	/// </summary>
	public class InventoryViewer : CachedBehaviour<InventoryViewer>
	{
		[SerializeField]
		private Player player;

		[SerializeField]
		private Transform content;

		[SerializeField]
		private GameObject itemPrefab;

		/// <summary>
		/// One sprite a prop, named after it
		/// </summary>
		[SerializeField]
		private Sprite[] sprites;

		private Dictionary<string, Sprite> propSprites;

		public Dictionary<string, Sprite> PropSprites => propSprites ?? (propSprites = sprites.ToDictionary(s => s.name));

		public bool IsOpened => gameObject.activeSelf;

		protected override void Start()
		{
			base.Start();
			Refresh();
		}

		/// <summary>
		/// Lists the player's props with their counts, shown while it carries something
		/// </summary>
		public void Refresh()
		{
			gameObject.SetActive(player.inventory.Content.Count > 0);

			foreach (Transform child in content)
				Destroy(child.gameObject);

			foreach (var prop in player.inventory.Content)
			{
				GameObject item = Instantiate(itemPrefab, content);
				item.GetComponent<Image>().sprite = PropSprites[prop.Key.Name];
				item.GetComponentInChildren<TextMeshProUGUI>().text = prop.Key.Name + " x" + prop.Value;
			}
		}
	}
}
